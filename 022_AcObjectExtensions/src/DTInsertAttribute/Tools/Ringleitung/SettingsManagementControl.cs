/*
 * Binds the edit controls to a shared property list and keeps the list updated as the user edits.
 * myLoad goes through each property in _AppProperties.Properties and picks a control by the
 * property's name. It stores the property object in that control's Tag, fills the control from the
 * stored value, and then subscribes a change handler. The change handlers read the property back
 * from the Tag, or from the parent's Tag, and push the new value into the list through SetValue.
 * Nothing is persisted until cmd_save_Click copies the list into _props and writes it out. The
 * validation handlers set error-provider messages and switch the save button on or off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DTInsertAttribute.Tools.Ringleitung
{
    /// <summary>
    /// This control is used to define and save the settings. 
    /// These settings are used to set the current block-insert options.
    /// </summary>
    public partial class SettingsManagementControl : System.Windows.Forms.UserControl
    {
        #region VARS
        /// <summary>
        /// Holder passed to the second constructor; cmd_save_Click writes the edited list back into
        /// it before saving.
        /// </summary>
        private DTInsertAttribute.Tools.SUBs.clProperties _props;
        /// <summary>
        /// The list whose entries are bound to controls through their Tag; every change handler
        /// writes into it with SetValue.
        /// </summary>
        private DTInsertAttribute.Tools.SUBs.PropertieList _AppProperties;
        #endregion
        #region INIT
        /// <summary>
        /// This is the constructor for the SettingsManagementControl class. 
        /// </summary>
        public SettingsManagementControl()
        {
            InitializeComponent();
            myLoad();
        }
        /// <summary>
        /// This is an additional constructor for the SettingsManagementControl class. 
        /// </summary>
        /// <param name="_pl">clProperties</param>
        public SettingsManagementControl(DTInsertAttribute.Tools.SUBs.clProperties _pl)
        {
            // Both fields are assigned before InitializeComponent and myLoad, because myLoad reads
            // _AppProperties to fill the controls.
            this._props = _pl;
            this._AppProperties = _pl.AppProperties;
            InitializeComponent();
            myLoad();
        }

        private void myLoad()
        {
            // If Properties is null, the controls keep their designer defaults and no change
            // handler is attached, so edits never reach the list.
            if (_AppProperties.Properties != null)
            {
                foreach (DTInsertAttribute.Tools.SUBs.Propertie _my in _AppProperties.Properties)
                {
                    // Matching is an exact, case-sensitive string comparison; names not listed
                    // here fall to default and are ignored. A name that appears twice binds the
                    // same control again, replacing its Tag and adding a second handler.
                    switch (_my.PropertieName)
                    {
                        case "VERBINDUNGLAYER":
                            this.txt_LayerName.Tag = _my;
                            this.txt_LayerName.Text = _my.PropertieValue.ToString();
                            // The handler is subscribed only after Text is set, so the initial
                            // fill is not written back into the list.
                            this.txt_LayerName.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            // Setting Text above already ran the name check that the designer
                            // wired to TextChanged; this clears whatever message that check left
                            // on the field.
                            this.err_provider.SetError(this.txt_LayerName, "");
                            break;
                        case "VERBINDUNGLAYERFARBE":
                            this.col_dachkante.Tag = _my;
                            // col_control_BackColorChanged stores a color index, which is
                            // converted here to Int16 and passed to the control through ARGB.
                            // SetColorByArgb then refreshes the control's display from it.
                            this.col_dachkante.ARGB = System.Convert.ToInt16(_my.PropertieValue);
                            this.col_dachkante.SetColorByArgb();
                            // The handler is attached to the inner child named "colorbox" rather
                            // than to the selector itself, so col_control_BackColorChanged
                            // receives that child as sender and climbs to its Parent to find the
                            // Tag.
                            this.col_dachkante.Controls["colorbox"].BackColorChanged += new System.EventHandler(this.col_control_BackColorChanged);
                            break;
                        case "TEXTLAYER":
                            this.txt_TextLayerName.Tag = _my;
                            this.txt_TextLayerName.Text = _my.PropertieValue.ToString();
                            this.txt_TextLayerName.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            this.err_provider.SetError(this.txt_TextLayerName, "");
                            break;
                        case "TEXTLAYERFARBE":
                            this.col_TextLayer.Tag = _my;
                            this.col_TextLayer.ARGB = System.Convert.ToInt16(_my.PropertieValue);
                            this.col_TextLayer.SetColorByArgb();
                            this.col_TextLayer.Controls["colorbox"].BackColorChanged += new System.EventHandler(this.col_control_BackColorChanged);
                            break;
                        case "SYMBOLGRÖßE":
                            this.txt_SymGroesse.Tag = _my;
                            this.txt_SymGroesse.Text = _my.PropertieValue.ToString();
                            this.txt_SymGroesse.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "SYMBOLABSTAND":
                            this.txt_SymAbstandHor.Tag = _my;
                            this.txt_SymAbstandHor.Text = _my.PropertieValue.ToString();
                            this.txt_SymAbstandHor.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "SYMBOLABSTANDVERTIKAL":
                            this.txt_SymAbstandVer.Tag = _my;
                            this.txt_SymAbstandVer.Text = _my.PropertieValue.ToString();
                            this.txt_SymAbstandVer.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "SYMBOLANZAHLINREIHE":
                            this.txt_SymAnzahlinReihe.Tag = _my;
                            this.txt_SymAnzahlinReihe.Text = _my.PropertieValue.ToString();
                            this.txt_SymAnzahlinReihe.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "SYMBOLVORLAGE":
                            this.acDrawingSelect.Tag = _my;
                            this.acDrawingSelect.FileName = _my.PropertieValue.ToString();
                            this.acDrawingSelect.SetDataToControl();
                            // The handler listens on the inner "txt_SelectedFile" box, whose Tag
                            // is null, so txt_control_TextChanged falls back to the selector's Tag
                            // via Parent.
                            this.acDrawingSelect.Controls["txt_SelectedFile"].TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "ATTRIBUTSATZ":
                            this.acDrawingSelect_Attsatz.Tag = _my;
                            this.acDrawingSelect_Attsatz.FileName = _my.PropertieValue.ToString();
                            this.acDrawingSelect_Attsatz.SetDataToControl();
                            this.acDrawingSelect_Attsatz.Controls["txt_SelectedFile"].TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;

                        // The XLS entries hold the Excel column assignments as plain text; they
                        // are bound exactly like the other text fields.
                        case "XLS-GRUPPE":
                            this.txt_xls_Gruppe.Tag = _my;
                            this.txt_xls_Gruppe.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Gruppe.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-MELDER":
                            this.txt_xls_Anzahl.Tag = _my;
                            this.txt_xls_Anzahl.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Anzahl.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-RINGADRESSE":
                            this.txt_xls_Adresse.Tag = _my;
                            this.txt_xls_Adresse.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Adresse.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-RINGREIHENFOLGE":
                            this.txt_xls_Position.Tag = _my;
                            this.txt_xls_Position.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Position.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-RAUMNR":
                            this.txt_xls_Raumnummer.Tag = _my;
                            this.txt_xls_Raumnummer.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Raumnummer.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-BEZEICHNUNG":
                            this.txt_xls_Bezeichnung.Tag = _my;
                            this.txt_xls_Bezeichnung.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Bezeichnung.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-HAUS":
                            this.txt_xls_Haus.Tag = _my;
                            this.txt_xls_Haus.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Haus.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-SYMBOL":
                            this.txt_xls_Symbol.Tag = _my;
                            this.txt_xls_Symbol.Text = _my.PropertieValue.ToString();
                            this.txt_xls_Symbol.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "XLS-SYMBOLNAME":
                            this.txt_xls_SymbolName.Tag = _my;
                            this.txt_xls_SymbolName.Text = _my.PropertieValue.ToString();
                            this.txt_xls_SymbolName.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "ÜBERSCHRIFTZEILE":
                            this.txt_ÜZeile.Tag = _my;
                            this.txt_ÜZeile.Text = _my.PropertieValue.ToString();
                            this.txt_ÜZeile.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "ÜBERSCHRIFTSPALTE":
                            this.txt_ÜSpalte.Tag = _my;
                            this.txt_ÜSpalte.Text = _my.PropertieValue.ToString();
                            this.txt_ÜSpalte.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;
                        case "DATENABZEILE":
                            this.txt_DatenAbZeile.Tag = _my;
                            this.txt_DatenAbZeile.Text = _my.PropertieValue.ToString();
                            this.txt_DatenAbZeile.TextChanged += new System.EventHandler(this.txt_control_TextChanged);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        #region EVENTS
        private void col_control_BackColorChanged(object sender, EventArgs e)
        {

            // The cast to Panel holds only because the handler is subscribed on the "colorbox"
            // child in myLoad.
            Panel sbox = (Panel)sender;
            DT_ACSTD_Controls.ACIColorSelect myACC = (DT_ACSTD_Controls.ACIColorSelect)sbox.Parent;
            // The back color is rebuilt from its ARGB integer and converted to an AutoCAD color;
            // only its ColorIndex is kept.
            Autodesk.AutoCAD.Colors.Color myC = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.FromArgb(sbox.BackColor.ToArgb()));
            int my = myC.ColorIndex;
            DTInsertAttribute.Tools.SUBs.Propertie _up = (DTInsertAttribute.Tools.SUBs.Propertie)myACC.Tag;
            // The property object in Tag is the same instance held by the list, so its value is
            // updated and then also set by name through SetValue.
            _up.PropertieValue = my;
            _AppProperties.SetValue(_up.PropertieName, _up.PropertieValue);
        }

        private void txt_control_TextChanged(object sender, EventArgs e)
        {

            System.Windows.Forms.Control sc = (System.Windows.Forms.Control)sender;
            string my = sc.Text;
            // File selectors raise this event from their inner text box, which has no Tag; the
            // property is then taken from the parent selector.
            if (sc.Tag == null)
            {
                sc = sc.Parent;
            }
            DTInsertAttribute.Tools.SUBs.Propertie _up = (DTInsertAttribute.Tools.SUBs.Propertie)sc.Tag;
            // A property counts as numeric when its standard value's runtime type is Double; then
            // dots become commas, so "2.5" is stored as "2,5".
            if (_up.PropertieStandardValue.GetType() == typeof(Double))
            {
                my = my.Replace('.', ',');
            }
            // The value is always stored as the edited string, even for numeric properties.
            _up.PropertieValue = my;
            _AppProperties.SetValue(_up.PropertieName, _up.PropertieValue);
        }

        private void pic_zenvevex_Click(object sender, EventArgs e)
        {
            string uri = "http://www.vendor-site.example";
            System.Diagnostics.Process.Start(uri);
        }

        private void pic_miralia_Click(object sender, EventArgs e)
        {
            string uri = "http://www.customer-site.example";
            System.Diagnostics.Process.Start(uri);
        }

        private void cmd_save_Click(object sender, EventArgs e)
        {
            // The save button is the only step that persists edits; before it runs, changes live
            // only in the list.
            _props.AppProperties = _AppProperties;
            _props.SaveAppPropertiesToRegistry();
        }

        private void txt_TextH_Leave(object sender, EventArgs e)
        {
            // Re-runs the number check on leaving the field, passing null EventArgs. If the field
            // still has an error, focus is pulled back to it and save stays disabled.
            this.txt_TextH_TextChanged(sender, null);
            if (err_provider.GetError((Control)sender) != "")
            {
                ((Control)sender).Select();
                cmd_save.Enabled = false;
                return;
            }
            cmd_save.Enabled = true;

        }

        private void txt_TextH_TextChanged(object sender, EventArgs e)
        {

            string err = "";
            string my = ((Control)sender).Text;
            // The trimmed text must be non-empty and pass StringIsZahl with negatives off, zero
            // allowed and percent off. For example, "0" and "1,5" pass, while "-1" fails because
            // '-' is not in the allowed set.
            if ((my.Trim() == "") || (!StringIsZahl(my.Trim(), false, true, false)))
            {
                err = err + "Positive Zahl größer/gleich Null erlaubt.";
            }
            // The error icon is placed on the left of the field.
            err_provider.SetIconAlignment((Control)sender, ErrorIconAlignment.MiddleLeft);
            err_provider.SetError((Control)sender, err);
            // On error, focus returns to the field and save is disabled; otherwise save is enabled
            // based on this field alone.
            if (err_provider.GetError((Control)sender) != "")
            {
                ((Control)sender).Select();
                cmd_save.Enabled = false;
                return;
            }
            cmd_save.Enabled = true;
        }

        private bool StringIsZahl(string _CheckString)
        {
            // Accepts only digits, '.' and ','. Only membership is checked, not the count or
            // position of separators, and an empty string returns true, so callers test for
            // emptiness first.
            List<char> _allowed = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' };
            bool my = true;
            char[] my2 = _CheckString.ToCharArray();

            foreach (char s in my2)
            {
                if (!_allowed.Contains(s))
                {
                    return false;
                }
            }

            return my;
        }

        /// <summary>
        /// Strips one leading '-' when negatives are allowed and one trailing '%' when percent is
        /// allowed, then runs the character check. For example, "-5%" with both allowed becomes "5"
        /// and passes.
        /// </summary>
        private bool StringIsZahl(string _CheckString, bool _AllowedNegative, bool _AllowedNull, bool _AllowedPercent)
        {
            bool _IsZahl = true;

            if ((_AllowedNegative) && (_CheckString.StartsWith("-")))
            {
                _CheckString = _CheckString.Substring(1, (_CheckString.Length - 1));
            }
            if ((_AllowedPercent) && (_CheckString.EndsWith("%")))
            {
                _CheckString = _CheckString.Substring(0, (_CheckString.Length - 1));
            }

            _IsZahl = StringIsZahl(_CheckString);

            // The zero check runs only when zero is disallowed and the text is non-empty; the
            // shown caller passes true for _AllowedNull, so it skips this branch.
            if ((_IsZahl) && (!_AllowedNull) && (_CheckString != ""))
            {
                try
                {
                    try
                    {
                        // The Int16 parse throws for values outside -32768..32767 or for text with
                        // separators, and falls back to Double. If both parses fail, the outer
                        // catch returns false.
                        _IsZahl = (0 != Convert.ToInt16(_CheckString));
                    }
                    catch
                    {
                        _IsZahl = (0 != Convert.ToDouble(_CheckString));
                    }
                }
                catch
                {
                    _IsZahl = false;
                }
            }
            return _IsZahl;
        }

        private void txt_ValidName_TextChanged(object sender, EventArgs e)
        {

            string err = "";
            string my = ((Control)sender).Text;
            // A valid name is non-empty after trimming and contains none of the forbidden
            // characters. The same handler is wired to both TextChanged and Leave of the fields
            // that use it.
            if ((my.Trim() == "") || (!StringIsValidName(my.Trim())))
            {
                err = err + "Ungültiger Name! Sonderzeichen nicht erlaubt!";
            }
            // As in the number check, an error selects the field again and disables save; a clean
            // value re-enables save.
            err_provider.SetIconAlignment((Control)sender, ErrorIconAlignment.MiddleLeft);
            err_provider.SetError((Control)sender, err);
            if (err_provider.GetError((Control)sender) != "")
            {
                ((Control)sender).Select();
                cmd_save.Enabled = false;
                return;
            }
            cmd_save.Enabled = true;
        }
        private bool StringIsValidName(string _CheckString)
        {
            // Characters rejected in names. The caller trims before this check, so leading and
            // trailing spaces are ignored, while inner spaces pass.
            List<char> _notAllowed = new List<char>() { '\\', '<', '>', '/', '?', '"', ':', ';', '*', '|', ',', '=', '`', '´', '§', '%', '{', '[', '(', ')', ']', '}', '^', '°' };
            bool my = true;
            char[] my2 = _CheckString.ToCharArray();

            foreach (char s in my2)
            {
                if (_notAllowed.Contains(s))
                {
                    return false;
                }
            }
            return my;
        }
        #endregion
    }
}
