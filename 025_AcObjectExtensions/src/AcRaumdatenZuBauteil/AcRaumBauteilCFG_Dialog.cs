using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using frmsExtensions;
using System.Drawing;
using System.Data;
using AcObjectExtensions;
using System.Reflection;

namespace AcRaumdatenZuBauteil
{
    /// <summary>
    /// Konfigurationsdialog 
    /// </summary>
    public partial class AcRaumBauteilCFG_Dialog : Form
    {
        #region Felder
        /// <summary>
        /// Pfad zur Konfigurationsdatei
        /// </summary>
        private string _configfilePath = "";
        /// <summary>
        /// Text vor Konfigurationsdateipfad
        /// </summary>
        private string _preTxtConfigFile = "Konfigurationsdatei : ";
        /// <summary>
        /// Beschriftungstext
        /// </summary>
        private string lblText;
        /// <summary>
        /// true wenn die Konfigurationsdatei bereits existiert
        /// </summary>
        bool _configFileExists;
        /// <summary>
        /// Single colour table shared by clColor and dgv_Farbe; Farbe is unique.
        /// </summary>
        private DataTable _dtFarben = new DataTable();
        /// <summary>
        /// Names whose Nummer cell still awaits painting in dgv_Farbe_CellFormatting.
        /// </summary>
        private List<string> _initColors = new List<string>();
        /// <summary>
        /// true wenn alle colorListen gelesen wurden und bearbeitet werden können
        /// </summary>
        bool _colorSet;
        /// <summary>
        /// Set by the double-click handler before the colour dialog reads and writes it.
        /// </summary>
        private DataGridViewCell _CurrentCell;
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Beschriftungstext
        /// </summary>
        public string LblText
        {
            get
            {
                return lblText;
            }

            set
            {
                lblText = value;
            }
        }
        #endregion

   
        #region Methoden
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="_fn">Pfad zu der Konfigurationsdatei</param>
        public AcRaumBauteilCFG_Dialog(string _fn)
        {
            _configfilePath = _fn;
            this.InitializeComponent();
            string s = _preTxtConfigFile;

            //initialise _dtFarben 
            initDtFarben();

            // initDtFarben has already created the table columns that fillData fills.
            // addSampleColorsToDT runs after fillData so the samples appear only when the config
            // supplied no colours.
            if (File.Exists(_fn))
            {
                s += _configfilePath;
                _configFileExists = true;
                Config cfg = Config.ReadConfig(_fn);
                fillData(cfg);
                // Passing true lets Save start enabled without a selected target attribute,
                // because fillData has just put the configured one into lbxTargetAtts.
                updateBtnSaveStatus(true);
            }
            else
            {
                s += " Neu";
        
            }

            addSampleColorsToDT();
            txtConfigFile.Text = s;
        }

        /// <summary>
        /// fügt der Farbtabelle die Spalten hinzu und bindet sie an die Farbspalten
        /// </summary>
        private void initDtFarben()
        {
            DataColumn colFarbe = _dtFarben.Columns.Add("Farbe");
            DataColumn colNummer = _dtFarben.Columns.Add("Nummer");
            colNummer.DataType = typeof(int);
            // Rows added without a number get 7. The column is int, which the (int) casts in the
            // colour handlers rely on.
            colNummer.DefaultValue = 7;
            // Farbe is the primary key, so a duplicate colour name raises a ConstraintException,
            // which dgv_Farbe_DataError reports.
            _dtFarben.PrimaryKey = new DataColumn[] { colFarbe };
            // The combo column stores and shows the colour name, so dgwFarbzuweisung cells hold
            // names, not numbers.
            clColor.DataSource = _dtFarben;
            clColor.ValueMember = "Farbe";
            clColor.DisplayMember = "Farbe";

            // dgv_Farbe shows the same table, so edits there change the choices offered in
            // clColor.
            dgv_Farbe.DataSource = _dtFarben;
        }

        /// <summary>
        /// fügt einige Beispielfarben hinzu, wenn noch keine Farben vorhanden sind
        /// </summary>
        private void addSampleColorsToDT()
        {
            // Sample colours are added only to an empty table. Each name goes into _initColors so
            // CellFormatting paints its Nummer cell once.
            if (_dtFarben.Rows.Count < 1)
            {
                if (!valueExistsInDgw("Rot", dgv_Farbe, 0))
                {
                    string s = "Rot";
                    DataRow rNeu = _dtFarben.NewRow();
                    rNeu["Farbe"] = s;
                    // Stored as signed ARGB ints; CellFormatting passes them to Color.FromArgb.
                    rNeu["Nummer"] = -517345;
                    _dtFarben.Rows.Add(rNeu);
                    _initColors.Add(s);
                }
                if (!valueExistsInDgw("Grün", dgv_Farbe, 0))
                {
                    string s = "Grün";
                    DataRow rNeu = _dtFarben.NewRow();
                    rNeu["Farbe"] = s;
                    rNeu["Nummer"] = -15536867;
                    _dtFarben.Rows.Add(rNeu);
                    _initColors.Add(s);
                }
                if (!valueExistsInDgw("Blau", dgv_Farbe, 0))
                {
                    string s = "Blau";
                    DataRow rNeu = _dtFarben.NewRow();
                    rNeu["Farbe"] = s;
                    rNeu["Nummer"] = -16380172;
                    _dtFarben.Rows.Add(rNeu);
                    _initColors.Add(s);
                }
            }
        }

        /// <summary>
        /// füllt die Formulardaten mit den gefundenen Werten aus der Konfigrationsdatei
        /// </summary>
        /// <param name="_cfg"></param>
        private void fillData(Config _cfg)
        {
            txtLayerRaumPol.Text = _cfg.LayerPolygon;
            txtRaumStempVerbindung.Text = _cfg.LayerRSTVerbindung;
            txtRaumStempelname.Text = _cfg.RSTName;
            txtLayerRastPol.Text = _cfg.LayerRasterPolygone;
            txtRasterBezeichnung.Text = _cfg.LayerRasterBezeichnung;
            txtSchraffurLayer.Text = _cfg.SchraffurLayer;

            ListViewItem lviNeu;
            foreach (Attributzuordnung rs in _cfg.RSTAttributzuordnung)
            {
                lviNeu = new ListViewItem(rs.VonAttribut);
                lviNeu.SubItems.Add(rs.NachAttribute);
                lvVonNach.Items.Add(lviNeu);
            }

            foreach (Farbe f in _cfg.Farben)
            {
                  addFarbeToDgv_Farbe(f);
            }

            foreach (Farbzuweisung z in _cfg.Farbzuweisungen)
            {
                if (!valueExistsInDgw(z.Text, dgwFarbzuweisung, 0))
                {
                    addDgwRow(z.Text, z.ColorName);
                }
            }

            // The configured attribute becomes the only item after a cleared or fresh combo, so
            // index 0 selects it.
            cmbStempelAtts.Items.Add(_cfg.FarbenAttribut);
            cmbStempelAtts.SelectedIndex = 0;
            lbxTargetAtts.Items.Add(_cfg.RasterTargetAttribut);
        }

        /// <summary>
        /// fügt der dgwFarbzuweisung eine neue Zeile hinzu
        /// </summary>
        /// <param name="_text"></param>
        /// <param name="_colorName"></param>
        private void addDgwRow(string _text, string _colorName="")
        {
            // Rows[0] must exist. The grid's new-row placeholder supplies it even when no data
            // rows are present. Only the cell layout is reused; both values are set below.
            DataGridViewRow row = (DataGridViewRow)dgwFarbzuweisung.Rows[0].Clone();
            // Values are stored trimmed and upper-cased, e.g. " Büro " becomes "BÜRO", which
            // matches how valueExistsInDgw normalises its search value.
            row.Cells[0].Value = _text.Trim().ToUpper();
            row.Cells[1].Value = _colorName;
            dgwFarbzuweisung.Rows.Add(row);
        }

        /// <summary>
        /// prüft ob der zeichenkette in dgw existiert
        /// </summary>
        /// <param name="_value">zu suchende Zeichenkette</param>
        /// <param name="_dgw">in dem gesucht wird</param>
        /// <param name="_col">Spalte des dgw in der gesucht wird</param>
        /// <returns></returns>
        private bool valueExistsInDgw(string _value, DataGridView _dgw, int _col)
        {
            if (_dgw.Rows == null || _dgw.Rows.Count == 0) return false;
            // Only the search value is trimmed. Cell values are only upper-cased, so values stored
            // with surrounding spaces never match. The column must hold strings or nulls, or the
            // cast below throws.
            _value = _value.Trim().ToUpper();
            foreach (DataGridViewRow row in _dgw.Rows)
            {
               if (row.Cells[_col] != null)
                {
                    var rVal = row.Cells[_col].Value;
                    string r = (string)rVal;
                    if (r != null && r.ToUpper() == _value)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Button zum wählen des Layer für Raumpolygon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLayerRaumPol_Click(object sender, EventArgs e)
        {
            txtLayerRaumPol.Text =  Tool.selectEntity("Bitte wählen Sie ein Raumpolygon zur Layerbestimmung: ");
        }

        /// <summary>
        /// Button zum Wählen des Layers bei Raumstempel-Verbindung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRaumStempVerbindung_Click(object sender, EventArgs e)
        {
            txtRaumStempVerbindung.Text = Tool.selectEntity("Bitte wählen Sie eine RaumStempel-Verbindung zur Layerbestimmung: ");
        }

        /// <summary>
        /// Button zum Wählen des Raumstempels
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRaumStempelname_Click(object sender, EventArgs e)
        {
            cleareListViews(lvBauteil);
            updateBtnSelectAtt();
            updateBtndeleteAtt();
            updateBtnSaveStatus(false);
            List<string> atts = null;
            // listeItems enumerates atts, so it must come back non-null.
            txtRaumStempelname.Text = Tool.selectReadBlock("Bitte wählen sie einen Raumstempel:",out atts);
            listeItems(lvRaumstempel,atts);
            listeItems(cmbStempelAtts,atts);
        }

        /// <summary>
        /// Button zum Wählen des Layers für Rasterpolygon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLayerRastPol_Click(object sender, EventArgs e)
        {
            txtLayerRastPol.Text = Tool.selectEntity("Bitte wählen Sie ein Rasterpolygon zur Layerbestimmung:");
            updateBtnSaveStatus(false);
        }

        /// <summary>
        /// Button zum Wählen der Raster-Beziehung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRasterBeziehung_Click(object sender, EventArgs e)
        {
            txtRasterBezeichnung.Text = Tool.selectEntity("Bitte wählen Sie eine Rasterbezeichung:");
            updateBtnSaveStatus(false);
        }

        /// <summary>
        /// Button zum Speichern der Konfiguration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                Config cfg = new Config(_configfilePath);
                //in die Config neu eingegebene Werte übertragen 
                cfg.LayerPolygon = txtLayerRaumPol.Text;
                cfg.LayerRSTVerbindung = txtRaumStempVerbindung.Text;
                cfg.RSTName = txtRaumStempelname.Text;
                cfg.LayerRasterPolygone = txtLayerRastPol.Text;
                cfg.LayerRasterBezeichnung = txtRasterBezeichnung.Text;
                cfg.SchraffurLayer = txtSchraffurLayer.Text;
                cfg.RasterTargetAttribut = (string)(lbxTargetAtts.SelectedItem ?? (lbxTargetAtts.Items.Count == 1 ? lbxTargetAtts.Items[0] : null));

                
                //Liste mit den zugeordneten Attributen aus dem Dialog in cfg übernehmen
                List<Attributzuordnung> rstAtts = new List<Attributzuordnung>();
                Attributzuordnung att;
                foreach (ListViewItem i in lvVonNach.Items)
                {
                    att = new Attributzuordnung(i.Text, i.SubItems[1].Text);
                    rstAtts.Add(att);
                }
                cfg.RSTAttributzuordnung = rstAtts;
                cfg.FarbenAttribut = cmbStempelAtts.Text;

                List<Farbe> farben = new List<Farbe>();
                Farbe f;
                foreach (DataGridViewRow r in dgv_Farbe.Rows)
                {
                    // Skips the new-row placeholder, whose name cell is null.
                    if (r.Cells[0].Value != null)
                    {
                        f = getFarbeFromDgv_Farbe(r);
                        farben.Add(f);
                    }
                }
                cfg.Farben = farben;

                List<Farbzuweisung> fls = new List<Farbzuweisung>();
                foreach (DataGridViewRow row in dgwFarbzuweisung.Rows)
                {
                    string s = (string)row.Cells[0].Value;
                    if (s != null)
                    {
                        string c = (string)row.Cells[1].Value;
                        // Rows whose colour cell still holds the empty string from addDgwRow are
                        // not saved.
                        if (c != "")
                        {
                            Farbzuweisung fz = new Farbzuweisung(s, c);
                            fls.Add(fz);
                        }
                    }
                }
                cfg.Farbzuweisungen = fls;

                //falls die Konfigurationsdatei bereits existiert Dialog anzeigen ob er überschrieben werden soll
                bool sFn = false;
                // No prompt for a new file. When the user declines overwriting, a save dialog
                // offers another name.
                if (_configFileExists)
                {
                    sFn = !askReWriteConfig();
                }
                if (sFn)
                {
                    Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    string filename = StandardDialogs.dtSaveFileDialog(assembly, StandardFileExtensions.XMLDatei, this._configfilePath);
                    if (filename != null && filename.Trim() != "")
                    {
                        _configfilePath = filename;
                        cfg.changeConfigFile(_configfilePath);
                    }
                    else
                    {
                        return;
                    }
                }

                //Konfigurationsdatei speichern
                cfg.WriteXML();

                //..und dem Anwender Bescheid geben
                MessageBox.Show("Die neue Konfiguration wurde in der Datei '" + _configfilePath + "' gespeichert.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler: " + ex.Message + "\n Die Konfigurationsdatei wurde nicht erstellt!");
            }
            finally
            {
                // The form is disposed after every save attempt, successful or not, so it cannot
                // be shown again.
                this.Dispose();
            }
        }

        /// <summary>
        /// Anzeige eines MessageBox-Dialog ob der Bestehende überschrieben werden soll
        /// </summary>
        /// <returns></returns>
        private bool askReWriteConfig()
        {
            string s = "Möchten sie die Datei '" + _configfilePath + "' überschreiben?";
            DialogResult r = MessageBox.Show(s, "Achtung", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (r == System.Windows.Forms.DialogResult.Yes) return true;
            return false;
        }

        /// <summary>
        /// Button zum Wählen eines Bauteil
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBauteil_Click(object sender, EventArgs e)
        {
            cleareListViews(lvRaumstempel);
            updateBtnSelectAtt();
            updateBtndeleteAtt();
            updateBtnSaveStatus(false);

            List<string> atts = null;
            // Only the attribute list is used; the returned block name is discarded.
            Tool.selectReadBlock("Bitte wählen sie ein Bauteil aus:", out atts);
            listeItems(lvBauteil, atts);
            listeItems(lbxTargetAtts, atts);
        }

        /// <summary>
        /// fügt einer Liste in die Werte aus _items ein, ComboBoxen und ListBoxen werden geleert
        /// </summary>
        /// <param name="_list"></param>
        /// <param name="_items"></param>
        private void listeItems(Object _list, List<string> _items)
        {
            // Exact type comparison: a subclass of ListView, ListBox or ComboBox matches no branch
            // and is left unchanged.
            if (_list.GetType() == (typeof(ListView)))
            {
                ((ListView)_list).Items.Clear();
                foreach (string s in _items)
                    ((ListView)_list).Items.Add(s);
            }
            else if (_list.GetType() == typeof(ListBox))
            {
                ((ListBox)_list).Items.Clear();
                foreach (string s in _items)
                    ((ListBox)_list).Items.Add(s);
            }
            else if (_list.GetType() == typeof(ComboBox))
            {
                ((ComboBox)_list).Items.Clear();
                foreach (string s in _items)
                    ((ComboBox)_list).Items.Add(s);
                
            }
        }

        /// <summary>
        /// Eventhandler, wenn in der Liste Bauteil die Auswahl geändert wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvBauteil_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateBtnSelectAtt();
        }

        /// <summary>
        /// Eventhandler, wenn in der Liste Raumstempel die Auswahl geändert wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvRaumstempel_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateBtnSelectAtt();
        }

        /// <summary>
        /// Eventhandler, wenn in der Liste vonNach die Auswahl geändert wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvVonNach_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateBtndeleteAtt();
        }

        /// <summary>
        /// fügt der Liste von Nach die markierten Werte von Raumstempel und Bauteil hinzu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectAtt_Click(object sender, EventArgs e)
        {
            if (lvRaumstempel.SelectedItems.Count > 0 && lvBauteil.SelectedItems.Count > 0)
            {
                // The item must leave lvRaumstempel before it is added to lvVonNach, because a
                // ListViewItem can belong to only one ListView at a time. Only the text of the
                // component item is kept, as the second subitem.
                ListViewItem rs = lvRaumstempel.SelectedItems[0];
                lvRaumstempel.Items.Remove(rs);
                ListViewItem bt = lvBauteil.SelectedItems[0];
                lvBauteil.Items.Remove(bt);
                rs.SubItems.Add(bt.Text);
                lvVonNach.Items.Add(rs);
                lvVonNach.Select();
                updateBtnSaveStatus(false);
            }
        }

        /// <summary>
        /// entfernt den markierten Wert aus der Liste vonNach und stellt ihn in den Listen Raumstempel und Bauteil wieder her
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteAtt_Click(object sender, EventArgs e)
        {
            // SelectedItems[0] requires a selection; btnDeleteAtt is enabled only then. New items
            // are built from the texts and appended at the end of both source lists.
            ListViewItem rs = new ListViewItem(lvVonNach.SelectedItems[0].Text);
            ListViewItem bt = new ListViewItem(lvVonNach.SelectedItems[0].SubItems[1].Text);
            lvVonNach.Items.Remove(lvVonNach.SelectedItems[0]);
            lvRaumstempel.Items.Add(rs);
            lvBauteil.Items.Add(bt);
            updateBtnSaveStatus(false);
        }

        /// <summary>
        /// de/aktiviert den Button btnSave
        /// </summary>
        private void updateBtnSaveStatus(bool _configDataExists)
        {
            // With _configDataExists true (config just loaded), a target attribute is in
            // lbxTargetAtts but none needs to be selected. With false, a selected target attribute
            // is required.
            bool RaToBa = txtLayerRastPol.Text.Trim() == "" || txtRasterBezeichnung.Text.Trim() == "";
            bool RaStTatrib = lvVonNach.Items.Count == 0;
            bool isTa = lbxTargetAtts.SelectedItems.Count == 0 && !_configDataExists;
            // hasIs is true only when _configDataExists is true and lbxTargetAtts is empty.
            // Example: after fillData the list holds one item, so hasIs is false and saving
            // depends on the raster layer texts and on lvVonNach.
            bool hasIs = lbxTargetAtts.Items.Count != 0 ? false : _configDataExists;
            // Save is enabled only when both raster layer texts are non-blank, at least one
            // mapping exists, and a target attribute is available as described above.
            bool ok = !(RaToBa || RaStTatrib || isTa || hasIs);
            btnSave.Enabled = ok;
        }

        /// <summary>
        /// de/aktiviert den Button btnSelectAtt
        /// </summary>
        private void updateBtnSelectAtt()
        {
            bool ok = lvRaumstempel.SelectedItems.Count != 0 && lvBauteil.SelectedItems.Count != 0;
            btnSelectAtt.Enabled = ok;
        }

        /// <summary>
        /// de/aktiviert den Button btndeleteAtt
        /// </summary>
        private void updateBtndeleteAtt()
        {
            bool ok = lvVonNach.SelectedItems.Count != 0;
            btnDeleteAtt.Enabled = ok;
        }

        /// <summary>
        /// leert die ListViews und ComboBoxen
        /// </summary>
        private void cleareListViews(ListView _exceptLV = null)
        {
            lvVonNach.Items.Clear();
            // A null _exceptLV clears both sides. lvVonNach is always cleared because every
            // mapping pairs a stamp attribute with a component attribute.
            if(_exceptLV != lvRaumstempel)
            {
                lvRaumstempel.Items.Clear();
                cmbStempelAtts.Items.Clear();
                cmbStempelAtts.Text = "";
                dgwFarbzuweisung.Rows.Clear();
            }
            if(_exceptLV != lvBauteil)
            {
                lvBauteil.Items.Clear();
                lbxTargetAtts.Items.Clear();
            }
        }

        /// <summary>
        /// Änderung des Index löst diesen Eventhandler aus, dadurch wird der Status des Speichern-Buttons aktualisiert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbxTargetAtts_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateBtnSaveStatus(false);
        }

        /// <summary>
        /// Konfigurationsdatei auswählen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            Assembly execAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string filename = StandardDialogs.dtOpenFileDialog(execAssembly, StandardFileExtensions.XMLDatei, _configfilePath);
            if (filename != null && filename.Trim() != "")
            {
                // The lists are cleared first because fillData only appends. _dtFarben is not
                // cleared; addFarbeToDgv_Farbe skips names already present.
                cleareListViews(null);
                _configfilePath = filename;
                _configFileExists = true;
                txtConfigFile.Text = _preTxtConfigFile + _configfilePath;
                Config cfgc = Config.ReadConfig(_configfilePath);
                fillData(cfgc);
            }
        }

        /// <summary>
        /// Button zum hinzufügen von Farbzuweisungen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFarbzuweisungen_Click(object sender, EventArgs e)
        {
            if (txtRaumStempelname.Text.Trim() == "")
            {
                MessageBox.Show("Bitte wählen Sie einen Stempel aus!");
                return;
            }
            if (cmbStempelAtts.SelectedItem == null || cmbStempelAtts.SelectedItem.ToString().Trim() == "")
            {
                MessageBox.Show("Bitte wählen Sie ein Stempel-Attrbibut aus der Liste aus!");
                return;
            }

            // Existing assignments are dropped. Blank values are skipped, and duplicates are
            // skipped regardless of case.
            dgwFarbzuweisung.Rows.Clear();
            List<string> values = Tool.selectAttributVlues(txtRaumStempelname.Text, cmbStempelAtts.SelectedItem.ToString().Trim());

            foreach (string s in values)
            {
                if (s != null && s.Trim() != "")
                {
                    if (!valueExistsInDgw(s, dgwFarbzuweisung, 0))
                    {
                        addDgwRow(s, "");
                    }
                }
            }
        }

        /// <summary>
        /// Event-Handler, wenn auf eine Zelle von dgv_Farbe doppelgeklickt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Farbe_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex -1 is the column header row, and the empty new row has no colour yet.
            // Column 1 is the Nummer cell that the colour dialog edits.
            if (e.RowIndex >= 0 && !dgv_Farbe.Rows[e.RowIndex].IsNewRow)
            {
                _CurrentCell = dgv_Farbe[1, e.RowIndex];
                farbeÄndernToolStripMenuItem_Click(null, null);
            }
        }

        /// <summary>
        /// ändert die Farbe der aktuellen Zelle über den Farbdialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void farbeÄndernToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Color farbe = _CurrentCell.Style.BackColor;
            // The cell must hold an int. The new value written back goes through the binding into
            // _dtFarben.
            Autodesk.AutoCAD.Colors.Color acColor = _Color.dtConvertToAcColor((int)_CurrentCell.Value);
            acColor = _Color.dtGetByDialog(acColor, false);
            farbe = _Color.dtConvertToSystemColor(acColor);
                
            // Painted directly because CellFormatting paints only names still listed in
            // _initColors.
            _CurrentCell.Style.BackColor = farbe;
            _CurrentCell.Style.ForeColor = _Color.dtGetKomplementColor(farbe);
            _CurrentCell.Value = _Color.dtConvertToARGB(acColor);
        }


        /// <summary>
        /// fügt die Farbe in dtFarben ein, so das bei 
        /// einer eventl. Änderung der Farbe diese in dgv_Farben eingetragen werden kann
        /// </summary>
        /// <param name="_f"></param>
        private void addFarbeToDgv_Farbe(Farbe _f)
        {
            string nm = _f.Name;
            // The check is exact and case-sensitive, unlike valueExistsInDgw. Skipping existing
            // names avoids a ConstraintException on the Farbe primary key.
            if (valueExistsInDataTable(nm, _dtFarben, "Farbe")) return;
            DataRow rNeu = _dtFarben.NewRow();
            rNeu["Farbe"] = nm;
            System.Drawing.Color c = System.Drawing.Color.FromArgb(_f.ARGB);
            Autodesk.AutoCAD.Colors.Color ac = _Color.dtConvertToAcColor(c);

            rNeu["Nummer"] = _Color.dtConvertToARGB(ac);
            _dtFarben.Rows.Add(rNeu);
            _initColors.Add(_f.Name);
            // Resetting the flag lets dgv_Farbe_CellFormatting run again so the newly added name
            // gets painted.
            if (_colorSet) _colorSet = false; //erzwingt noch einen Durchlauf
        }

        private bool valueExistsInDataTable(string _value, DataTable _dt, string _colName)
        {
            if (_dt == null || _dt.Rows.Count == 0) return false;
            foreach (DataRow row in _dt.Rows)
            {
                if (row[_colName] != null)
                {
                    string c = (string)row[_colName];
                    if (c == _value)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// erstellt aus den Werten der Zeile rows Objekt vom Typ Farbe
        /// </summary>
        /// <param name="_rows"></param>
        /// <returns></returns>
        private Farbe getFarbeFromDgv_Farbe(DataGridViewRow _rows)
        {
            Farbe f = new Farbe();
            f.Name = (string)_rows.Cells[0].Value;
            // ARGB is taken from the cell's BackColor, not from its Nummer value. What is saved is
            // whatever CellFormatting or the colour dialog painted.
            System.Drawing.Color color = _rows.Cells[1].Style.BackColor;
            Autodesk.AutoCAD.Colors.Color ac = _Color.dtConvertToAcColor(color);
            int clr = _Color.dtConvertToARGB(ac);
            f.ARGB = clr;
            return f;
        }

        /// <summary>
        /// setzt Hinter- und Vordergrundfarbe der Farbzellen von dgv_Farbe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Farbe_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Each name in _initColors gets its Nummer cell painted once and is then removed. When
            // the list empties, _colorSet stops all further work here, so later colours must be
            // painted directly, as farbeÄndernToolStripMenuItem_Click does.
            if (!_colorSet)
            {
                if (e.ColumnIndex == 1)
                {
                    if (dgv_Farbe.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                    {
                        var str = dgv_Farbe.Rows[e.RowIndex].Cells[0].Value;
                        if (str != null)
                        {
                            string s = (string)str;
                            if (_initColors.Contains(s))
                            {
                                _initColors.Remove(s);
                                int clr = (int)dgv_Farbe.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                                Color c = System.Drawing.Color.FromArgb(clr);
                                dgv_Farbe.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = c;
                                dgv_Farbe.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = _Color.dtGetKomplementColor(c);
                            }
                        }
                        if (_initColors.Count == 0)
                        {
                            _colorSet = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// fängt Fehler bei der Eingabe in dgv_Farbe ab und zeigt eine MessageBox an;
        /// eine ConstraintException entsteht, wenn der Name der Farbe bereits existiert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Farbe_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Exact type match; other exceptions get the generic message.
            if (e.Exception.GetType() == typeof(System.Data.ConstraintException))
            {
                MessageBox.Show("Fehler: Bitte geben Sie einen noch nicht verwendeten Namen für die Farbe ein!");
                return;
            }
            MessageBox.Show("Fehler: " + e.Exception.Message);
        }

        /// <summary>
        /// verhindert das Löschen einer Zeile in dgv_Farbe, wenn die Farbe in einer Farbzuweisung verwendet wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Farbe_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (e.Row.Cells[0].Value != null)
            {
                string s = (string)e.Row.Cells[0].Value;
                // Column 1 of dgwFarbzuweisung holds colour names; the match ignores case.
                if (valueExistsInDgw(s, dgwFarbzuweisung, 1))
                {
                    MessageBox.Show("Die Farbe '" + s + "' wird verwendet und kann nicht gelöscht werden!");
                    e.Cancel = true;
                }
            }
        }

        private void btnSchraffurLayer_Click(object sender, EventArgs e)
        {
            txtSchraffurLayer.Text = Tool.selectEntity("Bitte wählen Sie ein Schraffur-Layer");
        }

        #endregion
    }
}
