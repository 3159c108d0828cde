// Stands in for the external assembly PELVAVEL_UIelements: the WPF controls of the EIB palette
// (devices tree, CAD block assignment, settings) on the PelvavelEibReader model, with the members
// 025's EIB palette uses.
using System.Windows;
using System.Windows.Controls;
using PelvavelEibReader;

namespace PELVAVEL_UIelements
{
    public class DeviceControl_complete : UserControl
    {
        public DeviceControl_complete(string connectionString)
        {
            Maincontainer = new EIB_ModelContainer(connectionString);
            cDevicesControl = new DevicesControl(Maincontainer);
            cDevicesToolsControl = new DevicesToolsControl();
            Content = new DockPanel() { Children = { cDevicesToolsControl, cDevicesControl } };
        }
        public EIB_ModelContainer Maincontainer { get; private set; }
        public DevicesControl cDevicesControl { get; private set; }
        public DevicesToolsControl cDevicesToolsControl { get; private set; }
    }

    public class DevicesToolsControl : ToolBar
    {
        public Button tbbtnXLSimport = new Button() { Content = "XLS-Import" };
        public DevicesToolsControl() { Items.Add(tbbtnXLSimport); }
    }

    public class DevicesControl : UserControl
    {
        public delegate void MenuClickEventHandler(object sender, MenuItemClickEventArgs e);
        public event MenuClickEventHandler MenuItem_Click;

        public class MenuItemClickEventArgs : RoutedEventArgs
        {
            public string MenuItemName { get; set; }
        }

        public TreeView tvDevices = new TreeView();
        public TreeView tvRooms = new TreeView();
        public TextBox txtSchema = new TextBox();
        public TextBox txtGrundriss = new TextBox();
        public Button btnAktDWG_Schema = new Button() { Content = "akt. DWG" };
        public Button btnAktDWG_Grundriss = new Button() { Content = "akt. DWG" };
        public object GewähltesGerät { get { return tvDevices.SelectedValue; } }

        public DevicesControl(EIB_ModelContainer container)
        {
            Content = new StackPanel() { Children = { txtSchema, btnAktDWG_Schema, txtGrundriss, btnAktDWG_Grundriss, tvDevices, tvRooms } };
        }

        protected void OnMenuItemClick(string name)
        {
            if (MenuItem_Click != null) { MenuItem_Click(this, new MenuItemClickEventArgs() { MenuItemName = name }); }
        }
    }

    public class CADSelectControl : UserControl
    {
        public delegate void KnoppEventHandler(object sender, RoutedEventArgs e);
        public event KnoppEventHandler KnoppEvent;
        public ListView lvCADdata = new ListView();

        public CADSelectControl(string connectionString)
        {
            EIB_ModelContainer container = new EIB_ModelContainer(connectionString);
            Button knopp = new Button() { Content = "CAD-Block zuordnen" };
            knopp.Click += (s, e) => { if (KnoppEvent != null) { KnoppEvent(this, e); } };
            Content = new StackPanel() { Children = { lvCADdata, knopp } };
        }
    }

    public class SettingsControl : UserControl
    {
        public SettingsControl(string connectionString)
        {
            DataContext = new EIB_ModelContainer(connectionString);
        }
    }
}
