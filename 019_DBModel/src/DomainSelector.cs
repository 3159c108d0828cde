/*
 * Keeps a list of Domain objects shared by all instances and one selection per instance, stored as
 * an index. PDomain presents the selection as a name for a combo-box control. getValue returns it
 * as the Domain object. Setting PDomain finds the name without regard to case.
 */
using System;
using System.Collections.Generic;
using ControlBuilder.UI;

namespace DBModel
{
    public class DomainSelector
    {
        /// <summary>
        /// Static, so each new selector replaces the list that the static Domains property returns
        /// for every instance.
        /// </summary>
        private static List<Domain> _domains;
        private readonly List<Domain> _instanceDomains;
        /// <summary>
        /// -1 means nothing is selected: PDomain then yields an empty string and getValue returns
        /// null.
        /// </summary>
        private int _domainIndex = -1;
        private object _selectedValue;

        public DomainSelector(List<Domain> _ds)
        {
            _domains = _ds;
            _instanceDomains = _ds;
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
                    return _instanceDomains[_domainIndex].Name;
                else
                    return "";
            }
            // A name with no match leaves the earlier selection as it was; a null value throws on
            // ToUpper.
            set
            {
                for (int i = 0; i < _instanceDomains.Count; i++)
                {
                    if (_instanceDomains[i].Name.ToUpper() == value.ToUpper())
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
                return _instanceDomains[this._domainIndex];

            return null;
        }
    }
}
