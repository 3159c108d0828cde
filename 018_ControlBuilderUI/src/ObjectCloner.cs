using System;
using System.Reflection;

namespace ControlBuilder.UI
{
    /// <summary>
    /// ObjectCloner ist eine Klasse, die von Objekten benutzt wird, um Unterobjekte ausgeführt durch den ControlBuilder zu erstellen.
    /// </summary>
    public class ObjectCloner
    {
        /// <summary>
        /// Erstellt eine Klonobjekt von einem angegebenen Objekt mit voneinander unabhängigen Feldern.
        /// </summary>
        /// <typeparam name="T">Typ des zu klonenden Objekts.</typeparam>
        /// <param name="_obj">Zu klonendes Objekt.</param>
        /// <returns>Geklontes Objekt.</returns>
        public static T copyDeep<T>(T _obj)
        {
            // Only the top level rejects null; null fields and elements inside the graph are
            // copied as null.
            if (_obj == null)
                throw new ArgumentNullException("Object ist Null");
            return (T)process(_obj);

        }

        /// <summary>
        /// Ermöglicht es ein Objekt zu klonen unter Berücksichtignung der Arrayobjekte.
        /// </summary>
        /// <param name="_obj">Zu klonendes Objekt.</param>
        /// <returns>Geklontes Objekt.</returns>
        private static object process(object _obj)
        {
            if (_obj == null)
                return null;

            Type type = _obj.GetType();

            // Value types are returned as boxed copies; they are not descended into, so reference
            // fields inside structs stay shared.
            if (type.IsValueType || type == typeof(string))
            {
                return _obj;
            }
            else if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                var array = _obj as Array;

                Array copied = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(process(array.GetValue(i)), i);
                }

                return Convert.ChangeType(copied, _obj.GetType());
            }
            else if (type.IsClass)
            {

                // Needs a public parameterless constructor. Shared or cyclic references are not
                // tracked, so cycles recurse without end.
                object toret = Activator.CreateInstance(_obj.GetType());

                // Only fields declared on the runtime type are copied; private fields of base
                // classes are not returned by GetFields.
                FieldInfo[] fields = type.GetFields(BindingFlags.Public |
                            BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (FieldInfo field in fields)
                {
                    object fieldValue = field.GetValue(_obj);
                    // Skipping null keeps whatever the constructor assigned to that field in the
                    // copy.
                    if (fieldValue == null)
                        continue;

                    field.SetValue(toret, process(fieldValue));
                }
                return toret;
            }
            else
                throw new ArgumentException("Unbekannter Typ");
        }
    }
}
