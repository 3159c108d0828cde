/*
 * Maps a bill-of-quantities unit code (M, M2, M3, STK, PSCH, compared in upper case) to the
 * AutoCAD entity types that can carry that unit, and to the reflected property that yields the
 * quantity. Both lookups have a tolerant and a strict variant; the tolerant lists accept more
 * types, and the short overloads choose the variant from Constants.UseFaktorTolerance.
 * EntityHelpers uses the type list to decide whether an entity needs a conversion factor, and the
 * property to read its length or area. Unit codes outside this set are passed to
 * UnitToEntityExtension.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using AcObjectExtensions;

namespace SYDEFEN.Utilities
{
    class UnitToEntity
    {
        public static List<Type> GetEntityTypesToUnit(String _UNIT)
        {
            return GetEntityTypesToUnit(_UNIT, Constants.UseFaktorTolerance);
        }
        public static List<Type> GetEntityTypesToUnit(String _UNIT, bool _UseFaktorTolerance)
        {
            List<Type> resultat = new List<Type>();
            // With the selection filter off, every unit maps to the base Entity type and the unit
            // switch is skipped; the result still passes through the extension call at the end.
            if (!Constants.UseElementSelectionFilter)
                resultat.Add(typeof(Entity));
            else
            {
                if (_UseFaktorTolerance)
                {
                    // ToUpper makes m2 and M2 equal; a null unit throws NullReferenceException
                    // here.
                    switch (_UNIT.ToUpper())
                    {
                        case "M":
                            resultat.Add(typeof(Line));
                            resultat.Add(typeof(Polyline));
                            resultat.Add(typeof(Polyline2d));
                            resultat.Add(typeof(Polyline3d));
                            resultat.Add(typeof(Circle));
                            break;
                        // The tolerant area list also admits Line, whose length
                        // GetPropertyToEntityUnit then uses as the quantity.
                        case "M2":
                            resultat.Add(typeof(Line));
                            resultat.Add(typeof(Polyline));
                            resultat.Add(typeof(Polyline2d));
                            resultat.Add(typeof(Polyline3d));
                            resultat.Add(typeof(Circle));
                            resultat.Add(typeof(Hatch));
                            break;
                        // The tolerant volume list also admits planar types, whose area becomes
                        // the quantity in GetPropertyToEntityUnit.
                        case "M3":
                            resultat.Add(typeof(Polyline));
                            resultat.Add(typeof(Polyline2d));
                            resultat.Add(typeof(Polyline3d));
                            resultat.Add(typeof(Circle));
                            resultat.Add(typeof(Hatch));
                            resultat.Add(typeof(Solid3d));
                            resultat.Add(typeof(PolyFaceMesh));
                            resultat.Add(typeof(PolygonMesh));
                            break;
                        // Piece units list points and block references; no property is read for
                        // STK, so only the object count changes.
                        case "STK":
                            resultat.Add(typeof(DBPoint));
                            resultat.Add(typeof(BlockReference));
                            break;
                        case "PSCH":
                            resultat.Add(typeof(Entity));
                            break;
                        default:
                            resultat.Add(typeof(Entity));//Den ganzen rest nicht gefunden -> Alles zurückgeben.
                            break;

                    }
                }
                else
                {
                    // Strict lists: M2 without Line, and M3 limited to solids and meshes.
                    switch (_UNIT.ToUpper())
                    {
                        case "M":
                            resultat.Add(typeof(Line));
                            resultat.Add(typeof(Polyline));
                            resultat.Add(typeof(Polyline2d));
                            resultat.Add(typeof(Polyline3d));
                            resultat.Add(typeof(Circle));
                            break;
                        case "M2":
                            resultat.Add(typeof(Polyline));
                            resultat.Add(typeof(Polyline2d));
                            resultat.Add(typeof(Polyline3d));
                            resultat.Add(typeof(Circle));
                            resultat.Add(typeof(Hatch));
                            break;
                        case "M3":
                            resultat.Add(typeof(Solid3d));
                            resultat.Add(typeof(PolyFaceMesh));
                            resultat.Add(typeof(PolygonMesh));
                            break;
                        case "STK":
                            resultat.Add(typeof(DBPoint));
                            resultat.Add(typeof(BlockReference));
                            break;
                        case "PSCH":
                            resultat.Add(typeof(Entity));
                            break;
                        default:
                            resultat.Add(typeof(Entity));//Den ganzen rest nicht gefunden -> Alles zurückgeben.
                            break;
                    }
                }
            }
            // The built list and the unit go to UnitToEntityExtension, and its return value, not
            // resultat, is what callers receive.
            return UnitToEntityExtension.extGetApplicationEntityTypes(_UNIT, resultat);
        }

        /// <summary>
        /// Short form that takes the tolerance setting from Constants.UseFaktorTolerance.
        /// </summary>
        public static PropertyInfo GetPropertyToEntityUnit(String _UNIT, Type _EntityType)
        {
            return GetPropertyToEntityUnit(_UNIT, _EntityType, Constants.UseFaktorTolerance);
        }
        /// <summary>
        /// Returns the public property named for the unit on the exact type given, or null. Types
        /// are compared for equality, so a subclass of a listed type gets null, and a null result
        /// makes EntityHelpers count the entity with quantity 0.
        /// </summary>
        public static PropertyInfo GetPropertyToEntityUnit(String _UNIT, Type _EntityType, bool _UseFaktorTolerance)
        {
            PropertyInfo result = null;
            if (_UseFaktorTolerance)
            {
                switch (_UNIT.ToUpper())
                {
                    // Curves read Length, while a Circle reads Circumference.
                    case "M":
                        if (_EntityType == typeof(Line))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Polyline))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Polyline2d))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Polyline3d))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Circle))
                            result = _EntityType.GetProperty("Circumference");
                        break;
                    case "M2":
                        // A Line under M2 keeps its Length because it matches none of the
                        // following branches; every other listed type reads Area.
                        if (_EntityType == typeof(Line))
                            result = _EntityType.GetProperty("Length");
                        if (_EntityType == typeof(Polyline))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Polyline2d))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Polyline3d))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Circle))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Hatch))
                            result = _EntityType.GetProperty("Area");
                        break;
                    // Tolerant M3 reads the area of planar types; Solid3d and the meshes get no
                    // property and are measured as 0.
                    case "M3":
                        if (_EntityType == typeof(Polyline))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Polyline2d))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Polyline3d))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Circle))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Hatch))
                            result = _EntityType.GetProperty("Area");
                        break;
                    // STK and PSCH read no property, so these units only count objects.
                    case "STK":
                        break;
                    case "PSCH":
                        break;
                    // Unit codes outside the known set are resolved by the extension.
                    default:
                        result = UnitToEntityExtension.extGetPropertyToEntityUnit(_UNIT, _EntityType);
                        break;
                }
            }
            else
            {
                switch (_UNIT.ToUpper())
                {
                    case "M":
                        if (_EntityType == typeof(Line))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Polyline))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Polyline2d))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Polyline3d))
                            result = _EntityType.GetProperty("Length");
                        else if (_EntityType == typeof(Circle))
                            result = _EntityType.GetProperty("Circumference");
                        break;
                    case "M2":
                        if (_EntityType == typeof(Polyline))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Polyline2d))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Polyline3d))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Circle))
                            result = _EntityType.GetProperty("Area");
                        else if (_EntityType == typeof(Hatch))
                            result = _EntityType.GetProperty("Area");
                        break;
                    // Strict M3 maps no type to a property, so volume bodies are counted but
                    // measured as 0.
                    case "M3":
                        break;
                    case "STK":
                        break;
                    case "PSCH":
                        break;
                    default:
                        result = UnitToEntityExtension.extGetPropertyToEntityUnit(_UNIT, _EntityType);
                        break;
                }
            }
            return result;
        }
    }
}
