/*
 * A modal dialog for building an ordered list of attribute definitions for a target block. The
 * constructor fills both block combos from the drawing's block table. Picking a source block lists
 * its attribute definitions on the left, and picking a target block lists the target's own
 * definitions on the right. The user copies entries from left to right, reorders the right list
 * and confirms. Row colour tells the two kinds apart: light gray for the target's own definitions,
 * light salmon for copied ones, and several handlers rely on this. OK stores the target block name
 * and the ObjectIds of the right list, in display order, in ReturnValues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;



namespace AcAttributeTools.AttdefCopy.UI
{
    public partial class AcmAttribOrder : Form
    {
        #region Private Properties
        /// <summary>
        /// Drawing database passed in by the caller; every block table lookup in this dialog reads
        /// from it.
        /// </summary>
        private Database _db;

        #endregion

        #region Public Properties

        /// <summary>
        /// Holds its default value, with a null key and list, until OK is pressed, so callers
        /// should read it only after an OK result.
        /// </summary>
        private KeyValuePair<string, List<ObjectId>> _ReturnValues = new KeyValuePair<string, List<ObjectId>>();
        public KeyValuePair<string, List<ObjectId>> ReturnValues
        {
            get { return _ReturnValues; }
            set { _ReturnValues = value; }
        }
        #endregion

        #region Constructor
        public AcmAttribOrder(Database _d)
        {
            this._db = _d;
            InitializeComponent();
            // Must run after InitializeComponent, because it fills combo boxes that
            // InitializeComponent creates.
            SetBlockNames();
        }

        #endregion


        #region Buttons up down left right
        /// <summary>
        /// Moves the selected row up one place by swapping text, colour and Tag with the row above
        /// instead of moving the ListViewItem objects. Selection follows the moved row. Example:
        /// with row 2 selected, rows 1 and 2 swap contents and row 1 becomes selected. At row 0,
        /// toIndex is -1 and nothing changes.
        /// </summary>
        private void cmd_up_Click(object sender, EventArgs e)
        {
            if (lvw_Nach.SelectedIndices.Count > 0)
            {
                int index = lvw_Nach.SelectedIndices[0];

                int toIndex = index - 1;

                if (toIndex >= 0)
                {
                    // Selection is cleared first so that only the moved row is selected
                    // afterwards.
                    lvw_Nach.SelectedItems.Clear();

                    string actualText = lvw_Nach.Items[index].Text;
                    string toText = lvw_Nach.Items[toIndex].Text;

                    Color actualColor = lvw_Nach.Items[index].BackColor;
                    Color ToColor = lvw_Nach.Items[toIndex].BackColor;

                    object actualTag = lvw_Nach.Items[index].Tag;
                    object ToTag = lvw_Nach.Items[toIndex].Tag;

                    lvw_Nach.Items[toIndex].Text = actualText;
                    lvw_Nach.Items[toIndex].BackColor = actualColor;
                    lvw_Nach.Items[toIndex].Tag = actualTag;
                    lvw_Nach.Items[toIndex].Selected = true;

                    lvw_Nach.Items[index].Text = toText;
                    lvw_Nach.Items[index].BackColor = ToColor;
                    lvw_Nach.Items[index].Tag = ToTag;

                }
            }
            // Puts focus back on the list so the highlight stays visible after a button click.
            lvw_Nach.Select();
        }

        /// <summary>
        /// Mirror of cmd_up_Click. At the last row, toIndex equals Items.Count and nothing changes.
        /// </summary>
        private void cmd_down_Click(object sender, EventArgs e)
        {
            if (lvw_Nach.SelectedIndices.Count > 0)
            {
                int index = lvw_Nach.SelectedIndices[0];

                int toIndex = index + 1;

                if (toIndex < lvw_Nach.Items.Count)
                {
                    lvw_Nach.SelectedItems.Clear();

                    string actualText = lvw_Nach.Items[index].Text;
                    string toText = lvw_Nach.Items[toIndex].Text;

                    Color actualColor = lvw_Nach.Items[index].BackColor;
                    Color ToColor = lvw_Nach.Items[toIndex].BackColor;

                    object actualTag = lvw_Nach.Items[index].Tag;
                    object ToTag = lvw_Nach.Items[toIndex].Tag;

                    lvw_Nach.Items[toIndex].Text = actualText;
                    lvw_Nach.Items[toIndex].BackColor = actualColor;
                    lvw_Nach.Items[toIndex].Tag = actualTag;
                    lvw_Nach.Items[toIndex].Selected = true;

                    lvw_Nach.Items[index].Text = toText;
                    lvw_Nach.Items[index].BackColor = ToColor;
                    lvw_Nach.Items[index].Tag = ToTag;

                }
            }
            lvw_Nach.Select();
        }

        /// <summary>
        /// Copies the selected source row to the end of the target list. The clone keeps the
        /// source's Tag (an ObjectId), which cmd_ok_Click returns later.
        /// </summary>
        private void cmd_Right_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedIndices.Count > 0)
            {
                ListViewItem AddItem = (ListViewItem)lvw.SelectedItems[0].Clone();
                // Salmon marks the row as copied. cmd_Left_Click and SetAttributeNames use this
                // colour to decide what may be removed.
                AddItem.BackColor = Color.LightSalmon;


                bool alreadyExist = false;
                foreach (ListViewItem lvwTag in lvw_Nach.Items)
                {
                    // Tags are compared without regard to case, so "Name" and "NAME" count as
                    // duplicates. Duplicates are checked against both gray and salmon rows.
                    if (lvwTag.Text.ToUpper() == AddItem.Text.ToUpper())
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format(Resources.Res.msgAttdefinitionalreadyExist, lvwTag.Text));
                        alreadyExist = true;
                        break;
                    }

                }
                if (!alreadyExist)
                {
                    lvw_Nach.Items.Add(AddItem);
                }
            }
        }

        /// <summary>
        /// Removes the selected target row only if it is salmon (copied). Gray rows belong to the
        /// target block, and removing one only shows a message.
        /// </summary>
        private void cmd_Left_Click(object sender, EventArgs e)
        {
            if (lvw_Nach.SelectedIndices.Count > 0)
            {
                ListViewItem tmpLvw = lvw_Nach.SelectedItems[0];

                if (tmpLvw.BackColor == Color.LightSalmon)
                {
                    lvw_Nach.Items.Remove(lvw_Nach.SelectedItems[0]);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Resources.Res.msgAttributdefinitionOfBlock);
                }
            }
        }

        #endregion


        #region Combo Selekt И Index Changed

        /// <summary>
        /// A new source block always replaces the whole left list.
        /// </summary>
        private void com_Von_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetAttributeNames((ComboBox)sender, lvw,true);
        }

        /// <summary>
        /// Asks before each change of target block. Yes clears every row. No keeps the salmon
        /// (copied) rows and replaces only the gray rows, so the new block's definitions are
        /// appended after the kept copies.
        /// </summary>
        private void com_Nach_SelectedIndexChanged(object sender, EventArgs e)
        {
            DialogResult User = System.Windows.Forms.MessageBox.Show(Resources.Res.msgDeleteAddedAttributdefinitions, Resources.Res.edDelete, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            bool deleteItems = (User == DialogResult.Yes);
            SetAttributeNames((ComboBox)sender, lvw_Nach,deleteItems);
        }
        #endregion

        #region Soubroutines
        /// <summary>
        /// Adds a block to both combos if it has attribute definitions. Adds it only to the target
        /// combo if it has none, so it can receive copies but cannot act as a source. Layouts,
        /// external references and overlays are never listed.
        /// </summary>
        private void SetBlockNames()
        {
            using (Transaction myTrans = _db.TransactionManager.StartTransaction())
            {
                using (BlockTable myBlockTable = (BlockTable)myTrans.GetObject(_db.BlockTableId, OpenMode.ForRead))
                {
                    foreach (ObjectId id in myBlockTable)
                    {
                        using (BlockTableRecord blockTableRecord = (BlockTableRecord)myTrans.GetObject(id, OpenMode.ForRead))
                        {
                            if (
                            			(!blockTableRecord.IsLayout) 
                            		&& (!blockTableRecord.IsFromExternalReference) 
                            		&& (!blockTableRecord.IsFromOverlayReference) 
                            		&& (blockTableRecord.HasAttributeDefinitions)
                                   )
                                    
                                {
                                    string name = blockTableRecord.Name;

                                    // Combo Block Von | Block Nach
                                    com_Nach.Items.Add(name);
                                    com_Von.Items.Add(name);
                                }
                                else if (
                                			(!blockTableRecord.IsLayout) 
                                		&& (!blockTableRecord.IsFromExternalReference) 
                                		&& (!blockTableRecord.IsFromOverlayReference) 
                                		&& (!blockTableRecord.HasAttributeDefinitions)
                                        )


                                {
                                    string name = blockTableRecord.Name;

                                    // Combo Block Nach
                                    com_Nach.Items.Add(name);
                                }


                        }
                    }
                    // Sorting is switched on after filling, which sorts the existing items once.
                    com_Von.Sorted = true;
                    com_Nach.Sorted = true;

                }
                myTrans.Dispose();
            }
        }

        /// <summary>
        /// Lists the attribute definitions of the block selected in _com as gray rows whose Tag is
        /// the definition's ObjectId. The first branch clears every row. The second removes only
        /// gray rows, which keeps salmon copies.
        /// </summary>
        private void SetAttributeNames(ComboBox _com, ListView _lvw, bool _deleteItems)
        {
            // SelectedItem is read directly, so this relies on being called from a
            // SelectedIndexChanged handler with an item selected.
            string blockName = _com.SelectedItem.ToString();

            if (_deleteItems)
            {
                _lvw.Items.Clear();
            }
            else
            {
                List<ListViewItem> delItems = new List<ListViewItem>();

                foreach (ListViewItem tmpLvw in _lvw.Items)
                {
                    if (tmpLvw.BackColor == Color.LightGray)
                    {
                        delItems.Add(tmpLvw);
                    }
                }

                foreach (ListViewItem item in delItems)
                {
                    _lvw.Items.Remove(item);
                }
            }

            using (Transaction myTrans = _db.TransactionManager.StartTransaction())
            {

                using (BlockTable myBtb = (BlockTable)myTrans.GetObject(_db.BlockTableId, OpenMode.ForRead))
                {
                    using (BlockTableRecord myBtr = (BlockTableRecord)myTrans.GetObject(myBtb[blockName], OpenMode.ForRead))
                    {
                        foreach (ObjectId id in myBtr)
                        {
                            using (Entity blockEnt = (Entity)myTrans.GetObject(id, OpenMode.ForRead))
                            {
                                // An exact type match, so only objects whose runtime type is
                                // AttributeDefinition itself are listed.
                                if (blockEnt.GetType() == typeof(AttributeDefinition))
                                {
                                    AttributeDefinition attdef = (AttributeDefinition)blockEnt;

                                    ListViewItem listItem = new ListViewItem(attdef.Tag);
                                    listItem.BackColor = Color.LightGray;
                                    listItem.Tag = id;

                                    _lvw.Items.Add(listItem);
                                }
                            }
                        }
                    }
                }
            }

        }
        #endregion

        #region Buttons Cancel & Ok
        /// <summary>
        /// Returns the target block name from com_Nach.Text together with the Tag ObjectIds of
        /// every right-hand row, gray and salmon, in display order. This order is the order the
        /// caller applies.
        /// </summary>
        private void cmd_ok_Click(object sender, EventArgs e)
        {

            DialogResult = DialogResult.OK;
            string blockName = com_Nach.Text;
            List<ObjectId> objectIds = new List<ObjectId>();

            for (int i = 0; i < lvw_Nach.Items.Count; i++)
            {
                objectIds.Add((ObjectId)lvw_Nach.Items[i].Tag);
            }

            _ReturnValues = new KeyValuePair<string, List<ObjectId>>(blockName, objectIds);

            this.Hide();
            this.Close();
        }

        private void cmd_cancel_Click(object sender, EventArgs e)
        {

            // The designer also sets this button as CancelButton with DialogResult.Cancel, so the
            // modal dialog closes with Cancel.
            DialogResult = DialogResult.Cancel;
        }
        #endregion
    }
}
