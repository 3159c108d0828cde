using System;

namespace ControlBuilder.UI
{
    /// <summary>
    /// ClassType ist eine Attribut, der von Eigenschaften angewendet wird, um den Verwendungsart von Klassen festzustellen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ClassType : Attribute
    {
        private ValidClassType _validClassType = ValidClassType.NULL;
        public ValidClassType ValidClassType {get{ return _validClassType;}}

        /// <summary>
        /// Ziel: Wandelt einen übergebenen String, _str, in in einer ValidClassType um.
        /// </summary>
        public ClassType(string _str)
        {
            // Null or an unrecognised string leaves the type at NULL; matching ignores case and
            // surrounding whitespace.
            if (_str != null)
            {
                _str = _str.Trim().ToUpper();

                switch (_str)
                {
                    case "BASISCLASS":
                        _validClassType = ValidClassType.BsisClass;
                        break;
                    case "CLASS":
                    case "SUBCLASS":
                    case "NORMALCLASS":
                    case "INTERFACE":
                    case "ABSTRACT":
                        _validClassType = ValidClassType.NormalClass;
                        break;
                    case "LISTOFCLASSES":
                        _validClassType = ValidClassType.ListOfClasses;
                        break;
                }
            }
        }

        /// <summary>
        /// Ziel: Stellt fest ob der _validClassType mit BasisClass initialisiert wurde.
        /// </summary>
        public bool isBasisClass()
        {
            return _validClassType == ValidClassType.BsisClass;
        }
    }
}
