using System;

namespace ControlBuilder.UI
{
    /// <summary>
    /// ElementSet ist ein Attribut, der von Eigenschaften angewendet wird, das Märkmal, eine Tabelle anzugeben ab der die Anzeigewerte der Eigenschaft gelten.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ElementSet: Attribute
    {
        string _setName;
        public string SetName { get { return _setName; } set { _setName = value; } }
        public ElementSet(string _sn)
        {
            _setName = _sn;
        }
    }
}
