using System;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Key ist ein Attribut, der von Klassen angewendet wird, um einen Namensschlüssel zu geben. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class Key : Attribute
    {
        private string _name;
        public string Name { get { return _name; } set { _name = value; } }
        /// <summary>
        /// _n names the property or method that getElementSetValues reads as an element's display
        /// text.
        /// </summary>
        public Key(string _n)
        {
            _name = _n;
        }
    }
}
