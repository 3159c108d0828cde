// Stands in for the resources that Mono's System.Data.Entity.dll is built without: the EDM schema
// files it validates csdl/ssdl/msl against and the SqlClient provider manifest. They are served from
// the EntityFramework package, whose files bear the same names; the manifest's HierarchyId entries,
// which this older System.Data.Entity does not know, are left out. On .NET Framework the resources
// are in System.Data.Entity.dll itself and this is never asked.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace DBModel
{
    sealed class EntityResources : Assembly
    {
        static Assembly[] _sources;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            EntityResources res = new EntityResources();
            AppDomain.CurrentDomain.ResourceResolve += (s, e) => e.RequestingAssembly != null && e.RequestingAssembly.GetName().Name == "System.Data.Entity" ? res : null;
        }

        public override Stream GetManifestResourceStream(string name)
        {
            if (_sources == null)
                _sources = new[] { Assembly.Load("EntityFramework"), Assembly.Load("EntityFramework.SqlServer") };
            Assembly a = _sources.FirstOrDefault(x => x.GetManifestResourceNames().Contains(name));
            if (a == null || !name.EndsWith("ProviderManifest.xml"))
                return a == null ? null : a.GetManifestResourceStream(name);
            XDocument d = XDocument.Load(a.GetManifestResourceStream(name));
            d.Root.Elements().Elements().Where(e => e.DescendantsAndSelf().Attributes().Any(x => x.Value == "HierarchyId")).Remove();
            MemoryStream m = new MemoryStream();
            d.Save(m);
            m.Position = 0;
            return m;
        }
    }
}
