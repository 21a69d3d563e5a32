// Stand-in for the CAD host's API (Teigha.DatabaseServices): the drawing database, kept in memory,
// with its ids, handles and transactions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1 }

    public enum DwgVersion { Current = 0, AC1015 = 23, AC1021 = 27, AC1024 = 29, AC1027 = 31, Newest = 33 }

    public enum DuplicateRecordCloning { Ignore = 1, Replace = 2 }

    public sealed class Database : DisposableWrapper
    {
        private readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long nextHandle = 1;

        /// <summary>With buildDefaultDrawing the database gets its tables, layer "0", the
        /// "Standard" text style, the "Continuous" linetype, model and paper space.</summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            BlockTableId = AddObject(new BlockTable(), ObjectId.Null);
            LayerTableId = AddObject(new LayerTable(), ObjectId.Null);
            TextStyleTableId = AddObject(new TextStyleTable(), ObjectId.Null);
            LinetypeTableId = AddObject(new LinetypeTable(), ObjectId.Null);
            RegAppTableId = AddObject(new RegAppTable(), ObjectId.Null);
            DimStyleTableId = AddObject(new DimStyleTable(), ObjectId.Null);
            NamedObjectsDictionaryId = AddObject(new DBDictionary(), ObjectId.Null);
            var nod = (DBDictionary)NamedObjectsDictionaryId.Obj;
            GroupDictionaryId = nod.SetAt("ACAD_GROUP", new DBDictionary());
            LayoutDictionaryId = nod.SetAt("ACAD_LAYOUT", new DBDictionary());
            if (!buildDefaultDrawing) return;
            Clayer = ((SymbolTable)LayerTableId.Obj).Add(new LayerTableRecord { Name = "0" });
            Textstyle = ((SymbolTable)TextStyleTableId.Obj).Add(new TextStyleTableRecord { Name = "Standard" });
            ((SymbolTable)LinetypeTableId.Obj).Add(new LinetypeTableRecord { Name = "ByBlock" });
            ((SymbolTable)LinetypeTableId.Obj).Add(new LinetypeTableRecord { Name = "ByLayer" });
            Celtype = ContinuousLinetype = ((SymbolTable)LinetypeTableId.Obj).Add(new LinetypeTableRecord { Name = "Continuous" });
            Dimstyle = ((SymbolTable)DimStyleTableId.Obj).Add(new DimStyleTableRecord { Name = "Standard" });
            ((SymbolTable)RegAppTableId.Obj).Add(new RegAppTableRecord { Name = "ACAD" });
            var bt = (SymbolTable)BlockTableId.Obj;
            CurrentSpaceId = AddSpace(bt, BlockTableRecord.ModelSpace, "Model", 0);
            AddSpace(bt, BlockTableRecord.PaperSpace, "Layout1", 1);
        }

        private ObjectId AddSpace(SymbolTable bt, string name, string layoutName, int tabOrder)
        {
            var btrId = bt.Add(new BlockTableRecord { Name = name });
            var layout = new Layout { LayoutName = layoutName, TabOrder = tabOrder, BlockTableRecordId = btrId };
            ((BlockTableRecord)btrId.Obj).LayoutId = ((DBDictionary)LayoutDictionaryId.Obj).SetAt(layoutName, layout);
            return btrId;
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId DimStyleTableId { get; }
        public ObjectId NamedObjectsDictionaryId { get; }
        public ObjectId GroupDictionaryId { get; }
        public ObjectId LayoutDictionaryId { get; }
        public ObjectId CurrentSpaceId { get; set; }
        public ObjectId ContinuousLinetype { get; }
        public ObjectId Clayer { get; set; }
        public ObjectId Textstyle { get; set; }
        public ObjectId Celtype { get; set; }
        public ObjectId Dimstyle { get; set; }
        public ObjectId Tablestyle { get; set; }
        public string Filename { get; internal set; } = string.Empty;
        public bool TileMode { get; set; } = true;
        public double Ltscale { get; set; } = 1.0;
        public double Textsize { get; set; } = 2.5;
        public int Dimzin { get; set; }
        public double Dimlfac { get; set; } = 1.0;
        public UnitsValue Insunits { get; set; }
        public Point3d Extmin { get; private set; } = new Point3d(1e20, 1e20, 1e20);
        public Point3d Extmax { get; private set; } = new Point3d(-1e20, -1e20, -1e20);
        public Point3d Pextmin { get; private set; } = new Point3d(1e20, 1e20, 1e20);
        public Point3d Pextmax { get; private set; } = new Point3d(-1e20, -1e20, -1e20);

        public int ApproxNumObjects => objects.Count;
        public string FingerprintGuid { get; set; } = Guid.NewGuid().ToString("B").ToUpperInvariant();

        /// <summary>The size of the drawing file the database was read from (0 when none).</summary>
        public long OriginalFileSize => string.IsNullOrEmpty(Filename) || !System.IO.File.Exists(Filename) ? 0 : new System.IO.FileInfo(Filename).Length;

        /// <summary>Adds the linetype from a linetype file: a line "*NAME,description" then a
        /// line "A,dash,gap,..." (simple dashes only).</summary>
        public void LoadLineTypeFile(string ltypeName, string filename)
        {
            var lines = System.IO.File.ReadAllLines(filename);
            var table = (LinetypeTable)LinetypeTableId.Obj;
            for (int i = 0; i < lines.Length; i++)
            {
                var head = lines[i].Trim();
                if (!head.StartsWith("*")) continue;
                int comma = head.IndexOf(',');
                string name = comma < 0 ? head.Substring(1) : head.Substring(1, comma - 1);
                if (ltypeName != "*" && !string.Equals(name, ltypeName, StringComparison.OrdinalIgnoreCase)) continue;
                if (table.Has(name)) throw Err.Status("DuplicateRecordName");
                var rec = new LinetypeTableRecord { Name = name, AsciiDescription = comma < 0 ? string.Empty : head.Substring(comma + 1) };
                var dashes = i + 1 < lines.Length ? lines[i + 1].Split(',').Skip(1).Select(d => d.Trim()).Where(d => d.Length > 0 && !d.StartsWith("[")).ToList() : new List<string>();
                rec.NumDashes = dashes.Count;
                for (int k = 0; k < dashes.Count; k++) rec.SetDashLengthAt(k, double.Parse(dashes[k], System.Globalization.CultureInfo.InvariantCulture));
                table.Add(rec);
                if (ltypeName != "*") return;
            }
            if (ltypeName != "*") throw Err.Status("UndefinedLineType");
        }

        public void DxfOut(string fileName, int precision, DwgVersion dwgVer)
        {
            throw new NotSupportedException("The stand-in database writes no drawing files.");
        }

        /// <summary>Sets Extmin/Extmax from the model space entities (and Pextmin/Pextmax from
        /// paper space).</summary>
        public void UpdateExt(bool doBestFit)
        {
            var bt = (BlockTable)BlockTableId.Obj;
            var ms = SpaceExtents(bt[BlockTableRecord.ModelSpace]);
            if (ms.HasValue) { Extmin = ms.Value.MinPoint; Extmax = ms.Value.MaxPoint; }
            var ps = SpaceExtents(bt[BlockTableRecord.PaperSpace]);
            if (ps.HasValue) { Pextmin = ps.Value.MinPoint; Pextmax = ps.Value.MaxPoint; }
        }

        private static Extents3d? SpaceExtents(ObjectId spaceId)
        {
            Extents3d? ext = null;
            foreach (ObjectId id in (BlockTableRecord)spaceId.Obj)
            {
                var e = id.Obj as Entity;
                if (e == null || e.IsErased || !e.HasExtents) continue;
                var x = e.GeometricExtents;
                if (ext.HasValue) { var v = ext.Value; v.AddExtents(x); ext = v; } else ext = x;
            }
            return ext;
        }

        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
        {
            if (objects.TryGetValue(objHandle.Value, out var o)) return o.ObjectId;
            throw Err.Status("UnknownHandle");
        }

        public bool TryGetObjectId(Handle handle, out ObjectId id)
        {
            id = objects.TryGetValue(handle.Value, out var o) ? o.ObjectId : ObjectId.Null;
            return !id.IsNull;
        }

        /// <summary>Copies the objects into the owner of another (or this) database, with the
        /// layers, linetypes, styles and blocks they name; mapping gets old id to new id.</summary>
        public void WblockCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation)
        {
            var owner = id.Obj;
            var dest = owner.Database;
            mapping.DestinationDatabase = dest;
            foreach (ObjectId src in identifiers)
            {
                var o = src.Obj;
                var copy = CloneInto(o, dest, mapping, cloning);
                if (o is SymbolTableRecord) continue;
                if (owner is BlockTableRecord btr && copy is Entity ent) mapping.Add(new IdPair(src, btr.AppendEntity(ent), true));
                else if (owner is DBDictionary dict) mapping.Add(new IdPair(src, dict.SetAt(o.Handle.ToString(), copy), true));
            }
        }

        private static DBObject CloneInto(DBObject o, Database dest, IdMapping mapping, DuplicateRecordCloning cloning)
        {
            if (o is SymbolTableRecord rec)
            {
                var table = (SymbolTable)dest.TableOf(rec).Obj;
                if (table.Has(rec.Name) && cloning != DuplicateRecordCloning.Replace)
                {
                    mapping.Add(new IdPair(rec.ObjectId, table[rec.Name], true));
                    return table[rec.Name].Obj;
                }
                var r = (SymbolTableRecord)o.Clone();
                if (table.Has(rec.Name)) table[rec.Name].Obj.Erase();
                mapping.Add(new IdPair(rec.ObjectId, table.Add(r), true));
                if (rec is BlockTableRecord sb && r is BlockTableRecord db)
                    foreach (ObjectId eid in sb) if (eid.Obj is Entity e && !e.IsErased) db.AppendEntity((Entity)CloneInto(e, dest, mapping, cloning));
                return r;
            }
            var c = (DBObject)o.Clone();
            if (c is Entity ent && o.Database != dest)
            {
                var src = (Entity)o;
                if (!src.LayerId.IsNull) CloneInto(src.LayerId.Obj, dest, mapping, DuplicateRecordCloning.Ignore);
                if (c is BlockReference br && !br.BlockTableRecord.IsNull && br.BlockTableRecord.Database != dest)
                {
                    CloneInto(br.BlockTableRecord.Obj, dest, mapping, DuplicateRecordCloning.Ignore);
                    br.BlockTableRecord = mapping[br.BlockTableRecord].Value;
                }
                ent.SetDatabaseDefaults(dest);
                ent.Layer = src.Layer;
            }
            return c;
        }

        internal ObjectId TableOf(SymbolTableRecord r)
        {
            if (r is BlockTableRecord) return BlockTableId;
            if (r is LayerTableRecord) return LayerTableId;
            if (r is TextStyleTableRecord) return TextStyleTableId;
            if (r is LinetypeTableRecord) return LinetypeTableId;
            if (r is DimStyleTableRecord) return DimStyleTableId;
            return RegAppTableId;
        }

        public void SaveAs(string fileName, DwgVersion version)
        {
            throw new NotSupportedException("The stand-in database writes no drawing files.");
        }

        public void SaveAs(string fileName, bool bBakAndRename, DwgVersion version, SecurityParameters security) => SaveAs(fileName, version);

        /// <summary>How the drawing is protected when saved: the stand-in's drawings have no protection.</summary>
        public SecurityParameters SecurityParameters => new SecurityParameters();

        /// <summary>The drawing's insertion base point.</summary>
        public Point3d Insbase { get; set; }

        public void ReadDwgFile(string fileName, System.IO.FileShare mode, bool allowCPConversion, string password)
        {
            throw new NotSupportedException("The stand-in database reads no drawing files.");
        }

        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password)
        {
            throw new NotSupportedException("The stand-in database reads no drawing files.");
        }

        /// <summary>Gives the object a handle and an id in this database, owned by ownerId; inside
        /// a transaction the object is kept only if the transaction commits.</summary>
        internal ObjectId AddObject(DBObject obj, ObjectId ownerId)
        {
            if (obj.Database != null) throw Err.Status("AlreadyInDb");
            obj.Database = this;
            obj.Handle = new Handle(nextHandle++);
            obj.OwnerId = ownerId;
            objects.Add(obj.Handle.Value, obj);
            TransactionManager.TopTransaction?.Created(obj);
            obj.AddSubObjects();
            return obj.ObjectId;
        }

        /// <summary>Takes back an object made in an aborted transaction.</summary>
        internal void RemoveObject(DBObject obj)
        {
            if (obj.Database != this) return;
            if (!obj.OwnerId.IsNull && obj.OwnerId.Obj.Database == this) obj.OwnerId.Obj.DropChild(obj.ObjectId);
            objects.Remove(obj.Handle.Value);
            obj.Database = null;
        }

        internal IEnumerable<DBObject> Objects => objects.Values;

        /// <summary>The file format the drawing was made in: a drawing made here is in the newest one.</summary>
        public DwgVersion OriginalFileVersion { get; internal set; } = DwgVersion.Newest;
    }

    public enum UnitsValue { Centimeters = 5 }

    public enum FileOpenMode { }

    public abstract class HostApplicationServices
    {
        private static Database working;

        /// <summary>The database that new entities take their defaults from; a runner sets it.</summary>
        public static Database WorkingDatabase
        {
            get => working;
            set => working = value;
        }

        public static HostApplicationServices Current { get; set; } = new FileFinder();

        public abstract string FindFile(string fileName, Database database, FindFileHint hint);

        /// <summary>Finds a file as named, or in the drawing's folder, the working folder or the
        /// program's folder.</summary>
        private sealed class FileFinder : HostApplicationServices
        {
            public override string FindFile(string fileName, Database database, FindFileHint hint)
            {
                var folders = new[] { string.Empty, string.IsNullOrEmpty(database?.Filename) ? string.Empty : System.IO.Path.GetDirectoryName(database.Filename), Environment.CurrentDirectory, AppDomain.CurrentDomain.BaseDirectory };
                foreach (var folder in folders)
                {
                    var path = string.IsNullOrEmpty(folder) ? fileName : System.IO.Path.Combine(folder, fileName);
                    if (System.IO.File.Exists(path)) return System.IO.Path.GetFullPath(path);
                }
                throw Err.Status("FilerError");
            }
        }
    }

    public enum FindFileHint { Default = 0 }

    /// <summary>Makes the stand-in's errors: the host's error code of that name, or InvalidInput
    /// with the name as message when the code is not there.</summary>
    /// <summary>The password and signature settings of a saved drawing (none in the stand-in).</summary>
    public struct SecurityParameters { }

    internal static class Err
    {
        internal static Teigha.Runtime.Exception Status(ErrorStatus status) => new Teigha.Runtime.Exception(status);

        internal static Teigha.Runtime.Exception Status(string name)
            => Enum.TryParse(name, out ErrorStatus status) ? new Teigha.Runtime.Exception(status, name) : new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, name);
    }

    public struct Handle : IEquatable<Handle>
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
        public bool Equals(Handle other) => Value == other.Value;
        public override bool Equals(object obj) => obj is Handle h && h.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
    }

    /// <summary>Names one object of a database: it holds the object itself.</summary>
    public struct ObjectId : IEquatable<ObjectId>, IComparable<ObjectId>
    {
        internal readonly DBObject Obj;
        internal ObjectId(DBObject obj) { Obj = obj; }

        public static ObjectId Null => default;
        public bool IsNull => Obj == null;
        /// <summary>An id of an object that is (still) in a database.</summary>
        public bool IsValid => Obj != null && Obj.Database != null;
        public bool IsErased => Obj != null && Obj.IsErased;
        public Handle Handle => Obj?.Handle ?? default;
        public Database Database => Obj?.Database;
        public RXClass ObjectClass => Obj == null ? null : RXObject.GetClass(Obj.GetType());
        public long OldId => Obj == null ? 0 : Obj.Handle.Value;

        /// <summary>Opens the object in the database's top transaction (directly when none is open).</summary>
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => GetObject(mode, openErased, false);
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (Obj == null) throw Err.Status("NullObjectId");
            var tr = Obj.Database?.TransactionManager.TopTransaction;
            return tr != null ? tr.GetObject(this, mode, openErased, forceOpenOnLockedLayer) : Open(mode, openErased, forceOpenOnLockedLayer);
        }

        [Obsolete("Use Transaction.GetObject")]
        public DBObject Open(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (Obj == null) throw Err.Status("NullObjectId");
            if (Obj.Database == null) throw Err.Status("InvalidObjectId");
            if (Obj.IsErased && !openErased) throw Err.Status("WasErased");
            Obj.OpenedAs = mode;
            return Obj;
        }

        public bool Equals(ObjectId other) => ReferenceEquals(Obj, other.Obj);
        public override bool Equals(object obj) => obj is ObjectId id && Equals(id);
        public override int GetHashCode() => Obj == null ? 0 : Obj.GetHashCode();
        public int CompareTo(ObjectId other) => OldId.CompareTo(other.OldId);
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
        public override string ToString() => Obj == null ? "(0)" : "(" + Obj.Handle.Value + ")";
    }

    public class ObjectIdCollection : IList, IEnumerable<ObjectId>, IDisposable
    {
        private readonly List<ObjectId> ids = new List<ObjectId>();
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] values) { ids.AddRange(values); }
        public ObjectId this[int index] { get => ids[index]; set => ids[index] = value; }
        public int Count => ids.Count;
        public int Add(ObjectId value) { ids.Add(value); return ids.Count - 1; }
        public void Remove(ObjectId value) => ids.Remove(value);
        public void RemoveAt(int index) => ids.RemoveAt(index);
        public void Insert(int index, ObjectId value) => ids.Insert(index, value);
        public bool Contains(ObjectId value) => ids.Contains(value);
        public int IndexOf(ObjectId value) => ids.IndexOf(value);
        public void Clear() => ids.Clear();
        public void Dispose() { }
        public IEnumerator<ObjectId> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
        object IList.this[int index] { get => ids[index]; set => ids[index] = (ObjectId)value; }
        int IList.Add(object value) => Add((ObjectId)value);
        bool IList.Contains(object value) => value is ObjectId id && Contains(id);
        int IList.IndexOf(object value) => value is ObjectId id ? IndexOf(id) : -1;
        void IList.Insert(int index, object value) => Insert(index, (ObjectId)value);
        void IList.Remove(object value) => Remove((ObjectId)value);
        bool IList.IsFixedSize => false;
        bool IList.IsReadOnly => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)ids).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => ids;
    }

    public class DBObjectCollection : IList, IEnumerable<DBObject>, IDisposable
    {
        private readonly List<DBObject> items = new List<DBObject>();
        public DBObject this[int index] { get => items[index]; set => items[index] = value; }
        public int Count => items.Count;
        public int Add(DBObject value) { items.Add(value); return items.Count - 1; }
        public void Remove(DBObject value) => items.Remove(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Insert(int index, DBObject value) => items.Insert(index, value);
        public bool Contains(DBObject value) => items.Contains(value);
        public int IndexOf(DBObject value) => items.IndexOf(value);
        public void Clear() => items.Clear();
        public void Dispose() { }
        public IEnumerator<DBObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        object IList.this[int index] { get => items[index]; set => items[index] = (DBObject)value; }
        int IList.Add(object value) => Add((DBObject)value);
        bool IList.Contains(object value) => value is DBObject o && Contains(o);
        int IList.IndexOf(object value) => value is DBObject o ? IndexOf(o) : -1;
        void IList.Insert(int index, object value) => Insert(index, (DBObject)value);
        void IList.Remove(object value) => Remove((DBObject)value);
        bool IList.IsFixedSize => false;
        bool IList.IsReadOnly => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => items;
    }

    public struct IdPair
    {
        public IdPair(ObjectId key, ObjectId value, bool isCloned) { Key = key; Value = value; IsCloned = isCloned; IsPrimary = true; IsOwnerXlated = true; }
        public ObjectId Key { get; }
        public ObjectId Value { get; }
        public bool IsCloned { get; }
        public bool IsPrimary { get; }
        public bool IsOwnerXlated { get; }
    }

    /// <summary>Old id to new id, filled by the clone calls.</summary>
    public class IdMapping : IEnumerable<IdPair>, IDisposable
    {
        private readonly Dictionary<ObjectId, IdPair> pairs = new Dictionary<ObjectId, IdPair>();
        public Database DestinationDatabase { get; internal set; }
        public void Add(IdPair pair) => pairs[pair.Key] = pair;
        public IdPair this[ObjectId key] => pairs[key];
        public void Dispose() { }
        public IEnumerator<IdPair> GetEnumerator() => pairs.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
