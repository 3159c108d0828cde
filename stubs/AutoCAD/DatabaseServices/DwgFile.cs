// Stand-in for the AutoCAD .NET API: reads and writes drawings (*.dwg file names) in the stand-in's own plain text format.
//
// Format (UTF-8 text):
//   line 1            AcadStub drawing 1
//   "Database" line   header values, e.g.  Database HandSeed=40 Clayer=#12 TileMode=true
//   object lines      <indent><Type> [#handle] [Name=Value ...]
// An object line indented under another is owned by it: records under their table, entities under their
// BlockTableRecord, AttributeReferences under their BlockReference, entries under their DBDictionary
// (the entry name given as Key="name"), and a DBDictionary without Key under any object is that object's
// extension dictionary. Top-level tables and the first top-level DBDictionary (the named objects
// dictionary) are the drawing's own. Handles (hex, after '#') are optional when reading: objects without
// one get the next free handle. Missing tables, layer "0", model/paper space and their layouts are added
// when the drawing is read. Erased objects are not written.
// Values: "text" (quoted, \" \\ \n escapes; a bare word also reads as text), numbers, true/false, enum names,
// #2A (an object by handle), x,y,z (points, vectors, scales), colors ByLayer / ByBlock / 1..255 / r,g,b,
// lists [a;b;c], typed values [1001:"APP";1000:"text";1040:2.5;1010:1,2,0;1005:#2A], polyline vertices
// x,y[,z[,bulge[,startWidth,endWidth]]], dynamic properties ("Name",typeCode,value,[allowed;values],readOnly,"description").
// Example:
//   AcadStub drawing 1
//   LayerTable
//     LayerTableRecord Name=0
//     LayerTableRecord Name=Hidden IsOff=true Color=1
//   BlockTable
//     BlockTableRecord #20 Name=Door
//       Line StartPoint=0,0,0 EndPoint=1,0,0
//       AttributeDefinition Tag=NR Prompt="Number" Position=0,1,0 Height=0.25
//     BlockTableRecord Name=*Model_Space
//       Circle Center=5,5,0 Radius=2 Layer=Hidden
//       Line StartPoint=0,0,0 EndPoint=10,0,0 Visible=false
//       BlockReference Position=3,0,0 BlockTableRecord=#20
//         AttributeReference Tag=NR TextString="12" Position=3,1,0
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal static partial class DwgFile
    {
        private const string Magic = "AcadStub drawing 1";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>A value as read from the file; parsed to the property's type on first use.</summary>
        internal sealed partial class Raw
        {
            internal Raw(string text) { Text = text; }
            internal string Text { get; }
        }

        private static readonly Dictionary<string, Type> Types = typeof(DwgFile).Assembly.GetTypes()
            .Where(t => typeof(DBObject).IsAssignableFrom(t) && !t.IsAbstract).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        #region Writing

        internal static void Write(Database db, string fileName)
        {
            var sb = new StringBuilder();
            sb.AppendLine(Magic);
            sb.Append("Database HandSeed=").Append(db.Handseed.ToString("X"));
            foreach (var h in db.Header.Where(h => !h.Key.EndsWith("Id")))
                sb.Append(' ').Append(h.Key).Append('=').Append(Format(h.Value, db));
            sb.AppendLine();
            var written = new HashSet<DBObject>();
            var live = db.AllObjects.Where(o => !o.IsErased).OrderBy(o => o._handle).ToList();
            foreach (DBObject o in live.Where(o => o.OwnerId.Target == null)) WriteObject(sb, o, null, 0, written);
            foreach (DBObject o in live.Where(o => !written.Contains(o))) WriteObject(sb, o, null, 0, written, true);
            string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(dir);
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
        }

        private static void WriteObject(StringBuilder sb, DBObject o, string key, int depth, HashSet<DBObject> written, bool withOwner = false)
        {
            if (!written.Add(o)) return;
            Database db = o.Database;
            sb.Append(' ', depth * 2).Append(o.GetType().Name).Append(" #").Append(o._handle.ToString("X"));
            if (key != null) sb.Append(" Key=").Append(Format(key, db));
            if (withOwner && !o.OwnerId.IsNull) sb.Append(" Owner=").Append(Format(o.OwnerId, db));
            foreach (var p in o.Props.Where(p => !p.Key.StartsWith("_")))
                sb.Append(' ').Append(p.Key).Append('=').Append(Format(p.Value, db));
            sb.AppendLine();
            foreach (var c in o.Children())
                if (c.Value.Target is DBObject child && !child.IsErased)
                    WriteObject(sb, child, c.Key, depth + 1, written);
        }

        internal static string Format(object v, Database db)
        {
            switch (v)
            {
                case null: return "null";
                case Raw r: return r.Text;
                case string s: return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t") + "\"";
                case bool b: return b ? "true" : "false";
                case Enum e: return e.ToString();
                case double d: return d.ToString("R", Inv);
                case float f: return f.ToString("R", Inv);
                case IFormattable n when v.GetType().IsPrimitive: return n.ToString(null, Inv);
                case ObjectId id: return "#" + id.Handle;
                case Handle h: return h.ToString();
                case Point3d p: return Nums(p.X, p.Y, p.Z);
                case Vector3d p: return Nums(p.X, p.Y, p.Z);
                case Scale3d p: return Nums(p.X, p.Y, p.Z);
                case Point2d p: return Nums(p.X, p.Y);
                case Vector2d p: return Nums(p.X, p.Y);
                case Matrix3d m: return Nums(m.ToArray());
                case Color c: return c.IsByLayer ? "ByLayer" : c.IsByBlock ? "ByBlock" : c.IsNone ? "None" : c.ColorMethod == ColorMethod.ByColor ? Nums(c.Red, c.Green, c.Blue) : c.ColorIndex.ToString(Inv);
                case Transparency t: return t.ToString();
                case DateTime dt: return dt.ToString("o", Inv);
                case TypedValue tv: return tv.TypeCode.ToString(Inv) + ":" + Format(tv.Value, db);
                case byte[] bytes: return "0x" + BitConverter.ToString(bytes).Replace("-", "");
                case IEnumerable list: return "[" + string.Join(";", list.Cast<object>().Select(x => Format(x, db))) + "]";
            }
            MethodInfo fm = v.GetType().GetMethod("Format", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(Database) }, null);
            if (fm != null) return (string)fm.Invoke(v, new object[] { db });
            fm = v.GetType().GetMethod("Format", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (fm != null) return (string)fm.Invoke(v, null);
            return Format(v.ToString(), db);
        }
        private static string Nums(params double[] v) => string.Join(",", v.Select(d => d.ToString("R", Inv)));

        #endregion

        #region Reading

        private sealed class Node
        {
            internal int Line, Indent;
            internal string Type, Key, Owner;
            internal long Handle;
            internal readonly List<KeyValuePair<string, string>> Props = new List<KeyValuePair<string, string>>();
            internal readonly List<Node> Children = new List<Node>();
            internal DBObject Object;
        }

        internal static void Read(Database db, string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            if (lines.Length == 0 || lines[0].Trim() != Magic)
                throw new Runtime.Exception(Runtime.ErrorStatus.InvalidDwgVersion, fileName + " is not a drawing of this format (first line must be \"" + Magic + "\")");
            var roots = new List<Node>();
            var stack = new Stack<Node>();
            var all = new List<Node>();
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i];
                string t = line.Trim();
                if (t == "" || t.StartsWith("//")) continue;
                List<string> tokens = SplitTop(t, ' ').Where(x => x != "").ToList();
                if (tokens[0] == "Database")
                {
                    foreach (var kv in tokens.Skip(1).Select(x => KeyValue(x, i)))
                        if (kv.Key == "HandSeed") db.Header["HandSeed"] = new Raw(kv.Value); else db.Header[kv.Key] = new Raw(kv.Value);
                    continue;
                }
                Node n = new Node { Line = i + 1, Indent = line.Length - line.TrimStart().Length, Type = tokens[0] };
                foreach (string tok in tokens.Skip(1))
                {
                    if (tok.StartsWith("#")) { n.Handle = Convert.ToInt64(tok.Substring(1), 16); continue; }
                    var kv = KeyValue(tok, i);
                    if (kv.Key == "Key") n.Key = (string)Parse(typeof(string), kv.Value, db);
                    else if (kv.Key == "Owner") n.Owner = kv.Value;
                    else n.Props.Add(kv);
                }
                if (!Types.ContainsKey(n.Type)) throw new FormatException(fileName + " line " + n.Line + ": unknown object type " + n.Type);
                while (stack.Count > 0 && stack.Peek().Indent >= n.Indent) stack.Pop();
                if (stack.Count == 0) roots.Add(n); else stack.Peek().Children.Add(n);
                stack.Push(n);
                all.Add(n);
            }
            long seed = Math.Max(db.Handseed, all.Select(n => n.Handle).DefaultIfEmpty(0).Max() + 1);
            if (db.Header.TryGetValue("HandSeed", out object hs)) { seed = Math.Max(seed, Convert.ToInt64(((Raw)hs).Text, 16)); db.Header.Remove("HandSeed"); }
            db.SetHandSeed(seed);
            foreach (Node r in roots) Create(db, r, null);
            foreach (Node n in all.Where(n => n.Owner != null)) n.Object._owner = (ObjectId)Parse(typeof(ObjectId), n.Owner, db);
        }

        private static void Create(Database db, Node n, Node parent)
        {
            DBObject o = (DBObject)Activator.CreateInstance(Types[n.Type], true);
            o.Props.Clear();
            db.AddObject(o, parent?.Object.ObjectId ?? ObjectId.Null, n.Handle);
            foreach (var p in n.Props) o.Props[p.Key] = new Raw(p.Value);
            n.Object = o;
            if (parent != null) parent.Object.AddChild(o, n.Key);
            else if (o is SymbolTable) db.SetHeader(o.GetType().Name + "Id", o.ObjectId);
            else if (o is DBDictionary && db.NamedObjectsDictionaryId.IsNull && n.Owner == null) db.SetHeader("NamedObjectsDictionaryId", o.ObjectId);
            foreach (Node c in n.Children) Create(db, c, n);
        }

        private static KeyValuePair<string, string> KeyValue(string token, int line)
        {
            int eq = token.IndexOf('=');
            if (eq <= 0) throw new FormatException("line " + (line + 1) + ": expected Name=Value, found " + token);
            return new KeyValuePair<string, string>(token.Substring(0, eq), token.Substring(eq + 1));
        }

        /// <summary>Splits at a separator outside quotes, brackets and parentheses.</summary>
        internal static List<string> SplitTop(string s, char sep)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted) { if (c == '\\') i++; else if (c == '"') quoted = false; continue; }
                if (c == '"') quoted = true;
                else if (c == '[' || c == '(') depth++;
                else if (c == ']' || c == ')') depth--;
                else if (c == sep && depth == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(s.Substring(start));
            return parts;
        }
        /// <summary>The text between the outer brackets or parentheses.</summary>
        internal static string Inner(string s) { s = s.Trim(); return s.Substring(1, s.Length - 2); }

        private static double[] Numbers(string s) => s.Trim().TrimStart('(').TrimEnd(')').Split(',').Select(x => double.Parse(x, Inv)).ToArray();

        internal static object Parse(Type t, string text, Database db)
        {
            text = text.Trim();
            if (text == "null" && !t.IsValueType) return null;
            if (t == typeof(string)) return text.StartsWith("\"") ? Unquote(text) : text;
            if (t == typeof(object)) return ParseAny(text, 0, db);
            if (t.IsEnum) return Enum.Parse(t, text, true);
            if (t == typeof(bool)) return bool.Parse(text);
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(double.Parse(text, Inv), t, Inv);
            if (t == typeof(ObjectId)) { long h = Convert.ToInt64(text.TrimStart('#'), 16); return h == 0 ? ObjectId.Null : new ObjectId(db, h); }
            if (t == typeof(Handle)) return new Handle(Convert.ToInt64(text, 16));
            if (t == typeof(Point3d)) return new Point3d(Numbers(text));
            if (t == typeof(Vector3d)) return new Vector3d(Numbers(text));
            if (t == typeof(Scale3d)) { double[] v = Numbers(text); return v.Length == 1 ? new Scale3d(v[0]) : new Scale3d(v[0], v[1], v[2]); }
            if (t == typeof(Point2d)) return new Point2d(Numbers(text));
            if (t == typeof(Vector2d)) { double[] v = Numbers(text); return new Vector2d(v[0], v[1]); }
            if (t == typeof(Matrix3d)) return new Matrix3d(Numbers(text));
            if (t == typeof(DateTime)) return DateTime.Parse(text, Inv, DateTimeStyles.RoundtripKind);
            if (t == typeof(Color))
            {
                if (text.Equals("ByLayer", StringComparison.OrdinalIgnoreCase)) return Color.FromColorIndex(ColorMethod.ByLayer, 256);
                if (text.Equals("ByBlock", StringComparison.OrdinalIgnoreCase)) return Color.FromColorIndex(ColorMethod.ByBlock, 0);
                if (text.Equals("None", StringComparison.OrdinalIgnoreCase)) return Color.FromColorIndex(ColorMethod.None, 0);
                double[] v = Numbers(text);
                return v.Length == 3 ? Color.FromRgb((byte)v[0], (byte)v[1], (byte)v[2]) : Color.FromColorIndex(ColorMethod.ByAci, (short)v[0]);
            }
            if (t == typeof(Transparency))
                return Enum.TryParse(text, true, out TransparencyMethod m) && m != TransparencyMethod.ByAlpha ? new Transparency(m) : new Transparency(byte.Parse(text, Inv));
            if (t == typeof(byte[])) return Enumerable.Range(0, (text.Length - 2) / 2).Select(i => Convert.ToByte(text.Substring(2 + 2 * i, 2), 16)).ToArray();
            if (t == typeof(TypedValue))
            {
                int colon = text.IndexOf(':');
                short code = short.Parse(text.Substring(0, colon), Inv);
                return new TypedValue(code, ParseAny(text.Substring(colon + 1), code, db));
            }
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (string part in SplitTop(Inner(text), ';')) if (part.Trim() != "") items.Add(Parse(elem, part, db));
                if (!t.IsArray) return items;
                Array a = Array.CreateInstance(elem, items.Count);
                items.CopyTo(a, 0);
                return a;
            }
            MethodInfo pm = t.GetMethod("Parse", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(string), typeof(Database) }, null);
            if (pm != null) return pm.Invoke(null, new object[] { text, db });
            throw new FormatException("Cannot read a " + t.Name + " from " + text);
        }

        /// <summary>A read value whose type is not known yet, parsed only where it holds object references (#handle, lists of them, typed values).</summary>
        internal static object ParseLoose(string text, Database db)
        {
            string t = text.Trim();
            if (t.StartsWith("#")) return Parse(typeof(ObjectId), t, db);
            if (t.StartsWith("[") && t.Contains("#"))
            {
                List<string> parts = SplitTop(Inner(t), ';').Where(x => x.Trim() != "").ToList();
                if (parts.All(p => p.Trim().StartsWith("#"))) return Parse(typeof(List<ObjectId>), t, db);
                if (parts.All(p => System.Text.RegularExpressions.Regex.IsMatch(p.Trim(), @"^-?\d+:"))) return Parse(typeof(TypedValue[]), t, db);
            }
            return new Raw(text);
        }

        /// <summary>A value without a declared type (typed values): the group code decides between the number types.</summary>
        private static object ParseAny(string text, int code, Database db)
        {
            text = text.Trim();
            if (text == "null") return null;
            if (text.StartsWith("\"")) return Unquote(text);
            if (text.StartsWith("#")) return Parse(typeof(ObjectId), text, db);
            if (text == "true" || text == "false") return text == "true";
            if (text.StartsWith("0x")) return Parse(typeof(byte[]), text, db);
            if (text.Contains(",")) { double[] v = Numbers(text); return v.Length == 2 ? (object)new Point2d(v) : new Point3d(v); }
            bool real = (code >= 40 && code <= 59) || (code >= 140 && code <= 149) || (code >= 460 && code <= 469) || (code >= 1040 && code <= 1042)
                        || code == (int)LispDataType.Double || code == (int)LispDataType.Angle || code == (int)LispDataType.Orientation;
            bool shortInt = (code >= 60 && code <= 79) || (code >= 170 && code <= 179) || (code >= 270 && code <= 289) || (code >= 370 && code <= 409)
                            || code == 1070 || code == (int)LispDataType.Int16 || code == -4;
            bool longInt = code >= 160 && code <= 169;
            if (real || text.Contains(".") || text.Contains("E") || text.Contains("e")) return double.Parse(text, Inv);
            if (shortInt) return short.Parse(text, Inv);
            if (longInt) return long.Parse(text, Inv);
            if (code == 0 && !char.IsDigit(text[0]) && text[0] != '-') return text;
            return int.Parse(text, Inv);
        }

        private static string Unquote(string s)
        {
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c != '\\') { sb.Append(c); continue; }
                c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
            }
            return sb.ToString();
        }

        #endregion
    }
}
