// Stands in for System.Management (WMI), which Mono does not implement: the classes and members the
// code calls, answering the Win32 classes it queries from this Linux machine (see Win32Classes.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        readonly Dictionary<string, object> _values;
        internal PropertyDataCollection(Dictionary<string, object> values) { _values = values; }
        public PropertyData this[string propertyName] => new PropertyData(propertyName, _values[propertyName]);
        public IEnumerator GetEnumerator() => _values.Select(p => new PropertyData(p.Key, p.Value)).GetEnumerator();
    }

    public class ManagementBaseObject : IDisposable
    {
        internal Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public PropertyDataCollection Properties => new PropertyDataCollection(Values);
        public object this[string propertyName] => Values[propertyName];
        public object GetPropertyValue(string propertyName) => Values[propertyName];
        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        readonly string _path;
        internal ManagementObject(Dictionary<string, object> values) { Values = values; }

        /// <summary>Path of one instance, e.g. win32_logicaldisk.deviceid="C:".</summary>
        public ManagementObject(string path) { _path = path; }

        public void Get()
        {
            Match m = Regex.Match(_path, "^(\\w+)\\.(\\w+)=\"(.*)\"$");
            Values = Win32Classes.Instances(m.Groups[1].Value).FirstOrDefault(i => string.Equals(Convert.ToString(i[m.Groups[2].Value]), m.Groups[3].Value, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("Not found: " + _path);
        }
    }

    public class ManagementClass : ManagementObject
    {
        readonly string _class;

        public ManagementClass(string path) : base(Win32Classes.Definition(path)) { _class = path; }

        public ManagementObjectCollection GetInstances() => new ManagementObjectCollection(Win32Classes.Instances(_class));
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> _items;
        internal ManagementObjectCollection(IEnumerable<Dictionary<string, object>> instances) { _items = instances.Select(i => new ManagementObject(i)).ToList(); }
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class ManagementObjectSearcher
    {
        readonly string _query;

        /// <summary>A WQL query of the form SELECT … FROM class.</summary>
        public ManagementObjectSearcher(string queryString) { _query = queryString; }

        public ManagementObjectCollection Get() => new ManagementObjectCollection(Win32Classes.Instances(Regex.Match(_query, "from\\s+(\\w+)", RegexOptions.IgnoreCase).Groups[1].Value));
    }
}
