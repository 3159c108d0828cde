using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

[assembly: AssemblyTitle("SYDEFEN")]
[assembly: AssemblyProduct("civil+plus")]
[assembly: AssemblyVersion("2.0.0.0")]
// Die GUID ist zugleich die Kennung der Palette (pInitialize).
[assembly: Guid("5b0e3d8e-6f2a-4c1d-9a47-2d3c8e1f0a62")]
[assembly: ExtensionApplication(typeof(SYDEFEN.ToolMain.mInitialize))]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SYDEFEN.Tests")]
