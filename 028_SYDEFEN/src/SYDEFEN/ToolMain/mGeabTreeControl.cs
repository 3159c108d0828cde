/*
 * Shows a GAEB item tree for the current drawing document and lets its positions be linked to
 * drawing objects, unlinked, highlighted and used for theme plans. ReplaceContent stores the
 * mDocument whose database and root item the later handlers use, after it recomputes counts and
 * link flags for linked documents. Highlights are kept in _MarkedNames and _IdColorZuordnung,
 * which recursive walks of the item tree fill and which are passed to
 * OverrulingFunktions.SetMarkierung. Every menu and toolbar handler first checks the license flag
 * and shows a license error instead when it is not set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GEABreader.BindingModel;
using System.ComponentModel;
using Autodesk.AutoCAD.ApplicationServices;
using SYDEFEN.LinkedObjects;
using SYDEFEN.Utilities;
using Autodesk.AutoCAD.DatabaseServices;

namespace SYDEFEN.ToolMain
{
    public class mGeabTreeControl : GEABreader.GEABtreeControl
    {
        /// <summary>
        /// Position IDs that are currently highlighted. Handlers add to this list, so a new
        /// highlight keeps the earlier ones unless the list is replaced.
        /// </summary>
        List<string> _MarkedNames;
        mDocument _currentDoc;
        /// <summary>
        /// Color per position ID, taken from each item's HighlightColor. Entries are removed only
        /// by the toggle in miHighlight_Click, so the map may hold unmarked IDs, which
        /// SetMarkierung filters out.
        /// </summary>
        Dictionary<string, int> _IdColorZuordnung;
        
        /// <summary>
        /// Erzeugt ein GAEB-TreeControl.
        /// </summary>
        public mGeabTreeControl()
            : base()
        {
            _MarkedNames = new List<string>();
            _IdColorZuordnung = new Dictionary<string, int>();

            // These settings are static, so they apply to the viewer class as a whole and not just
            // to this instance.
            GEABreader.GAEBwpfControl.Accuracy = Constants.MengenNachkommastellen;
            GEABreader.GAEBwpfControl.HighlightBorderThickness = Constants.ColorMaskWidth;
        }
        /// <summary>
        /// Null clears the status text and keeps the old tree and document. Content whose exact
        /// type is not mDocument is ignored, and an unlinked document is stored without replacing
        /// the tree.
        /// </summary>
        public override void ReplaceContent(object _newContentObject)
        {
            if (_newContentObject == null)
            {
                toolStripStatusLabel1.Text = "";
                return;
            }

            if (_newContentObject.GetType() == typeof(mDocument))
            {
                _currentDoc = (mDocument)_newContentObject;
                if (_currentDoc.IsLinkedToLV)
                {
                    toolStripStatusLabel1.Text = _currentDoc.XmlFile;
                    List<string> linkedIDs = SYDEFEN.Utilities.EntityHelpers.GetLinkedLvIDs(_currentDoc.Database);
                    // Without linked IDs the counts and link flags are left as they are, but the
                    // tree is still replaced.
                    if (linkedIDs != null)
                    {
                        Utilities.EntityHelpers.ReSetItemCountAndMeasure(_currentDoc.RootItem, _currentDoc.Database);
                        Utilities.EntityHelpers.SetItemCountAndMeasure(_currentDoc.RootItem, _currentDoc.Database, linkedIDs);
                        SetItemLinkState(_currentDoc.RootItem, linkedIDs);
                    }
                    base.ReplaceTree(_currentDoc.RootItem, _currentDoc.XmlFile);

                }
            }
        }

        public override void miHighlight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!mInitialize._IsLizensiert) { PrisaLor.License.showLicenseError("CivilPLUS");return; }
            if (SelectedItem != null)
            {
                // A position whose first child is a quantity item toggles: if its ID is marked,
                // that ID and its color are removed, and otherwise the positions of its subtree
                // are added. Any other selection only adds; a group, for example, adds all
                // positions below it.
                if (SelectedItem.Level == GenericGaebItem.LevelType.Position && SelectedItem.Items.Count > 0 && SelectedItem.Items[0].Level == GenericGaebItem.LevelType.Menge)
                {
                    GenericGaebItem node = SelectedItem;
                    if (_MarkedNames.Contains(node.ID))
                    {
                        _MarkedNames.Remove(node.ID);
                        _IdColorZuordnung.Remove(node.ID);
                    }
                    else
                    {
                        GetSubNodeNames(SelectedItem, ref _MarkedNames);
                        GetSubNodesColorDictionary(SelectedItem, ref _IdColorZuordnung);
                    }
                    Palette.OverrulingFunktions.SetMarkierung(_MarkedNames, _IdColorZuordnung);
                }
                else
                {
                    GetSubNodeNames(SelectedItem, ref _MarkedNames);
                    GetSubNodesColorDictionary(SelectedItem, ref _IdColorZuordnung);

                    Palette.OverrulingFunktions.SetMarkierung(_MarkedNames, _IdColorZuordnung);
                }
            }
        }

        public override void miAssign_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!mInitialize._IsLizensiert) {  PrisaLor.License.showLicenseError("CivilPLUS");return; }
            if (SelectedItem != null)
            {
                GenericGaebItem node = SelectedItem as GenericGaebItem;
                // The connect flag is set only when the link call reports success, so a failure
                // leaves it unchanged.
                if (LinkedObject.AddLinkedObjectToLVPosition(node, true))
                {
                    node.AcadConnect = true;
                }
            }
        }
        public override void miUnAssign_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!mInitialize._IsLizensiert) {  PrisaLor.License.showLicenseError("CivilPLUS");return; }
            if (SelectedItem != null)
            {
                GenericGaebItem node = SelectedItem as GenericGaebItem;
                List<string> _resultNames = new List<string>();
                GetSubNodeNames(node, ref _resultNames);
                List<GenericGaebItem> subNodes = new List<GenericGaebItem>();
                GetSubNodes(node, ref subNodes);
                // After the links of the whole subtree are removed, each position is queried again
                // for its remaining links. AcadConnect becomes true if any remain, and the count
                // is written as text to the position's first child item.
                LinkedObject.RemoveLinkedObjectFromLVPosition(subNodes);

                foreach (GenericGaebItem item in subNodes)
                {
                    if (item.Level == GenericGaebItem.LevelType.Position)
                    {
                        item.AcadConnect = (EntityHelpers.GetLinkedObjectToLvIDs(_currentDoc.Database, item.ID).Count > 0);
                        item.Items[0].TotalAssignedObjects = EntityHelpers.GetLinkedObjectToLvIDs(_currentDoc.Database, item.ID).Count.ToString();
                    } 
                }
            }
        }
        public override void miUnHighlight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!mInitialize._IsLizensiert) { PrisaLor.License.showLicenseError("CivilPLUS"); return; }
            if (SelectedItem == null) return;
            // Removes the subtree's position IDs from the marks and applies the marking again
            // without colors, so the remaining positions get the default highlight color. An empty
            // result only clears the marking.
            List<string> _resultNames = new List<string>();
            GetSubNodeNames(SelectedItem, ref _resultNames);
            foreach (var item in _resultNames)
            {
                if (_MarkedNames.Contains(item))
                {
                    _MarkedNames.Remove(item);
                }
            }
            Palette.OverrulingFunktions.SetMarkierung(_MarkedNames);

        }

        public override void miCreateThemePlan_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!mInitialize._IsLizensiert) { PrisaLor.License.showLicenseError("CivilPLUS"); return; }
            if (SelectedItem != null)
            {
                GenericGaebItem node = SelectedItem as GenericGaebItem;
                List<GenericGaebItem> subNodes = new List<GenericGaebItem>();
                GetSubNodes(node, ref subNodes);
                LinkedObject.CreateThemePlanDialogHandler(subNodes);
            }
        }
        public override void tsbtnRefresh_Click(object sender, EventArgs e)
        {
            if (mInitialize._IsLizensiert)
            {
                // Uses the tree's DataContext as the root and resets it before recounting. If no
                // linked IDs are found, only the reset runs.
                using (DocumentLock dLock = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument())
                {

                    Utilities.EntityHelpers.ReSetItemCountAndMeasure((GenericGaebItem)gaeBwpfControl.tvGAEBviewer.DataContext, _currentDoc.Database);

                    List<string> linkedIDs = SYDEFEN.Utilities.EntityHelpers.GetLinkedLvIDs(_currentDoc.Database);
                    if (linkedIDs != null)
                    {
                        Utilities.EntityHelpers.SetItemCountAndMeasure((GenericGaebItem)gaeBwpfControl.tvGAEBviewer.DataContext, _currentDoc.Database, linkedIDs);
                        SetItemLinkState((GenericGaebItem)gaeBwpfControl.tvGAEBviewer.DataContext, linkedIDs);
                    }
                }
            }
            else {  PrisaLor.License.showLicenseError("CivilPLUS");return; }
        }
        public override void tsbtnRemoveHighlighted_Click(object sender, EventArgs e)
        {
            if (!mInitialize._IsLizensiert) { PrisaLor.License.showLicenseError("CivilPLUS"); return; }
            // Only the ID list is replaced; the color map keeps its entries for later highlights.
            _MarkedNames = new List<string>();
            Palette.OverrulingFunktions.ResetMarkierung();
        }
        public override void tsbtnHighlightAll_Click(object sender, EventArgs e)
        {
            if (!mInitialize._IsLizensiert) { PrisaLor.License.showLicenseError("CivilPLUS");return; }
            // Starts from an empty list, so the result is exactly every position in the document,
            // with colors refreshed from the items.
            _MarkedNames = new List<string>();
            GenericGaebItem node = _currentDoc.RootItem;
            GetSubNodeNames(node, ref _MarkedNames);
            GetSubNodesColorDictionary(node, ref _IdColorZuordnung);
            SYDEFEN.Palette.OverrulingFunktions.SetMarkierung(_MarkedNames, _IdColorZuordnung);
        }

        public override void tsbtnThemenplanAll_Click(object sender, EventArgs e)
        {
            if (!mInitialize._IsLizensiert) { PrisaLor.License.showLicenseError("CivilPLUS"); return; }
            // Passes every item of the document, at all levels, to the theme plan dialog.
            GenericGaebItem node = _currentDoc.RootItem;
            List<GenericGaebItem> subNodes = new List<GenericGaebItem>();
            GetSubNodes(node, ref subNodes);
            LinkedObject.CreateThemePlanDialogHandler(subNodes);
        }

        #region Private Methods

        /// <summary>
        /// Collects the Name of a tree node and of all its descendants depth-first, skipping names
        /// already present.
        /// </summary>
        private void GetSubNodeNames(TreeNode _tn, ref List<string> _resultNames)
        {
            if (!_resultNames.Contains(_tn.Name))
                _resultNames.Add(_tn.Name);
            foreach (TreeNode tChildNode in _tn.Nodes)
            {
                GetSubNodeNames(tChildNode, ref _resultNames);
            }
        }

        /// <summary>
        /// Walks all items but adds only Position-level IDs, in pre-order and without duplicates.
        /// For Root → P1 → M1 (a quantity), the result is [P1].
        /// </summary>
        private void GetSubNodeNames(GenericGaebItem _tn, ref List<string> _resultNames)
        {
            if (!_resultNames.Contains(_tn.ID) && _tn.Level == GenericGaebItem.LevelType.Position)
                _resultNames.Add(_tn.ID);
            foreach (GenericGaebItem tChildNode in _tn.Items)
            {
                GetSubNodeNames(tChildNode, ref _resultNames);
            }
        }

        /// <summary>
        /// Together the two checks set the entry to the item's HighlightColor for every position in
        /// the subtree, adding new IDs and overwriting existing ones.
        /// </summary>
        private void GetSubNodesColorDictionary(GenericGaebItem _tn, ref Dictionary<string, int> _resultNames)
        {
            if (!_resultNames.ContainsKey(_tn.ID) && _tn.Level == GenericGaebItem.LevelType.Position)
                _resultNames.Add(_tn.ID, _tn.HighlightColor);
            if (_resultNames.ContainsKey(_tn.ID) && _tn.Level == GenericGaebItem.LevelType.Position)
                _resultNames[_tn.ID] = _tn.HighlightColor;
            foreach (GenericGaebItem tChildNode in _tn.Items)
            {
                GetSubNodesColorDictionary(tChildNode, ref _resultNames);
            }
        }

        /// <summary>
        /// Collects the item itself and every descendant at any level, in pre-order, skipping items
        /// already in the list.
        /// </summary>
        private void GetSubNodes(GenericGaebItem _tn, ref List<GenericGaebItem> _resultNames)
        {
            if (!_resultNames.Contains(_tn))
                _resultNames.Add(_tn);
            foreach (GenericGaebItem tChildNode in _tn.Items)
            {
                GetSubNodes(tChildNode, ref _resultNames);
            }
        }

        private void SetItemLinkState(GenericGaebItem _tn, List<string> _linkedLVIDs)
        {
            // Every item at every level is overwritten, so items that are no longer linked are set
            // back to false.
            _tn.AcadConnect = _linkedLVIDs.Contains(_tn.ID);
            foreach (GenericGaebItem tChildNode in _tn.Items)
            {
                SetItemLinkState(tChildNode, _linkedLVIDs);
            }
        }


        #endregion
    }
}
