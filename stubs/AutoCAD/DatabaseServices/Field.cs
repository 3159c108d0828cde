// Stand-in for the AutoCAD .NET API: Field — a field code kept in the owner's extension dictionary (ACAD_FIELD/TEXT);
// evaluating it writes the result into the owner's text. Codes read: \AcVar CustomDP.<name>, \AcVar <summary property or system variable>,
// \AcObjProp Object(%<\_ObjId n>%).<property>.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Field : DBObject
    {
        public Field() { }
        public Field(string value) { Props["FieldCode"] = value; }
        public string GetFieldCode() => Get("FieldCode", "");
        public string Value => Get("Value", "");
        /// <summary>Evaluates the code in the database and puts the result into the text that owns the field.</summary>
        public void Evaluate(int context, Database db)
        {
            string result = Regex.Replace(GetFieldCode(), @"%<\\(AcVar|AcObjProp)\s+(.*?)>%(?!.*>%)", m => Value_(m.Groups[1].Value, m.Groups[2].Value, db ?? _db));
            Set("Value", result);
            DBObject owner = OwnerText();
            if (owner is DBText t) t.Set("TextString", result);
            else if (owner is MText mt) mt.Set("Contents", result);
        }
        private static string Value_(string kind, string arg, Database db)
        {
            if (kind == "AcObjProp")
            {
                Match m = Regex.Match(arg, @"Object\(%<\\_ObjId\s+(\d+)>%\)\.(\w+)");
                if (!m.Success) return "####";
                DBObject o = new ObjectId(db, long.Parse(m.Groups[1].Value)).Target;
                object v = o?.GetType().GetProperty(m.Groups[2].Value)?.GetValue(o, null);
                return v == null ? "####" : Convert.ToString(v, System.Globalization.CultureInfo.CurrentCulture);
            }
            string name = arg.Split(' ')[0];
            if (name.StartsWith("CustomDP.", StringComparison.OrdinalIgnoreCase))
            {
                var e = db.SummaryInfo.CustomProperties;
                while (e.MoveNext()) if (string.Equals((string)e.Key, name.Substring(9), StringComparison.OrdinalIgnoreCase)) return (string)e.Value;
                return "####";
            }
            var p = typeof(DatabaseSummaryInfo).GetProperty(name);
            if (p != null) return (string)p.GetValue(db.SummaryInfo, null);
            try { return Convert.ToString(ApplicationServices.Core.Application.GetSystemVariable(name)); } catch (Runtime.Exception) { return "####"; }
        }
        private DBObject OwnerText()
        {
            DBObject d = OwnerId.Target, x = d?.OwnerId.Target;
            return x?.OwnerId.Target;
        }
    }

    public partial class DBObject
    {
        public bool HasFields => ExtensionDictionary.Target is DBDictionary d && d.Contains("ACAD_FIELD");
        /// <summary>Puts the field into the extension dictionary: ACAD_FIELD / TEXT.</summary>
        public ObjectId SetField(Field field) => SetField("TEXT", field);
        public ObjectId SetField(string propertyName, Field field)
        {
            AssertWriteEnabled();
            CreateExtensionDictionary();
            DBDictionary ext = (DBDictionary)ExtensionDictionary.Target;
            if (!ext.Contains("ACAD_FIELD")) ext.SetAt("ACAD_FIELD", new DBDictionary());
            return ((DBDictionary)ext.GetAt("ACAD_FIELD").Target).SetAt(propertyName, field);
        }
        public ObjectId GetField() => GetField("TEXT");
        public ObjectId GetField(string propertyName) =>
            ExtensionDictionary.Target is DBDictionary d && d.Contains("ACAD_FIELD") && d.GetAt("ACAD_FIELD").Target is DBDictionary f && f.Contains(propertyName) ? f.GetAt(propertyName) : ObjectId.Null;
        /// <summary>Drops the fields; the text keeps its last value.</summary>
        public void RemoveField()
        {
            AssertWriteEnabled();
            if (ExtensionDictionary.Target is DBDictionary d && d.Contains("ACAD_FIELD")) { d.GetAt("ACAD_FIELD").Target.Erase(); d.Remove("ACAD_FIELD"); }
        }
    }
}
