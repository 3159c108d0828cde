/*
 * A Windows Forms palette control for AutoCAD that lists the blocks of the active drawing in a
 * checked list and acts on the checked or highlighted names. It can insert new references with
 * their attributes; hide, show and select references; export and import attribute values through
 * Excel or delimited text keyed by entity handle; and build a parts list or legend with reference
 * counts. The list is filled from DTInsertPanelAtts.GetBlock, and every handler that uses an entry
 * as a block name cuts an entry containing '|' down to the text after the first bar. Drawing
 * changes run under a document lock inside a transaction, since the palette is modeless. Counting
 * runs DT_Blocks_CountGet, then BlockAround and BlockInBlock, which record which blocks contain
 * which, then GetAnzahlOverMS, which multiplies counts down from model space; these share the
 * fields _summe, _SuchName and _DynBlocksZuordnung within one count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Office.Interop.Excel;
using csExtensions;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Palette control listing the blocks of the active drawing.
    /// </summary>
    public class BlockListe : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Win32 INI-file functions imported from kernel32; GetPrivateProfileString is what
        /// INIReadKey uses to read a single value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath); 
 
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);
        
        /// <summary>
        /// Running total of one block count. DT_Blocks_CountGet resets it to 0 and the recursive
        /// GetAnzahlOverMS adds to it, so contributions found at any depth of the recursion land in
        /// one place without being passed back up.
        /// </summary>
        private int _summe = 0;


        /// <summary>
        /// Maps the name a dynamic block reference carries to the name of its dynamic definition.
        /// BlockInBlock adds an entry the first time it meets each such reference.
        /// cmd_StkInsert_Click replaces the table before counting and reads it when writing the
        /// name column, so during a table build it holds only the mappings seen in that build.
        /// </summary>
        private System.Collections.Hashtable _DynBlocksZuordnung = new Hashtable();
        /// <summary>
        /// Name of the block whose count DT_Blocks_CountGet is computing. BlockInBlock compares it
        /// with the name searched at the current recursion level to tell the counted block apart
        /// from the blocks that contain it; it is set back to null once the count is returned.
        /// </summary>
        private string _SuchName = "";

        
        /// <summary>
        /// Numeric codes and flags for Workbooks.Open, collected so the call in OpenXLS can name
        /// its arguments instead of passing bare numbers.
        /// </summary>
        private static class ExcelKonstanten
        {
            //Excel specific constants copied from MS site
            public enum Format { Tabs=1, Commas=2, Spaces=3, Semicolons=4, Nothing=5, CustomCharacter=6 };
            public enum UpdateLinks { DontUpdate=0, ExternalOnly = 1, RemoteOnly =2, ExternalAndRemote=3 };
            public enum Converter { Default =0 };
            public enum CorruptLoad {NormalLoad=0,RepairFile=1, ExtractData=2};
            public const bool ReadOnly = true;
            public const bool ReadWrite = false;
            public const bool IgnoreReadOnlyRecommended = true;
            public const bool DontIgnoreReadOnlyRecommended = false;
            public const bool Editable = true;
            public const bool NotEditable = false;
            public const bool Notify = true;
            public const bool DontNotifiy = false;

            public const bool AddToMru = true;
            public const bool DontAddToMru = false;
            public const bool Local = true;
            public const bool NotLocal = false;

        }

        /// <summary>
        /// A list of ExcelZeile rows together with three column-index fields that start at 0.
        /// </summary>
        internal class ExcelDaten : List<ExcelZeile>
        {
            public int NameSpalte = 0;
            public int BeschreibungSpalte = 0;
            public int BildSpalte = 0;
            
        }

        /// <summary>
        /// One row holding a name, a description and an image path.
        /// </summary>
        internal struct ExcelZeile
        {
            public string Name;
            public string Beschreibung;
            public string ImagePfad;
        }

        #region  ### Private Members ###

        private System.Windows.Forms.Button cmd_Cancel;
        private System.Windows.Forms.CheckedListBox clst_Blocks;
        private System.Windows.Forms.Button cmd_ok;
        private System.Windows.Forms.Button cmd_refreshlist;
        private System.Windows.Forms.Button cmd_CheckAll;
        private System.Windows.Forms.TabControl reg_Control1;
        private System.Windows.Forms.TabPage reg_TabEinfügen;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txt_muster;
        private System.Windows.Forms.RadioButton rdb_6;
        private System.Windows.Forms.RadioButton rdb_5;
        private System.Windows.Forms.RadioButton rdb_4;
        private System.Windows.Forms.RadioButton rdb_3;
        private System.Windows.Forms.RadioButton rdb_2;
        private System.Windows.Forms.RadioButton rdb_1;
        private System.Windows.Forms.ErrorProvider EP_001;
        private System.Windows.Forms.TextBox txt_txtFile;
        private System.Windows.Forms.Button cmd_txtFile;
        private System.Windows.Forms.Label lbl_txtFile;
        private System.Windows.Forms.Label lbl_Suchmuster1;
        private System.Windows.Forms.Label lbl_Suchmuster3;
        private System.Windows.Forms.HelpProvider hlp_ToolTip;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button cmd_NachUnten;
        private System.Windows.Forms.Button cmd_NachOben;
        private System.Windows.Forms.Button cmd_about;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.CheckBox chk_XLS;
        private System.Windows.Forms.Button cmd_export;
        private System.Windows.Forms.Button cmd_import;
        private System.Windows.Forms.Button cmd_SelFile;
        private System.Windows.Forms.TextBox txt_SelFile;
        private System.Windows.Forms.RadioButton rdb_xls;
        private System.Windows.Forms.RadioButton rdb_txt;
        private System.Windows.Forms.ComboBox com_Trennzeichen;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbl_Trennzeichen;
        private System.Windows.Forms.TabPage reg_TabStueckliste;
        private System.Windows.Forms.ComboBox com_Stkspalte1;
        private System.Windows.Forms.Label lbl_StkSpalte3;
        private System.Windows.Forms.Label lbl_StkSpalte2;
        private System.Windows.Forms.Label lbl_StkSpalte1;
        private System.Windows.Forms.ComboBox com_Stkspalte3;
        private System.Windows.Forms.ComboBox com_Stkspalte2;
        private System.Windows.Forms.Label lbl_StkTextHoehe;
        private System.Windows.Forms.TextBox txt_StkTextHoehe;
        private System.Windows.Forms.CheckBox chk_StkSymbolGroeße;
        private System.Windows.Forms.Button cmd_StkInsert;
        private System.Windows.Forms.CheckBox chk_NestedBlocks;
        private System.Windows.Forms.CheckBox chk_StkToExcel;
        private System.Windows.Forms.Button cmd_InfoDynBlocks;
        private System.Windows.Forms.CheckBox chk_DynBlocks;
        private System.Windows.Forms.CheckBox chk_StkTableStyle;
        private System.Windows.Forms.Button cmd_Select;
        private System.Windows.Forms.CheckBox chk_StkAttunterscheidung;
        private System.Windows.Forms.RadioButton rdb_Legende;
        private System.Windows.Forms.RadioButton rdb_Stueckliste;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox com_Stkspalte4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmd_showall;
        private System.Windows.Forms.Button cmd_ShowSelected;
        private System.Windows.Forms.Button cmd_HideSelected;
        private System.Windows.Forms.CheckBox chk_StkLayerunterscheidung;
        private System.ComponentModel.IContainer components;

        #endregion ### Private Members ###

        #region  ### Constructor ###

        /// <summary>
        /// The designer controls are created first, because the tooltips and radio states set below
        /// refer to them.
        /// </summary>
        public BlockListe()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // A second SetToolTip call for the same control replaces the first, so txt_muster ends
            // up with the regular-expression hint set a few lines below.
            this.toolTip1.SetToolTip(this.txt_muster, "Das ist der Tooltip");
            this.toolTip1.SetToolTip(this.rdb_2, "Es werden alle Blöcke aufgelistet.");
            this.toolTip1.SetToolTip(this.rdb_3, "Es werden alle Blöcke außer die unbenannten Blöcke aufgelistet.");
            this.toolTip1.SetToolTip(this.rdb_4, "Es werden nur unbenannte Blöcke aufgelistet.");
            this.toolTip1.SetToolTip(this.txt_muster, "Das Suchmuster ist entsprechend der Syntax der Regular Expressions anzugeben.\n Die Blockliste wird dann entsprechend gefiltert.");
            this.toolTip1.SetToolTip(this.reg_Control1, "Festlegung der Einstellungen für Blockliste oder Legende.");
            this.toolTip1.SetToolTip(this.com_Stkspalte1, "Legt den inhalt der Spalte fest. Jede Inhaltsvorgabe nur einmal verwenden (außer: nicht verwenden).");
            this.toolTip1.SetToolTip(this.cmd_txtFile, "... *txt-Datei Auswahl");
            this.toolTip1.SetToolTip(this.txt_txtFile, "Gewählte oder eingetragene Txt-Datei zur Verwendung als Beschreibung in einer Legende.");
            this.toolTip1.SetToolTip(this.cmd_refreshlist, "Blockliste aktualisieren.");
            this.toolTip1.SetToolTip(this.cmd_CheckAll, "Alle Blöcke in der Liste aus- bzw. abwählen.");
            this.toolTip1.SetToolTip(this.cmd_ok, "Fügt die markierten Blöcke in der Zeichnung ein.");
            // Excel is the default file type on the Attribut tab, and 'ohne Unbenannte' is the
            // default filter; that filter corresponds to kind 2, which BlockListe_Load uses for
            // the first fill of the list.
            this.rdb_xls.Checked = true;
            this.rdb_3.Checked = true;
        }

        #endregion      ### Constructor ###

        #region        ### MultiAttribute ###

        /// <summary>
        /// Runs when the control is first loaded. It fills the list with the result of filter kind
        /// 2 without a pattern and sets the default column and delimiter choices.
        /// </summary>
        private void BlockListe_Load(
            System.Object sender, 
            System.EventArgs e)
        {
                        
            // GetBlock returns a jagged three-level array, and only its [0][0] element, the array
            // of block names, is used here.
            String[][][] myBlockListe = DTInsertPanelAtts.GetBlock(2, "",false);

            // The names are copied into a new array and added in one AddRange call; Sorted is
            // switched on first so the list shows them alphabetically.
            String[] _block = new String[myBlockListe[0][0].Length];
            Array.Copy(myBlockListe[0][0], _block, myBlockListe[0][0].Length);


            clst_Blocks.Sorted = true;
            clst_Blocks.Items.AddRange(_block);
            // Combo indices follow the item order set in InitializeComponent: 0 not used, 1
            // Symbol, 2 Anzahl, 3 Blockname, 4 TXT-Datei. The defaults give symbol, count and
            // block name with no fourth column, and delimiter index 1 is the semicolon.
            this.com_Stkspalte1.SelectedIndex = 1;
            this.com_Stkspalte2.SelectedIndex = 2;
            this.com_Stkspalte3.SelectedIndex = 3;
            this.com_Stkspalte4.SelectedIndex = 0;
            this.com_Trennzeichen.SelectedIndex = 1;
        }





        /// <summary>
        /// Toggles all check marks together, using the first item as reference. If the first item
        /// is checked, every item is unchecked; otherwise every item is checked. A mixed list
        /// therefore becomes fully checked unless its first item was already checked.
        /// </summary>
        private void cmd_CheckAll_Click(
            System.Object sender, 
            System.EventArgs e)
        {
            // An empty list has no first item to read, so the handler returns without changes.
            if (clst_Blocks.Items.Count == 0)
            {
                return;
            }

            // The state of the first item decides the direction for the whole list.
            CheckState am_blockSelState = clst_Blocks.GetItemCheckState(0);

            if (am_blockSelState == CheckState.Checked)
            {
                am_blockSelState = CheckState.Unchecked;
            }
            else
            {
                am_blockSelState = CheckState.Checked;
            }


            for (int am_i = 0; am_i < clst_Blocks.Items.Count; am_i++)
            {
              clst_Blocks.SetItemCheckState(am_i, am_blockSelState);
            }
        }

        /// <summary>
        /// Refills the list from the active drawing according to the chosen filter radio button
        /// and, for some kinds, the pattern typed in txt_muster.
        /// </summary>
        private void cmd_refreshlist_Click(
            System.Object sender, 
            System.EventArgs e)
        {
            
            // Filter kind sent to GetBlock: rdb_1 gives 0, rdb_2 gives 1, rdb_3 gives 2, rdb_4
            // gives 3, rdb_5 gives 5 and rdb_6 gives 6. Only rdb_2 and rdb_3 keep the typed
            // pattern; the other kinds clear it. With no radio button checked, the kind stays 0
            // and the pattern is kept.
            int myFiltArt = 0;
            string mySuch = "";

            if (txt_muster.Text != "")
            {
                mySuch = txt_muster.Text;
            }

            if (rdb_1.Checked)
            {
                myFiltArt = 0;
                mySuch = "";
            }
            else if (rdb_2.Checked)
            {
                myFiltArt = 1;        
            }
            else if (rdb_3.Checked)
            {
                myFiltArt = 2;
            }
            else if (rdb_4.Checked)
            {
                myFiltArt = 3;
                mySuch = "";
            }
            else if (rdb_5.Checked)
            {
                myFiltArt = 5;
                mySuch = "";
            }
            else if(rdb_6.Checked)
            {
                myFiltArt = 6;
                mySuch = "";
            }

            String[][][] bl3;

            // The third GetBlock argument is true only while the Attribut tab is active, the same
            // value reg_Control1_Selected passes for that tab.
            if (reg_Control1.SelectedTab.Text == "Attribut")
            {
                    bl3 = DTInsertPanelAtts.GetBlock(myFiltArt, mySuch, true);
            }
            else
            {
                    bl3 = DTInsertPanelAtts.GetBlock(myFiltArt, mySuch, false);
            }
           
            String[] bl4 = new String[bl3[0][0].Length];
            Array.Copy(bl3[0][0], bl4, bl3[0][0].Length);
            
            // Clearing before AddRange replaces the old entries instead of appending to them, so
            // check marks set before the refresh are lost.
            clst_Blocks.Sorted = true;
            clst_Blocks.Items.Clear();
            clst_Blocks.Items.AddRange(bl4);
   
        }

        /// <summary>
        /// Makes every reference of each checked block invisible. All changes happen under one
        /// document lock and in one transaction, which is committed once after the last block.
        /// </summary>
        private void cmd_HideSelected_Click(object sender, EventArgs e)
        {
            //
            // This sets the visibility of the selected blocks to false.
            //

            Database db = HostApplicationServices.WorkingDatabase;
            Autodesk.AutoCAD.ApplicationServices.Document doc = 
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor acEd = doc.Editor;

            // A modeless palette works outside any command, so the document must be locked before
            // its database is changed.
            using (doc.LockDocument())
            {
                Transaction trans = db.TransactionManager.StartTransaction();
                using (trans)
                {
                    BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    //for each selected item, get a reference
                    CheckedListBox.CheckedItemCollection col = clst_Blocks.CheckedItems;
                    foreach (String item in col)
                    {
                        //find all references and set visibility to false.
                        string blockName = item;
                        // A list entry may carry a prefix followed by '|', and only the part after
                        // the first bar is the block name. For 'Plan|Tuer' the split gives
                        // ['Plan','Tuer'], so 'Tuer' is used.
                        if (blockName.Contains("|"))
                        {
                            char[] _Del = new char[] { '|' };
                            string[] _s = blockName.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                            blockName = _s[1];
                        }
                        BlockTable btbl = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                        // Looking up a name the block table does not contain throws; the exception
                        // leaves the using block, so the transaction is disposed without a commit.
                        BlockTableRecord btbr = (BlockTableRecord)trans.GetObject(btbl[blockName], OpenMode.ForRead, false);
                        // GetBlockReferenceIds is called with directOnly and forceValidity both
                        // false. Each returned reference is opened for write so its Visible flag
                        // can change.
                        ObjectIdCollection idBlock = btbr.GetBlockReferenceIds(false, false);
                        foreach (ObjectId id in idBlock)
                        {
                            BlockReference br = (BlockReference)trans.GetObject(id, OpenMode.ForWrite);
                            br.Visible = false;
                            br.Close();
                        }
                        btbr.Close();
                        btbl.Close();
                        // Queues a graphics update after each block so the changed references are
                        // redrawn.
                        doc.TransactionManager.QueueForGraphicsFlush();
                    }
                    bt.Close();
                    acEd.WriteMessage("\n");
                    trans.Commit();
                }
            
            }

         
      
        }

        /// <summary>
        /// Uses the same steps as cmd_HideSelected_Click but sets Visible to true for the
        /// references of the checked blocks.
        /// </summary>
        private void cmd_ShowSelected_Click(object sender, EventArgs e)
        {
            //
            // This sets the visibility of the selected blocks to true.
            //

            Database db = HostApplicationServices.WorkingDatabase;
            Autodesk.AutoCAD.ApplicationServices.Document doc = 
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor acEd = doc.Editor;

            using (doc.LockDocument())
            {
                Transaction trans = db.TransactionManager.StartTransaction();
                using (trans)
                {
                    BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    //for each selected item, get a reference
                    CheckedListBox.CheckedItemCollection col = clst_Blocks.CheckedItems;
                    foreach (String item in col)
                    {
                        //find all references and set visibility to true.
                        string blockName = item;
                        if (blockName.Contains("|"))
                        {
                            char[] _Del = new char[] { '|' };
                            string[] _s = blockName.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                            blockName = _s[1];
                        }
                        BlockTable btbl = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord btbr = (BlockTableRecord)trans.GetObject(btbl[blockName], OpenMode.ForRead, false);
                        ObjectIdCollection idBlock = btbr.GetBlockReferenceIds(false, false);
                        foreach (ObjectId id in idBlock)
                        {
                            BlockReference br = (BlockReference)trans.GetObject(id, OpenMode.ForWrite);
                            br.Visible = true;
                            br.Close();
                        }
                        btbr.Close();
                        btbl.Close();
                        doc.TransactionManager.QueueForGraphicsFlush();
                    }
                    bt.Close();
                    acEd.WriteMessage("\n");
                    trans.Commit();
                }

            }
        }

        /// <summary>
        /// Like cmd_ShowSelected_Click, but it walks every entry in the list, checked or not, so
        /// all listed blocks become visible again.
        /// </summary>
        private void cmd_showall_Click(object sender, EventArgs e)
        {
            //
            // This sets the visibility of all listed blocks to true.
            //

            Database db = HostApplicationServices.WorkingDatabase;
            Autodesk.AutoCAD.ApplicationServices.Document doc = 
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor acEd = doc.Editor;

            using (doc.LockDocument())
            {
                Transaction trans = db.TransactionManager.StartTransaction();
                using (trans)
                {
                    BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    //for each listed item, get a reference
                    CheckedListBox.ObjectCollection col = clst_Blocks.Items;
                    foreach (String item in col)
                    {
                        //find all references and set visibility to true.
                        string blockName = item;
                        if (blockName.Contains("|"))
                        {
                            char[] _Del = new char[] { '|' };
                            string[] _s = blockName.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                            blockName = _s[1];
                        }
                        BlockTable btbl = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord btbr = (BlockTableRecord)trans.GetObject(btbl[blockName], OpenMode.ForRead, false);
                        ObjectIdCollection idBlock = btbr.GetBlockReferenceIds(false, false);
                        foreach (ObjectId id in idBlock)
                        {
                            BlockReference br = (BlockReference)trans.GetObject(id, OpenMode.ForWrite);
                            br.Visible = true;
                            br.Close();
                        }
                        btbr.Close();
                        btbl.Close();
                        doc.TransactionManager.QueueForGraphicsFlush();
                    }
                    bt.Close();
                    acEd.WriteMessage("\n");
                    trans.Commit();
                }

            }
        }


        /// <summary>
        /// Inserts one new reference of each checked block, asking at the command line for an
        /// insertion point for each block. Everything runs in one transaction that is committed
        /// after the last block.
        /// </summary>
        private void cmd_ok_Click_Insert(
            System.Object sender, 
            System.EventArgs e)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor acEd = doc.Editor;

            using (doc.LockDocument())
            {
                Transaction trans = db.TransactionManager.StartTransaction();
                using (trans)
                {
                    BlockTable bt1 = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    //for each selected item, get a reference
                    CheckedListBox.CheckedItemCollection col1 = clst_Blocks.CheckedItems;
                    
                    foreach (String item in col1)
                    {
                        string block_Name = item;
                        if (block_Name.Contains("|"))
                        {
                            char[] _Del = new char[] { '|' };
                            string[] _s = block_Name.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                            block_Name = _s[1];
                        }

                        // The prompt names the block being placed. Cancelling, or any other non-OK
                        // status, skips only that block and moves on to the next checked one.
                        PromptPointResult blockpos = acEd.GetPoint("\nEinfügepunkt für " 
                            + block_Name 
                            + ": ");
                        if (blockpos.Status != PromptStatus.OK) { continue; }
                        Point3d einfPunkt = blockpos.Value;

                        Autodesk.AutoCAD.DatabaseServices.BlockTable bt;
                        // The block table is read again for each block, and the target space is
                        // chosen per block from the current TileMode.
                        bt = (Autodesk.AutoCAD.DatabaseServices.BlockTable)trans.GetObject(db.BlockTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);

                        Autodesk.AutoCAD.DatabaseServices.BlockTableRecord btr;
                        // TileMode true means the Model tab is active, so the reference goes into
                        // model space; otherwise it is appended to the paper-space record.
                        if (db.TileMode)
                        {
                            btr = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)trans.GetObject(bt[Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.ModelSpace], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                        }
                        else
                        {
                            btr = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)trans.GetObject(bt[Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.PaperSpace], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                        }
                            
                        // The definition is opened to read its attribute definitions; the new
                        // BlockReference points at the same block-table id.
                        Autodesk.AutoCAD.DatabaseServices.BlockTableRecord blockDef = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)trans.GetObject(bt[block_Name], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                        Autodesk.AutoCAD.DatabaseServices.BlockReference blockRef = new Autodesk.AutoCAD.DatabaseServices.BlockReference(einfPunkt, bt[block_Name]);
                        try
                        {
                            // The reference is appended to the space and registered with the
                            // transaction before addBlockAttributes adds its attribute references.
                            btr.AppendEntity(blockRef);
                            trans.AddNewlyCreatedDBObject(blockRef, true);

                            addBlockAttributes(blockRef, blockDef, db.TransactionManager);
                        }
                        finally
                        {
                            if (blockRef != null)
                                blockRef.Dispose();
                        }
  
                        blockDef.Close();
  
                        btr.Close();
                        bt.Close();
                        doc.TransactionManager.QueueForGraphicsFlush();
                    }
                    bt1.Close();
                    acEd.WriteMessage("\n");
                    trans.Commit();
                }

            }
        }




        /// <summary>
        /// On every keystroke, marks txt_StkTextHoehe with an error icon while its text does not
        /// parse as a number in the current culture, and removes the mark once it does. Empty text
        /// fails to parse and is marked as well.
        /// </summary>
        private void txt_TextHoehe_TextChanged(
            System.Object sender, 
            System.EventArgs e)
            {
            System.Windows.Forms.Control _sender = (System.Windows.Forms.Control)sender;
            string _inputNumber = _sender.Text; 
            double _fNumber;  
            bool bSpace = double.TryParse(_inputNumber, out _fNumber);
            if (!bSpace)
                {
                EP_001.SetError(sender as System.Windows.Forms.Control, "Ungültige Eingabe");
                return;
                }
            else
            {
                EP_001.SetError(sender as System.Windows.Forms.Control, "");
            }

        }

        /// <summary>
        /// Repeats the same check after the box loses focus, so the error state matches the final
        /// text.
        /// </summary>
        private void txt_TextHoehe_Validated(
            System.Object sender, 
            System.EventArgs e)
        {
            System.Windows.Forms.Control _sender = (System.Windows.Forms.Control)sender;
            string _inputNumber = _sender.Text; 
            double _fNumber;  
            bool bSpace = double.TryParse(_inputNumber, out _fNumber);
            if (!bSpace)
            {
                EP_001.SetError(sender as System.Windows.Forms.Control, "Ungültige Eingabe");
                return;
            }
            else
            {
                EP_001.SetError(sender as System.Windows.Forms.Control, "");
            }

        }

        private void com_spalte1_Validating(
            System.Object sender, 
            System.ComponentModel.CancelEventArgs e)
        {
        }

        #endregion      ### MultiAttribute ###

        #region        ### Attribute ###

        /// <summary>
        /// Lets the user pick the tab-separated description file. If the dialog returns no file
        /// name, the box keeps its previous text.
        /// </summary>
        private void cmd_txtFile_Click(object sender, EventArgs e)
        {
            string lastFile;
            OpenFileDialog _OD = new OpenFileDialog();
            _OD.Filter = "Tabulator getrennte Textdatei|*.txt";
            _OD.DefaultExt = "*.txt";
            _OD.ShowDialog();
            lastFile = _OD.FileName;
            if (!string.IsNullOrEmpty(lastFile))
            {
                this.txt_txtFile.Text = lastFile;
            }

        }

        /// <summary>
        /// Reads a whole INI file into an Array[1][] whose element [0][0] holds the section names
        /// and [0][1] holds, for each section, an array of its lines split at '='. For '[A]',
        /// 'x=1', '[B]', 'y=2' this gives names {A, B} and lines {{[x,1]}, {[y,2]}}. A missing or
        /// unreadable file shows a message and returns null, so callers must check for null.
        /// </summary>
        private static System.Array INIGetAll(string FileName)
        {
            System.Collections.Generic.List<System.Array> var_Array2 = new System.Collections.Generic.List<System.Array>();
            System.Collections.Generic.List<System.Array> var_Array3 = new System.Collections.Generic.List<System.Array>();
            var Section = 0;
            var s_Dividor = new[] { '=' };
            System.Collections.Generic.List<string> _return = new System.Collections.Generic.List<string>();
            Array _returnVal;

            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    using (StreamReader oReader = new StreamReader(FileName))
                    {
                        string tmpStr;
                        while ((tmpStr = oReader.ReadLine()) != null)
                        {
                            // A line counts as a section header only if it both starts with '['
                            // and ends with ']'. At each header the lines gathered so far are
                            // stored as the previous section, except at the first header, where
                            // any lines before it are dropped by the Clear.
                            if ((tmpStr.StartsWith(("["))) & (tmpStr.EndsWith(("]"))))
                            {
                                // Every '[' and ']' in the header line is removed, not only the
                                // outer pair.
                                _return.Add(tmpStr.Replace("[", "").Replace("]", ""));
                                if (Section > 0)
                                {
                                    var_Array3.Add(var_Array2.ToArray());
                                }
                                var_Array2.Clear();
                                Section += 1;
                            }
                            else
                            {
                                // Every other line, including comment and blank lines, is split at
                                // each '=', so 'a=b=c' becomes three parts.
                                var_Array2.Add(tmpStr.Split(s_Dividor));
                            }
                        }
                    }

                    // The lines after the last header are stored once the file ends. A file
                    // without any header yields a single group of lines and an empty name array.
                    var_Array3.Add(var_Array2.ToArray());

                    _returnVal = var_Array3.ToArray();

                    Array[][] _ReturnValueArray = new Array[1][];
                    _ReturnValueArray[0] = new Array[2];
                    _ReturnValueArray[0][0] = _return.ToArray();
                    _ReturnValueArray[0][1] = _returnVal;

                    return _ReturnValueArray ;
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Datei konnte nicht gelesen werden!\rFehler: " + ex.Message, "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>
        /// Reads a text file into a flat list that alternates key and value. For each line
        /// containing a tab it adds the text before the first tab and everything after it, so
        /// 'A\tB\tC' adds 'A' and 'B\tC'. Lines without a tab are skipped. A missing or unreadable
        /// file shows a message and returns null.
        /// </summary>
        private static List<string> TabTxtFileRead(string FileName)
        {
            List<string> _retListe = new List<string>();
            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    // FileShare.ReadWrite lets the file be opened even while another program holds
                    // it open for reading or writing.
                    System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    using (System.IO.StreamReader oReader = new System.IO.StreamReader(fs))
                    {
                        System.Security.AccessControl.FileSecurity fileSecurity = System.IO.File.GetAccessControl(FileName);

                        string tmpStr = "";

                        while ((tmpStr = oReader.ReadLine()) != null)
                            {
                            // Only the first tab splits the line; any later tabs stay in the value
                            // part.
                            if ((tmpStr.IndexOfAny(new char[] { Convert.ToChar("\t") }) != -1))
                            {
                                _retListe.Add((tmpStr.Substring(0, tmpStr.IndexOfAny(new char[] { Convert.ToChar("\t") }))));
                                _retListe.Add((tmpStr.Substring(tmpStr.IndexOfAny(new char[] { Convert.ToChar("\t") }) + 1)));
                            }
                        }
                        return _retListe;
                    }
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Datei konnte nicht gelesen werden!\rFehler: " + ex.Message, "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

        }

        /// <summary>
        /// Returns the keys of one section: the text before the first '=' of each line between the
        /// header named Section and the next header. Section names must match exactly, including
        /// case. Lines starting with ';' are skipped, and a blank line inside the section yields an
        /// empty key. If the file is missing or unreadable, a message is shown and null is
        /// returned.
        /// </summary>
        private static System.Collections.Generic.List<string> INIGetKeys(string FileName, string Section)
        {
            bool bIsSection = false;
            char[] s_Dividor = { '=' };
            List<string> _return = new List<string>();

            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    using (StreamReader oReader = new StreamReader(FileName))
                    {
                        string tmpStr;
                        while ((tmpStr = oReader.ReadLine()) != null)
                        {
                            if ((tmpStr.StartsWith(("["))) & (tmpStr.EndsWith(("]"))))
                            {
                                // Every header resets the flag, so only lines under a matching
                                // header are collected; a section that appears twice in the file
                                // is collected both times.
                                if (tmpStr.Replace("[", "").Replace("]", "") == Section)
                                {
                                    bIsSection = true;
                                }
                                else
                                {
                                    bIsSection = false;
                                }
                            }
                            else if ((bIsSection == true) & (!tmpStr.StartsWith((";"))))
                            {
                                // Element 0 of the split is the key, so a line without '=' is
                                // returned whole.
                                _return.Add((tmpStr.Split(s_Dividor)[0]));
                            }
                        }
                        return _return;
                    }
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Datei konnte nicht gelesen werden!\rFehler: " + ex.Message, "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return null; 
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null; 
            }
        }

        /// <summary>
        /// Reads one value through the Win32 profile API with a 255-character buffer, so at most
        /// 254 characters come back. Only the text before the first ';' is kept, so a stored 'Wert
        /// ;Notiz' returns 'Wert '. A missing key returns an empty string. A missing file, or an
        /// empty section or key, shows a message and returns null.
        /// </summary>
        private static string INIReadKey(string FileName, string Section, string Key)
        {
            char[] s_Dividor = { ';' };
            if (System.IO.File.Exists(FileName))
            {
                if (System.Convert.ToBoolean(!Section.Equals("")) && System.Convert.ToBoolean(!Key.Equals("")))
                {
                    var STR = new System.Text.StringBuilder(255);
                    GetPrivateProfileString(Section, Key, "", STR, 255, FileName);
                    return STR.ToString().Split(s_Dividor)[0];
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Parameter sind unvollständig!", "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            return null;
        }      

        /// <summary>
        /// Gives a freshly created reference its attributes. For each non-constant attribute
        /// definition in blockDefinition it creates an AttributeReference, places it by the
        /// reference's BlockTransform and appends it to blockRef. tm must have an active
        /// transaction, because each new attribute is registered with it.
        /// </summary>
        public static void addBlockAttributes(
            Autodesk.AutoCAD.DatabaseServices.BlockReference blockRef, 
            Autodesk.AutoCAD.DatabaseServices.BlockTableRecord blockDefinition, 
            Autodesk.AutoCAD.DatabaseServices.TransactionManager tm)
        {
            Autodesk.AutoCAD.Geometry.Matrix3d oMat = blockRef.BlockTransform;


            // The definition is enumerated as object ids. Every entity, attribute or not, is
            // opened for read through tm and closed again.
            System.Collections.IEnumerator myEnumerator = blockDefinition.GetEnumerator();
            while (myEnumerator.MoveNext())
            {

                Autodesk.AutoCAD.DatabaseServices.DBObject balkenObjekt = tm.GetObject((Autodesk.AutoCAD.DatabaseServices.ObjectId)myEnumerator.Current, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                // The runtime type is compared for exact equality, so only objects whose type is
                // AttributeDefinition itself are taken, not subclasses.
                if (typeof(Autodesk.AutoCAD.DatabaseServices.AttributeDefinition) == balkenObjekt.GetType())
                {
                    Autodesk.AutoCAD.DatabaseServices.AttributeDefinition attDef = (Autodesk.AutoCAD.DatabaseServices.AttributeDefinition)balkenObjekt;
                    // Constant attributes are skipped; their value is held by the definition, so
                    // the reference needs no copy of it.
                    if (attDef.Constant == false)
                    {
                        Autodesk.AutoCAD.DatabaseServices.AttributeReference attRef = new Autodesk.AutoCAD.DatabaseServices.AttributeReference();
                        attRef.SetAttributeFromBlock(attDef, blockRef.BlockTransform);
                        // After SetAttributeFromBlock has taken the other properties from the
                        // definition, Position is set again: the definition's position is
                        // transformed into the reference's placement.
                        attRef.Position = attDef.Position.TransformBy(oMat);
                        // AppendAttribute attaches the attribute to the reference, and
                        // AddNewlyCreatedDBObject hands it to the transaction; each new attribute
                        // needs both calls.
                        blockRef.AttributeCollection.AppendAttribute(attRef);
                        tm.AddNewlyCreatedDBObject(attRef, true);
                    }
                }
                balkenObjekt.Close();
            }

        }

        /// <summary>
        /// Case-insensitive lookup in a two-column array. It returns column 1 of the last row whose
        /// column 0 equals _key ignoring case, or an empty string if no row matches. For
        /// {{'a','1'},{'A','2'}} and key 'A' the result is '2'.
        /// </summary>
        private string assoc(string[,] _liste, string _key)
        {
            string erg = "";
            // Every row is checked, so a later match overwrites an earlier one.
            for (int i = 0; i < _liste.GetLength(0); i++)
            {
                if (_liste[i, 0].ToUpper() == _key.ToUpper())
                {
                    erg = _liste[i, 1];
                }
            }
            return erg;
        }
        #endregion      ### Attribute ###

        #region        ### Move ###

        /// <summary>
        /// Moves the selected list entry one place up while keeping every check mark. It copies all
        /// names and check states into an array, then re-adds them with the selected entry and the
        /// one above it swapped.
        /// </summary>
        private void cmd_NachOben_Click(object sender, EventArgs e)
        {
            if (clst_Blocks.SelectedIndex >= 0)
            {
                int iListenCount = clst_Blocks.Items.Count;
                int iSelIndex = clst_Blocks.SelectedIndex;
                string sInsertValue = clst_Blocks.Items[iSelIndex].ToString();
                // The selected entry's text and check state are saved before the list is cleared.
                bool bSelect = clst_Blocks.CheckedIndices.Contains(iSelIndex);
                // Column 0 holds the entry text; column 1 holds 'select' or 'unselect' for its
                // check state.
                string[,] myListe = new string[iListenCount, 2];
                int iSaveIndex = clst_Blocks.SelectedIndex;
                bool bSate = false;


                //Daten in Array einlesen

                for (int i = 0; i < iListenCount; i++)
                {
                    myListe[i, 0] = clst_Blocks.Items[i].ToString();
                    if ((clst_Blocks.CheckedIndices.Contains(i)))
                    {
                        myListe[i, 1] = "select";
                    }
                    else
                    {
                        myListe[i, 1] = "unselect";
                    }
                }

                //Daten umsortieren

                // Liste im CLB stumm schalten
                clst_Blocks.Sorted = false;
                // Liste löschen

                clst_Blocks.Items.Clear();

                // Sorting is off and the list is empty, so entries appear in the order they are
                // added. Trace for [A, B, C] with C selected (index 2): i=0 adds A; i=1 is the
                // slot above the selection, so it adds C and remembers B; i=2 adds the remembered
                // B, giving [A, C, B]. If the top entry is selected there is no slot above it, and
                // the list stays the same.
                for (int i = 0; i < iListenCount; i++)
                {


                    // Each entry's saved check state is restored as it is re-added.
                    if (myListe[i, 1] == "select")
                    {
                        bSate = true;
                    }
                    else
                    {
                        bSate = false;
                    }

                    if (i + 1 == iSelIndex)
                    {
                        // Markieter Eintrag für:
                        clst_Blocks.Items.Add(sInsertValue, bSelect);
                        sInsertValue = myListe[i, 0];
                        bSelect = bSate;
                    }
                    else if (i == iSelIndex)
                    {
                        clst_Blocks.Items.Add(sInsertValue, bSelect);
                    }
                    else
                    {
                        clst_Blocks.Items.Add(myListe[i, 0], bSate);
                    }
                }

                // The selection follows the moved entry to its new index; an entry already at the
                // top stays selected at 0.
                if (iSelIndex > 0)
                {
                    clst_Blocks.SelectedIndex = (iSelIndex - 1);
                }
                else
                {
                    clst_Blocks.SelectedIndex = iSelIndex;
                }

            }
            else
            {
                // With nothing selected, a message is shown instead.
                System.Windows.Forms.MessageBox.Show("Kein Element gewählt!");
            }
            



        }

        /// <summary>
        /// Moves the selected entry one place down using the same rebuild as cmd_NachOben_Click.
        /// Here iSelIndex points at the entry below the selection.
        /// </summary>
        private void cmd_NachUnten_Click(object sender, EventArgs e)
        {
            if (clst_Blocks.SelectedIndex >= 0)
            {
                int iListenCount = clst_Blocks.Items.Count;
                int iSelIndex = clst_Blocks.SelectedIndex + 1;
                string sInsertValue = null;
                bool bSelect;
                // If the last entry is selected, there is no entry below. The selected entry
                // itself becomes the value to insert, so the rebuild puts it back in place and the
                // list is unchanged.
                if((iListenCount == iSelIndex)){
                    sInsertValue = clst_Blocks.Items[iSelIndex - 1].ToString();
                    bSelect = clst_Blocks.CheckedIndices.Contains(iSelIndex - 1);
                }
                else
                {
                    sInsertValue = clst_Blocks.Items[iSelIndex].ToString();
                    bSelect = clst_Blocks.CheckedIndices.Contains(iSelIndex);
                }

                string[,] myListe = new string[iListenCount, 2];
                int iSaveIndex = clst_Blocks.SelectedIndex;
                bool bSate = false;

                //Daten in Array
                for (int i = 0; i < iListenCount; i++)
                {
                    myListe[i, 0] = clst_Blocks.Items[i].ToString();
                    if ((clst_Blocks.CheckedIndices.Contains(i)))
                    {
                        myListe[i, 1] = "select";
                    }
                    else
                    {
                        myListe[i, 1] = "unselect";
                    }
                }

                // Daten umsortieren

                // Liste im CLB stumm schalten
                clst_Blocks.Sorted = false;
                // Liste löschen
                clst_Blocks.Items.Clear();

                // Trace for [A, B, C] with A selected: iSelIndex is 1 and B is held; i=0 adds B
                // and remembers A; i=1 adds A; i=2 adds C, giving [B, A, C].
                for (int i = 0; i < iListenCount; i++)
                {

                    if (myListe[i, 1] == "select")
                    {
                        bSate = true;
                    }
                    else
                    {
                        bSate = false;
                    }

                    if (i + 1 == iSelIndex)
                    {
                        // Markieter Eintrag für:
                        clst_Blocks.Items.Add(sInsertValue, bSelect);
                        sInsertValue = myListe[i, 0];
                        bSelect = bSate;
                    }
                    else if (i == iSelIndex)
                    {
                        clst_Blocks.Items.Add(sInsertValue, bSelect);
                    }
                    else
                    {
                        clst_Blocks.Items.Add(myListe[i, 0], bSate);
                    }
                }
                
                
                // Selects the moved entry at its new index; if the last entry could not move, it
                // stays selected.
                if (iListenCount == iSelIndex)
                {
                    clst_Blocks.SelectedIndex = (iSelIndex - 1);
                }
                else
                {
                    clst_Blocks.SelectedIndex = iSelIndex;
                }
                    
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Kein Element gewählt!");
            }
        }

        #endregion      ### Move ###
        /// <summary>
        /// Opens the about window without blocking the palette.
        /// </summary>
        private void cmd_about_Click(object sender, EventArgs e)
        {
            DT_Insert_About _mass = new DT_Insert_About();
            _mass.Show();
        }

        /// <summary>
        /// Runs whenever a tab is selected. On the Attribut tab the list is refilled with filter
        /// kind 7 and a third GetBlock argument of true, and cmd_ok is disabled. On any other tab
        /// cmd_ok is enabled again, and the list is left as it is.
        /// </summary>
        private void reg_Control1_Selected(object sender, TabControlEventArgs e)
        {
            System.Windows.Forms.TabControl _sender = (System.Windows.Forms.TabControl)sender;
            System.Windows.Forms.TabPage _getSel = _sender.SelectedTab;
            if (_getSel.Text == "Attribut")
            {
                String[][][] myBlockListe = DTInsertPanelAtts.GetBlock(7, "", true);

                String[] _block = new String[myBlockListe[0][0].Length];
                Array.Copy(myBlockListe[0][0], _block, myBlockListe[0][0].Length);


                clst_Blocks.Sorted = true;
                clst_Blocks.Items.Clear();
                clst_Blocks.Items.AddRange(_block);
                this.cmd_ok.Enabled = false;
            }
            else
            {
                this.cmd_ok.Enabled = true;
            }


            
        }

        #region        ### Import Export Exce ###
        /// <summary>
        /// Writes the attribute values of every reference of each checked block to Excel or to
        /// delimited text. For each block, the first matching reference writes a block-name line, a
        /// header of HANDLE plus the attribute tags, and its own values. Every further reference
        /// adds one line of handle and values. cmd_import_Click reads this same layout back.
        /// </summary>
        private void cmd_export_Click(object sender, EventArgs e)
        {
            // The delimiter list holds the two characters backslash and t as text; they are turned
            // into a real tab character, while ';' is used as it stands.
            string _delimiter = this.com_Trennzeichen.SelectedItem.ToString();
            
            if (_delimiter == @"\t")
            {
                _delimiter = "\t";
            }
            else
            {
                _delimiter = this.com_Trennzeichen.SelectedItem.ToString();
            }

            // Writing all blocks into one text file needs a target. The dialog is shown again
            // until a file name is chosen.
            while (chk_XLS.Checked && rdb_txt.Checked && this.txt_SelFile.Text == "")
            {
                OpenFileDialog _OD = new OpenFileDialog();
                _OD.CheckFileExists = false;
                _OD.Filter = "TextDatei|*.txt";
                _OD.DefaultExt = "*.txt";
                _OD.ShowDialog();
                if (!string.IsNullOrEmpty(_OD.FileName))
                {
                    this.txt_SelFile.Text = _OD.FileName;
                }
            }
            
            // i and j are the 1-based Excel row and column. iAnzZeile counts the blocks handled so
            // far and numbers the sheet and file names.
            int i = 1;
            int j = 1;
            bool bGetAtt = true;
            bool bIstDyn = false;
            bool bMatch = true;
            string sAttTest = "";
            string sAttHeader = "";
            string sAttValues = "";
            string _sBlockName = "";
            int iAnzZeile = 0;

            System.Windows.Forms.FolderBrowserDialog _FB = new FolderBrowserDialog();
            string sPath = "";

            Database _Seldb = HostApplicationServices.WorkingDatabase;
            Autodesk.AutoCAD.ApplicationServices.Document _SelDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor _SelAcEd = _SelDoc.Editor;
            BlockTable _bt;

            using (_SelDoc.LockDocument())
            {
                Transaction _Trans = _Seldb.TransactionManager.StartTransaction();
                using (_Trans)
                {
                    _bt = (BlockTable)_Trans.GetObject(_Seldb.BlockTableId, OpenMode.ForRead);

                    // Excel output goes into a new workbook in the instance StartExcel returns. If
                    // Excel cannot be started, the handler returns at once.
                    if (rdb_xls.Checked)
                    {
                        var _sf = new LansaRio.StringFunctions();
                        Microsoft.Office.Interop.Excel._Application _Excel = StartExcel();
                        if (_Excel == null)
                        {
                            return;
                        }

                        Workbook _WB = null;
                        if (!(_Excel == null))
                        {
                            _WB = _Excel.ActiveWorkbook;
                        }
                        // A new blank workbook is added; in single-sheet mode all blocks are
                        // written to its active sheet, one below the other.
                        _WB = _Excel.Workbooks.Add(""); 

                        Microsoft.Office.Interop.Excel.Worksheet excelSheet = _WB.ActiveSheet;

                        CheckedListBox.CheckedItemCollection col1 = clst_Blocks.CheckedItems;
                        foreach (String item in col1)
                        {
                            string block_Name = item;
                            if (block_Name.Contains("|"))
                            {
                                char[] _Del = new char[] { '|' };
                                string[] _s = block_Name.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                                block_Name = _s[1];
                            }
                            // Unless chk_XLS asks for a single sheet, each block gets its own new
                            // worksheet and writing restarts at row 1. The sheet is named from a
                            // running number and the block name shortened by
                            // StringFunctions.ToName.
                            if (!chk_XLS.Checked)
                            {
                                excelSheet = _WB.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                                _sBlockName = iAnzZeile + "-" + _sf.ToName(block_Name.ToString(), "", 27);
                                iAnzZeile += 1;
                                excelSheet.Name = _sBlockName;
                                i = 1;
                            }

                            bIstDyn = false;
                            // The checked name is looked up in the block table, and its record
                            // tells whether the block is dynamic.
                            BlockTableRecord _btr = (BlockTableRecord)_Trans.GetObject(_bt[block_Name], OpenMode.ForRead, false);
                            bIstDyn = _btr.IsDynamicBlock;

                            // For a dynamic block the filter also admits anonymous references. In
                            // the name pattern a comma separates alternatives, the backquote makes
                            // the next '*' literal and '#' stands for one digit, so ',`*U#*' adds
                            // names such as '*U12'.
                            if (bIstDyn) {
                                sAttTest = ",`*U#*";
                            } else {
                                 sAttTest = "";
                            }
                             // bGetAtt stays true until the first matching reference of this block
                             // has written the name and header rows.
                             bGetAtt = true;

                             TypedValue[] filList = new TypedValue[]
                                    {
                                        new TypedValue((int)DxfCode.Operator, "<and"),
                                        new TypedValue((int)DxfCode.Start,"INSERT"),
                                        new TypedValue((int)DxfCode.BlockName,block_Name + sAttTest),
                                        new TypedValue((int)DxfCode.Operator,"and>")
                                    };
                            SelectionFilter filter = new SelectionFilter(filList);
                            // SelectAll searches the drawing for INSERT entities matching the
                            // filter. A non-OK status, for example when nothing matches, only
                            // writes a message.
                            PromptSelectionResult selRes = _SelAcEd.SelectAll(filter);
                            if (selRes.Status == PromptStatus.OK)
                            {
                                // The number of references found is written to the command line,
                                // as 'entity' or 'entities' depending on the count.
                                _SelAcEd.WriteMessage("\nFound {0} entit{1}.", selRes.Value.Count, (selRes.Value.Count == 1 ? "y" : "ies"));
                                ObjectIdCollection _colId = new ObjectIdCollection(selRes.Value.GetObjectIds());
                                foreach (ObjectId _blRefID in _colId)
                                {
                                    BlockReference _blRef = _Trans.GetObject(_blRefID, OpenMode.ForRead) as BlockReference;
                                    // References found through the anonymous-name wildcard are
                                    // kept only if their dynamic definition is the checked block,
                                    // so anonymous references of other dynamic blocks are left
                                    // out.
                                    if (bIstDyn)
                                    {
                                        _btr = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)_Trans.GetObject(_blRef.DynamicBlockTableRecord, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                                        bMatch = _btr.Name == block_Name;
                                    }
                                    else
                                    {
                                        bMatch = true;
                                    }
                                    if (bMatch)
                                    {
                                        _SelAcEd.WriteMessage("\nBlockreferenz: " + _blRef.Name);
                                        if (bGetAtt)
                                        {
                                            // Excel cells are 1-based. Trace from row 1: the block
                                            // name goes to (1,1), 'HANDLE' to (2,1) and the handle
                                            // to (3,1); tags fill row 2 and values row 3 from
                                            // column 2 on. Afterwards the row is 4 and the column
                                            // 1, where later references each write one row.
                                            Microsoft.Office.Interop.Excel.Range rng = excelSheet.Cells[i, j];
                                            rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, block_Name);
                                            i += 1;
                                            rng = excelSheet.Cells[i, j];
                                            rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, "HANDLE");
                                            rng = excelSheet.Cells[i + 1, j];
                                            // The leading apostrophe makes Excel store the handle
                                            // as text, so hex handles such as '1E5' or '12' are
                                            // not turned into numbers.
                                            rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, "'" + _blRef.Handle);
                                            j += 1;
                                            foreach (ObjectId _blAtRefId in _blRef.AttributeCollection)
                                            {
                                                AttributeReference _blRefA = _Trans.GetObject(_blAtRefId, OpenMode.ForRead) as AttributeReference;
                                                _SelAcEd.WriteMessage("\n" + _blRefA.Tag + ": " + _blRefA.TextString.ToString());
                                                rng = excelSheet.Cells[i, j];
                                                rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, _blRefA.Tag);
                                                rng = excelSheet.Cells[i + 1, j];
                                                var s = _blRefA.TextString;
                                                dynamic ss = s.Trim();
                                                // Values that dtIsDouble accepts with ',' as
                                                // separator are written as numbers after the comma
                                                // is switched to a point, so '2,5' becomes 2.5.
                                                // Values accepted with '.' are converted directly,
                                                // and anything else is written as trimmed text.
                                                // dynamic lets ss hold either a string or a double.
                                                if (s.Trim() != "" && s.Trim().dtIsDouble(','))
                                                {
                                                    s = s.Trim().Replace(",", ".");
                                                    ss = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                else if (s.Trim() != "" && s.Trim().dtIsDouble('.'))
                                                {
                                                    ss = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault,ss);
                                                j += 1;
                                            }
                                            // Moves past the header row and the first value row,
                                            // ready for the next reference.
                                            j = 1;
                                            i += 1;
                                            i += 1;
                                            bGetAtt = false;
                                        }
                                        else
                                        {
                                            // Later references write the handle in column 1 and
                                            // attribute values from column 2, in their own
                                            // attribute order. They line up under the header only
                                            // when every reference has the same attributes in the
                                            // same order.
                                            Microsoft.Office.Interop.Excel.Range rng = excelSheet.Cells[i, j];
                                            rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, "'" + _blRef.Handle);
                                            j += 1;
                                            foreach (ObjectId _blAtRefId in _blRef.AttributeCollection)
                                            {
                                                AttributeReference _blRefA = _Trans.GetObject(_blAtRefId, OpenMode.ForRead) as AttributeReference;
                                                _SelAcEd.WriteMessage("\n" + _blRefA.Tag + ": " + _blRefA.TextString.ToString());
                                                rng = excelSheet.Cells[i, j];
                                                var s = _blRefA.TextString;
                                                dynamic ss = s.Trim();
                                                if (s.Trim() != "" && s.Trim().dtIsDouble(','))
                                                {
                                                    s = s.Trim().Replace(",", ".");
                                                    ss = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                else if (s.Trim() != "" && s.Trim().dtIsDouble('.'))
                                                {
                                                    ss = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, ss);
                                                j += 1;
                                            }
                                            j = 1;
                                            i += 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                _SelAcEd.WriteMessage("\nNIX GEFUNDEN!");
                            }
                        }
                        _SelAcEd.WriteMessage("\n");
                    }
                    else
                    {
                        // Text output. The writer opened on tmpDTInsertPanel.txt, relative to the
                        // current directory, is replaced at the first block by the writer for that
                        // block's file or the shared file.
                        System.IO.StreamWriter SW = new System.IO.StreamWriter("tmpDTInsertPanel.txt");
                        var _sf = new LansaRio.StringFunctions();
                        CheckedListBox.CheckedItemCollection col1 = clst_Blocks.CheckedItems;
                        foreach (String item in col1)
                        {
                            string block_Name = item;
                            if (block_Name.Contains("|"))
                            {
                                char[] _Del = new char[] { '|' };
                                string[] _s = block_Name.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                                block_Name = _s[1];
                            }
                            // Separate files: at the first block a folder is chosen once and
                            // reused for all blocks. Each block writes '<number>-<name>.txt'
                            // there, with the name shortened by ToName. If the folder dialog is
                            // cancelled, the path is empty and the files go to the current working
                            // directory.
                            if (iAnzZeile == 0 && !chk_XLS.Checked)
                            {                              
                                _FB.ShowNewFolderButton = true;
                                _FB.Description = "Bitte wählen Sie das Verzeichnis, in dem die Textdateien gespeichert werden sollen";
                                _FB.ShowDialog();
                                sPath = _FB.SelectedPath;
                                if (!string.IsNullOrEmpty(sPath))
                                {
                                    sPath += "\\";
                                }
                                _sBlockName = iAnzZeile + "-" + _sf.ToName(block_Name.ToString(), "", 20);
                                SW = new System.IO.StreamWriter(sPath + _sBlockName + ".txt");
                            }
                            else if (iAnzZeile > 0 && !chk_XLS.Checked)
                            {
                                _sBlockName = iAnzZeile + "-" + _sf.ToName(block_Name.ToString(), "", 20);
                                SW = new System.IO.StreamWriter(sPath + _sBlockName + ".txt");
                            }
                            else if (chk_XLS.Checked && iAnzZeile == 0)
                            {
                                SW = new System.IO.StreamWriter(this.txt_SelFile.Text);
                            }
                            iAnzZeile += 1;
                            bIstDyn = false;
                            BlockTableRecord _btr = (BlockTableRecord)_Trans.GetObject(_bt[block_Name], OpenMode.ForRead, false);
                            bIstDyn = _btr.IsDynamicBlock;

                            if (bIstDyn)
                            {
                                sAttTest = ",`*U#*";
                            }
                            else
                            {
                                sAttTest = "";
                            }
                            bGetAtt = true;

                            TypedValue[] filList = new TypedValue[]
                                    {
                                        new TypedValue((int)DxfCode.Operator, "<and"),
                                        new TypedValue((int)DxfCode.Start,"INSERT"),
                                        new TypedValue((int)DxfCode.BlockName,block_Name + sAttTest),
                                        new TypedValue((int)DxfCode.Operator,"and>")
                                    };
                            SelectionFilter filter = new SelectionFilter(filList);
                            PromptSelectionResult selRes = _SelAcEd.SelectAll(filter);
                            if (selRes.Status == PromptStatus.OK)
                            {
                                _SelAcEd.WriteMessage("\nFound {0} entit{1}.", selRes.Value.Count, (selRes.Value.Count == 1 ? "y" : "ies"));
                                ObjectIdCollection _colId = new ObjectIdCollection(selRes.Value.GetObjectIds());
                                foreach (ObjectId _blRefID in _colId)
                                {
                                    BlockReference _blRef = _Trans.GetObject(_blRefID, OpenMode.ForRead) as BlockReference;
                                    if (bIstDyn)
                                    {
                                        _btr = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)_Trans.GetObject(_blRef.DynamicBlockTableRecord, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                                        bMatch = _btr.Name == block_Name;
                                    }
                                    else
                                    {
                                        bMatch = true;
                                    }
                                    if (bMatch)
                                    {
                                        _SelAcEd.WriteMessage("\nBlockreferenz: " + _blRef.Name);
                                        if (bGetAtt)
                                        {
                                            SW.WriteLine(block_Name.ToString());
                                            // Header and value lines are built with a delimiter
                                            // after each field, and the last character is then cut
                                            // off. With ';', tags A and B holding 1 and 2, and
                                            // handle 2F, this writes 'HANDLE;A;B' and '2F;1;2'.
                                            // Handle.ToString gives the hex form that
                                            // cmd_import_Click parses back with base 16.
                                            sAttHeader = "HANDLE" + _delimiter;

                                            sAttValues = _blRef.Handle.ToString() + _delimiter;

                                            foreach (ObjectId _blAtRefId in _blRef.AttributeCollection)
                                            {

                                                AttributeReference _blRefA = _Trans.GetObject(_blAtRefId, OpenMode.ForRead) as AttributeReference;
                                                _SelAcEd.WriteMessage("\n" + _blRefA.Tag + ": " + _blRefA.TextString.ToString());
                                                sAttHeader = sAttHeader + _blRefA.Tag + _delimiter;
                                                sAttValues = sAttValues + _blRefA.TextString + _delimiter;
                                            }

                                            sAttValues = sAttValues.Remove(sAttValues.Length - 1);
                                            sAttHeader = sAttHeader.Remove(sAttHeader.Length - 1);

                                            SW.WriteLine(sAttHeader);
                                            SW.WriteLine(sAttValues);
                                            sAttValues = "";
                                            bGetAtt = false;
                                        }
                                        else
                                        {
                                            sAttValues = _blRef.Handle.ToString() + _delimiter;
                                            foreach (ObjectId _blAtRefId in _blRef.AttributeCollection)
                                            {
                                                AttributeReference _blRefA = _Trans.GetObject(_blAtRefId, OpenMode.ForRead) as AttributeReference;
                                                _SelAcEd.WriteMessage("\n" + _blRefA.Tag + ": " + _blRefA.TextString.ToString());
                                                sAttValues = sAttValues + _blRefA.TextString + _delimiter;
                                            }
                                            sAttValues = sAttValues.Remove(sAttValues.Length - 1);
                                            SW.WriteLine(sAttValues);
                                            sAttValues = "";
                                        }
                                    }
                                }
                                // In separate-file mode the block's file is closed once its
                                // references are written; this happens only when the selection
                                // found references.
                                if (!chk_XLS.Checked)
                                {
                                    SW.Close();
                                }
                            }
                            else
                            {
                                _SelAcEd.WriteMessage("\nNIX GEFUNDEN!");
                            }

                            // In single-file mode the shared file is closed after the last checked
                            // block, when iAnzZeile reaches the number of checked items.
                            if (chk_XLS.Checked && rdb_txt.Checked && iAnzZeile==col1.Count)
                            {
                                SW.Close();
                            }
                        }
                        _SelAcEd.WriteMessage("\n");
                    }
                    // A single commit covers both output branches.
                    _Trans.Commit();
                }  
            }     
        }

        /// <summary>
        /// Starts a new visible Excel instance and returns it. If neither attempt works, it shows
        /// messages and returns null, which every caller here tests before going on.
        /// </summary>
        internal static Microsoft.Office.Interop.Excel._Application StartExcel()
        {
            Microsoft.Office.Interop.Excel._Application _app;
            try
            {
                _app = new Microsoft.Office.Interop.Excel.ApplicationClass();
                _app.Visible = true;
            }
                catch
                {
                MessageBox.Show("Excel nicht gestartet!\nVersuche Excel zu starten!");
                try {
                    // Second attempt: create the COM object from its class id through Activator
                    // and cast it to the Excel Application interface.
                    _app = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                    _app.Visible = true;
                }
                catch {
                    MessageBox.Show("Kann Excel nicht starten");
                    _app = null;
                }
            }
            return _app;
        }

        /// <summary>
        /// Returns the workbook for ExcelFileName. A workbook already open in this Excel instance
        /// whose file name matches, compared without its folder and ignoring case, is reused;
        /// otherwise the file is opened. The result is activated. If opening fails, a message is
        /// shown and null is returned.
        /// </summary>
        private Workbook OpenXLS(Microsoft.Office.Interop.Excel._Application excel, string ExcelFileName)
        {
            char[] _FilePath = { Convert.ToChar("\\") };
            string[] _SplittedFileName = ExcelFileName.Split(_FilePath);
            string _FileName = _SplittedFileName[(_SplittedFileName.GetUpperBound(0))].ToLower();
            Workbook _Workbook = null;

            // Only the last path segment is compared, so 'C:\a\Liste.xlsx' matches an open
            // 'D:\b\liste.xlsx'. If several workbooks match, the last one in the collection wins.
            foreach (Workbook theWorkbook in excel.Workbooks)
            {
                string[] _CheckTheFile = theWorkbook.FullName.Split(_FilePath);
                string _OpenFile = _CheckTheFile[(_CheckTheFile.GetUpperBound(0))];
      
                if (_OpenFile.ToLower() == _FileName)
                {
                    _Workbook = theWorkbook;                 
                }
            }
            if ((_Workbook==null))
            {
                try
                {
                    // Arguments in Workbooks.Open order: file name; do not update links; not
                    // read-only; format code 5; empty open and write passwords; ignore the
                    // read-only recommendation; Windows origin; no delimiter; editable; no notify;
                    // default converter; not added to the recently-used list; local settings;
                    // normal load.
                    _Workbook = excel.Workbooks.Open(
                        ExcelFileName,
                        ExcelKonstanten.UpdateLinks.DontUpdate, 
                        false,
                        ExcelKonstanten.Format.Nothing,
                        "","",
                        true, 
                        Microsoft.Office.Interop.Excel.XlPlatform.xlWindows,
                        "",
                        true, 
                        false,
                        ExcelKonstanten.Converter.Default,
                        false,
                        true,
                        ExcelKonstanten.CorruptLoad.NormalLoad
                    );
                }
                catch
                {
                    MessageBox.Show(ExcelFileName + " wurde nicht gefunden!");
                    _Workbook = null;
                }
            }
            if((_Workbook!=null))
            {
                try
                {
                    // If Activate fails, the error is ignored and the workbook is still returned.
                    _Workbook.Activate();
                }
                catch
{
}
            }
            return _Workbook;
        }

        /// <summary>
        /// Writes attribute values back into the drawing from the layout cmd_export_Click produces.
        /// After a header row starting with HANDLE, each row names a reference by its hex handle
        /// and gives values for the tags in the header. Tags are matched exactly, including case,
        /// and attributes whose tag is not in the header keep their value.
        /// </summary>
        private void cmd_import_Click(object sender, EventArgs e)
        {
            string _delimiter = this.com_Trennzeichen.SelectedItem.ToString();
            if (_delimiter == @"\t")
            {
                _delimiter = "\t";
            }
            else
            {
                _delimiter = this.com_Trennzeichen.SelectedItem.ToString();
            }
            // Convert.ToChar needs a one-character string, and both the converted tab and ';' are
            // one character.
            char tDelimiter = Convert.ToChar(_delimiter);
            LansaRio.ReDim _RD = new LansaRio.ReDim();

            // Excel input reads the active sheet row by row through the cells' displayed Text.
            if (rdb_xls.Checked)
            {
                Microsoft.Office.Interop.Excel._Application _Excel = StartExcel();
                if (_Excel == null)
                {
                    return;
                }
                Workbook _WB = null;

                if (!(_Excel==null))
                {
                    _WB = _Excel.ActiveWorkbook;
                }
                Microsoft.Office.Interop.Excel.Worksheet excelSheet = _Excel.ActiveSheet;

                int i = 1;
                int iStart = 1;
                Range rng = excelSheet.Cells[i, iStart];
                bool bStart;
                bStart = false;
                string[] sH1 = new string[1];

                Database _Seldb = HostApplicationServices.WorkingDatabase;
                Autodesk.AutoCAD.ApplicationServices.Document _SelDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Editor _SelAcEd = _SelDoc.Editor;

                using (_SelDoc.LockDocument())
                {
                    Transaction _Trans = _Seldb.TransactionManager.StartTransaction();
                    using (_Trans)
                    {
                        // Rows are read from row 1 down until the first row whose column-1 cell
                        // shows empty text.
                        while (rng.Text.ToString() != "")
                        {
                            bStart = false;
                            // sR pairs each header name with a cell value; it is sized from the
                            // header as it stands before this row is read.
                            string[,] sR = new string[sH1.GetLength(0), 2];

                                // A HANDLE row starts a new header. sH1[0] becomes HANDLE, and the
                                // tags to its right are collected up to the first empty cell, with
                                // ReDimToString applied to the array before each tag is stored at
                                // its column index minus 1.
                                if (rng.Text.ToString() == "HANDLE")
                                {
                                    // Kopfzeile: Attributnamen einlesen
                                    sH1[0] = "HANDLE";
                                    iStart += 1;
                                    rng = excelSheet.Cells[i, iStart];
                                    while (rng.Text.ToString() != "")
                                    {
                                        sH1 = _RD.ReDimToString(sH1);
                                        sH1[iStart - 1] = rng.Text.ToString();
                                        iStart += 1;
                                        rng = excelSheet.Cells[i, iStart];
                                    }
                                }
                                else  if (sH1[0] != null && sH1[0]=="HANDLE")
                                {
                                    // Any other row counts as data once a header exists. Each
                                    // header name is paired with the cell in the same column, so
                                    // sR[0,1] holds the handle text.
                                    for (int j = 0; j < sH1.GetLength(0); j++)
                                    {
                                        rng = excelSheet.Cells[i, iStart];
                                        sR[j,0] = sH1[j];
                                        sR[j,1] = rng.Text.ToString();
                                        iStart += 1;
                                    }
                                    bStart = true;
                                }
                                if (bStart)
                                {

                                    try
                                    {
                                        string _h = sR[0, 1];
                                        // The handle text is parsed as hexadecimal. A row whose
                                        // first cell is not hex, such as the block-name row
                                        // exported above each header, makes this throw. The outer
                                        // catch then resets sH1, so the next HANDLE row starts a
                                        // fresh header.
                                        Handle _hd = new Handle(Convert.ToInt64(_h, 16));
                                        // GetObjectId with createIfNotFound false looks the handle
                                        // up in this drawing.
                                        ObjectId _Id = _Seldb.GetObjectId(false, _hd, 0);
                                        try
                                        {
                                            // 'as' yields null when the handle belongs to
                                            // something other than a block reference, and that row
                                            // is skipped. Other failures while opening or writing
                                            // show the numbered message.
                                            BlockReference att = _Trans.GetObject(_Id, OpenMode.ForWrite) as BlockReference;
                                            if (att != null)
                                            {
                                                foreach (ObjectId blkatt in att.AttributeCollection)
                                                {
                                                    
                                                    AttributeReference blkAttRef = _Trans.GetObject(blkatt, OpenMode.ForWrite) as AttributeReference;
                                                    // Index 0 of the pairs is HANDLE, so tag matching
                                                    // starts at 1. A tag that appears twice in the
                                                    // header is set twice, and the later column wins.
                                                    for (int m = 1; m < sR.GetLength(0); m++)
                                                    {
                                                        string sS1 = sR[m, 0];
                                                        string sS2 = sR[m, 1];
                                                        if (blkAttRef.Tag == sS1)
                                                        {
                                                            blkAttRef.TextString = sS2;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            MessageBox.Show("001 - Fehler aufgetreten!");
                                        }
                                    }
                                    catch
                                    {
                                        sH1 = new string[1];
                                    }


                                }

                            // Each row restarts at column 1.
                            iStart = 1;
                            i += 1;
                            rng = excelSheet.Cells[i, iStart];
                        }
                        _Trans.Commit();
                    }
                }
            }
            else
            {

                // Text input: every line of txt_SelFile is first read into sH1, with the array
                // passed through ReDimToString whenever more lines follow.
                string[] sH1 = new string[1];
                int si = 0;
                System.IO.StreamReader SW1 = new System.IO.StreamReader(this.txt_SelFile.Text);
                while (!(SW1.EndOfStream))
                {
                    sH1[si] = SW1.ReadLine();
                    if (!(SW1.EndOfStream))
                    {
                        sH1 = _RD.ReDimToString(sH1);
                        si += 1;
                    }
                }
                bool bStart;
                bStart = false;
                string[] _s = new string[1];

                Database _Seldb = HostApplicationServices.WorkingDatabase;
                Autodesk.AutoCAD.ApplicationServices.Document _SelDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Editor _SelAcEd = _SelDoc.Editor;

                using (_SelDoc.LockDocument())
                {
                    Transaction _Trans = _Seldb.TransactionManager.StartTransaction();
                    using (_Trans)
                    {
                        for (int r = 0; r < sH1.GetLength(0); r++)
                        {
                            // The line is split at every delimiter, and empty fields are kept, so
                            // positions stay aligned with the header.
                            string[] sR = sH1[r].Split(tDelimiter);
                            bStart = false;

                            // A line whose field count differs from the current header clears the
                            // header. A data line must therefore have exactly as many fields as
                            // the header, and the one-field block-name line before each header
                            // resets it. With header 'HANDLE;A;B', the line '2F;1;2' sets A to 1
                            // and B to 2 on the reference with handle 2F.
                            if (sR.GetLength(0) != _s.GetLength(0))
                            {
                                _s = new string[1];
                            }

                            string[,] _b = new string[_s.GetLength(0), 2];

                            // A line starting with HANDLE becomes the new header.
                            if (sR[0] == "HANDLE")
                            {
                                _s = sR;
                                
                            }
                            else if (_s[0] != null && _s[0] == "HANDLE")
                            {
                                for (int ii=0; ii < _s.GetLength(0); ii++) {
                                    _b[ii, 0] = _s[ii];
                                    _b[ii, 1] = sR[ii];
                                }
                                bStart = true;
                            }

                            if (bStart)
                            {
                                // Uses the same hex handle lookup as the Excel branch. Lines whose
                                // handle text does not parse are skipped silently by the outer
                                // catch.
                                try
                                {
                                    string _h = _b[0, 1];
                                    Handle _hd = new Handle(Convert.ToInt64(_h, 16));
                                    ObjectId _Id = _Seldb.GetObjectId(false, _hd, 0);
                                    try
                                    {
                                        BlockReference att = _Trans.GetObject(_Id, OpenMode.ForWrite) as BlockReference;
                                        if (!(att == null))
                                        {
                                            foreach (ObjectId blkatt in att.AttributeCollection)
                                            {

                                                AttributeReference blkAttRef = _Trans.GetObject(blkatt, OpenMode.ForWrite) as AttributeReference;
                                                for (int m = 1; m < _b.GetLength(0); m++)
                                                {
                                                    string sS1 = _b[m, 0];
                                                    string sS2 = _b[m, 1];
                                                    if (blkAttRef.Tag == sS1)
                                                    {
                                                        blkAttRef.TextString = sS2;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        MessageBox.Show("001 - Fehler aufgetreten!");
                                    }
                                }
                                catch 
                                {
                                }
                            }
                        }
                        _Trans.Commit();
                    }
                }
                
                // The reader is closed only after the transaction has been committed.
                SW1.Close();
            }

        }
        #endregion      ### Import Export ###

        /// <summary>
        /// Lets the user pick the import/export file, filtered to 'txt' or 'xls' depending on the
        /// chosen type, and then refreshes the button states.
        /// </summary>
        private void cmd_SelFile_Click(object sender, EventArgs e)
        {
            string _Exten = "xls";
            if (this.rdb_txt.Checked)
            {
                _Exten = "txt";
            }
            LansaRio.FileHandling _FH = new LansaRio.FileHandling();
            this.txt_SelFile.Text = _FH.FileOpenDialog(_Exten,false);
            this.CheckImExPortbuttons();
        }

        /// <summary>
        /// Switches the wording of chk_XLS between one text file and one worksheet, shows the
        /// delimiter choice only for text files, and refreshes the button states.
        /// </summary>
        private void rdb_txt_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdb_txt.Checked)
            {
                this.chk_XLS.Text = "in eine Textdatei";
                this.com_Trennzeichen.Visible = true;
                this.lbl_Trennzeichen.Visible = true;
            }
            else
            {
                this.chk_XLS.Text = "auf ein Tabellenblatt";
                this.com_Trennzeichen.Visible = false;
                this.lbl_Trennzeichen.Visible = false;
            }
            this.CheckImExPortbuttons();
        }

        /// <summary>
        /// Excel import and export do not read txt_SelFile, so both buttons are enabled without
        /// checking it.
        /// </summary>
        private void CheckExcelSelectImport()
        {
            this.cmd_import.Enabled = true;
        }

        private void CheckExcelSelectExport()
        {
            this.cmd_export.Enabled = true;
        }
        
        /// <summary>
        /// Text import needs txt_SelFile to name an existing file.
        /// </summary>
        private void CheckTextSelectImport()
        {
            if (!(this.txt_SelFile.Text == "" || System.IO.File.Exists(this.txt_SelFile.Text) == false)) {
                this.cmd_import.Enabled = true;
            }
            else {
                this.cmd_import.Enabled = false;
            }
        }

        /// <summary>
        /// Text export to separate files needs no path, because a folder is asked for during
        /// export. Export to one file needs a non-empty path, which need not exist yet.
        /// </summary>
        private void CheckTextSelectExport()
        {
            if (!this.chk_XLS.Checked)
            {
                this.cmd_export.Enabled = true;
            }
            else if (this.chk_XLS.Checked)
            {
                if (!(this.txt_SelFile.Text == ""))
                {
                    this.cmd_export.Enabled = true;
                }
                else
                {
                    this.cmd_export.Enabled = false;
                }
            }
            else
            {
                this.cmd_export.Enabled = false;
            }
        }

        /// <summary>
        /// Called when the file type, the single-file option or the path changes, and after a file
        /// is picked, so the buttons match the current inputs.
        /// </summary>
        private void CheckImExPortbuttons()
        {
            if (this.rdb_txt.Checked)
            {
                this.CheckTextSelectImport();
                this.CheckTextSelectExport();
            }
            if (this.rdb_xls.Checked)
            {
                this.CheckExcelSelectImport();
                this.CheckExcelSelectExport();
            }
        }

        private void chk_XLS_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckImExPortbuttons();
        }

        private void txt_SelFile_TextChanged(object sender, EventArgs e)
        {
            this.CheckImExPortbuttons();
        }

        /// <summary>
        /// Builds a parts list or legend through BlockAttribValCounter.Test. It collects the
        /// checked block names, works out which table column holds symbol, count, name and
        /// description from the four column choices, loads optional descriptions from a
        /// tab-separated file, and passes all settings on.
        /// </summary>
        private void cmd_StkInsert_ClickNew()
        {
            bool _b = this.rdb_Stueckliste.Checked;
            string _s = "";
            SelTabStyle _mdlg;
            // When a table style is wanted, the modal SelTabStyle dialog supplies its name;
            // otherwise _s stays empty.
            if (chk_StkTableStyle.Checked)
            {
                _mdlg = new SelTabStyle();
                _mdlg.ShowDialog();
                _s = _mdlg._StyleName;
                _mdlg.Dispose();
            }

            CheckedListBox.CheckedItemCollection col1 = clst_Blocks.CheckedItems;
            System.Collections.Generic.List<string> bliste = new System.Collections.Generic.List<string>();
            foreach (String item in col1)
            {
                string block_Name = item;
                if (block_Name.Contains("|"))
                {
                    char[] _Del = new char[] { '|' };
                    string[] _cD = block_Name.Split(_Del);
                    block_Name = _cD[1];
                }
                bliste.Add(block_Name);
            }

            // iBuildSchema starts at the four possible columns and loses one for each combo set to
            // 'not used', giving the number of columns actually shown.
            int iBuildSchema = 4;
            int iZeile1 = -1, iZeile2 = -1, iZeile3 = -1, iZeile4 = -1;
            //Spalte 1
            if (com_Stkspalte1.SelectedIndex == 0) {
                iBuildSchema = iBuildSchema - 1;
            }

            if (com_Stkspalte2.SelectedIndex == 0) {
                iBuildSchema = iBuildSchema - 1;
            }

            if (com_Stkspalte3.SelectedIndex == 0) {
                iBuildSchema = iBuildSchema - 1;
            }

            if (com_Stkspalte4.SelectedIndex == 0) {
                iBuildSchema = iBuildSchema - 1;
            }

            // Each used combo, in order, takes the next position in sSchemaStk and stores that
            // position in the variable for its kind: iZeile1 symbol, iZeile2 count, iZeile3 block
            // name, iZeile4 description. Kinds not chosen stay -1. Unused combos take no position,
            // so choices 3, 0, 2, 0 give Blockname at 0 and count at 1. If a kind is chosen twice,
            // the later column's position wins.
            int iPosFeld = -1;
            if (iBuildSchema >= 1)
            {


                string[] sSchemaStk = new string[iBuildSchema];

                switch (com_Stkspalte1.SelectedIndex)
                {
                    case 1:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Symbol";
                        iZeile1 = iPosFeld;
                        break;
                    case 2:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Stück(Anzahl)";
                        iZeile2 = iPosFeld;
                        break;
                    case 3:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Blockname";
                        iZeile3 = iPosFeld;
                        break;
                    case 4:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Beschreibung";
                        iZeile4 = iPosFeld;
                        break;
                }

                switch (com_Stkspalte2.SelectedIndex)
                {
                    case 1:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Symbol";
                        iZeile1 = iPosFeld;
                        break;
                    case 2:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Stück(Anzahl)";
                        iZeile2 = iPosFeld;
                        break;
                    case 3:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Blockname";
                        iZeile3 = iPosFeld;
                        break;
                    case 4:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Beschreibung";
                        iZeile4 = iPosFeld;
                        break;
                }

                switch (com_Stkspalte3.SelectedIndex)
                {
                    case 1:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Symbol";
                        iZeile1 = iPosFeld;
                        break;
                    case 2:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Stück(Anzahl)";
                        iZeile2 = iPosFeld;
                        break;
                    case 3:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Blockname";
                        iZeile3 = iPosFeld;
                        break;
                    case 4:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Beschreibung";
                        iZeile4 = iPosFeld;
                        break;
                }

                switch (com_Stkspalte4.SelectedIndex)
                {
                    case 0:
                        //NICHT VERWENDEN
                        break;
                    case 1:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Symbol";
                        iZeile1 = iPosFeld;
                        break;
                    case 2:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Stück(Anzahl)";
                        iZeile2 = iPosFeld;
                        break;
                    case 3:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Blockname";
                        iZeile3 = iPosFeld;
                        break;
                    case 4:
                        iPosFeld = iPosFeld + 1;
                        sSchemaStk[iPosFeld] = "Beschreibung";
                        iZeile4 = iPosFeld;
                        break;
                }
            }

            bool bZuExcel = true;
            bZuExcel = this.chk_StkToExcel.Checked;

            System.Collections.Hashtable Art_hs = new System.Collections.Hashtable();

            // Descriptions: each line with at least two tab-separated fields maps its first field
            // to its second. Further fields are ignored and lines without a tab are skipped. A
            // repeated key appends its text, so 'A\tx' followed by 'A\ty' gives 'xy'. A missing
            // file leaves the table empty.
            if (this.txt_txtFile.Text != "")
            {
                if (System.IO.File.Exists(this.txt_txtFile.Text))
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(this.txt_txtFile.Text))
                    {
                        while (!sr.EndOfStream)
                        {
                            string[] _zeile = sr.ReadLine().Split('\t');
                            if (_zeile.GetLength(0) > 1)
                            {
                                if (Art_hs.Contains(_zeile[0]))
                                {
                                    Art_hs[_zeile[0]] = (string)Art_hs[_zeile[0]] + _zeile[1];
                                }
                                else
                                {
                                    Art_hs.Add(_zeile[0], _zeile[1]);
                                }
                            }
                        }
                        sr.Close();
                    }
                }
            }

            // For a parts list with descriptions loaded, the description goes into an extra column
            // right after the used ones. With three used columns iZeile4 becomes 3, replacing any
            // position the combos gave it.
            if (_b && Art_hs.Count > 0)
            {
                iZeile4 = iBuildSchema;
            }
            double _fTextHeight = 0;
            // The height accepts a comma or a point as decimal separator, and text that does not parse gives 0.
            double.TryParse(this.txt_StkTextHoehe.Text.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _fTextHeight);

            // Test receives the column positions in the order name, count, symbol, description,
            // and the parsed text height twice.
            BlockAttribValCounter _BlkCountEx = new BlockAttribValCounter();
            _BlkCountEx.Test(bliste, bZuExcel, _b, this.chk_NestedBlocks.Checked, this.chk_StkAttunterscheidung.Checked, this.chk_DynBlocks.Checked, iZeile3, iZeile2, iZeile1, iZeile4,_s, Art_hs, _fTextHeight, this.chk_StkSymbolGroeße.Checked, _fTextHeight, this.chk_StkLayerunterscheidung.Checked);
        }

        /// <summary>
        /// Creates the parts list either as two columns in a new Excel workbook or as a table in
        /// the drawing. It uses DT_Blocks_CountGet for the count of each checked block and reads
        /// only the first three column choices.
        /// </summary>
        private void cmd_StkInsert_Click(object sender, EventArgs e)
        {
            //Wenn ein Tabellenstyle verwendet werden soll, dann wird hier der Dialog dafür aufgerufen
            string _s = "";
            SelTabStyle _mdlg;
            if (chk_StkTableStyle.Checked)
            {
                _mdlg = new SelTabStyle();
                _mdlg.ShowDialog();
                _s = _mdlg._StyleName;
                _mdlg.Dispose();
            }

            bool bZuExce2 = this.chk_StkToExcel.Checked;
            bool bIstNested = false;
            if (this.chk_NestedBlocks.Checked)
            {
                bIstNested = true;
            }

            int i;
            i = 1;


            // Excel output writes only block name and count. Each goes to the column of the combo
            // that chose it (3 for name, 2 for count), and when a kind is chosen twice the later
            // combo wins.
            if (bZuExce2)
            {
                var _sf = new LansaRio.StringFunctions();
                Microsoft.Office.Interop.Excel._Application _Excel = StartExcel();
                if (_Excel == null)
                {
                    return;
                }
                Workbook _WB = null;
                if (!(_Excel == null))
                {
                    _WB = _Excel.ActiveWorkbook;
                }
                _WB = _Excel.Workbooks.Add("");
                Microsoft.Office.Interop.Excel.Worksheet excelSheet = _WB.ActiveSheet;
                int iZeileAtt = 0;
                int iZeileBName = 0;
                //Spalte 1
                switch (com_Stkspalte1.SelectedIndex)
                {
                    case 3:
                        iZeileBName = 1;
                        break;
                    case 2:
                        iZeileAtt = 1;
                        break;
                }


                //Spalte 2
                switch (com_Stkspalte2.SelectedIndex)
                {
                    case 3:
                        iZeileBName = 2;
                        break;
                    case 2:
                        iZeileAtt = 2;
                        break;
                }

                //Spalte 3
                switch (com_Stkspalte3.SelectedIndex)
                {
                    case 3:
                        iZeileBName = 3;
                        break;
                    case 2:
                        iZeileAtt = 3;
                        break;
                }

                // Missing positions are filled in. If neither kind is chosen, count goes to column
                // 1 and name to column 2; if only one is chosen, the other goes to the column
                // right after it. With the defaults 1, 2, 3, the count is in column 2 and the name
                // in column 3.
                if(iZeileAtt == 0 && iZeileBName == 0){
                    iZeileAtt = 1;
                    iZeileBName = 2;
                }else
                if(iZeileAtt == 0){
                    iZeileAtt = iZeileBName + 1;
                }else
                if(iZeileBName == 0){
                    iZeileBName = iZeileAtt + 1;
                }

                // Row 1 holds the headings. Each block with a count above zero gets the next row,
                // and blocks with a count of zero get none.
                Range rng = excelSheet.Cells[i, iZeileBName];
                rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, "Blockname");
                rng = excelSheet.Cells[i, iZeileAtt];
                rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, "Anzahl");
                i += 1;

                CheckedListBox.CheckedItemCollection col1 = clst_Blocks.CheckedItems;
                foreach (String item in col1)
                {
                    System.GC.Collect();
                    string block_Name = item;
                    if (block_Name.Contains("|"))
                    {
                        char[] _Del = new char[] { '|' };
                        string[] _cD = block_Name.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                        block_Name = _cD[1];
                    }
                    // DT_Blocks_CountGet counts model-space references, plus nested ones when
                    // chk_NestedBlocks is set.
                    int iCount = this.DT_Blocks_CountGet(block_Name, bIstNested);
                    if (iCount > 0)
                    {
                        rng = excelSheet.Cells[i, iZeileBName];
                        rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, block_Name);
                        rng = excelSheet.Cells[i, iZeileAtt];
                        rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, iCount);
                        i += 1;
                    }
                    System.GC.GetTotalMemory(true);
                    System.GC.WaitForPendingFinalizers();
                    System.GC.GetTotalMemory(true);
                    System.GC.WaitForFullGCComplete();
                    System.GC.GetTotalMemory(true);
                    System.GC.WaitForPendingFinalizers();
                    System.GC.GetTotalMemory(true);
                    System.GC.WaitForPendingFinalizers();
                    System.GC.GetTotalMemory(true);
                }
            }
            else
            {
                // Drawing output: a table with a title, column headings and one row per counted
                // block, placed at a picked point in model or paper space.
                bool bsSymbGroeße = false;
                if (this.chk_StkSymbolGroeße.Checked)
                {
                    bsSymbGroeße = true;
                }


                double _fTextHeight = 0;
                double.TryParse(this.txt_StkTextHoehe.Text.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _fTextHeight);

                // Here the variables mean something different from cmd_StkInsert_ClickNew: iZeile1
                // is the name column, iZeile2 the symbol column and iZeile3 the count column.
                // Positions are handed out the same way, one per used combo in order.
                int iZeile1, iZeile2, iZeile3;
                iZeile1 = -1;
                iZeile2 = -1;
                iZeile3 = -1;
                int iBuildSchema = 3;
                int iPosFeld = -1;
                if (com_Stkspalte1.SelectedIndex == 0) {
                    iBuildSchema -= 1;
                }

                if (com_Stkspalte2.SelectedIndex == 0) {
                    iBuildSchema -= 1;
                }

                if (com_Stkspalte3.SelectedIndex == 0) {
                    iBuildSchema -= 1;
                }

                if (iBuildSchema >= 1)
                {
                    string[] sSchemaStk = new string[iBuildSchema];

                    switch (com_Stkspalte1.SelectedIndex)
                    {
                        case 3:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Blockname";
                            iZeile1 = iPosFeld;
                            break;
                        case 1:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Symbol";
                            iZeile2 = iPosFeld;
                            break;
                        case 2:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Stück(Anzahl)";
                            iZeile3 = iPosFeld;
                            break;
                    }

                    switch (com_Stkspalte2.SelectedIndex)
                    {
                        case 3:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Blockname";
                            iZeile1 = iPosFeld;
                            break;
                        case 1:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Symbol";
                            iZeile2 = iPosFeld;
                            break;
                        case 2:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Stück(Anzahl)";
                            iZeile3 = iPosFeld;
                            break;
                    }

                    switch (com_Stkspalte3.SelectedIndex)
                    {
                        case 3:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Blockname";
                            iZeile1 = iPosFeld;
                            break;
                        case 1:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Symbol";
                            iZeile2 = iPosFeld;
                            break;
                        case 2:
                            iPosFeld += 1;
                            sSchemaStk[iPosFeld] = "Stück(Anzahl)";
                            iZeile3 = iPosFeld;
                            break;
                    }

                    Autodesk.AutoCAD.ApplicationServices.Document _CurDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                    Database _Curdb = _CurDoc.Database;
                    Editor _Ed = _CurDoc.Editor;

                    // The insertion point is asked for before the lock is taken; if the prompt is
                    // not OK, nothing else happens.
                    PromptPointResult _blPosRes = _Ed.GetPoint("\nEnter table insertion point: ");

                    List<ObjectId> _colObjId = new List<ObjectId>();
                    List<int> _colRowCol = new List<int>();
                    Handle _Handle;

                    using (_CurDoc.LockDocument())
                    {
                        if (_blPosRes.Status == PromptStatus.OK)
                        {

                            using (Transaction trans = _CurDoc.TransactionManager.StartTransaction())
                            {
                                BlockTable _curBT = (BlockTable)trans.GetObject(_CurDoc.Database.BlockTableId, OpenMode.ForRead);

                                Table _tbla = new Table();
                                var _RD = new LansaRio.ReDim();
                                var _RD1 = new LansaRio.ReDim();

                                CheckedListBox.CheckedItemCollection col1 = clst_Blocks.CheckedItems;

                                //Tablestyle wird geholt
                                _tbla.TableStyle = _Curdb.Tablestyle;

                                // A chosen style name is looked up in the drawing's table-style
                                // dictionary. If no entry matches, the table keeps the current
                                // table style assigned just above.
                                if (_s != "")
                                {
                                    DBDictionary tableStyleDictionary;
                                    // The dictionary is opened directly rather than through the
                                    // transaction, so it is closed and disposed explicitly.
                                    tableStyleDictionary = (DBDictionary)_Curdb.TableStyleDictionaryId.Open(OpenMode.ForRead);
                                    foreach (DBDictionaryEntry entry1 in tableStyleDictionary)
                                    {
                                        if (entry1.Key == _s)
                                        {
                                            _tbla.TableStyle = entry1.Value;
                                        }
                                    }
                                    tableStyleDictionary.Close();
                                    tableStyleDictionary.Dispose();
                                    tableStyleDictionary = null;
                                }  
                                
                                // Row 0 is the title, row 1 the headings, and the block rows start
                                // at row 2, with one row more than the checked count besides. Each
                                // block with a zero count later deletes the last row.
                                _tbla.NumRows = col1.Count + 3;
                                _tbla.NumColumns = iBuildSchema;
                                // Without a style, sizes come from the typed text height: 2.5
                                // gives rows 5 high and columns 62.5 wide, and below, title and
                                // heading text 3.75 high. With a style, the text height is read
                                // from the table's first cell and the same factors apply.
                                if (_s == "")
                                {
                                    _tbla.SetRowHeight(2 * _fTextHeight);
                                    _tbla.SetColumnWidth(25 * _fTextHeight);
                                }
                                else
                                {
                                    //Texthöhe auf den Wert des gewählten Stils setzen
                                    _fTextHeight = _tbla.GetTextHeight(0,0,0);
                                    _tbla.SetRowHeight(2 * _fTextHeight);
                                    _tbla.SetColumnWidth(25 * _fTextHeight);
                                }

                                _tbla.Position = _blPosRes.Value;

                                if (bIstNested)
                                {
                                    // The title says whether nested references were counted.
                                    _tbla.SetTextString(0, 0, "Stückliste(inkl. verschachtelte Elemente)");
                                }
                                else
                                {
                                    _tbla.SetTextString(0, 0, "Stückliste(NUR Modellbereich!)");
                                }

                                if(_s == "")
                                {
                                    _tbla.SetTextHeight(0, 0, _fTextHeight * 1.5);
                                }

                                //Überschrift in Spalte
                                for (int ii = 0; ii < iBuildSchema; ii++) {
                                    // Headings go into row 1 in the order the combos chose them.
                                    _tbla.SetTextString(1, ii, sSchemaStk[ii]);
                                    if (_s == "")
                                    {
                                        _tbla.SetTextHeight(1, ii, _fTextHeight * 1.5);
                                    }
                                }

                                // iZeile is the next free table row; it advances only for blocks
                                // that were counted.
                                int iZeile = 2;

                                // A fresh mapping table is assigned, so the dynamic-name pairs
                                // BlockInBlock collects during this build are the ones used for
                                // the name cells.
                                _DynBlocksZuordnung = new Hashtable();

                                foreach (String item in col1)
                                {
                                    string block_Name = item;
                                    if (block_Name.Contains("|"))
                                    {
                                        char[] _Del = new char[] { '|' };
                                        string[] _cD = block_Name.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                                        block_Name = _cD[1];
                                    }
                                    System.GC.Collect();
                                    int iCount = this.DT_Blocks_CountGet(block_Name, bIstNested);
                                    System.GC.GetTotalMemory(true);
                                    System.GC.WaitForPendingFinalizers();

                                    // Count cells are right-aligned and name cells left-aligned,
                                    // but only when no style is used.
                                    if (iZeile3 >= 0 && iCount > 0)
                                    {
                                        _tbla.SetTextString(iZeile, iZeile3, iCount.ToString());
                                        if (_s == "")
                                        {
                                            _tbla.SetTextHeight(iZeile, iZeile3, _fTextHeight);
                                            _tbla.SetAlignment(iZeile, iZeile3, CellAlignment.MiddleRight);
                                        }
                                    }
                                    if (iZeile1 >= 0 && iCount > 0)
                                    {
                                        string _sn = block_Name;
                                        // If the listed name is a reference name mapped to a
                                        // different dynamic definition, the cell shows both as
                                        // definition(reference); for '*U12' of 'Tuer' it reads
                                        // 'Tuer(*U12)'. The comparison ignores case.
                                        if (_DynBlocksZuordnung.ContainsKey(block_Name)) {
                                            string _sx = (string)_DynBlocksZuordnung[block_Name];
                                            if (_sx.ToUpper() != _sn.ToUpper()) {
                                                _sn = (string)_DynBlocksZuordnung[block_Name] + "(" + _sn + ")";
                                            }
                                        }
                                        _tbla.SetTextString(iZeile, iZeile1, _sn);
                                        if (_s == "")
                                        {
                                            _tbla.SetTextHeight(iZeile, iZeile1, _fTextHeight);
                                            _tbla.SetAlignment(iZeile, iZeile1, CellAlignment.MiddleLeft);
                                        }
                                    }

                                    // Symbol cells are filled in a second transaction, so the
                                    // block record id and the cell's row and column are queued
                                    // here. _colRowCol keeps them as flat row, column pairs.
                                    if (_curBT.Has(block_Name) && iZeile2 >= 0 && iCount > 0)
                                    {
                                        _colObjId.Add(_curBT[block_Name]);
                                        _colRowCol.Add(iZeile);
                                        _colRowCol.Add(iZeile2);
                                        _tbla.SetAlignment(iZeile, iZeile2, CellAlignment.MiddleCenter);
                                    }

                                    if (iCount > 0)
                                    {
                                        iZeile += 1;
                                    }
                                    else
                                    {
                                        // A block with a zero count gets no row, so the last table
                                        // row is removed instead.
                                        _tbla.DeleteRows(_tbla.NumRows - 1, 1);
                                    }

                                }
                                _tbla.GenerateLayout();
                                BlockTableRecord btr;
                                if (_Curdb.TileMode)
                                {
                                    btr = (BlockTableRecord)trans.GetObject(_curBT[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                                }
                                else
                                {
                                    btr = (BlockTableRecord)trans.GetObject(_curBT[BlockTableRecord.PaperSpace], OpenMode.ForWrite);
                                }
                                
                                btr.AppendEntity(_tbla);
                                trans.AddNewlyCreatedDBObject(_tbla, true);
                                
                                btr.Dispose();
                                trans.Commit();
                                // The table is committed in this first transaction; its handle is
                                // kept so the table can be reopened in the next one.
                                _Handle = _tbla.Handle;
                            }

                            //Wenn eine Legende eingetragen werden soll----------------------------------------------------

                            if(iZeile2 >=0 && _colObjId.Count >0){                           
                                // Second transaction: puts each queued block record into its cell.
                                // j walks _colRowCol two at a time, so pair k sits at positions 2k
                                // and 2k+1. The last argument lets the block be fitted to the cell
                                // when chk_StkSymbolGroeße is set.
                                using (Transaction trans = _CurDoc.TransactionManager.StartTransaction())
                                {

                                    Table _Lgtable = (Table)_Curdb.GetObjectId(false, _Handle,  0).GetObject(OpenMode.ForWrite);

                                    int j = 0;
                                    for (int i1 = 0; i1 < _colObjId.Count; i1++)
                                    {
                                        //Fügt die Blöcke als Blöcke hinzu
                                        _Lgtable.SetBlockTableRecordId(_colRowCol[j], _colRowCol[j+1], _colObjId[i1], bsSymbGroeße);
                                        j = j + 2;
                                    }
                                    _Lgtable.Dispose();
                                    trans.Commit();
                                }
                            }
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches the main button by the caption of the active tab. 'Einfügen' inserts blocks,
        /// and the parts-list captions build the table through cmd_StkInsert_ClickNew; any other
        /// caption does nothing.
        /// </summary>
        private void cmd_ok_Click(
            System.Object sender, 
            System.EventArgs e)
        {


          if (reg_Control1.SelectedTab.Text == "Einfügen")
          {
              this.cmd_ok_Click_Insert(null, null);
          }
          else if (reg_Control1.SelectedTab.Text == "Stückliste")
          {
              cmd_StkInsert_ClickNew();
          }
          else if (reg_Control1.SelectedTab.Text == "Stückliste/Legende")
          {
              cmd_StkInsert_ClickNew();
          }

        }

        /// <summary>
        /// Counts the references of BCountName that end up in model space. BlockAround builds, for
        /// the block and every block that contains it, a table from parent name to number of
        /// references. The direct model-space count is added, and with OutputNested the counts
        /// through nesting are multiplied out by GetAnzahlOverMS. Trace: T placed once in model
        /// space and twice in block A, with A placed three times in model space, gives 3 × 2 + 1 =
        /// 7.
        /// </summary>
        private int DT_Blocks_CountGet(string BCountName, bool OutputNested)
        {
            _SuchName = BCountName;


            Database _ThisDrawing = HostApplicationServices.WorkingDatabase;

            Autodesk.AutoCAD.EditorInput.Editor _acadEditor
                    = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            //————— Open blocks collection table—————
            Transaction _trans = _ThisDrawing.TransactionManager.StartTransaction();
            // The block table is opened in a transaction that is disposed without a commit;
            // BlockAround and BlockInBlock open the records themselves.
            BlockTable _BlockTable = (BlockTable)_trans.GetObject(_ThisDrawing.BlockTableId, OpenMode.ForRead);
            System.Collections.Hashtable _BlockZus = new Hashtable();
            // The entry is seeded with null, so a block not found inside any record keeps a null
            // parent table and counts 0.
            _BlockZus.Add(BCountName, null);

            _BlockZus = BlockAround(_BlockTable, BCountName, _BlockZus);

            _BlockTable.Close();
            _BlockTable.Dispose();
            _trans.Dispose();

            // _BlockZus1 and _BlockZus are the same table. Removing the counted block's entry
            // leaves only the tables of the containing blocks for GetAnzahlOverMS, while
            // _BlockZus2 keeps the counted block's own parents. In the example above, _BlockZus2
            // is {A: 2, *MODEL_SPACE: 1} and _BlockZus1 is {A: {*MODEL_SPACE: 3}}.
            System.Collections.Hashtable _BlockZus1 = _BlockZus;
            System.Collections.Hashtable _BlockZus2 = (System.Collections.Hashtable)_BlockZus[BCountName];
            _BlockZus1.Remove(BCountName);

            // Nested counting starts at the uppercase model-space name with a product of 0, which
            // the model-space step replaces with the first real count. The key is uppercase
            // because BlockAround stores parent names uppercased.
            _summe = 0;
            if (OutputNested)
            {
                GetAnzahlOverMS(_BlockZus1, "*Model_Space".ToUpper(), _BlockZus2, 0, false);
            }

            if (_BlockZus2 != null)
            {
                if (_BlockZus2.ContainsKey("*Model_Space".ToUpper())) {
                    _summe = _summe + (int)_BlockZus2["*Model_Space".ToUpper()];
                }
            }

            // The count is also written to the command line.
            _acadEditor.WriteMessage("\n" + BCountName + ": " + _summe);

            _ThisDrawing.Dispose();
            _SuchName = null;
            _acadEditor = null;
            _ThisDrawing = null;
            _BlockZus = null;
            _trans = null;
            _BlockTable = null;
            _BlockZus1 = null;
            _BlockZus2 = null;
            return _summe;
        }

        /// <summary>
        /// Walks the containment tables downward from VonBlock, starting at model space. For each
        /// block placed in VonBlock, it carries the product of counts so far (istAnz) into a
        /// recursive call. When a level is reached where VonBlock directly contains the counted
        /// block (found in _BlockTable), istAnz times that direct count is added to _summe.
        /// Example: from *MODEL_SPACE, A is found 3 times; the call for A finds no deeper block,
        /// but A holds the target twice, so 3 × 2 = 6 is added.
        /// </summary>
        private int GetAnzahlOverMS(System.Collections.Hashtable _dat, string VonBlock, System.Collections.Hashtable _BlockTable, int istAnz, bool IsAdded)
        {
                //INSERTE vom MS und dessen Anzahl
                System.Collections.ArrayList _keys = new System.Collections.ArrayList();
                _keys.AddRange(_dat.Keys);

                // The keys were copied into an ArrayList so the entries can be visited by index.
                for (int i = 0; i < _dat.Count; i++)
                {
                    if (i == 0)
                    {
                        IsAdded = false;
                    }
                    System.Collections.Hashtable _hsA = (System.Collections.Hashtable)_dat[_keys[i]];
                    string _sA1 = ((string)_keys[i]).ToUpper();
                    // At model space the product restarts at the count found there; at any other
                    // level it is multiplied by the count of this block inside VonBlock.
                    if (_hsA.ContainsKey(VonBlock))
                    {
                        int _ant = (int)_hsA[VonBlock];
                        //Wenn Modelspace hole Anzahl
                        if (VonBlock == "*Model_Space".ToUpper())
                        {
                            IsAdded = false;
                            istAnz = _ant;
                        }
                        else
                        {
                            istAnz = _ant * istAnz;
                        }
                        GetAnzahlOverMS(_dat, _sA1, _BlockTable, istAnz, IsAdded);
                    }
                    else if (!IsAdded && VonBlock != "*Model_Space".ToUpper() && _BlockTable.ContainsKey(VonBlock))
                    {
                        // IsAdded lets each level add its contribution only once. It is reset at
                        // the start of each level's loop and when a model-space branch starts.
                        IsAdded = true;
                        istAnz = istAnz * (int)_BlockTable[VonBlock];
                        _summe = istAnz + _summe;
                    }
                }
            return istAnz;
        }

        /// <summary>
        /// Recursive count from a block's own entry in _dat upward. Each parent contributes its
        /// direct count when the key is '*Model_Space', or that count times the parent's own
        /// recursive count otherwise. The top call (Oben true) returns the sum over all parents;
        /// inner calls return the value of the last parent handled. A block with no entry in _dat
        /// counts 0.
        /// </summary>
        private int GetAnzahl(System.Collections.Hashtable _dat, string VonBlock, string MasterName, int subsumme, int summe, bool Oben)
        {
                int iAnz = 0;
                int iRunAnz = 0;
                System.Collections.Hashtable _getDat = _dat[VonBlock] as System.Collections.Hashtable;

                if (!(_getDat == null))
                {
                    //Hole aus den übergebenen Daten die Keys und stelle sie als ArrayList bereit
                    System.Collections.ArrayList _getDatKeys = new System.Collections.ArrayList();
                    _getDatKeys.AddRange(_getDat.Keys);


                    // With more than one parent the subtotal starts at 0, and from the second
                    // parent on it holds the previous parent's result.
                    if (_getDat.Count > 1)
                    {
                        subsumme = 0;
                    }

                    for (int i = 0; i < _getDat.Count; i++)
                    {
                        if (i > 0)
                        {
                            subsumme = iAnz;
                        }
                        string _key = (string)_getDatKeys[i];
                        iRunAnz = (int)_getDat[_key];
                        
                        if (_key == "*Model_Space")
                        {
                            iAnz = iRunAnz;
                        }
                        else
                        {
                            int iZahl = GetAnzahl(_dat, _key, MasterName, subsumme, summe, false);
                            iAnz = iRunAnz * iZahl;
                        }
                        if (Oben)
                        {
                            summe += iAnz;
                        }
                    }
                }
                else
                {
                    iAnz = 0;
                }
                if (Oben)
                {
                    return summe;
                }
                else
                {
                    return iAnz;
                }
        }

        /// <summary>
        /// Finds every block record that holds references of BCountName and stores, under
        /// BCountName in _returnHS, a table from each such record's name (uppercased) to its count.
        /// It then repeats the search for each such record's name, so the tables climb up to model
        /// space and the layouts.
        /// </summary>
        private System.Collections.Hashtable BlockAround(BlockTable _bt, string BCountName, System.Collections.Hashtable _returnHS)
        {
            Bcounter _var = null;
            System.Collections.Hashtable _anonymous = new Hashtable();

            System.Collections.Hashtable _a = new System.Collections.Hashtable();
                            
            foreach (ObjectId _trID in _bt)
                            {
                // Each record is opened directly with Open and closed at the end of the loop body.
                DBObject _dbObj  = _trID.Open(OpenMode.ForRead);
                BlockTableRecord _btr = _dbObj as BlockTableRecord;
                    string _grab = _btr.Name;
                _var = BlockInBlock(_btr, BCountName);
                                if (!(_var == null))
                                {
                                    // _anonymous collects this level's parents and is stored again
                                    // after each find, so the entry holds all parents found so
                                    // far.
                                    _anonymous.Add(_var.ParentName.ToUpper(), _var.Anzahl);
                                _returnHS[BCountName] = _anonymous;
                    // The recursion passes the record's name as stored, not uppercased, so keys of
                    // _returnHS keep their original case while parent names inside the tables are
                    // uppercase.
                    _returnHS = BlockAround(_bt, _grab, _returnHS);
                                }

                _dbObj.Close();
                _dbObj.Dispose();
                _dbObj = null;
                _grab = null;
                            }
                        _var = null;
                _anonymous = null;

                return _returnHS;
            }

        /// <summary>
        /// Counts references of BCountName among the entities of one block record, ignoring case.
        /// On the first match it returns a Bcounter built from the record's id and name, and it
        /// calls CountAdd for each further match; it returns null when nothing matches.
        /// </summary>
        private Bcounter BlockInBlock(BlockTableRecord MS, string BCountName)
                    {
                        //Looping Over the Selected Test Entities
            BCountName = BCountName.ToUpper();
            Bcounter _aRet = null;
            string _s;
            foreach (ObjectId _entID in MS)
                        {
                _s = "";
                _s = GetDxfName(_entID);
                // The DXF class name is read from the id alone, so only INSERT entities are
                // opened.
                if (_s == "INSERT")
                {
                    BlockReference _brRef = (BlockReference)_entID.Open(OpenMode.ForRead);
                    string _s1 = _brRef.Name;
                    string _sA = _s1;

                    // Every dynamic reference records its own name and its definition's name in
                    // _DynBlocksZuordnung. Unless chk_DynBlocks asks to split dynamic blocks, the
                    // definition's name is used for matching, so all variants of a dynamic block
                    // count as one.
                    if (_brRef.IsDynamicBlock)
                    {
                        BlockTableRecord _blrDynBlockTableRecord = (BlockTableRecord)_brRef.DynamicBlockTableRecord.Open(OpenMode.ForRead);
                        if (!_DynBlocksZuordnung.ContainsKey(_s1))
                        {
                            _DynBlocksZuordnung.Add(_s1, _blrDynBlockTableRecord.Name);
                        }
                        if (!chk_DynBlocks.Checked) {
                            _s1 = _blrDynBlockTableRecord.Name;
                        }
                        _blrDynBlockTableRecord.Close();
                        _blrDynBlockTableRecord.Dispose();
                        _blrDynBlockTableRecord = null;
                    }

                    // The definition name is kept only while searching for the block being counted
                    // (_SuchName). When the search is for a containing block, the reference's own
                    // name is matched again, because the recursion in BlockAround searches by
                    // actual record names.
                    if (_s1.ToUpper() != _sA.ToUpper() && !chk_DynBlocks.Checked && BCountName.ToUpper() != _SuchName.ToUpper()) {
                                _s1 = _sA;
                    }

                    if (_s1.ToUpper() == BCountName)
                    {
                        if (_aRet == null)
                        {
                            // The id and name of the record holding the match identify the parent
                            // for BlockAround.
                            _aRet = new Bcounter(MS.ObjectId, MS.Name, BCountName);
                        }
                        else
                        {
                            _aRet.CountAdd();
                        }
                    }

                    _brRef.Close();
                    _brRef.Dispose();
                    _s1 = null;
                    _sA = null;
                }
            }
            return _aRet;
        }

        /// <summary>
        /// Returns the uppercase DXF name of the object's runtime class, taken from the id without
        /// opening the object; block references give INSERT.
        /// </summary>
        private string GetDxfName(ObjectId _oID)
        {
            Autodesk.AutoCAD.Runtime.RXClass _name =_oID.ObjectClass;
            string _get = _name.DxfName;
            return _get.ToUpper();
        }

        /// <summary>
        /// Shows the information window on dynamic blocks without blocking the palette.
        /// </summary>
        private void cmd_InfoDynBlocks_Click(object sender, EventArgs e)
        {
            InfoDynBlocks _IfoForm = new InfoDynBlocks();
            _IfoForm.Show();
        }

        /// <summary>
        /// Selects in the drawing all references of the highlighted list entry, not the checked
        /// ones. It sends an AutoLISP expression to the command line: ssget with mode _X over
        /// INSERT entities of that name, then SSSETFIRST to make the result the current selection.
        /// Nothing happens when no entry is highlighted.
        /// </summary>
        private void cmd_Select_Click(object sender, EventArgs e)
        {
            if(this.clst_Blocks.SelectedItems.Count >0){
                // For the LISP string, each backslash is doubled and each double quote gets a
                // backslash in front.
                string _BlockSelName = this.clst_Blocks.Text.Replace("\\", "\\\\").Replace("\"", "\\\"");

            Database _ThisDrawing = HostApplicationServices.WorkingDatabase;
            Autodesk.AutoCAD.ApplicationServices.Document _acDoc
                    = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

            using (_acDoc.LockDocument())
            {
                using (Transaction _trans = _ThisDrawing.TransactionManager.StartTransaction())
                {
                    string _cmd = "(setq aws (ssget \"_X\" '((0 . \"INSERT\")(2 . \"";

                    // Under the prefix rule, the part after the first '|' is used, with a
                    // backquote in front. Names starting with '*', such as an anonymous '*U12',
                    // also get a backquote, so the wildcard match reads the asterisk literally
                    // instead of as 'anything'.
                    if (_BlockSelName.Contains("|"))
                    {
                        char[] _Del = new char[] { '|' };
                        string[] _cD = _BlockSelName.Split(_Del, StringSplitOptions.RemoveEmptyEntries);
                        _cmd = _cmd + "`" + _cD[1];
                    }

                    else if (_BlockSelName.StartsWith("*"))
                    {
                        _cmd = _cmd + "`" + _BlockSelName;
                    }
                    else
                    {
                        _cmd += _BlockSelName;
                    }

                    _cmd += "\"))))(if aws (progn(SSSETFIRST nil aws)(setq aws nil)))(princ) ";
                    
                    // SendStringToExecute queues the expression with echo off; it runs after this
                    // handler returns, not inside the transaction.
                    _acDoc.SendStringToExecute(_cmd, true, false, false);
                    _trans.Commit();
                }
            }
            
            
            }
        }

        /// <summary>
        /// Switching to Excel output relabels the height field, moves its label up 7 pixels, and
        /// hides the table-style and symbol-size options. Switching back moves the label down by
        /// the same amount, so repeated toggles return it to its place.
        /// </summary>
        private void chk_StkToExcel_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_StkToExcel.Checked)
            {
                lbl_StkTextHoehe.Location = new System.Drawing.Point(lbl_StkTextHoehe.Location.X, lbl_StkTextHoehe.Location.Y - 7);
                lbl_StkTextHoehe.Text = "Symbolhöhe\n(Zeilen)";
                chk_StkTableStyle.Visible= false;
                chk_StkSymbolGroeße.Visible = false;       
            }
            else
            {
                lbl_StkTextHoehe.Location = new System.Drawing.Point(lbl_StkTextHoehe.Location.X, lbl_StkTextHoehe.Location.Y + 7);
                lbl_StkTextHoehe.Text = "Texthöhe";
                chk_StkTableStyle.Visible = true;
                chk_StkSymbolGroeße.Visible = true;
            }
        }


        /// <summary>
        /// Disposes the designer's component container, which holds the tooltip and the error
        /// provider, when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region #### Component Designer generated code ####

        /// <summary>
        /// Designer layout. The combo item order here defines the column indices read elsewhere (0
        /// not used, 1 Symbol, 2 Anzahl, 3 Blockname, 4 TXT-Datei), and the delimiter list holds
        /// backslash-t as two characters, which the export and import handlers turn into a tab.
        /// cmd_Cancel, cmd_StkInsert and the filter buttons rdb_1, rdb_5 and rdb_6 start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockListe));
            this.cmd_Cancel = new System.Windows.Forms.Button();
            this.cmd_refreshlist = new System.Windows.Forms.Button();
            this.clst_Blocks = new System.Windows.Forms.CheckedListBox();
            this.cmd_ok = new System.Windows.Forms.Button();
            this.cmd_CheckAll = new System.Windows.Forms.Button();
            this.reg_Control1 = new System.Windows.Forms.TabControl();
            this.reg_TabEinfügen = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbl_Suchmuster3 = new System.Windows.Forms.Label();
            this.lbl_Suchmuster1 = new System.Windows.Forms.Label();
            this.txt_muster = new System.Windows.Forms.TextBox();
            this.rdb_6 = new System.Windows.Forms.RadioButton();
            this.rdb_5 = new System.Windows.Forms.RadioButton();
            this.rdb_4 = new System.Windows.Forms.RadioButton();
            this.rdb_3 = new System.Windows.Forms.RadioButton();
            this.rdb_2 = new System.Windows.Forms.RadioButton();
            this.rdb_1 = new System.Windows.Forms.RadioButton();
            this.reg_TabStueckliste = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chk_StkToExcel = new System.Windows.Forms.CheckBox();
            this.cmd_InfoDynBlocks = new System.Windows.Forms.Button();
            this.rdb_Stueckliste = new System.Windows.Forms.RadioButton();
            this.rdb_Legende = new System.Windows.Forms.RadioButton();
            this.cmd_txtFile = new System.Windows.Forms.Button();
            this.lbl_txtFile = new System.Windows.Forms.Label();
            this.chk_StkTableStyle = new System.Windows.Forms.CheckBox();
            this.chk_StkAttunterscheidung = new System.Windows.Forms.CheckBox();
            this.txt_txtFile = new System.Windows.Forms.TextBox();
            this.chk_StkSymbolGroeße = new System.Windows.Forms.CheckBox();
            this.com_Stkspalte4 = new System.Windows.Forms.ComboBox();
            this.com_Stkspalte3 = new System.Windows.Forms.ComboBox();
            this.com_Stkspalte2 = new System.Windows.Forms.ComboBox();
            this.txt_StkTextHoehe = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.com_Stkspalte1 = new System.Windows.Forms.ComboBox();
            this.lbl_StkSpalte3 = new System.Windows.Forms.Label();
            this.lbl_StkSpalte2 = new System.Windows.Forms.Label();
            this.chk_NestedBlocks = new System.Windows.Forms.CheckBox();
            this.chk_DynBlocks = new System.Windows.Forms.CheckBox();
            this.lbl_StkTextHoehe = new System.Windows.Forms.Label();
            this.lbl_StkSpalte1 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.com_Trennzeichen = new System.Windows.Forms.ComboBox();
            this.rdb_txt = new System.Windows.Forms.RadioButton();
            this.lbl_Trennzeichen = new System.Windows.Forms.Label();
            this.rdb_xls = new System.Windows.Forms.RadioButton();
            this.chk_XLS = new System.Windows.Forms.CheckBox();
            this.cmd_SelFile = new System.Windows.Forms.Button();
            this.txt_SelFile = new System.Windows.Forms.TextBox();
            this.cmd_import = new System.Windows.Forms.Button();
            this.cmd_export = new System.Windows.Forms.Button();
            this.cmd_StkInsert = new System.Windows.Forms.Button();
            this.EP_001 = new System.Windows.Forms.ErrorProvider(this.components);
            this.hlp_ToolTip = new System.Windows.Forms.HelpProvider();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmd_NachOben = new System.Windows.Forms.Button();
            this.cmd_NachUnten = new System.Windows.Forms.Button();
            this.cmd_about = new System.Windows.Forms.Button();
            this.cmd_Select = new System.Windows.Forms.Button();
            this.cmd_HideSelected = new System.Windows.Forms.Button();
            this.cmd_ShowSelected = new System.Windows.Forms.Button();
            this.cmd_showall = new System.Windows.Forms.Button();
            this.chk_StkLayerunterscheidung = new System.Windows.Forms.CheckBox();
            this.reg_Control1.SuspendLayout();
            this.reg_TabEinfügen.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.reg_TabStueckliste.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EP_001)).BeginInit();
            this.SuspendLayout();
            // 
            // cmd_Cancel
            // 
            this.cmd_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmd_Cancel.Location = new System.Drawing.Point(3, 430);
            this.cmd_Cancel.Name = "cmd_Cancel";
            this.cmd_Cancel.Size = new System.Drawing.Size(94, 29);
            this.cmd_Cancel.TabIndex = 7;
            this.cmd_Cancel.Text = "Abbrechen";
            this.cmd_Cancel.UseVisualStyleBackColor = true;
            this.cmd_Cancel.Visible = false;
            // 
            // cmd_refreshlist
            // 
            this.cmd_refreshlist.Image = ((System.Drawing.Image)(resources.GetObject("cmd_refreshlist.Image")));
            this.cmd_refreshlist.Location = new System.Drawing.Point(8, 182);
            this.cmd_refreshlist.Name = "cmd_refreshlist";
            this.cmd_refreshlist.Size = new System.Drawing.Size(27, 27);
            this.cmd_refreshlist.TabIndex = 7;
            this.cmd_refreshlist.UseVisualStyleBackColor = true;
            this.cmd_refreshlist.Click += new System.EventHandler(this.cmd_refreshlist_Click);
            // 
            // clst_Blocks
            // 
            this.clst_Blocks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.clst_Blocks.FormattingEnabled = true;
            this.clst_Blocks.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.clst_Blocks.Location = new System.Drawing.Point(3, 211);
            this.clst_Blocks.Name = "clst_Blocks";
            this.clst_Blocks.Size = new System.Drawing.Size(294, 214);
            this.clst_Blocks.TabIndex = 4;
            // 
            // cmd_ok
            // 
            this.cmd_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_ok.Location = new System.Drawing.Point(230, 430);
            this.cmd_ok.Name = "cmd_ok";
            this.cmd_ok.Size = new System.Drawing.Size(105, 30);
            this.cmd_ok.TabIndex = 6;
            this.cmd_ok.Text = "Einfügen";
            this.cmd_ok.UseVisualStyleBackColor = true;
            this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
            // 
            // cmd_CheckAll
            // 
            this.cmd_CheckAll.Image = ((System.Drawing.Image)(resources.GetObject("cmd_CheckAll.Image")));
            this.cmd_CheckAll.Location = new System.Drawing.Point(38, 182);
            this.cmd_CheckAll.Name = "cmd_CheckAll";
            this.cmd_CheckAll.Size = new System.Drawing.Size(27, 27);
            this.cmd_CheckAll.TabIndex = 8;
            this.cmd_CheckAll.UseVisualStyleBackColor = true;
            this.cmd_CheckAll.Click += new System.EventHandler(this.cmd_CheckAll_Click);
            // 
            // reg_Control1
            // 
            this.reg_Control1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reg_Control1.Controls.Add(this.reg_TabEinfügen);
            this.reg_Control1.Controls.Add(this.reg_TabStueckliste);
            this.reg_Control1.Controls.Add(this.tabPage1);
            this.reg_Control1.Location = new System.Drawing.Point(8, 3);
            this.reg_Control1.Name = "reg_Control1";
            this.reg_Control1.SelectedIndex = 0;
            this.reg_Control1.Size = new System.Drawing.Size(327, 177);
            this.reg_Control1.TabIndex = 9;
            this.reg_Control1.Selected += new System.Windows.Forms.TabControlEventHandler(this.reg_Control1_Selected);
            // 
            // reg_TabEinfügen
            // 
            this.reg_TabEinfügen.Controls.Add(this.groupBox1);
            this.reg_TabEinfügen.Location = new System.Drawing.Point(4, 22);
            this.reg_TabEinfügen.Name = "reg_TabEinfügen";
            this.reg_TabEinfügen.Padding = new System.Windows.Forms.Padding(3);
            this.reg_TabEinfügen.Size = new System.Drawing.Size(319, 151);
            this.reg_TabEinfügen.TabIndex = 0;
            this.reg_TabEinfügen.Text = "Einfügen";
            this.reg_TabEinfügen.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lbl_Suchmuster3);
            this.groupBox1.Controls.Add(this.lbl_Suchmuster1);
            this.groupBox1.Controls.Add(this.txt_muster);
            this.groupBox1.Controls.Add(this.rdb_6);
            this.groupBox1.Controls.Add(this.rdb_5);
            this.groupBox1.Controls.Add(this.rdb_4);
            this.groupBox1.Controls.Add(this.rdb_3);
            this.groupBox1.Controls.Add(this.rdb_2);
            this.groupBox1.Controls.Add(this.rdb_1);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(307, 139);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filtern";
            // 
            // lbl_Suchmuster3
            // 
            this.lbl_Suchmuster3.AutoSize = true;
            this.lbl_Suchmuster3.Location = new System.Drawing.Point(124, 55);
            this.lbl_Suchmuster3.Name = "lbl_Suchmuster3";
            this.lbl_Suchmuster3.Size = new System.Drawing.Size(109, 13);
            this.lbl_Suchmuster3.TabIndex = 9;
            this.lbl_Suchmuster3.Text = "(Regular Expressions)";
            // 
            // lbl_Suchmuster1
            // 
            this.lbl_Suchmuster1.AutoSize = true;
            this.lbl_Suchmuster1.Location = new System.Drawing.Point(127, 42);
            this.lbl_Suchmuster1.Name = "lbl_Suchmuster1";
            this.lbl_Suchmuster1.Size = new System.Drawing.Size(66, 13);
            this.lbl_Suchmuster1.TabIndex = 7;
            this.lbl_Suchmuster1.Text = "Suchmuster:";
            // 
            // txt_muster
            // 
            this.txt_muster.Location = new System.Drawing.Point(130, 19);
            this.txt_muster.Name = "txt_muster";
            this.txt_muster.Size = new System.Drawing.Size(93, 20);
            this.txt_muster.TabIndex = 6;
            // 
            // rdb_6
            // 
            this.rdb_6.AutoSize = true;
            this.rdb_6.Location = new System.Drawing.Point(138, 88);
            this.rdb_6.Name = "rdb_6";
            this.rdb_6.Size = new System.Drawing.Size(85, 17);
            this.rdb_6.TabIndex = 5;
            this.rdb_6.TabStop = true;
            this.rdb_6.Text = "ModelSpace";
            this.rdb_6.UseVisualStyleBackColor = true;
            this.rdb_6.Visible = false;
            // 
            // rdb_5
            // 
            this.rdb_5.AutoSize = true;
            this.rdb_5.Location = new System.Drawing.Point(70, 88);
            this.rdb_5.Name = "rdb_5";
            this.rdb_5.Size = new System.Drawing.Size(62, 17);
            this.rdb_5.TabIndex = 4;
            this.rdb_5.TabStop = true;
            this.rdb_5.Text = "Layouts";
            this.rdb_5.UseVisualStyleBackColor = true;
            this.rdb_5.Visible = false;
            // 
            // rdb_4
            // 
            this.rdb_4.AutoSize = true;
            this.rdb_4.Location = new System.Drawing.Point(13, 65);
            this.rdb_4.Name = "rdb_4";
            this.rdb_4.Size = new System.Drawing.Size(84, 17);
            this.rdb_4.TabIndex = 3;
            this.rdb_4.TabStop = true;
            this.rdb_4.Text = "Unbenannte";
            this.rdb_4.UseVisualStyleBackColor = true;
            // 
            // rdb_3
            // 
            this.rdb_3.AutoSize = true;
            this.rdb_3.Location = new System.Drawing.Point(13, 42);
            this.rdb_3.Name = "rdb_3";
            this.rdb_3.Size = new System.Drawing.Size(111, 17);
            this.rdb_3.TabIndex = 2;
            this.rdb_3.TabStop = true;
            this.rdb_3.Text = "ohne Unbenannte";
            this.rdb_3.UseVisualStyleBackColor = true;
            // 
            // rdb_2
            // 
            this.rdb_2.AutoSize = true;
            this.rdb_2.Location = new System.Drawing.Point(13, 19);
            this.rdb_2.Name = "rdb_2";
            this.rdb_2.Size = new System.Drawing.Size(58, 17);
            this.rdb_2.TabIndex = 1;
            this.rdb_2.TabStop = true;
            this.rdb_2.Text = "Blöcke";
            this.rdb_2.UseVisualStyleBackColor = true;
            // 
            // rdb_1
            // 
            this.rdb_1.AutoSize = true;
            this.rdb_1.Location = new System.Drawing.Point(13, 91);
            this.rdb_1.Name = "rdb_1";
            this.rdb_1.Size = new System.Drawing.Size(63, 17);
            this.rdb_1.TabIndex = 0;
            this.rdb_1.TabStop = true;
            this.rdb_1.Text = "rdb_Alle";
            this.rdb_1.UseVisualStyleBackColor = true;
            this.rdb_1.Visible = false;
            // 
            // reg_TabStueckliste
            // 
            this.reg_TabStueckliste.Controls.Add(this.txt_txtFile);
            this.reg_TabStueckliste.Controls.Add(this.txt_StkTextHoehe);
            this.reg_TabStueckliste.Controls.Add(this.lbl_StkTextHoehe);
            this.reg_TabStueckliste.Controls.Add(this.panel1);
            this.reg_TabStueckliste.Controls.Add(this.chk_StkToExcel);
            this.reg_TabStueckliste.Controls.Add(this.cmd_InfoDynBlocks);
            this.reg_TabStueckliste.Controls.Add(this.rdb_Stueckliste);
            this.reg_TabStueckliste.Controls.Add(this.rdb_Legende);
            this.reg_TabStueckliste.Controls.Add(this.cmd_txtFile);
            this.reg_TabStueckliste.Controls.Add(this.lbl_txtFile);
            this.reg_TabStueckliste.Controls.Add(this.chk_StkTableStyle);
            this.reg_TabStueckliste.Controls.Add(this.chk_StkLayerunterscheidung);
            this.reg_TabStueckliste.Controls.Add(this.chk_StkAttunterscheidung);
            this.reg_TabStueckliste.Controls.Add(this.chk_StkSymbolGroeße);
            this.reg_TabStueckliste.Controls.Add(this.com_Stkspalte4);
            this.reg_TabStueckliste.Controls.Add(this.com_Stkspalte3);
            this.reg_TabStueckliste.Controls.Add(this.com_Stkspalte2);
            this.reg_TabStueckliste.Controls.Add(this.label1);
            this.reg_TabStueckliste.Controls.Add(this.com_Stkspalte1);
            this.reg_TabStueckliste.Controls.Add(this.lbl_StkSpalte3);
            this.reg_TabStueckliste.Controls.Add(this.lbl_StkSpalte2);
            this.reg_TabStueckliste.Controls.Add(this.chk_NestedBlocks);
            this.reg_TabStueckliste.Controls.Add(this.chk_DynBlocks);
            this.reg_TabStueckliste.Controls.Add(this.lbl_StkSpalte1);
            this.reg_TabStueckliste.Location = new System.Drawing.Point(4, 22);
            this.reg_TabStueckliste.Name = "reg_TabStueckliste";
            this.reg_TabStueckliste.Padding = new System.Windows.Forms.Padding(3);
            this.reg_TabStueckliste.Size = new System.Drawing.Size(319, 151);
            this.reg_TabStueckliste.TabIndex = 3;
            this.reg_TabStueckliste.Text = "Stückliste/Legende";
            this.reg_TabStueckliste.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(6, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(310, 1);
            this.panel1.TabIndex = 14;
            // 
            // chk_StkToExcel
            // 
            this.chk_StkToExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chk_StkToExcel.AutoSize = true;
            this.chk_StkToExcel.Location = new System.Drawing.Point(157, 6);
            this.chk_StkToExcel.Name = "chk_StkToExcel";
            this.chk_StkToExcel.Size = new System.Drawing.Size(93, 17);
            this.chk_StkToExcel.TabIndex = 23;
            this.chk_StkToExcel.Text = "Excelausgabe";
            this.chk_StkToExcel.UseVisualStyleBackColor = true;
            this.chk_StkToExcel.CheckedChanged += new System.EventHandler(this.chk_StkToExcel_CheckedChanged);
            // 
            // cmd_InfoDynBlocks
            // 
            this.cmd_InfoDynBlocks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_InfoDynBlocks.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmd_InfoDynBlocks.BackgroundImage")));
            this.cmd_InfoDynBlocks.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.cmd_InfoDynBlocks.Location = new System.Drawing.Point(288, 123);
            this.cmd_InfoDynBlocks.Name = "cmd_InfoDynBlocks";
            this.cmd_InfoDynBlocks.Size = new System.Drawing.Size(23, 23);
            this.cmd_InfoDynBlocks.TabIndex = 37;
            this.cmd_InfoDynBlocks.UseVisualStyleBackColor = true;
            this.cmd_InfoDynBlocks.Click += new System.EventHandler(this.cmd_InfoDynBlocks_Click);
            // 
            // rdb_Stueckliste
            // 
            this.rdb_Stueckliste.AutoSize = true;
            this.rdb_Stueckliste.Checked = true;
            this.rdb_Stueckliste.Location = new System.Drawing.Point(8, 6);
            this.rdb_Stueckliste.Name = "rdb_Stueckliste";
            this.rdb_Stueckliste.Size = new System.Drawing.Size(71, 17);
            this.rdb_Stueckliste.TabIndex = 21;
            this.rdb_Stueckliste.TabStop = true;
            this.rdb_Stueckliste.Text = "Stückliste";
            this.rdb_Stueckliste.UseVisualStyleBackColor = true;
            // 
            // rdb_Legende
            // 
            this.rdb_Legende.AutoSize = true;
            this.rdb_Legende.Location = new System.Drawing.Point(84, 6);
            this.rdb_Legende.Name = "rdb_Legende";
            this.rdb_Legende.Size = new System.Drawing.Size(67, 17);
            this.rdb_Legende.TabIndex = 22;
            this.rdb_Legende.Text = "Legende";
            this.rdb_Legende.UseVisualStyleBackColor = true;
            // 
            // cmd_txtFile
            // 
            this.cmd_txtFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_txtFile.Image = global::ElroLor.Properties.Resources._open;
            this.cmd_txtFile.Location = new System.Drawing.Point(288, 66);
            this.cmd_txtFile.Name = "cmd_txtFile";
            this.cmd_txtFile.Size = new System.Drawing.Size(23, 23);
            this.cmd_txtFile.TabIndex = 30;
            this.cmd_txtFile.UseVisualStyleBackColor = true;
            this.cmd_txtFile.Click += new System.EventHandler(this.cmd_txtFile_Click);
            // 
            // lbl_txtFile
            // 
            this.lbl_txtFile.AutoSize = true;
            this.lbl_txtFile.Location = new System.Drawing.Point(111, 72);
            this.lbl_txtFile.Name = "lbl_txtFile";
            this.lbl_txtFile.Size = new System.Drawing.Size(46, 13);
            this.lbl_txtFile.TabIndex = 16;
            this.lbl_txtFile.Text = "txt-Datei";
            // 
            // chk_StkTableStyle
            // 
            this.chk_StkTableStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chk_StkTableStyle.AutoSize = true;
            this.chk_StkTableStyle.Location = new System.Drawing.Point(214, 89);
            this.chk_StkTableStyle.Name = "chk_StkTableStyle";
            this.chk_StkTableStyle.Size = new System.Drawing.Size(79, 30);
            this.chk_StkTableStyle.TabIndex = 33;
            this.chk_StkTableStyle.Text = "Tabellenstil\r\nwählen";
            this.chk_StkTableStyle.UseVisualStyleBackColor = true;
            // 
            // chk_StkAttunterscheidung
            // 
            this.chk_StkAttunterscheidung.AutoSize = true;
            this.chk_StkAttunterscheidung.Location = new System.Drawing.Point(111, 120);
            this.chk_StkAttunterscheidung.Name = "chk_StkAttunterscheidung";
            this.chk_StkAttunterscheidung.Size = new System.Drawing.Size(93, 30);
            this.chk_StkAttunterscheidung.TabIndex = 35;
            this.chk_StkAttunterscheidung.Text = "Attributwerte\r\nunterscheiden";
            this.chk_StkAttunterscheidung.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chk_StkAttunterscheidung.UseVisualStyleBackColor = true;
            // 
            // txt_txtFile
            // 
            this.txt_txtFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_txtFile.Location = new System.Drawing.Point(163, 69);
            this.txt_txtFile.Name = "txt_txtFile";
            this.txt_txtFile.Size = new System.Drawing.Size(119, 20);
            this.txt_txtFile.TabIndex = 29;
            // 
            // chk_StkSymbolGroeße
            // 
            this.chk_StkSymbolGroeße.AutoSize = true;
            this.chk_StkSymbolGroeße.Checked = true;
            this.chk_StkSymbolGroeße.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_StkSymbolGroeße.Location = new System.Drawing.Point(111, 89);
            this.chk_StkSymbolGroeße.Name = "chk_StkSymbolGroeße";
            this.chk_StkSymbolGroeße.Size = new System.Drawing.Size(87, 30);
            this.chk_StkSymbolGroeße.TabIndex = 32;
            this.chk_StkSymbolGroeße.Text = "Symbolgröße\r\nanpassen";
            this.chk_StkSymbolGroeße.UseVisualStyleBackColor = true;
            // 
            // com_Stkspalte4
            // 
            this.com_Stkspalte4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.com_Stkspalte4.FormattingEnabled = true;
            this.com_Stkspalte4.Items.AddRange(new object[] {
            "nicht verwenden",
            "Symbol",
            "Anzahl",
            "Blockname",
            "TXT-Datei"});
            this.com_Stkspalte4.Location = new System.Drawing.Point(240, 44);
            this.com_Stkspalte4.Name = "com_Stkspalte4";
            this.com_Stkspalte4.Size = new System.Drawing.Size(71, 21);
            this.com_Stkspalte4.TabIndex = 27;
            // 
            // com_Stkspalte3
            // 
            this.com_Stkspalte3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.com_Stkspalte3.FormattingEnabled = true;
            this.com_Stkspalte3.Items.AddRange(new object[] {
            "nicht verwenden",
            "Symbol",
            "Anzahl",
            "Blockname",
            "TXT-Datei"});
            this.com_Stkspalte3.Location = new System.Drawing.Point(163, 44);
            this.com_Stkspalte3.Name = "com_Stkspalte3";
            this.com_Stkspalte3.Size = new System.Drawing.Size(71, 21);
            this.com_Stkspalte3.TabIndex = 26;
            // 
            // com_Stkspalte2
            // 
            this.com_Stkspalte2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.com_Stkspalte2.FormattingEnabled = true;
            this.com_Stkspalte2.Items.AddRange(new object[] {
            "nicht verwenden",
            "Symbol",
            "Anzahl",
            "Blockname",
            "TXT-Datei"});
            this.com_Stkspalte2.Location = new System.Drawing.Point(84, 44);
            this.com_Stkspalte2.Name = "com_Stkspalte2";
            this.com_Stkspalte2.Size = new System.Drawing.Size(71, 21);
            this.com_Stkspalte2.TabIndex = 25;
            // 
            // txt_StkTextHoehe
            // 
            this.txt_StkTextHoehe.Location = new System.Drawing.Point(69, 68);
            this.txt_StkTextHoehe.Name = "txt_StkTextHoehe";
            this.txt_StkTextHoehe.Size = new System.Drawing.Size(36, 20);
            this.txt_StkTextHoehe.TabIndex = 28;
            this.txt_StkTextHoehe.Text = "2.5";
            this.txt_StkTextHoehe.TextChanged += new System.EventHandler(this.txt_TextHoehe_TextChanged);
            this.txt_StkTextHoehe.Validated += new System.EventHandler(this.txt_TextHoehe_Validated);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(237, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Spalte 4";
            // 
            // com_Stkspalte1
            // 
            this.com_Stkspalte1.FormattingEnabled = true;
            this.com_Stkspalte1.Items.AddRange(new object[] {
            "nicht verwenden",
            "Symbol",
            "Anzahl",
            "Blockname",
            "TXT-Datei"});
            this.com_Stkspalte1.Location = new System.Drawing.Point(8, 44);
            this.com_Stkspalte1.Name = "com_Stkspalte1";
            this.com_Stkspalte1.Size = new System.Drawing.Size(71, 21);
            this.com_Stkspalte1.TabIndex = 24;
            // 
            // lbl_StkSpalte3
            // 
            this.lbl_StkSpalte3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_StkSpalte3.AutoSize = true;
            this.lbl_StkSpalte3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_StkSpalte3.Location = new System.Drawing.Point(160, 28);
            this.lbl_StkSpalte3.Name = "lbl_StkSpalte3";
            this.lbl_StkSpalte3.Size = new System.Drawing.Size(46, 13);
            this.lbl_StkSpalte3.TabIndex = 2;
            this.lbl_StkSpalte3.Text = "Spalte 3";
            // 
            // lbl_StkSpalte2
            // 
            this.lbl_StkSpalte2.AutoSize = true;
            this.lbl_StkSpalte2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_StkSpalte2.Location = new System.Drawing.Point(81, 28);
            this.lbl_StkSpalte2.Name = "lbl_StkSpalte2";
            this.lbl_StkSpalte2.Size = new System.Drawing.Size(46, 13);
            this.lbl_StkSpalte2.TabIndex = 1;
            this.lbl_StkSpalte2.Text = "Spalte 2";
            // 
            // chk_NestedBlocks
            // 
            this.chk_NestedBlocks.AutoSize = true;
            this.chk_NestedBlocks.Checked = true;
            this.chk_NestedBlocks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_NestedBlocks.Location = new System.Drawing.Point(6, 120);
            this.chk_NestedBlocks.Name = "chk_NestedBlocks";
            this.chk_NestedBlocks.Size = new System.Drawing.Size(104, 30);
            this.chk_NestedBlocks.TabIndex = 34;
            this.chk_NestedBlocks.Text = "verschachtelte\r\nElemente zählen";
            this.chk_NestedBlocks.UseVisualStyleBackColor = true;
            // 
            // chk_DynBlocks
            // 
            this.chk_DynBlocks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chk_DynBlocks.AutoSize = true;
            this.chk_DynBlocks.Location = new System.Drawing.Point(214, 120);
            this.chk_DynBlocks.Name = "chk_DynBlocks";
            this.chk_DynBlocks.Size = new System.Drawing.Size(82, 30);
            this.chk_DynBlocks.TabIndex = 36;
            this.chk_DynBlocks.Text = "dyn. Blöcke\r\nsplitten";
            this.chk_DynBlocks.UseVisualStyleBackColor = true;
            // 
            // lbl_StkTextHoehe
            // 
            this.lbl_StkTextHoehe.AutoSize = true;
            this.lbl_StkTextHoehe.Location = new System.Drawing.Point(6, 71);
            this.lbl_StkTextHoehe.Name = "lbl_StkTextHoehe";
            this.lbl_StkTextHoehe.Size = new System.Drawing.Size(52, 13);
            this.lbl_StkTextHoehe.TabIndex = 7;
            this.lbl_StkTextHoehe.Text = "Texthöhe";
            // 
            // lbl_StkSpalte1
            // 
            this.lbl_StkSpalte1.AutoSize = true;
            this.lbl_StkSpalte1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_StkSpalte1.Location = new System.Drawing.Point(5, 28);
            this.lbl_StkSpalte1.Name = "lbl_StkSpalte1";
            this.lbl_StkSpalte1.Size = new System.Drawing.Size(46, 13);
            this.lbl_StkSpalte1.TabIndex = 0;
            this.lbl_StkSpalte1.Text = "Spalte 1";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.cmd_SelFile);
            this.tabPage1.Controls.Add(this.txt_SelFile);
            this.tabPage1.Controls.Add(this.cmd_import);
            this.tabPage1.Controls.Add(this.cmd_export);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(319, 151);
            this.tabPage1.TabIndex = 2;
            this.tabPage1.Text = "Attribut";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.com_Trennzeichen);
            this.groupBox2.Controls.Add(this.rdb_txt);
            this.groupBox2.Controls.Add(this.lbl_Trennzeichen);
            this.groupBox2.Controls.Add(this.rdb_xls);
            this.groupBox2.Controls.Add(this.chk_XLS);
            this.groupBox2.Location = new System.Drawing.Point(7, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(309, 57);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Dateityp";
            // 
            // com_Trennzeichen
            // 
            this.com_Trennzeichen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.com_Trennzeichen.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.com_Trennzeichen.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.com_Trennzeichen.FormattingEnabled = true;
            this.com_Trennzeichen.Items.AddRange(new object[] {
            "\\t",
            ";"});
            this.com_Trennzeichen.Location = new System.Drawing.Point(270, 32);
            this.com_Trennzeichen.Name = "com_Trennzeichen";
            this.com_Trennzeichen.Size = new System.Drawing.Size(33, 21);
            this.com_Trennzeichen.TabIndex = 7;
            // 
            // rdb_txt
            // 
            this.rdb_txt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rdb_txt.AutoSize = true;
            this.rdb_txt.Location = new System.Drawing.Point(237, 13);
            this.rdb_txt.Name = "rdb_txt";
            this.rdb_txt.Size = new System.Drawing.Size(69, 17);
            this.rdb_txt.TabIndex = 6;
            this.rdb_txt.TabStop = true;
            this.rdb_txt.Text = "Textdatei";
            this.rdb_txt.UseVisualStyleBackColor = true;
            this.rdb_txt.CheckedChanged += new System.EventHandler(this.rdb_txt_CheckedChanged);
            // 
            // lbl_Trennzeichen
            // 
            this.lbl_Trennzeichen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_Trennzeichen.AutoSize = true;
            this.lbl_Trennzeichen.Location = new System.Drawing.Point(196, 37);
            this.lbl_Trennzeichen.Name = "lbl_Trennzeichen";
            this.lbl_Trennzeichen.Size = new System.Drawing.Size(75, 13);
            this.lbl_Trennzeichen.TabIndex = 8;
            this.lbl_Trennzeichen.Text = " Trennzeichen";
            // 
            // rdb_xls
            // 
            this.rdb_xls.AutoSize = true;
            this.rdb_xls.Location = new System.Drawing.Point(6, 13);
            this.rdb_xls.Name = "rdb_xls";
            this.rdb_xls.Size = new System.Drawing.Size(74, 17);
            this.rdb_xls.TabIndex = 5;
            this.rdb_xls.TabStop = true;
            this.rdb_xls.Text = "Exceldatei";
            this.rdb_xls.UseVisualStyleBackColor = true;
            // 
            // chk_XLS
            // 
            this.chk_XLS.AutoSize = true;
            this.chk_XLS.Location = new System.Drawing.Point(6, 36);
            this.chk_XLS.Name = "chk_XLS";
            this.chk_XLS.Size = new System.Drawing.Size(122, 17);
            this.chk_XLS.TabIndex = 0;
            this.chk_XLS.Text = "auf ein Tabellenblatt";
            this.chk_XLS.UseVisualStyleBackColor = true;
            this.chk_XLS.CheckedChanged += new System.EventHandler(this.chk_XLS_CheckedChanged);
            // 
            // cmd_SelFile
            // 
            this.cmd_SelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_SelFile.Image = global::ElroLor.Properties.Resources._open;
            this.cmd_SelFile.Location = new System.Drawing.Point(284, 69);
            this.cmd_SelFile.Name = "cmd_SelFile";
            this.cmd_SelFile.Size = new System.Drawing.Size(28, 20);
            this.cmd_SelFile.TabIndex = 4;
            this.cmd_SelFile.UseVisualStyleBackColor = true;
            this.cmd_SelFile.Click += new System.EventHandler(this.cmd_SelFile_Click);
            // 
            // txt_SelFile
            // 
            this.txt_SelFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SelFile.Location = new System.Drawing.Point(6, 69);
            this.txt_SelFile.Name = "txt_SelFile";
            this.txt_SelFile.Size = new System.Drawing.Size(269, 20);
            this.txt_SelFile.TabIndex = 3;
            this.txt_SelFile.TextChanged += new System.EventHandler(this.txt_SelFile_TextChanged);
            // 
            // cmd_import
            // 
            this.cmd_import.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_import.Location = new System.Drawing.Point(222, 95);
            this.cmd_import.Name = "cmd_import";
            this.cmd_import.Size = new System.Drawing.Size(90, 25);
            this.cmd_import.TabIndex = 2;
            this.cmd_import.Text = "...importieren";
            this.cmd_import.UseVisualStyleBackColor = true;
            this.cmd_import.Click += new System.EventHandler(this.cmd_import_Click);
            // 
            // cmd_export
            // 
            this.cmd_export.Location = new System.Drawing.Point(3, 95);
            this.cmd_export.Name = "cmd_export";
            this.cmd_export.Size = new System.Drawing.Size(90, 25);
            this.cmd_export.TabIndex = 1;
            this.cmd_export.Text = "... exportieren";
            this.cmd_export.UseVisualStyleBackColor = true;
            this.cmd_export.Click += new System.EventHandler(this.cmd_export_Click);
            // 
            // cmd_StkInsert
            // 
            this.cmd_StkInsert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_StkInsert.ForeColor = System.Drawing.Color.Red;
            this.cmd_StkInsert.Location = new System.Drawing.Point(308, 211);
            this.cmd_StkInsert.Name = "cmd_StkInsert";
            this.cmd_StkInsert.Size = new System.Drawing.Size(29, 26);
            this.cmd_StkInsert.TabIndex = 13;
            this.cmd_StkInsert.Text = "Einfügen";
            this.cmd_StkInsert.UseVisualStyleBackColor = true;
            this.cmd_StkInsert.Visible = false;
            this.cmd_StkInsert.Click += new System.EventHandler(this.cmd_StkInsert_Click);
            // 
            // EP_001
            // 
            this.EP_001.ContainerControl = this;
            // 
            // cmd_NachOben
            // 
            this.cmd_NachOben.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_NachOben.Image = ((System.Drawing.Image)(resources.GetObject("cmd_NachOben.Image")));
            this.cmd_NachOben.Location = new System.Drawing.Point(303, 361);
            this.cmd_NachOben.Name = "cmd_NachOben";
            this.cmd_NachOben.Size = new System.Drawing.Size(32, 30);
            this.cmd_NachOben.TabIndex = 10;
            this.cmd_NachOben.UseVisualStyleBackColor = true;
            this.cmd_NachOben.Click += new System.EventHandler(this.cmd_NachOben_Click);
            // 
            // cmd_NachUnten
            // 
            this.cmd_NachUnten.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_NachUnten.Image = ((System.Drawing.Image)(resources.GetObject("cmd_NachUnten.Image")));
            this.cmd_NachUnten.Location = new System.Drawing.Point(303, 396);
            this.cmd_NachUnten.Name = "cmd_NachUnten";
            this.cmd_NachUnten.Size = new System.Drawing.Size(32, 30);
            this.cmd_NachUnten.TabIndex = 11;
            this.cmd_NachUnten.UseVisualStyleBackColor = true;
            this.cmd_NachUnten.Click += new System.EventHandler(this.cmd_NachUnten_Click);
            // 
            // cmd_about
            // 
            this.cmd_about.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmd_about.Location = new System.Drawing.Point(3, 431);
            this.cmd_about.Name = "cmd_about";
            this.cmd_about.Size = new System.Drawing.Size(49, 28);
            this.cmd_about.TabIndex = 12;
            this.cmd_about.Text = "über...";
            this.cmd_about.UseVisualStyleBackColor = true;
            this.cmd_about.Click += new System.EventHandler(this.cmd_about_Click);
            // 
            // cmd_Select
            // 
            this.cmd_Select.Image = ((System.Drawing.Image)(resources.GetObject("cmd_Select.Image")));
            this.cmd_Select.Location = new System.Drawing.Point(70, 182);
            this.cmd_Select.Name = "cmd_Select";
            this.cmd_Select.Size = new System.Drawing.Size(27, 27);
            this.cmd_Select.TabIndex = 13;
            this.cmd_Select.UseVisualStyleBackColor = true;
            this.cmd_Select.Click += new System.EventHandler(this.cmd_Select_Click);
            // 
            // cmd_HideSelected
            // 
            this.cmd_HideSelected.Image = ((System.Drawing.Image)(resources.GetObject("cmd_HideSelected.Image")));
            this.cmd_HideSelected.Location = new System.Drawing.Point(103, 182);
            this.cmd_HideSelected.Name = "cmd_HideSelected";
            this.cmd_HideSelected.Size = new System.Drawing.Size(27, 27);
            this.cmd_HideSelected.TabIndex = 13;
            this.cmd_HideSelected.UseVisualStyleBackColor = true;
            this.cmd_HideSelected.Click += new System.EventHandler(this.cmd_HideSelected_Click);
            // 
            // cmd_ShowSelected
            // 
            this.cmd_ShowSelected.Image = ((System.Drawing.Image)(resources.GetObject("cmd_ShowSelected.Image")));
            this.cmd_ShowSelected.Location = new System.Drawing.Point(136, 182);
            this.cmd_ShowSelected.Name = "cmd_ShowSelected";
            this.cmd_ShowSelected.Size = new System.Drawing.Size(27, 27);
            this.cmd_ShowSelected.TabIndex = 13;
            this.cmd_ShowSelected.UseVisualStyleBackColor = true;
            this.cmd_ShowSelected.Click += new System.EventHandler(this.cmd_ShowSelected_Click);
            // 
            // cmd_showall
            // 
            this.cmd_showall.Image = ((System.Drawing.Image)(resources.GetObject("cmd_showall.Image")));
            this.cmd_showall.Location = new System.Drawing.Point(169, 182);
            this.cmd_showall.Name = "cmd_showall";
            this.cmd_showall.Size = new System.Drawing.Size(27, 27);
            this.cmd_showall.TabIndex = 13;
            this.cmd_showall.UseVisualStyleBackColor = true;
            this.cmd_showall.Click += new System.EventHandler(this.cmd_showall_Click);
            // 
            // chk_StkLayerunterscheidung
            // 
            this.chk_StkLayerunterscheidung.AutoSize = true;
            this.chk_StkLayerunterscheidung.Location = new System.Drawing.Point(6, 89);
            this.chk_StkLayerunterscheidung.Name = "chk_StkLayerunterscheidung";
            this.chk_StkLayerunterscheidung.Size = new System.Drawing.Size(82, 30);
            this.chk_StkLayerunterscheidung.TabIndex = 31;
            this.chk_StkLayerunterscheidung.Text = "Layer unter-\r\nscheiden";
            this.chk_StkLayerunterscheidung.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chk_StkLayerunterscheidung.UseVisualStyleBackColor = true;
            // 
            // BlockListe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmd_StkInsert);
            this.Controls.Add(this.cmd_showall);
            this.Controls.Add(this.cmd_ShowSelected);
            this.Controls.Add(this.cmd_HideSelected);
            this.Controls.Add(this.cmd_Select);
            this.Controls.Add(this.cmd_about);
            this.Controls.Add(this.cmd_NachUnten);
            this.Controls.Add(this.cmd_NachOben);
            this.Controls.Add(this.reg_Control1);
            this.Controls.Add(this.cmd_CheckAll);
            this.Controls.Add(this.cmd_refreshlist);
            this.Controls.Add(this.cmd_Cancel);
            this.Controls.Add(this.clst_Blocks);
            this.Controls.Add(this.cmd_ok);
            this.MinimumSize = new System.Drawing.Size(347, 469);
            this.Name = "BlockListe";
            this.Size = new System.Drawing.Size(347, 469);
            this.Load += new System.EventHandler(this.BlockListe_Load);
            this.reg_Control1.ResumeLayout(false);
            this.reg_TabEinfügen.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.reg_TabStueckliste.ResumeLayout(false);
            this.reg_TabStueckliste.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EP_001)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
