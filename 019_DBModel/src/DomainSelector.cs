using System;
using System.Collections.Generic;
using ControlBuilder.UI;

namespace DBModel
{
    public class DomainSelector
    {
        private static List<Domain> _domains;
        private int _domainIndex = -1;
        private object _selectedValue;

        public DomainSelector(List<Domain> _ds)
        {
            _domains = _ds;
        }



        #region UI-Fields

        [ControlConfig("Domain", CSamplesKey.InSetSimpleComboBox, false, 1, -1, 30, 70, 20)]
        [ElementSet("Domains")]
        [AttOrder(0)]
        public string PDomain
        {
            get
            {
                if (_domainIndex != -1)
                    return Domains[_domainIndex].Name;
                else
                    return "";
            }
            set
            {
                for (int i = 0; i < Domains.Count; i++)
                {
                    if (Domains[i].Name.ToUpper() == value.ToUpper())
                    {
                        _domainIndex = i;
                        break;
                    }
                }
            }
        }

        public static List<Domain> Domains
        {
            get
            {
                return _domains;
            }
        }


        #endregion UI-Fields


        /// <summary>
        /// Methode um den ausgewählten Wert zurückzugeben.
        /// </summary>
        /// <returns>Ausgewählte Domain</returns>
        public object getValue()
        {
            if (this._domainIndex != -1)
                return _domains[this._domainIndex];

            return null;
        }
    }
}
