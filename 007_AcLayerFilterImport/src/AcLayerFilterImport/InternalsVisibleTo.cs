[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AcLayerFilterImport.Tests")]
