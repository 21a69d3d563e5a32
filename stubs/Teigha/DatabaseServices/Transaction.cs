// Stand-in for the CAD host's API (Teigha.DatabaseServices): transactions over the in-memory
// database. What a transaction adds is kept only if it commits; what it opens is put back as it
// was when it aborts (or is disposed without a commit).
using System;
using System.Collections.Generic;
using System.Reflection;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public class TransactionManager : DisposableWrapper
    {
        private readonly Database database;
        private readonly List<Transaction> open = new List<Transaction>();

        internal TransactionManager(Database database) { this.database = database; }

        public Transaction TopTransaction => open.Count == 0 ? null : open[open.Count - 1];

        public Transaction StartTransaction()
        {
            var tr = new Transaction(this, TopTransaction);
            open.Add(tr);
            return tr;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (TopTransaction == null) throw Err.Status("NoActiveTransactions");
            return TopTransaction.GetObject(id, mode, openErased, forceOpenOnLockedLayer);
        }

        public void QueueForGraphicsFlush() { }

        internal void End(Transaction tr)
        {
            if (TopTransaction != tr) throw Err.Status("NotTopTransaction");
            open.RemoveAt(open.Count - 1);
        }
    }

    public class Transaction : DisposableWrapper
    {
        private readonly Transaction outer;
        private readonly List<DBObject> created = new List<DBObject>();
        private readonly Dictionary<DBObject, DBObject> before = new Dictionary<DBObject, DBObject>();
        private bool ended;

        internal Transaction(TransactionManager manager, Transaction outer)
        {
            TransactionManager = manager;
            this.outer = outer;
        }

        public TransactionManager TransactionManager { get; }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);

        /// <summary>Opens the object; the first open in this transaction keeps a copy of its state
        /// so that an abort can put it back.</summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (ended) throw Err.Status("NotTopTransaction");
            if (id.IsNull) throw Err.Status("NullObjectId");
            var obj = id.Obj;
            if (obj.Database == null) throw Err.Status("InvalidObjectId");
            if (obj.IsErased && !openErased) throw Err.Status("WasErased");
            Remember(obj);
            obj.OpenedAs = mode;
            return obj;
        }

        internal void Remember(DBObject obj)
        {
            if (!before.ContainsKey(obj) && !created.Contains(obj)) before.Add(obj, obj.Copy());
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (obj.Database == null) throw Err.Status("NotInDatabase");
            if (add) Created(obj);
            else { created.Remove(obj); obj.Database.RemoveObject(obj); }
        }

        internal void Created(DBObject obj)
        {
            if (!created.Contains(obj)) created.Add(obj);
        }

        public void Commit()
        {
            if (ended) throw Err.Status("NotTopTransaction");
            TransactionManager.End(this);
            ended = true;
            if (outer == null) return;
            foreach (var o in created) outer.Created(o);
            foreach (var kv in before)
                if (!outer.before.ContainsKey(kv.Key) && !outer.created.Contains(kv.Key)) outer.before.Add(kv.Key, kv.Value);
        }

        public void Abort()
        {
            if (ended) return;
            TransactionManager.End(this);
            ended = true;
            foreach (var kv in before) Restore(kv.Key, kv.Value);
            for (int i = created.Count - 1; i >= 0; i--) created[i].Database?.RemoveObject(created[i]);
        }

        protected override void Dispose(bool disposing)
        {
            if (!ended) Abort();
        }

        /// <summary>Puts every field of obj back from its copy.</summary>
        private static void Restore(DBObject obj, DBObject copy)
        {
            for (var t = obj.GetType(); t != null && t != typeof(DisposableWrapper); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(obj, f.GetValue(copy));
        }
    }
}
