using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using GEABreader.BindingModel;
using GEABreader.GEAB_DA_XML;

namespace GEABreader.Objects
{
    /// <summary>
    /// The bill of quantities (BoQ) of an award as item tree: the bill and its categories (LV),
    /// their items (Position) and under each item one child with its quantity, unit and long text
    /// (Menge). The ordinal number (OZ) of an item joins the RNoPart of its categories and its own
    /// with ".", e.g. "01.02.0010".
    /// </summary>
    public class AusschreibungPosition
    {
        tgBoQ _base;

        public AusschreibungPosition(tgBoQ _b)
        {
            this._base = _b;
        }

        public GenericGaebItem GetAsGenericGaebItem(string _currency)
        {
            GenericGaebItem root = new GenericGaebItem();
            root.Level = GenericGaebItem.LevelType.LV;
            root.ID = _base.ID ?? "";
            root.Value = _base.BoQInfo?.Name ?? "";
            root.Text = _base.BoQInfo?.LblBoQ ?? "";
            root.Items = GetItems(_base.BoQBody, "", _currency);
            return root;
        }

        public TreeNode GetAsTreeNode()
        {
            return GetAsTreeNode(GetAsGenericGaebItem(null));
        }

        private static TreeNode GetAsTreeNode(GenericGaebItem _item)
        {
            TreeNode node = new TreeNode((_item.RNoPartComplete + " " + _item.Value).Trim());
            node.Name = _item.ID;
            foreach (GenericGaebItem child in _item.Items)
                node.Nodes.Add(GetAsTreeNode(child));
            return node;
        }

        private static ObservableCollection<GenericGaebItem> GetItems(tgBoQBody _body, string _oz, string _currency)
        {
            ObservableCollection<GenericGaebItem> items = new ObservableCollection<GenericGaebItem>();
            if (_body == null)
                return items;
            foreach (tgBoQCtgy ctgy in _body.BoQCtgy ?? new tgBoQCtgy[0])
            {
                GenericGaebItem lv = new GenericGaebItem();
                lv.Level = GenericGaebItem.LevelType.LV;
                lv.ID = ctgy.ID ?? "";
                lv.RNoPart = ctgy.RNoPart ?? "";
                lv.RNoPartComplete = _oz + lv.RNoPart;
                lv.Value = GetText(ctgy.LblTx);
                lv.Text = lv.Value;
                lv.Items = GetItems(ctgy.BoQBody, lv.RNoPartComplete + ".", _currency);
                items.Add(lv);
            }
            foreach (tgItem item in (_body.Itemlist?.Items ?? new object[0]).OfType<tgItem>())
            {
                GenericGaebItem pos = new GenericGaebItem();
                pos.Level = GenericGaebItem.LevelType.Position;
                pos.ID = item.ID ?? "";
                pos.RNoPart = item.RNoPart ?? "";
                pos.RNoPartComplete = _oz + pos.RNoPart;
                pos.Unit = item.Unit ?? "";
                pos.PricePerUnit = item.UnitPrice.ToString();
                pos.Currency = _currency;
                tgCompleteText complete = item.Description?.Item1 as tgCompleteText;
                tgOutlineText outline = complete != null ? complete.OutlineText : item.Description?.Item1 as tgOutlineText;
                pos.Value = GetText(outline?.OutlTxt?.TextOutlTxt);
                pos.Text = pos.Value;

                GenericGaebItem menge = new GenericGaebItem();
                menge.Level = GenericGaebItem.LevelType.Menge;
                menge.Value = (item.Items ?? new object[0]).OfType<decimal>().FirstOrDefault().ToString();
                menge.Unit = pos.Unit;
                menge.PricePerUnit = pos.PricePerUnit;
                menge.Currency = _currency;
                menge.Text = string.Join("\n", (complete?.DetailTxt?.Text ?? new tgFText[0]).Select(GetText));
                pos.Items.Add(menge);
                items.Add(pos);
            }
            return items;
        }

        /// <summary>
        /// Plain text of a formatted text: the paragraphs (p) joined by line breaks, each made of
        /// its text and spans.
        /// </summary>
        private static string GetText(tgFText _text)
        {
            return string.Join("\n", (_text?.p ?? new tgP[0]).Select(p => string.Concat((p.Items ?? new object[0])
                .Select(o => o is tgSpan ? string.Concat(((tgSpan)o).Text ?? new string[0]) : (string)o))));
        }
    }
}
