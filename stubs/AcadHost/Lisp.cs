// Stand-in for AutoCAD's LISP command line: reads an expression, calls the plug-in's [LispFunction]s (and command,
// vl-cmdf, setvar, getvar, quote, setq, if, progn, princ, ssget "_X" with a DXF filter list, sssetfirst), and prints
// the result in LISP form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcadStub;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcadHost
{
    internal sealed class LispError : Exception { public LispError(string message) : base(message) { } }

    internal sealed class ErrorText
    {
        public ErrorText(string text) { Text = text; }
        public string Text { get; }
        public override string ToString() => Text;
    }

    internal sealed class Symbol
    {
        public Symbol(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name.ToUpperInvariant();
    }

    internal static class Lisp
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        internal static readonly object T = new Symbol("T");
        /// <summary>The value (princ) returns: prints as nothing.</summary>
        private static readonly object Quiet = new Symbol("");
        private static readonly Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Evaluates the expressions of a line in turn (the last one gives the value); errors are returned as their AutoCAD message text.
        /// When all have run the document raises LispEnded.</summary>
        internal static object Eval(string text)
        {
            try
            {
                int i = 0;
                Autodesk.AutoCAD.ApplicationServices.Document doc = CoreApp.DocumentManager.MdiActiveDocument;
                object result = Eval(Read(text, ref i));
                while (text.Substring(i).Trim() != "") result = Eval(Read(text, ref i));
                doc?.RaiseLispEnded();
                return result;
            }
            catch (LispError ex) { return new ErrorText("; error: " + ex.Message); }
        }

        private static object Read(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            if (i >= s.Length) throw new LispError("malformed list on input");
            char c = s[i];
            if (c == '\'') { i++; return new List<object> { new Symbol("quote"), Read(s, ref i) }; }
            if (c == '(')
            {
                i++;
                var list = new List<object>();
                while (true)
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    if (i >= s.Length) throw new LispError("malformed list on input");
                    if (s[i] == ')') { i++; return list; }
                    list.Add(Read(s, ref i));
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                for (i++; i < s.Length && s[i] != '"'; i++)
                {
                    if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 'n' ? '\n' : s[i] == 't' ? '\t' : s[i]); }
                    else sb.Append(s[i]);
                }
                i++;
                return sb.ToString();
            }
            int start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '(' && s[i] != ')' && s[i] != '"') i++;
            string atom = s.Substring(start, i - start);
            if (atom == ".") return new Symbol(".");
            if (int.TryParse(atom, NumberStyles.Integer, Inv, out int n)) return n;
            if (double.TryParse(atom, NumberStyles.Float, Inv, out double d)) return d;
            if (atom.Equals("nil", StringComparison.OrdinalIgnoreCase)) return null;
            if (atom.Equals("T", StringComparison.OrdinalIgnoreCase)) return T;
            return new Symbol(atom);
        }

        private static object Eval(object x)
        {
            if (!(x is List<object> l)) return x is Symbol sym && sym != T ? (Variables.TryGetValue(sym.Name, out object v) ? v : null) : x;
            if (l.Count == 0) return null;
            if (!(l[0] is Symbol f)) throw new LispError("bad function: " + Print(l[0]));
            if (f.Name.Equals("quote", StringComparison.OrdinalIgnoreCase)) return l.Count > 1 ? l[1] : null;
            if (f.Name.Equals("if", StringComparison.OrdinalIgnoreCase)) return Eval(l[1]) != null ? Eval(l[2]) : l.Count > 3 ? Eval(l[3]) : null;
            if (f.Name.Equals("setq", StringComparison.OrdinalIgnoreCase))
            {
                object value = null;
                for (int k = 1; k + 1 < l.Count; k += 2) Variables[((Symbol)l[k]).Name] = value = Eval(l[k + 1]);
                return value;
            }
            List<object> args = l.Skip(1).Select(Eval).ToList();
            switch (f.Name.ToLowerInvariant())
            {
                case "command":
                case "vl-cmdf":
                    // Runs the command; the arguments after it are its input (further commands among them run next).
                    var items = args.Select(a => a == null ? "" : a is List<object> p ? string.Join(",", p.Select(v => Convert.ToString(v, Inv))) : Convert.ToString(a, Inv)).ToList();
                    if (items.Count == 0) return null;
                    CommandLine.Push(items.Skip(1));
                    Program.RunCommand(items[0]);
                    return null;
                case "setvar":
                    try { CoreApp.SetSystemVariable((string)args[0], args[1]); }
                    catch (Autodesk.AutoCAD.Runtime.Exception) { throw new LispError("AutoCAD variable setting rejected: " + Print(args[0]) + " " + Print(args[1])); }
                    return args[1];
                case "getvar": try { return CoreApp.GetSystemVariable((string)args[0]); } catch (Autodesk.AutoCAD.Runtime.Exception) { return null; }
                case "progn": return args.LastOrDefault();
                case "princ":
                    if (args.Count == 0) return Quiet;
                    Console.Write(args[0] as string ?? Print(args[0]));
                    return args[0];
                case "ssget":
                    // "_X": the entities of all spaces of the active drawing that meet the filter list of dotted pairs.
                    if (!(args.FirstOrDefault() is string mode && mode.TrimStart('_').Equals("X", StringComparison.OrdinalIgnoreCase))) throw new LispError("bad ssget mode string");
                    var filter = ((args.ElementAtOrDefault(1) as List<object>) ?? new List<object>()).Cast<List<object>>().Select(p => new TypedValue(Convert.ToInt32(p[0], Inv), p[p.Count - 1])).ToArray();
                    return CoreApp.DocumentManager.MdiActiveDocument.Editor.SelectAll(new SelectionFilter(filter)).Value;
                case "sssetfirst":
                    // The selection set becomes the pickfirst selection (nil clears it).
                    CoreApp.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(args.ElementAtOrDefault(1) as SelectionSet);
                    return new List<object> { null, args.ElementAtOrDefault(1) };
            }
            var rb = new List<TypedValue>();
            foreach (object a in args) Add(rb, a);
            if (Program.TryLispFunction(f.Name, rb, out object result)) return FromResult(result);
            throw new LispError("no function definition: " + f.Name.ToUpperInvariant());
        }

        /// <summary>The typed values AutoCAD passes for a LISP value (small integers as Int16, 2 or 3 numbers as a point).</summary>
        private static void Add(List<TypedValue> rb, object a)
        {
            switch (a)
            {
                case null: rb.Add(new TypedValue((int)LispDataType.Nil)); break;
                case string s: rb.Add(new TypedValue((int)LispDataType.Text, s)); break;
                case int n: rb.Add(n >= short.MinValue && n <= short.MaxValue ? new TypedValue((int)LispDataType.Int16, (short)n) : new TypedValue((int)LispDataType.Int32, n)); break;
                case short n: rb.Add(new TypedValue((int)LispDataType.Int16, n)); break;
                case double d: rb.Add(new TypedValue((int)LispDataType.Double, d)); break;
                case Point3d p: rb.Add(new TypedValue((int)LispDataType.Point3d, p)); break;
                case Point2d p: rb.Add(new TypedValue((int)LispDataType.Point2d, p)); break;
                case ObjectId id: rb.Add(new TypedValue((int)LispDataType.ObjectId, id)); break;
                case List<object> l when (l.Count == 2 || l.Count == 3) && l.All(v => v is int || v is double):
                    double[] c = l.Select(v => Convert.ToDouble(v, Inv)).ToArray();
                    rb.Add(l.Count == 3 ? new TypedValue((int)LispDataType.Point3d, new Point3d(c)) : new TypedValue((int)LispDataType.Point2d, new Point2d(c)));
                    break;
                case List<object> l:
                    rb.Add(new TypedValue((int)LispDataType.ListBegin));
                    int dot = l.FindIndex(v => v is Symbol s && s.Name == ".");
                    foreach (object v in l.Where((v, k) => k != dot)) Add(rb, v);
                    rb.Add(new TypedValue(dot >= 0 ? (int)LispDataType.DottedPair : (int)LispDataType.ListEnd));
                    break;
                default: rb.Add(new TypedValue((int)LispDataType.T_atom)); break;
            }
        }

        /// <summary>A .NET return value as a LISP value: a ResultBuffer with one value is that value, with more a list.</summary>
        private static object FromResult(object r)
        {
            switch (r)
            {
                case null: return null;
                case bool b: return b ? T : null;
                case ResultBuffer rb:
                    var values = rb.AsArray();
                    int i = 0;
                    var items = new List<object>();
                    while (i < values.Length) items.Add(FromTyped(values, ref i));
                    return items.Count == 1 ? items[0] : items.Count == 0 ? null : items;
                case TypedValue tv: int j = 0; return FromTyped(new[] { tv }, ref j);
                case short s: return (int)s;
                case float f: return (double)f;
            }
            return r;
        }
        private static object FromTyped(TypedValue[] v, ref int i)
        {
            TypedValue tv = v[i++];
            switch ((LispDataType)tv.TypeCode)
            {
                case LispDataType.Nil: case LispDataType.None: case LispDataType.Void: return null;
                case LispDataType.T_atom: return T;
                case LispDataType.ListBegin:
                    var l = new List<object>();
                    while (i < v.Length && v[i].TypeCode != (int)LispDataType.ListEnd && v[i].TypeCode != (int)LispDataType.DottedPair) l.Add(FromTyped(v, ref i));
                    // A dotted pair whose second part is a list is that list with the first part in front: (a . (b c)) = (a b c).
                    if (i < v.Length && v[i].TypeCode == (int)LispDataType.DottedPair)
                    {
                        if (l[l.Count - 1] is List<object> tail) { l.RemoveAt(l.Count - 1); l.AddRange(tail); }
                        else l.Insert(l.Count - 1, new Symbol("."));
                    }
                    i++;
                    return l;
            }
            return FromResult(tv.Value);
        }

        internal static string Print(object x)
        {
            switch (x)
            {
                case null: return "nil";
                case string s: return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                case double d: return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? d.ToString("0.0", Inv) : d.ToString("0.######", Inv);
                case Point3d p: return "(" + Print(p.X) + " " + Print(p.Y) + " " + Print(p.Z) + ")";
                case Point2d p: return "(" + Print(p.X) + " " + Print(p.Y) + ")";
                case ObjectId id: return "<Entity name: " + id.Handle + ">";
                case SelectionSet ss: return "<Selection set: " + ss.Count + ">";
                case List<object> l: return "(" + string.Join(" ", l.Select(Print)) + ")";
                case IFormattable f: return f.ToString(null, Inv);
            }
            return x.ToString();
        }
    }
}
