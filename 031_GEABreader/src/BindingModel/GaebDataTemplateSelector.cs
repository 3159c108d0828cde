/*
 * Picks a tree template for each GenericGaebItem from its Level: Menge gets HdtItemInfo, Position
 * gets HdtBottom, and LV or any other level falls back to HdtRoot.
 */
using System.Windows;
using System.Windows.Controls;

namespace GEABreader.BindingModel
{
    public class GaebDataTemplateSelector : DataTemplateSelector
    {
        public HierarchicalDataTemplate HdtRoot { get; set; }
        public HierarchicalDataTemplate HdtBottom { get; set; }
        public DataTemplate HdtItemInfo { get; set; }

        public override DataTemplate SelectTemplate(object _item, DependencyObject _container)
        {
            // A bound item that is not a GenericGaebItem makes this cast throw, and a null item
            // fails on the Level read.
            GenericGaebItem gaebItem = (GenericGaebItem)_item;
            if (gaebItem.Level == GenericGaebItem.LevelType.Menge)
            {
                return this.HdtItemInfo;
            }
            else if (gaebItem.Level == GenericGaebItem.LevelType.Position)
            {
                return this.HdtBottom;
            }
            else if (gaebItem.Level == GenericGaebItem.LevelType.LV)
            {
                return this.HdtRoot;
            }
            else            
                return this.HdtRoot;
        }

    }
}
