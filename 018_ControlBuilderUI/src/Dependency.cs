using System;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Dependency ist ein Attribut, der von Eigenschaften angewendet wird, um eine innere Verbindung im Containerobjekt herzustellen. Die Eigenschaften bauen aufeinander auf.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Dependency : Attribute
    {
        string _propertyName;
        public string PropertyName { get { return _propertyName; } set { _propertyName = value; } }
        public Dependency(String _pn)
        {
            _propertyName = _pn;
        }
    }
}
