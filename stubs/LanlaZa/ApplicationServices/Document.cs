// Stand-in for the CAD host's API (LanlaZa.ApplicationServices): an open drawing with its database
// and editor, and the collection of open drawings.
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace LanlaZa.ApplicationServices
{
    using Database = Teigha.DatabaseServices.Database;

    public sealed class Document
    {
        internal Document(Database database, string name)
        {
            Database = database;
            Name = name;
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
        public string Name { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;

        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandEnded;

        /// <summary>Gives the drawing's window the keyboard; the stand-in host has no window.</summary>
        public void SetFocus() { }

        /// <summary>The host's picture of the drawing's current view, width by height pixels. The
        /// stand-in host has no screen, so nothing is drawn on it: it comes back blank (white).</summary>
        public System.Drawing.Bitmap CapturePreviewImage(uint width, uint height)
        {
            var bitmap = new System.Drawing.Bitmap((int)width, (int)height);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                graphics.Clear(System.Drawing.Color.White);
            return bitmap;
        }

        /// <summary>The stand-in host runs one command at a time on one thread, so the lock only
        /// marks the span it is held.</summary>
        public DocumentLock LockDocument() => new DocumentLock();

        /// <summary>Queues the text as input: the host runs it when the current command is done. A
        /// space or a line end ends one input line, as typed at the command line.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            foreach (string part in command.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                Editor.Pending.Enqueue(part);
        }

        /// <summary>The data the drawing keeps under key in the named dictionary dictName of its named
        /// objects dictionary (an Xrecord), or null when the drawing keeps none.</summary>
        public ResultBuffer GetProjCSFromX12(string dictName, string key)
        {
            using (Transaction tr = Database.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(Database.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!nod.Contains(dictName)) return null;
                var dict = tr.GetObject(nod.GetAt(dictName), OpenMode.ForRead) as DBDictionary;
                if (dict == null || !dict.Contains(key)) return null;
                var record = tr.GetObject(dict.GetAt(key), OpenMode.ForRead) as Xrecord;
                return record?.Data;
            }
        }
    }

    public sealed class DocumentLock : IDisposable
    {
        internal DocumentLock() { }
        public void Dispose() { }
    }

    public sealed class DocumentCollection
    {
        private readonly List<Document> documents = new List<Document>();
        private Document active;

        internal DocumentCollection() { }

        public Document MdiActiveDocument
        {
            get => active;
            private set
            {
                if (active == value) return;
                if (active != null) DocumentToBeDeactivated?.Invoke(this, new DocumentCollectionEventArgs(active));
                active = value;
                HostApplicationServices.WorkingDatabase = value?.Database;
                if (value != null) DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value));
            }
        }

        public Document CurrentDocument => active;
        public int Count => documents.Count;

        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentToBeDestroyed;
        public event DocumentCollectionEventHandler DocumentDestroyed;
        public event DocumentCollectionEventHandler DocumentActivated;
        public event DocumentCollectionEventHandler DocumentToBeDeactivated;
        public event DocumentLockModeChangedEventHandler DocumentLockModeChanged;
        public event DocumentLockModeChangeVetoedEventHandler DocumentLockModeChangeVetoed;

        public Document GetDocument(Database database) => documents.FirstOrDefault(d => d.Database == database);

        /// <summary>A new empty drawing, named as the host names them (Drawing1.dwg, ...), made active.</summary>
        public Document Add(string templateFileName)
        {
            var doc = new Document(new Database(true, false), "Drawing" + (documents.Count + 1) + ".dwg");
            documents.Add(doc);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            MdiActiveDocument = doc;
            return doc;
        }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public delegate void DocumentLockModeChangedEventHandler(object sender, DocumentLockModeChangedEventArgs e);
    public delegate void DocumentLockModeChangeVetoedEventHandler(object sender, DocumentLockModeChangeVetoedEventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentLockModeChangedEventArgs : EventArgs
    {
    }

    public class DocumentLockModeChangeVetoedEventArgs : EventArgs
    {
    }

    public class CommandEventArgs : EventArgs
    {
    }
}
