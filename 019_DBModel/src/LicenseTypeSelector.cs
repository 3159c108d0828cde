/*
 * Creates one instance of each LicenseType subclass found in the executing assembly and lets a
 * combo-box control pick one of them by type name. The list is static. The constructor rebuilds it
 * and leaves out the given type. LicTypes builds it without leaving anything out, but only if it
 * has not been built yet. The selection is an index into that shared list: PLicType sets it by
 * name without regard to case, and getValue returns the LicenseType object.
 */
namespace DBModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ControlBuilder.UI;
    using System.Reflection;

    public class LicenseTypeSelector
    {
        private static List<LicenseType> _licTypes;
        private int _licTypeIndex = -1;
        private object _selectedValue = null;

        /// <summary>
        /// Every construction replaces the shared list, so each selector indexes whatever list the
        /// last construction built.
        /// </summary>
        public LicenseTypeSelector(Type _exceptedType)
        {
            initLicTypes(_exceptedType);
        }



        #region UI-Fields

        [ControlConfig("Lizenz-Typ", CSamplesKey.InSetSimpleComboBox, false, 1, -1, 30, 70, 20)]
        [ElementSet("LicTypes")]
        [AttOrder(0)]
        public string PLicType
        {
            get
            {
                if (_licTypeIndex != -1)
                    return LicTypes[_licTypeIndex].getTypeName();
                else
                    return "";
            }
            // Both sides are upper-cased, so "abc" selects a type named "ABC"; a name with no
            // match leaves _licTypeIndex unchanged.
            set
            {
                for (int i = 0; i < LicTypes.Count; i++)
                {
                    if (LicTypes[i].getTypeName().ToUpper() == value.ToUpper())
                    {
                        _licTypeIndex = i;
                        break;
                    }
                }
            }
        }

        public static List<LicenseType> LicTypes
        {
            get
            {
                if (_licTypes == null)
                {
                    initLicTypes();
                }

                return _licTypes;
            }
        }

        #endregion UI-Fields

        /// <summary>
        /// Methode um die Lizenz-Klassen zu initialisieren.
        /// </summary>
        private static void initLicTypes(Type _exceptedType = null)
        {
            // CreateInstance needs each found subclass to be constructible without arguments. If
            // one is not, it throws and leaves _licTypes partly filled, because the new list is
            // assigned before the loop.
            List<Type> allLicTypes = Assembly.GetExecutingAssembly().GetTypes().Where(type => type.IsSubclassOf(typeof(LicenseType))).ToList();

            _licTypes = new List<LicenseType>();
            foreach (var v in allLicTypes)
            {
                if (_exceptedType != null && v == _exceptedType)
                    continue;

                LicenseType _lt = (LicenseType)Activator.CreateInstance(v);

                _licTypes.Add(_lt);
            }
        }

        /// <summary>
        /// Methode um den ausgewählten Wert zurückzugeben.
        /// </summary>
        /// <returns>Lizenz-Typ</returns>
        public object getValue()
        {
            if (this._licTypeIndex != -1)
                return _licTypes[this._licTypeIndex];

            return null;
        }

    }
}
