using System;
using System.Linq;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Attribut-Klasse für OrderieOptionen.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Property)]
    public class AttOrder : System.Attribute, IComparable<AttOrder>
    {
        #region private Constructor

        /// <summary>
        /// Any int is accepted, including negatives and repeats. Equal values compare as 0, so
        /// their order after a sort is not fixed here.
        /// </summary>
        private int _order;


        /// <summary>
        /// Die Order-Eigenschaft des gesetzten Attributs.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }


        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        /// <param name="o">Order-Zahl.</param>
        public AttOrder(int o)
        {
            _order = o;
        }

        #endregion

        /// <summary>
        /// Vergleicht zwei AttOrder-Attribute anhand der Order-Eigenschaft.
        /// </summary>
        /// <param name="o">Die Eigenschaft zum Vergleich.</param>
        /// <returns>1, wenn die erste Eigenschaft größer ist, 0 bei Gleichheit, sonst -1.</returns>
        public int CompareTo(AttOrder o)
        {
            // Sorts ascending by Order, so lower values come first. A null argument throws,
            // because o.Order is read without a check.
            return this._order.CompareTo(o.Order);
        }
    }
}
