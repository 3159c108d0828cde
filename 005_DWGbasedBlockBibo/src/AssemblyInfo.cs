using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("DWGbasedBlockBibo_][AcXX]")]
[assembly: AssemblyDescription(DWGbasedBlockBibo.AssemblyInfo.AssemblyDescription.DefaultDescription)]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Northwind Software")]
[assembly: AssemblyProduct("DWGbasedBlockBibo_][AcXX]")]
[assembly: AssemblyCopyright("Copyright © 2019")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: Guid("1ce280b1-6f2f-4f45-9cf8-4b5d3ee9e6a8")]
[assembly: AssemblyVersion("1.0.0")]
[assembly: AssemblyFileVersion("1.0.0.190222")]
