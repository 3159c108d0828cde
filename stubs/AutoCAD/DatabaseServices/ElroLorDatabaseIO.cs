// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): Database.SaveComplete, raised
// after a drawing was written under a file name.
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public delegate void DatabaseIOEventHandler(object sender, DatabaseIOEventArgs e);

    public partial class DatabaseIOEventArgs : EventArgs
    {
        public DatabaseIOEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public partial class Database
    {
        public event DatabaseIOEventHandler SaveComplete;
        internal void RaiseSaveComplete(string fileName) => SaveComplete?.Invoke(this, new DatabaseIOEventArgs(fileName));
    }
}
