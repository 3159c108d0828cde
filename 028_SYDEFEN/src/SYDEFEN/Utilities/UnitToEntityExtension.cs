using System;
using System.Collections.Generic;
using System.Reflection;

namespace SYDEFEN.Utilities
{
    /// <summary>
    /// Anpassung der Zuordnung Einheit - Objekttyp für eine Applikation; ohne eigene Einheiten
    /// bleibt es bei der Zuordnung von UnitToEntity.
    /// </summary>
    class UnitToEntityExtension
    {
        public static List<Type> extGetApplicationEntityTypes(String _UNIT, List<Type> _EntityTypes)
        {
            return _EntityTypes;
        }

        public static PropertyInfo extGetPropertyToEntityUnit(String _UNIT, Type _EntityType)
        {
            return null;
        }
    }
}
