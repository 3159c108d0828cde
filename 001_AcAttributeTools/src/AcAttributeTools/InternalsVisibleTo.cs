[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AcAttributeTools.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AcAttributeTools.Bricscad.Tests")]
