[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ElroLor.Tests")]
