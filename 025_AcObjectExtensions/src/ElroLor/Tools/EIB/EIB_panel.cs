/*
 * Defines two AutoCAD commands. One opens, or toggles, a palette set of three WPF controls. The
 * other runs an external import program and reloads the device control's building list once that
 * program exits. EIB_PanelOpen builds the controls on first use, points them all at the same
 * EIB.mdf under the assembly's DB folder, and wires their events to handlers here. Most handlers
 * pass the current tree selection to a static Tool method chosen by the menu entry name. The
 * palette set is static and shared, while the controls belong to the instance that built them.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.ComponentModel;

using PELVAVEL_UIelements;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace ElroLor.Tools.EIB
{
    public class EIB_panel
    {
        private string _panelTitle = "PELVAVEL-EIB-Daten";

        private Database db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
        private Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

        private DeviceControl_complete _dc;
        private CADSelectControl _ctc;
        private SettingsControl _stc;
        /// <summary>
        /// MyPaletteSet ends up holding the last palette added, the settings tab. Whether mySet is
        /// null decides if EIB_PanelOpen builds the set or only toggles it.
        /// </summary>
        static Palette MyPaletteSet;
        static PaletteSet mySet;

        static bool DCEventHandlerIsAdded = false;
        static bool PaletteIsSet = false;

        static Document[] DocumentsList;
        static PaletteSet[] PaletteSetList;

        /// <summary>
        /// AutoCAD creates one instance of this class per document for non-static command methods,
        /// so _dc, _ctc and _stc exist per document while mySet does not.
        /// </summary>
        [CommandMethod("PELVAVEL-EIB-Daten")]
        public void OpenPanel()
        {
            EIB_PanelOpen();
        }
        [CommandMethod("PELVAVEL-EIB-AddDaten")]
        public void AddDaten()
        {
            // A backslash is appended only when missing, so the relative db\ path joins cleanly;
            // if the program file is absent, the command does nothing.
            string _exeDir = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName;
            _exeDir += _exeDir.EndsWith("\\") ? "" : "\\";

            string ExeLocation = _exeDir + @"db\EIB_ReadDaten_x86.exe";

            if (File.Exists(ExeLocation))
            {
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo(ExeLocation);
                p.Start();

                // Waiting is handed to a worker thread, so the command returns while the import
                // program is still running.
                BackgroundWorker _bgw = new BackgroundWorker();
                _bgw.DoWork += new DoWorkEventHandler(_bgw_DoWork);
                _bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgw_RunWorkerCompleted);
                _bgw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Skips the reload when this instance has no device control yet, for example when the
        /// command runs before the panel was opened.
        /// </summary>
        void _bgw_RunWorkerCompleted(object sender, EventArgs e)
        {
            if (_dc != null)
            {
                _dc.FillBuilidngsBox();
            }
        }

        /// <summary>
        /// Blocks the worker thread until each running process named EIB_ReadDaten_x86 exits,
        /// whoever started it; the process name is compared without the .exe extension.
        /// </summary>
        void _bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName == "EIB_ReadDaten_x86")
                {
                    p.WaitForExit();
                }
            }
        }

        private void EIB_PanelOpen()
        {
            // Controls are built once per instance. Each gets the same Entity Framework connection
            // string, whose metadata names the EIB model resources and whose provider part
            // attaches the .mdf file to LocalDB v11.0 with Windows authentication.
            if (_dc == null)
            {
                string _exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Path.GetDirectoryName normally returns no trailing backslash, so the second
                // branch supplies it.
                _exeDir += _exeDir.EndsWith("\\") ? @"DB\EIB.mdf" : @"\DB\EIB.mdf";
                _dc = new DeviceControl_complete(@"metadata=res://*/EIB.csdl|res://*/EIB.ssdl|res://*/EIB.msl;provider=System.Data.SqlClient;provider connection string='data source=(LocalDB)\v11.0;attachdbfilename=" + _exeDir + @";integrated security=True;MultipleActiveResultSets=True;App=EntityFramework'");
                Tool.CheckSettings(_dc.Maincontainer);
                _dc.cDevicesToolsControl.tbbtnXLSimport.Click += new RoutedEventHandler(tbbtnXLSimport_Click);

                _dc.cDevicesControl.MenuItem_Click += new DevicesControl.MenuClickEventHandler(_dc_MenuItem_Click);
                _dc.cDevicesControl.btnAktDWG_Grundriss.Click += new RoutedEventHandler(btnAktDWG_Grundriss_Click);
                _dc.cDevicesControl.btnAktDWG_Schema.Click += new RoutedEventHandler(btnAktDWG_Schema_Click);

                //
                // Control für Zuordnung zu den CAD-Blöcken
                // 
                _ctc = new CADSelectControl(@"metadata=res://*/EIB.csdl|res://*/EIB.ssdl|res://*/EIB.msl;provider=System.Data.SqlClient;provider connection string='data source=(LocalDB)\v11.0;attachdbfilename=" + _exeDir + @";integrated security=True;MultipleActiveResultSets=True;App=EntityFramework'");
                _ctc.KnoppEvent += new CADSelectControl.KnoppEventHandler(_ctc_KnoppEvent);
                

                _stc = new SettingsControl(@"metadata=res://*/EIB.csdl|res://*/EIB.ssdl|res://*/EIB.msl;provider=System.Data.SqlClient;provider connection string='data source=(LocalDB)\v11.0;attachdbfilename=" + _exeDir + @";integrated security=True;MultipleActiveResultSets=True;App=EntityFramework'");


            }

            // If it already exists, toggle its visibility
            if (mySet != null)
            {
                // Because mySet is static, once any call has created it, later calls only flip its
                // visibility and return; the tabs are added only by the call that creates the set.
                mySet.Visible = !mySet.Visible;
                return;
            }

            // Create a new tool palette set
            mySet = new PaletteSet(_panelTitle, "PELVAVEL-EIB-Daten", new Guid("984AB6AE-6A6F-4A79-A73B-CB511A0B48E7"));

            // Make it visible
            mySet.Visible = true;


            // AutoCAD uses the fixed GUID to keep the set's docking and position between sessions.
            // PaletteSet.Add takes a WinForms control, so each WPF control is wrapped in a filling
            // ElementHost, and the tab names differ by suffix.
            ElementHost MyUserControlHost = new ElementHost();
            MyUserControlHost.Dock = System.Windows.Forms.DockStyle.Fill;
            MyUserControlHost.Child = _dc;
            MyPaletteSet = mySet.Add(_panelTitle, MyUserControlHost);
            
            //
            // CAD-Block Tabelle 
            //
            ElementHost MyHost = new ElementHost();
            MyHost.Dock = System.Windows.Forms.DockStyle.Fill;
            MyHost.Child = _ctc;
            MyPaletteSet = mySet.Add(_panelTitle + "-00", MyHost);

            ElementHost SettingsHost = new ElementHost();
            SettingsHost.Dock = System.Windows.Forms.DockStyle.Fill;
            SettingsHost.Child = _stc;
            MyPaletteSet = mySet.Add(_panelTitle + "-Settings", SettingsHost);


            ElementHost VisualControlHost = new ElementHost();
            VisualControlHost.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        void btnAktDWG_Schema_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons copy whatever Tool.GetCurrentDWG returns into the Schema or Grundriss
            // text box.
            _dc.cDevicesControl.txtSchema.Text = Tool.GetCurrentDWG();
        }

        void btnAktDWG_Grundriss_Click(object sender, RoutedEventArgs e)
        {
            _dc.cDevicesControl.txtGrundriss.Text = Tool.GetCurrentDWG();
        }

        void tbbtnXLSimport_Click(object sender, RoutedEventArgs e)
        {
            // This reload runs right after the program starts, while it may still be working; the
            // reload after it exits comes from _bgw_RunWorkerCompleted.
            AddDaten();
            _dc.FillBuilidngsBox();
        }

        void _dc_MenuItem_Click(object sender, PELVAVEL_UIelements.DevicesControl.MenuItemClickEventArgs e)
        {
            // Circuit menus act on the device tree's selection, and room menus on the room tree's
            // without a compare entry. Any other context uses GewähltesGerät and reads the action
            // after the first underscore of e.MenuEntry. Unknown entries fall to default, and only
            // the refresh runs.
            if (e.Context.StartsWith("cmCircuit"))
            {
                object SelectedGewähltesGerät = _dc.cDevicesControl.tvDevices.SelectedValue;

                switch (e.MenuEntry)
                {
                case "miDraw":
                        Tool.DrawStromkreis(SelectedGewähltesGerät);
                    break;
                case "miMark":
                    Tool.miSelect_Click(SelectedGewähltesGerät);
                    break;
                case "miDemark":
                    Tool.miDeSelect_Click(SelectedGewähltesGerät);
                    break;
                case "miHide":
                    Tool.miHide_Click(SelectedGewähltesGerät);
                    break;
                case "miShow":
                    Tool.miShow_Click(SelectedGewähltesGerät);
                    break;
                case "miInsert":
                        Tool.DrawSymbol(SelectedGewähltesGerät);
                    break;
                case "miCompare":
                    // Both drawing paths must be non-null, since Trim would throw on null; if
                    // either is blank, an alert is shown instead of comparing.
                    if (e.GrundrissDWG.Trim() != "" && e.SchemaDWG.Trim() != "")
                    {
                            Tool.miCompare_Click(SelectedGewähltesGerät, e.SchemaDWG, e.GrundrissDWG);
                        }
                        else
                        {
                            Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("Bitte zuerst Grundrisss- und Schema-Zeichnung bestimmen!");
                        }
                    break;
                default:
                    break;
                }
            }
            else if (e.Context.StartsWith("cmRoom"))
            {
                object SelectedGewähltesGerät = _dc.cDevicesControl.tvRooms.SelectedValue;

                switch (e.MenuEntry)
                {
                    case "miDraw":
                        Tool.DrawStromkreis(SelectedGewähltesGerät);
                        break;
                    case "miMark":
                        Tool.miSelect_Click(SelectedGewähltesGerät);
                        break;
                    case "miDemark":
                        Tool.miDeSelect_Click(SelectedGewähltesGerät);
                        break;
                    case "miHide":
                        Tool.miHide_Click(SelectedGewähltesGerät);
                        break;
                    case "miShow":
                        Tool.miShow_Click(SelectedGewähltesGerät);
                        break;
                    case "miInsert":
                        Tool.DrawSymbol(SelectedGewähltesGerät);
                        break;

                    default:
                        break;
                }
            }

            else
            {
                object SelectedGewähltesGerät = _dc.cDevicesControl.GewähltesGerät;
                // For example, "cmX_miHide" yields "miHide"; an entry without an underscore makes
                // index 1 out of range and throws an IndexOutOfRangeException.
                string aktion = e.MenuEntry.Split('_')[1];
                switch (aktion)
                {
                    case "miDraw":
                        Tool.DrawStromkreis(SelectedGewähltesGerät);
                        break;
                    case "miMark":
                        Tool.miSelect_Click(SelectedGewähltesGerät);
                        break;
                    case "miDemark":
                        Tool.miDeSelect_Click(SelectedGewähltesGerät);
                        break;
                    case "miHide":
                        Tool.miHide_Click(SelectedGewähltesGerät);
                        break;
                    case "miShow":
                        Tool.miShow_Click(SelectedGewähltesGerät);
                        break;
                    case "miInsert":
                        Tool.DrawSymbol(SelectedGewähltesGerät);
                        break;

                    default:
                        break;
                }

            }

            // Refreshing re-reads both trees' bound items after any Tool call.
            _dc.cDevicesControl.tvDevices.Items.Refresh();
            _dc.cDevicesControl.tvRooms.Items.Refresh();
        }

        void _ctc_KnoppEvent(object sender)
        {
            // Acts only when the selected item in the CAD-block list is a
            // PelvavelEibReader.Produkt; it passes that product to Tool.GetBlocksByTemplate and
            // then refreshes the control.
            if (_ctc != null)
            {
                PelvavelEibReader.Produkt _produkt = _ctc.lvCADdata.SelectedItem as PelvavelEibReader.Produkt;
                if (_produkt != null)
                {
                    Tool.GetBlocksByTemplate(_produkt);
                    _ctc.RefreshAfterCADBlock();
                }
            }
        }



        void miCompare_Click(object sender, RoutedEventArgs e)
        {
            object _skr = _dc.cDevicesControl.tvDevices.SelectedValue;
        }


        // --------------------------------------------------------------------------------------
        #region NEW Probe

        void miInsertSK_Click(object sender, RoutedEventArgs e)
        {
            // Each handler in this region passes the device tree's SelectedValue to one Tool
            // method; that value is typed only as object and is null when nothing is selected.
            object Stk = _dc.cDevicesControl.tvDevices.SelectedValue;
            Tool.DrawStromkreis(Stk);
        }

        void miInsert_Click(object sender, RoutedEventArgs e)
        {
            object _dev = _dc.cDevicesControl.tvDevices.SelectedValue;
            Tool.DrawSymbol(_dev);
        }

        void miShow_Click(object sender, RoutedEventArgs e)
        {
            object _dev = _dc.cDevicesControl.tvDevices.SelectedValue;
            Tool.miShow_Click(_dev);
        }

        void miSelect_Click(object sender, RoutedEventArgs e)
        {
            object _dev = _dc.cDevicesControl.tvDevices.SelectedValue;
            Tool.miSelect_Click(_dev);
        }

        void miHide_Click(object sender, RoutedEventArgs e)
        {
            object _dev = _dc.cDevicesControl.tvDevices.SelectedValue;
            Tool.miHide_Click(_dev);
        }

        void miDeSelect_Click(object sender, RoutedEventArgs e)
        {
            object _dev = _dc.cDevicesControl.tvDevices.SelectedValue;
            Tool.miDeSelect_Click(_dev);
        }

        #endregion
    }
}
