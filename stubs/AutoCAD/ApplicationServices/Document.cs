// Stand-in for the AutoCAD .NET API: Document, DocumentLock and the DocumentExtension methods.
using System;
using System.Collections;
using System.Drawing;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public enum DocumentLockMode { NotLocked = 0, AutoWrite = 1, NotLockedAutoWrite = 2, Write = 4, ProtectedAutoWrite = 20, Read = 32, ExclusiveWrite = 64 }

    public partial class Document
    {
        internal Document(Database db, string name, bool readOnly)
        {
            Database = db; _name = name; IsReadOnly = readOnly;
            Editor = new Editor(this);
        }
        public Database Database { get; }
        public Editor Editor { get; }
        private readonly string _name;
        /// <summary>The drawing's full file name (where it was last read or saved, else Drawing<n>.dwg in the current folder).</summary>
        public string Name => Database.Filename != "" ? Database.Filename : _name;
        public bool IsReadOnly { get; }
        public bool IsActive => Core.Application.DocumentManager.MdiActiveDocument == this;
        public Hashtable UserData { get; } = new Hashtable();
        public DatabaseServices.TransactionManager TransactionManager => Database.TransactionManager;
        public string CommandInProgress => AcadStub.CommandLine.CurrentCommand;

        private readonly System.Collections.Generic.Stack<bool> _dbmod = new System.Collections.Generic.Stack<bool>();
        /// <summary>Saves DBMOD; PopDbmod puts it back, so changes made in between do not mark the drawing as changed.</summary>
        public void PushDbmod() => _dbmod.Push(Database.Modified);
        public void PopDbmod() { if (_dbmod.Count > 0) Database.Modified = _dbmod.Pop(); }
        public DocumentLock LockDocument() => new DocumentLock();
        public DocumentLock LockDocument(DocumentLockMode lockMode, string globalCommandName, string localCommandName, bool promptIfFails) => new DocumentLock();
        /// <summary>Queues a command string as if typed; it runs after the current command.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => AcadStub.CommandLine.Send(command);
        /// <summary>A preview of the drawing: its current space drawn plainly (DrawPreview).</summary>
        public Bitmap CapturePreviewImage(uint width, uint height)
        {
            Bitmap b = new Bitmap((int)width, (int)height);
            using (Graphics g = Graphics.FromImage(b)) { g.Clear(System.Drawing.Color.White); DrawPreview(g, (int)width, (int)height); }
            return b;
        }
    }

    public partial class DocumentLock : IDisposable
    {
        internal DocumentLock() { }
        public void Dispose() { }
    }

    public static partial class DocumentExtension
    {
        public static void CloseAndDiscard(this Document doc) => Core.Application.DocumentManager.Close(doc);
    }
}
