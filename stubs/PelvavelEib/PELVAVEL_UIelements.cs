// Stands in for the external assembly PELVAVEL_UIelements: the WPF controls of the EIB palette
// (devices tree, CAD block assignment, settings) on the PelvavelEibReader model, with the members
// 025's EIB palette uses.
using System.Linq;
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

        /// <summary>Reloads the buildings (with floors, rooms and devices) into the trees.</summary>
        public void FillBuilidngsBox()
        {
            cDevicesControl.tvRooms.ItemsSource = Maincontainer.Set<Gebäude>().ToList();
            cDevicesControl.tvDevices.ItemsSource = Maincontainer.Set<Stromkreis>().ToList();
        }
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

        /// <summary>Context: the menu's name (cmCircuit…, cmRoom…); MenuEntry: the entry's name; the drawings named in the control.</summary>
        public class MenuItemClickEventArgs : RoutedEventArgs
        {
            public string Context { get; set; }
            public string MenuEntry { get; set; }
            public string SchemaDWG { get; set; }
            public string GrundrissDWG { get; set; }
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

        protected void OnMenuItemClick(string context, string entry)
        {
            if (MenuItem_Click != null) { MenuItem_Click(this, new MenuItemClickEventArgs() { Context = context, MenuEntry = entry, SchemaDWG = txtSchema.Text, GrundrissDWG = txtGrundriss.Text }); }
        }
    }

    public class CADSelectControl : UserControl
    {
        public delegate void KnoppEventHandler(object sender);
        public event KnoppEventHandler KnoppEvent;
        public ListView lvCADdata = new ListView();

        private EIB_ModelContainer _container;

        public CADSelectControl(string connectionString)
        {
            _container = new EIB_ModelContainer(connectionString);
            Button knopp = new Button() { Content = "CAD-Block zuordnen" };
            knopp.Click += (s, e) => { if (KnoppEvent != null) { KnoppEvent(this); } };
            Content = new StackPanel() { Children = { lvCADdata, knopp } };
        }

        /// <summary>Saves the block name given to the selected product and reloads the list.</summary>
        public void RefreshAfterCADBlock()
        {
            _container.SaveChanges();
            lvCADdata.ItemsSource = _container.Produkt.ToList();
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
