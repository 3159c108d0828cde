[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AcRemoveApplications.Tests")]
