using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Linq;

namespace GEABreader.BindingModel
{
    /// <summary>
    /// Datatype related to realtime databinding (INotifyPropertyChanged)
    /// </summary>
    public class GenericGaebItem  : INotifyPropertyChanged
    {
        #region Variables
        private int _HighlightBorderThickness;
        public int HighlightColor { get; set; }
        private Color _DisplayHighlightColor;
        private string _PricePerUnit;
        private string _TotalAssignedUnits;
        private string _TotalAssignedObjects;
        private bool _AcadConnect;
        private string _Value;
        private string _Text;
        #endregion //Variables

        #region "UI Highlight Binding"
        /// <summary>
        /// A new brush is built on every read; the UI is told to re-read it when
        /// DisplayHighlightColor changes.
        /// </summary>
        public SolidColorBrush DisplayHighligtColorBrush { get { return new SolidColorBrush(this.DisplayHighlightColor); } }
        /// <summary>
        /// One value for all items, read from GAEBwpfControl; this class raises no change event for
        /// it.
        /// </summary>
        public int HighlightBorderThickness { get { return GAEBwpfControl.HighlightBorderThickness; } }
        public Color DisplayHighlightColor
        {
            get 
            {   return _DisplayHighlightColor; }
            set
            {
                _DisplayHighlightColor = value;
                // The name must match the brush property exactly, misspelling included, or bound
                // views never refresh the colour.
                GenericGaebItem_PropertyChanged(this, new PropertyChangedEventArgs("DisplayHighligtColorBrush"));
            }
        }
        #endregion //"UI Highlight Binding"
        #region "Internal ID's"
        /// <summary>
        /// NoPart w/o brackets
        /// </summary>
        public string RNoPart { get; set; }
        /// <summary>
        /// NoPart with brackets
        /// </summary>
        public string RNoPartComplete { get; set; }
        #endregion //"Internal ID's"

        /// <summary>
        /// Defaults to LV (0) until set.
        /// </summary>
        public LevelType Level;
        #region "100 Observable GAEB Tags"
        /// <summary>
        /// Unit
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// PricePerUnit with two decimals (for display reasons)
        /// </summary>
        public string PricePerUnit { get 
            {
                // Null or unparseable text shows as "0.00"; "12.5" shows as "12.50". Parsing and
                // formatting follow the current culture.
                decimal ppu = 0;
                decimal.TryParse(_PricePerUnit, out ppu);
                return string.Format("{0:0.00}", ppu);
            } 
            set
            {
                // Raises no change event, so bound views keep the old text until re-read.
                _PricePerUnit = value;
            }
        }
        /// <summary>
        /// Currency
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// Total assigned units formatted with the configured accuracy (for display reasons)
        /// </summary>
        public string TotalAssignedUnits 
        { 
            get
            {
                System.Text.StringBuilder accuracyPointer = new System.Text.StringBuilder();
                // Accuracy sets the decimal places: 3 turns "2.5" into "2.500". A negative
                // Accuracy makes Append throw.
                accuracyPointer.Append('0', GAEBwpfControl.Accuracy);
                decimal assignedUnits = 0;
                // Null or unparseable text counts as 0.
                decimal.TryParse(_TotalAssignedUnits, out assignedUnits);
                return string.Format("{0:0." + accuracyPointer + "}", assignedUnits);
            }
            set
            {
                _TotalAssignedUnits = value;
                GenericGaebItem_PropertyChanged(this, new PropertyChangedEventArgs("TotalAssignedUnits"));
            }
        }
        /// <summary>
        /// Total Assigned object counter
        /// </summary>
        public string TotalAssignedObjects 
        { 
            get
            {
                return _TotalAssignedObjects;
            }
            set
            {
                _TotalAssignedObjects = value;
                GenericGaebItem_PropertyChanged(this, new PropertyChangedEventArgs("TotalAssignedObjects"));
            }
        }
        public bool AcadConnect
        {
            get
            {
                return _AcadConnect;
            }
            set
            {
                _AcadConnect = value;
                GenericGaebItem_PropertyChanged(this, new PropertyChangedEventArgs("AcadConnect"));
            }
        }
        /// <summary>
        /// NKT Value
        /// <remarks>This is the mandatory string for GUI binding to prevent from unicode characters like '\n'</remarks>
        /// </summary>
        public string Value
        {
            get
            {
                return _Value; 
            }
            set
            {
                // Only "\n" is replaced, so "\r\n" becomes "\r ". Assigning null throws here.
                _Value = value.Replace("\n", " "); 
            }
        }
        /// <summary>
        /// NKT Text
        /// <remarks>This is the mandatory string for GUI binding to prevent from unicode characters like '\n'</remarks>
        /// </summary>
        public string Text
        {
            get 
            { 
                return _Text; 
            }
            set
            {
                // Same rule as Value: only "\n" is replaced, and null throws.
                _Text = value.Replace("\n", " "); 
            }
        }
        /// <summary>
        /// Contains the [ID] value from gaeb xml
        /// </summary>
        public string ID { get; set; }
        #endregion //"100 Observable GAEB Tags"

        private ObservableCollection<GenericGaebItem> _Items;
        public ObservableCollection<GenericGaebItem> Items 
        { 
            get
            {
                if (GAEBwpfControl.ShowUnassignedItems)
                {
                    return _Items;
                }
                else // Do not show orphaned items
                {
                    if (_Items.Count > 0)
                    {
                        // The first child's level decides the filter for the whole list, so all
                        // children are expected to share one level.
                        if (_Items[0].Level == LevelType.Position)
                        {
                            // Filtered results are new collections built on each read. Items added
                            // to them never reach _Items, and later changes to _Items do not show
                            // in them.
                            var xAcadConnected = from i in _Items.AsEnumerable()
                                                 where (i as GenericGaebItem).AcadConnect == true
                                                 select i;
                            ObservableCollection<GenericGaebItem> resultAcadConnected = new ObservableCollection<GenericGaebItem>(xAcadConnected);
                            if (resultAcadConnected.Count > 0)
                            {
                                return resultAcadConnected;
                            }
                            else
                                return new ObservableCollection<GenericGaebItem>(); // Return Empty Collection if no match was found
                        }
                        else if (_Items[0].Level == LevelType.LV)
                        {
                            if (_Items.Count > 0)
                            {
                                // Items here is the filtered getter of each child. A child is kept
                                // only if something under it is still visible after its own
                                // filtering.
                                var y = from i in _Items.AsEnumerable()
                                        where (i as GenericGaebItem).Items.Count > 0
                                        select i;

                                ObservableCollection<GenericGaebItem> result = new ObservableCollection<GenericGaebItem>(y);
                                return result;
                                
                            }
                            else
                                return new ObservableCollection<GenericGaebItem>(); // Return Empty Collection if no match was found
                        }
                        else if (_Items[0].Level == LevelType.Menge)
                        {
                            // Menge children are never filtered.
                            return _Items;
                        }
                    }
                    // Reached for an empty list.
                    return _Items; // Return root element
                }
            }
            set
            {
                _Items = value;
            }
        }

        /// <summary>
        /// LV is 0, so it is the default for an item whose Level was never set.
        /// </summary>
        public enum LevelType
        {
            /// <summary>
            /// Bill or category (Leistungsverzeichnis, Titel) - Tag: BoQ, BoQCtgy
            /// </summary>
            LV = 0,
            /// <summary>
            /// Position (Leistungsposition) - Tag: Item
            /// </summary>
            Position,
            /// <summary>
            /// Quantity, unit and long text of a position, carries its totals - Tag: Qty, QU, DetailTxt
            /// </summary>
            Menge,
        }

        #region Constructor
        public GenericGaebItem()
        {
            // Strings start empty and counters start at "0", so the formatting getters and
            // bindings never start from null.
            this._Items = new ObservableCollection<GenericGaebItem>();
            //next three lines needed to work proper with treeview colors feature [DisplayHighlightColor]
            this.Value = "";
            this.Text = "";
            this.ID = "";
            this.RNoPart = "";
            this.RNoPartComplete = "";
            this.Unit = "";
            this._PricePerUnit = "";
            // New items count as connected, so they stay visible when unassigned items are hidden.
            this._AcadConnect = true;  // Initialize the value explicitly. This is unlike xml, no need to use empty string "".
            this._TotalAssignedObjects = "0";
            this._TotalAssignedUnits = "0";

        }
        #endregion  //Constructor

        #region Realtime TreeView Update

        #region PropertyChanged member
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //PropertyChanged member
        /// <summary>
        /// Always raises with this item as sender, whatever sender is passed in. Being public,
        /// outside code can raise a change for any property name.
        /// </summary>
        public void GenericGaebItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventArgs ee = new PropertyChangedEventArgs(e.PropertyName);

            // With no subscribers this does nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, ee);
        }
        #endregion //Realtime TreeView Update
    }
}
