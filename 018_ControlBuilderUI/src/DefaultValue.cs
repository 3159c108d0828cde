using System;

namespace ControlBuilder.UI
{
    /// <summary>
    /// DefaultValue ist ein Attribut, der von Eigenschaften angewendet wird, um ein Defaultwert für Properities wie Auswahl, der am Anfang festgelegt wird.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultValue : Attribute
    {
        private String _value;
        public String Value { get { return _value; } set { _value = value; } }
        public DefaultValue(String _v)
        {
            _value = _v;
        }
    }
}
