// Stand-in for the AutoCAD .NET API: DocumentCollection (open drawings, the active one, document events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public partial class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document doc) { Document = doc; }
        public Document Document { get; }
    }

    public partial class DocumentCollection : IEnumerable
    {
        private readonly List<Document> _docs = new List<Document>();
        private Document _active;
        internal DocumentCollection() { }

        public Document MdiActiveDocument
        {
            get => _active;
            set { _active = value; HostApplicationServices.WorkingDatabase = value?.Database; DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value)); }
        }
        public int Count => _docs.Count;
        public IEnumerator GetEnumerator() => _docs.ToList().GetEnumerator();

        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentActivated;
        public event DocumentCollectionEventHandler DocumentToBeDestroyed;

        /// <summary>Opens a drawing file as a new, active document.</summary>
        public Document Open(string fileName) => Open(fileName, false);
        public Document Open(string fileName, bool forReadOnly) => Open(fileName, forReadOnly, null);
        public Document Open(string fileName, bool forReadOnly, string password)
        {
            Database db = new Database(false, true);
            db.ReadDwgFile(fileName, FileShare.Read, true, password);
            return AddDocument(new Document(db, db.Filename, forReadOnly));
        }
        /// <summary>A new drawing (the template is not read; the new drawing has the standard tables).</summary>
        public Document Add(string templateFileName)
        {
            int n = 1;
            while (_docs.Exists(d => string.Equals(Path.GetFileName(d.Name), "Drawing" + n + ".dwg", StringComparison.OrdinalIgnoreCase))) n++;
            return AddDocument(new Document(new Database(true, false), Path.GetFullPath("Drawing" + n + ".dwg"), false));
        }
        private Document AddDocument(Document doc)
        {
            _docs.Add(doc);
            MdiActiveDocument = doc;
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            return doc;
        }
        internal void Close(Document doc)
        {
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(doc));
            _docs.Remove(doc);
            if (_active == doc) MdiActiveDocument = _docs.Count > 0 ? _docs[_docs.Count - 1] : null;
        }
    }
}
