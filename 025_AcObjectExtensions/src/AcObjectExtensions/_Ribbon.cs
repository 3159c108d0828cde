/*
 * Adds command buttons to the AutoCAD ribbon, creating the target tab and panel when they do not
 * exist yet. The three Assembly extension overloads take the RibbonControl from the ribbon palette
 * set and find or create a tab by case-insensitive title or name. They then find or create a
 * panel, which is appended, placed at an index, or placed after a named panel. The panel-level
 * overloads place either an image button into the last row panel, or a text-only button into row
 * panels whose names share a fixed prefix, and open a new row panel once the current one holds
 * three buttons. Every new button carries an AdskCommandHandler that sends its command string to
 * the active drawing when clicked.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using Autodesk.AutoCAD.Internal;

namespace AcObjectExtensions
{
    /// <summary>
    /// extension klasse als muster
    /// </summary>
    internal static class _Ribbon
    {
        #region Properties

        #endregion

        #region Methods

        #region Add Ribbon Button
        /// <summary>
        /// added button am ende
        /// </summary>
        /// <param name="_assem"></param>
        /// <param name="_RibbonTabname"></param>
        /// <param name="_RibbonPanelName"></param>
        /// <param name="_ButtonName"></param>
        /// <param name="_Command"></param>
        /// <param name="_CommandDescription"></param>
        /// <param name="_imageData"></param>
        internal static void dtAddRibbonButton(this System.Reflection.Assembly _assem, string _RibbonTabname,string _RibbonPanelName, 
                                                              string _ButtonName,string _Command,string _CommandDescription,byte[] _imageData)
        {
            // The ribbon control is read again on every call, and the tab, panel and button
            // lookups below all work on this live control, so the items they add go straight into
            // the displayed ribbon.
            RibbonControl ribbon = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl as RibbonControl;
            RibbonTab rTab = ribbon.dtGetorCreateRibbonTab(_RibbonTabname);
            RibbonPanel rPanel = rTab.dtGetOrCreateRibbonPanel(_RibbonPanelName);
            // A null image picks the text-only overload, which lays buttons out in the prefixed
            // text row panels. Any other array, even an empty one, goes to the image overload,
            // where an empty array yields a button without an image.
            if(_imageData == null)
            {
                rPanel.dtAddRibbonButton(_ButtonName, _Command, _CommandDescription);
            }
            else
            {
                rPanel.dtAddRibbonButton(_ButtonName, _Command, _CommandDescription, _imageData);
            }
        }
        /// <summary>
        /// added button bei gegebener position
        /// </summary>
        /// <param name="_assem"></param>
        /// <param name="_RibbonTabname"></param>
        /// <param name="_RibbonPanelName"></param>
        /// <param name="_Position"></param>
        /// <param name="_ButtonName"></param>
        /// <param name="_Command"></param>
        /// <param name="_CommandDescription"></param>
        /// <param name="_imageData"></param>
        internal static void dtAddRibbonButton(this System.Reflection.Assembly _assem, string _RibbonTabname, string _RibbonPanelName,
                                                              int _Position, string _ButtonName, string _Command, string _CommandDescription, byte[] _imageData)
        {
            RibbonControl ribbon = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl as RibbonControl;
            RibbonTab rTab = ribbon.dtGetorCreateRibbonTab(_RibbonTabname);
            // Only panel creation differs from the first overload. An index of Count or more
            // appends the new panel, and a smaller index inserts it before the panel currently at
            // that index.
            RibbonPanel rPanel = rTab.dtGetOrCreateRibbonPanel(_RibbonPanelName, _Position);
            if (_imageData == null)
            {
                rPanel.dtAddRibbonButton(_ButtonName, _Command, _CommandDescription);
            }
            else
            {
                rPanel.dtAddRibbonButton(_ButtonName, _Command, _CommandDescription, _imageData);
            }
        }
        /// <summary>
        /// added button hinter dem Panel mit der _PositionAfter (Name)
        /// </summary>
        /// <param name="_assem"></param>
        /// <param name="_RibbonTabname"></param>
        /// <param name="_RibbonPanelName"></param>
        /// <param name="_PositionAfter"></param>
        /// <param name="_ButtonName"></param>
        /// <param name="_Command"></param>
        /// <param name="_CommandDescription"></param>
        /// <param name="_imageData"></param>
        internal static void dtAddRibbonButton(this System.Reflection.Assembly _assem, string _RibbonTabname, string _RibbonPanelName,
                                                              string _PositionAfter, string _ButtonName, string _Command, string _CommandDescription, byte[] _imageData)
        {
            RibbonControl ribbon = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl as RibbonControl;
            RibbonTab rTab = ribbon.dtGetorCreateRibbonTab(_RibbonTabname);
            // A missing panel is placed right after the first panel whose title matches
            // _PositionAfter case-insensitively, or appended when none matches. An existing panel
            // of that name stays where it is.
            RibbonPanel rPanel = rTab.dtGetOrCreateRibbonPanel(_RibbonPanelName, _PositionAfter);
            if (_imageData == null)
            {
                rPanel.dtAddRibbonButton(_ButtonName, _Command, _CommandDescription);
            }
            else
            {
                rPanel.dtAddRibbonButton(_ButtonName, _Command, _CommandDescription, _imageData);
            }
        }
        #endregion

        #region GetOrCreate
        /// <summary>
        /// return Tab with name or create a new one
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        private static RibbonTab dtGetorCreateRibbonTab(this RibbonControl _MainNode, string _TabName)
        {
            RibbonTab retval = null;
            // Matching is case-insensitive against either Title or Name, and the first tab that
            // matches wins.
            foreach (RibbonTab rTab in _MainNode.Tabs)
            {
                try
                {
                    if (rTab.Title.ToUpper() == _TabName.ToUpper() || rTab.Name.ToUpper() == _TabName.ToUpper())
                    {
                        retval = rTab;
                        break;
                    }
                }
                catch 
                {
                    // Reached when Title or Name is null and ToUpper throws. Retrying with Title
                    // alone lets a tab without a Name still match by its Title, but a null Title
                    // throws again here and leaves the method.
                    if (rTab.Title.ToUpper() == _TabName.ToUpper())
                    {
                        retval = rTab;
                        break;
                    }
                }
            }
            if (retval == null)
            {
                retval = new RibbonTab();
                retval.Name = _TabName;
                retval.Title = _TabName;
                // Prefixing the current tick count keeps Ids distinct for tabs of the same name
                // created at different ticks. Name and Title both get the requested name, so later
                // lookups find the tab by either one.
                retval.Id = DateTime.Now.Ticks.ToString() + _TabName;
                _MainNode.Tabs.Add(retval);
            }
            return retval;
        }

        /// <summary>
        /// Panels are identified through their Source, because Title and Name live on the
        /// RibbonPanelSource. A newly created panel is appended after all existing ones.
        /// </summary>
        private static RibbonPanel dtGetOrCreateRibbonPanel(this RibbonTab _cTab, string _PanelName)
        {
            RibbonPanel retval = null;
            foreach (RibbonPanel rPanel in _cTab.Panels)
            {
                try
                {
                    if (rPanel.Source.Title.ToUpper() == _PanelName.ToUpper() || rPanel.Source.Name.ToUpper() == _PanelName.ToUpper())
                    {
                        retval = rPanel;
                        break;
                    }
                }
                catch
                {                    
                    if (rPanel.Source.Title.ToUpper() == _PanelName.ToUpper())
                    {
                        retval = rPanel;
                        break;
                    }
                }                
            }
            if (retval == null)
            {
                retval = new RibbonPanel();
                retval.Source = new RibbonPanelSource();
                retval.Source.Name = _PanelName;
                retval.Source.Title = _PanelName;
                // The UID follows the same tick-plus-name scheme as the tab Id.
                retval.UID = DateTime.Now.Ticks.ToString() + _PanelName;
                _cTab.Panels.Add(retval);
            }
            return retval;
        }
        private static RibbonPanel dtGetOrCreateRibbonPanel(this RibbonTab _cTab, string _PanelName, int _Position)
        {
            RibbonPanel retval = null;
            foreach (RibbonPanel rPanel in _cTab.Panels)
            {
                try
                {
                    if (rPanel.Source.Title.ToUpper() == _PanelName.ToUpper() || rPanel.Source.Name.ToUpper() == _PanelName.ToUpper())
                    {
                        retval = rPanel;
                        break;
                    }
                }
                catch
                {
                    if (rPanel.Source.Title.ToUpper() == _PanelName.ToUpper())
                    {
                        retval = rPanel;
                        break;
                    }
                }
            }
            if (retval == null)
            {
                retval = new RibbonPanel();
                retval.Source = new RibbonPanelSource();
                retval.Source.Name = _PanelName;
                retval.Source.Title = _PanelName;
                retval.UID = DateTime.Now.Ticks.ToString() + _PanelName;
                // Example: with three panels, _Position 1 inserts the new panel as the second one,
                // while 3 or 7 appends it as the fourth.
                if (_cTab.Panels.Count <= _Position)
                {
                    _cTab.Panels.Add(retval);
                }
                else
                {
                    _cTab.Panels.Insert(_Position, retval);
                }
            }
            return retval;
        }
        private static RibbonPanel dtGetOrCreateRibbonPanel(this RibbonTab _cTab, string _PanelName, string _PositionAfter)
        {
            RibbonPanel retval = null;
            foreach (RibbonPanel rPanel in _cTab.Panels)
            {
                try
                {
                    if (rPanel.Source.Title.ToUpper() == _PanelName.ToUpper() || rPanel.Source.Name.ToUpper() == _PanelName.ToUpper())
                    {
                        retval = rPanel;
                        break;
                    }
                }
                catch
                {
                    if (rPanel.Source.Title.ToUpper() == _PanelName.ToUpper())
                    {
                        retval = rPanel;
                        break;
                    }
                }
            }
            if (retval == null)
            {
                // Defaulting to Count means that an unmatched _PositionAfter appends the panel at
                // the end.
                int iPos = _cTab.Panels.Count;
                int iCount = 0;
                foreach (RibbonPanel rPanel in _cTab.Panels)
                {
                    // iCount is raised before the test, so on a match iPos is the index just after
                    // that panel. With panels A, B, C and _PositionAfter "b", iPos becomes 2 and
                    // the new panel lands between B and C. Only Title is compared here, and a
                    // panel whose Title lookup throws is skipped.
                    iCount ++;
                    try
                    {
                        if (rPanel.Source.Title.ToUpper() == _PositionAfter.ToUpper())
                        {
                            iPos = iCount;
                            break;
                        }
                    }
                    catch
                    {                        
                    }
                }
                retval = new RibbonPanel();
                retval.Source = new RibbonPanelSource();
                retval.Source.Name = _PanelName;
                retval.Source.Title = _PanelName;
                retval.UID = DateTime.Now.Ticks.ToString() + _PanelName;
                // iPos never exceeds Count, so this branch appends exactly when no panel matched
                // or when the match was the last panel.
                if (_cTab.Panels.Count <= iPos)
                {
                    _cTab.Panels.Add(retval);
                }
                else
                {
                    _cTab.Panels.Insert(iPos, retval);
                }
            }
            return retval;
        }
        #endregion

        #region Add Buttons
        /// <summary>
        /// Adds an image button of the given name unless the panel's top-level items already hold a
        /// RibbonButton with that name, checked by exact type and case-insensitive Name. The button
        /// goes into the last row panel, or into a fresh row panel once that one holds three
        /// buttons.
        /// </summary>
        private static void dtAddRibbonButton(this RibbonPanel _RibbonPanel, string _ButtonName, string _Command, string _CommandDescription, byte[] _imageData)
        {
            RibbonButton button = null;
            foreach (RibbonItem rbtn in _RibbonPanel.Source.Items)
            {
                if (rbtn.GetType() == typeof(RibbonButton))
                {
                    if (rbtn.Name.ToUpper() == _ButtonName.ToUpper())
                    {
                        button = (RibbonButton)rbtn;
                        break;
                    }
                }
            }
            // The new row panel is attached only when the panel has no items. Otherwise the loop
            // replaces it with the last RibbonRowPanel found among the items.
            RibbonRowPanel rRowPanel = new RibbonRowPanel();
            if (_RibbonPanel.Source.Items.Count == 0)
            {
                _RibbonPanel.Source.Items.Add(rRowPanel);
            }
            else
            {
                foreach (RibbonItem rti in _RibbonPanel.Source.Items)
                {
                    if (rti.GetType() == typeof(RibbonRowPanel))
                    {
                        rRowPanel = (RibbonRowPanel)rti;
                    }
                }
            }
            int iNumBtns = 0;
            foreach (RibbonItem rtira in rRowPanel.Items)
            {
                if (rtira.GetType() == typeof(RibbonButton))
                {
                    iNumBtns += 1;
                }
            }
            // Three buttons is the limit per row panel, so the fourth and later buttons start a
            // new row panel appended at the end of the panel's items.
            if (iNumBtns >= 3)
            {
                rRowPanel = new RibbonRowPanel();
                _RibbonPanel.Source.Items.Add(rRowPanel);
            }

            if (button == null)
            {
                button = new RibbonButton();
                button.Name = _ButtonName;
                // The command text always ends in a space, which AutoCAD treats like pressing
                // Enter once AdskCommandHandler sends the string.
                button.CommandParameter = (_Command.EndsWith(" ") ? _Command : _Command + " ");
                button.ToolTip = _CommandDescription;
                button.Id = System.DateTime.Now.Ticks.ToString() + _ButtonName;
                button.CommandHandler = new AdskCommandHandler();
                try
                {
                    // A null array throws here, and bytes that do not decode as an image throw at
                    // EndInit. The empty catch swallows both, so the button keeps no image but is
                    // still added below.
                    MemoryStream ms = new MemoryStream(_imageData);
                    int s = Convert.ToInt16(System.Math.Sqrt(ms.Length));
                    if (ms.Length > 0)
                    {
                        BitmapImage src = new BitmapImage();
                        src.BeginInit();
                        // Setting both decode sizes scales any source image to a 16 by 16 pixel
                        // icon.
                        src.DecodePixelHeight = 16;
                        src.DecodePixelWidth = 16;
                        src.StreamSource = ms;
                        src.EndInit();
                        // Both branches of each conditional give 16, so s has no effect and the
                        // button is always 16 by 16.
                        button.Width = ((s > 16 ? 16 : 16));
                        button.Height = (s > 16 ? 16 : 16);
                        button.Image = src;
                    }
                }
                catch 
                {}
                // A RibbonRowBreak before every button except the first puts each button on its
                // own line, so one row panel stacks up to three buttons.
                if (rRowPanel.Items.Count > 0) rRowPanel.Items.Add(new RibbonRowBreak());
                rRowPanel.Items.Add(button);
            }
        }
        /// <summary>
        /// Adds a text-only button into row panels whose Name starts with a fixed prefix, and keeps
        /// these rows at the front of the panel. As in the image overload, the check for an
        /// existing button covers only top-level items.
        /// </summary>
        private static void dtAddRibbonButton(this RibbonPanel _RibbonPanel, string _ButtonName, string _Command, string _CommandDescription)
        {
            RibbonButton button = null;
            int iTextbtnid = 0;
            foreach (RibbonItem rbtn in _RibbonPanel.Source.Items)
            {
                if (rbtn.GetType() == typeof(RibbonButton))
                {
                    if (rbtn.Name.ToUpper() == _ButtonName.ToUpper())
                    {
                        button = (RibbonButton)rbtn;
                        break;
                    }
                }
                // This count only serves to tell whether any prefixed text row exists yet.
                if (rbtn.GetType() == typeof(RibbonRowPanel) && rbtn.Name != null && rbtn.Name.StartsWith("ZENVEVEX-Textphrasen"))
                {
                    iTextbtnid++;
                }
            }
            RibbonRowPanel rRowPanel = new RibbonRowPanel();
            rRowPanel.Name = "ZENVEVEX-Textphrasen";
            // The first text row goes to index 0, and when other items exist a RibbonPanelBreak at
            // index 1 separates it from them. An empty panel just gets the row.
            if (iTextbtnid == 0)
            {
                if (_RibbonPanel.Source.Items.Count > 0)
                {
                    _RibbonPanel.Source.Items.Insert(0, rRowPanel);
                    _RibbonPanel.Source.Items.Insert(1, new RibbonPanelBreak());
                }
                else
                {
                    _RibbonPanel.Source.Items.Add(rRowPanel);
                }
            }
            else
            {
                // With text rows present, the last prefixed row in item order receives the button.
                foreach (RibbonItem rtira in _RibbonPanel.Source.Items)
                {
                    if (rtira.GetType() == typeof(RibbonRowPanel))
                    {
                        if ((((RibbonRowPanel)rtira).Name ?? "").StartsWith("ZENVEVEX-Textphrasen"))
                        {
                            rRowPanel = (RibbonRowPanel)rtira;
                        }
                    }
                }
            }
            int iNumBtns = 0;
            foreach (RibbonItem rtira in rRowPanel.Items)
            {
                if (rtira.GetType() == typeof(RibbonButton))
                {
                    iNumBtns += 1;
                }
            }
            // When that row is full, a new row is inserted just after the last prefixed row. iNum
            // counts from 1, so for items [text row, break, other] iFNstart is 1 and the new row
            // goes between the text row and the break. Its name takes the item count before
            // insertion as a suffix, here _3, and still starts with the prefix, so later calls
            // find it as the last text row.
            if (iNumBtns >= 3)
            {
                int iFNstart = 0;
                int iNum = 0;
                foreach (RibbonItem rtira in _RibbonPanel.Source.Items)
                {
                    iNum ++;
                    if (rtira.GetType() == typeof(RibbonRowPanel))
                    {
                        if ((((RibbonRowPanel)rtira).Name ?? "").StartsWith("ZENVEVEX-Textphrasen"))
                        {
                            rRowPanel = (RibbonRowPanel)rtira;
                            iFNstart = iNum;
                        }
                    }
                }
                rRowPanel = new RibbonRowPanel();
                rRowPanel.Name = "ZENVEVEX-Textphrasen_" + _RibbonPanel.Source.Items.Count.ToString();
                _RibbonPanel.Source.Items.Insert(iFNstart, rRowPanel);
            }

            if (button == null)
            {
                button = new RibbonButton();
                button.Name = _ButtonName;
                button.CommandParameter = (_Command.EndsWith(" ") ? _Command : _Command + " ");
                button.ToolTip = _CommandDescription;
                button.Id = System.DateTime.Now.Ticks.ToString() + _ButtonName;
                button.CommandHandler = new AdskCommandHandler();
                button.Text = _ButtonName;
                button.ShowImage = false;
                button.ShowText = true;
                // Width grows by 20 units per character of the name, so a four-letter name gives
                // 80. NoResize keeps the ribbon from changing that width.
                button.Width = (_ButtonName.Length * 20);
                button.ResizeStyle = RibbonItemResizeStyles.NoResize;
                if (rRowPanel.Items.Count > 0) rRowPanel.Items.Add(new RibbonRowBreak());
                rRowPanel.Items.Add(button);
            }
        }
        #endregion
        /// <summary>
        /// Allows commands to be triggered by a ribbon button.
        /// </summary>
        public class AdskCommandHandler : ICommand
        {
            /// <summary>
            /// static boolean indicating if the last command issued by the _commandhandler 
            /// was successfully finished.
            /// </summary>
            static bool _CanExecute = true;
            /// <summary>
            /// CanExecute is called whenever AutoCAD is about to call "Execute" or when the
            /// CanExecuteChanged event has been raised.
            ///
            /// Note: CanExecuteChanged is automatically raised when a ribbonbutton has a
            /// command handler is added to the current ribbon (in the OnLoaded event of the
            /// button) and when changes to the button are made (in the OnPropertyChanged
            /// event)
            /// </summary>
            /// <param name="parameter"></param>
            /// <returns></returns>
            public bool CanExecute(object parameter)
            {
                // The flag is static, so every handler instance and every ribbon button shares it.
                return (_CanExecute);
            }

            /// <summary>
            /// handler for the ICommand interface
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// Execute is called whenever a ribbonbutton with an _commandhandler
            /// is clicked.
            /// </summary>
            /// <param name="parameter"></param>
            public void Execute(object parameter)
            {
                Autodesk.AutoCAD.Internal.Utils.CancelAndRunCmds(""); // evtl. abbrechen was gerade läuft

                // The ribbon passes the clicked button as the parameter, and any other parameter
                // is ignored. Buttons built in this class always carry a string CommandParameter,
                // so they pass the type check.
                RibbonButton button = parameter as RibbonButton;
                if (button != null)
                {
                    object obj = button.CommandParameter;
                    if (obj.GetType() == typeof(string))
                    {
                        // The flag is false only while SendStringToExecute runs and is reset right
                        // after it, so CanExecute reports false only during that call. The
                        // arguments activate the document, skip wrapping up an inactive document,
                        // and echo the command.
                        _CanExecute = false;
                        AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute((string)button.CommandParameter, true, false, true);
                        _CanExecute = true;
                    }
                }
            }
        }
        #endregion
    }
}
