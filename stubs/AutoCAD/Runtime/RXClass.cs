// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Runtime.RXObject, RXClass and DisposableWrapper.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    public partial class DisposableWrapper : IDisposable
    {
        public bool IsDisposed { get; private set; }
        public virtual void Dispose() { IsDisposed = true; }
    }

    public partial class RXObject : DisposableWrapper
    {
        public RXClass GetRXClass() => RXClass.GetClass(GetType());
        public static RXClass GetClass(Type type) => RXClass.GetClass(type);
    }

    /// <summary>Runtime class of a stand-in type: "AcDb" + type name, and its DXF name.</summary>
    public partial class RXClass : RXObject
    {
        private RXClass(Type type) { Type = type; }
        internal Type Type { get; }
        public static RXClass GetClass(Type type) => new RXClass(type);
        public string Name => (Type.Namespace != null && Type.Namespace.EndsWith("DatabaseServices") ? "AcDb" : "") + Type.Name;
        public string DxfName => DatabaseServices.DxfNames.Of(Type);
        public override bool Equals(object o) => o is RXClass c && c.Type == Type;
        public override int GetHashCode() => Type.GetHashCode();
        public static bool operator ==(RXClass a, RXClass b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(RXClass a, RXClass b) => !(a == b);
    }
}
