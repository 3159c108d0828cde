// Stand-in for the AutoCAD .NET API: DatabaseSummaryInfo and DatabaseSummaryInfoBuilder (drawing properties, saved with the drawing).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial struct DatabaseSummaryInfo
    {
        internal Dictionary<string, string> Values;
        internal List<KeyValuePair<string, string>> Custom;
        private string V(string k) => Values != null && Values.TryGetValue(k, out string v) ? v : "";
        public string Title => V("Title");
        public string Author => V("Author");
        public string Keywords => V("Keywords");
        public string Comments => V("Comments");
        public IDictionaryEnumerator CustomProperties
        {
            get
            {
                var h = new System.Collections.Specialized.OrderedDictionary();
                foreach (var kv in Custom ?? new List<KeyValuePair<string, string>>()) h[kv.Key] = kv.Value;
                return h.GetEnumerator();
            }
        }
        /// <summary>Written as [["Title","..."];...] then the custom properties: ([standard pairs],[custom pairs]).</summary>
        internal string Format(Database db) =>
            "(" + DwgFile.Format((Values ?? new Dictionary<string, string>()).Select(kv => new[] { kv.Key, kv.Value }).ToList(), db) + ","
            + DwgFile.Format((Custom ?? new List<KeyValuePair<string, string>>()).Select(kv => new[] { kv.Key, kv.Value }).ToList(), db) + ")";
        internal static DatabaseSummaryInfo Parse(string text, Database db)
        {
            List<string> f = DwgFile.SplitTop(DwgFile.Inner(text), ',');
            var std = (List<string[]>)DwgFile.Parse(typeof(List<string[]>), f[0], db);
            var custom = (List<string[]>)DwgFile.Parse(typeof(List<string[]>), f[1], db);
            return new DatabaseSummaryInfo
            {
                Values = std.ToDictionary(p => p[0], p => p[1]),
                Custom = custom.Select(p => new KeyValuePair<string, string>(p[0], p[1])).ToList()
            };
        }
    }

    public partial class DatabaseSummaryInfoBuilder
    {
        private readonly Dictionary<string, string> _values;
        public DatabaseSummaryInfoBuilder() : this(new DatabaseSummaryInfo()) { }
        public DatabaseSummaryInfoBuilder(DatabaseSummaryInfo info)
        {
            _values = info.Values == null ? new Dictionary<string, string>() : new Dictionary<string, string>(info.Values);
            var h = new System.Collections.Specialized.OrderedDictionary();
            foreach (var kv in info.Custom ?? new List<KeyValuePair<string, string>>()) h[kv.Key] = kv.Value;
            CustomPropertyTable = h;
        }
        private string V(string k) => _values.TryGetValue(k, out string v) ? v : "";
        public string Title { get => V("Title"); set => _values["Title"] = value; }
        public string Author { get => V("Author"); set => _values["Author"] = value; }
        public string Keywords { get => V("Keywords"); set => _values["Keywords"] = value; }
        public string Comments { get => V("Comments"); set => _values["Comments"] = value; }
        public IDictionary CustomPropertyTable { get; }
        public DatabaseSummaryInfo ToDatabaseSummaryInfo() => new DatabaseSummaryInfo
        {
            Values = new Dictionary<string, string>(_values),
            Custom = CustomPropertyTable.Cast<DictionaryEntry>().Select(e => new KeyValuePair<string, string>(e.Key.ToString(), e.Value?.ToString() ?? "")).ToList()
        };
    }

    public partial class Database
    {
        public DatabaseSummaryInfo SummaryInfo { get => GetHeader("SummaryInfo", new DatabaseSummaryInfo()); set => SetHeader("SummaryInfo", value); }
    }
}
