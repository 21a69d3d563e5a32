// Stand-in for the CAD host's API (Teigha.DatabaseServices): symbol tables and their records
// (blocks, layers, text styles, linetypes, registered applications, dimension styles),
// dictionaries, xrecords, groups, layouts and the draw order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    /// <summary>Records by name, names compared without case; enumerates the records' ids.</summary>
    public abstract class SymbolTable : DBObject, IEnumerable
    {
        private List<ObjectId> records = new List<ObjectId>();

        internal override void CopyLists() { records = new List<ObjectId>(records); }

        public bool Has(string key) => Find(key) != null;

        private DBObject Find(string key)
        {
            foreach (var id in records)
                if (!id.Obj.IsErased && string.Equals(((SymbolTableRecord)id.Obj).Name, key, StringComparison.OrdinalIgnoreCase)) return id.Obj;
            return null;
        }

        public ObjectId this[string spaceName] => Find(spaceName)?.ObjectId ?? throw Err.Status("KeyNotFound");

        public ObjectId Add(SymbolTableRecord value)
        {
            if (Database == null) throw Err.Status("NotInDatabase");
            if (string.IsNullOrEmpty(value.Name) || Has(value.Name)) throw Err.Status("DuplicateRecordName");
            var id = Database.AddObject(value, ObjectId);
            records.Add(id);
            return id;
        }

        internal override void DropChild(ObjectId id) => records.Remove(id);

        public SymbolTableEnumerator GetEnumerator() => new SymbolTableEnumerator(records.Where(id => !id.IsErased).ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class SymbolTableEnumerator : IEnumerator, IDisposable
    {
        private readonly List<ObjectId> ids;
        private int index = -1;
        internal SymbolTableEnumerator(List<ObjectId> ids) { this.ids = ids; }
        public ObjectId Current => ids[index];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++index < ids.Count;
        public void Reset() { index = -1; }
        public void Dispose() { }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        private string name = string.Empty;

        public string Name
        {
            get => name;
            set
            {
                if (Database != null && !OwnerId.IsNull && !string.Equals(name, value, StringComparison.OrdinalIgnoreCase)
                    && ((SymbolTable)OwnerId.Obj).Has(value)) throw Err.Status("DuplicateRecordName");
                name = value;
            }
        }
    }

    public sealed class BlockTable : SymbolTable { }
    public sealed class LayerTable : SymbolTable { }
    public sealed class TextStyleTable : SymbolTable { }
    public sealed class LinetypeTable : SymbolTable { }
    public sealed class RegAppTable : SymbolTable { }
    public sealed class DimStyleTable : SymbolTable { }
    public sealed class RegAppTableRecord : SymbolTableRecord { }
    /// <summary>A dimension style: the dimension variables as set.</summary>
    public sealed class DimStyleTableRecord : SymbolTableRecord
    {
        public ObjectId Dimtxsty { get; set; }
    }

    /// <summary>A block: its entities in drawing order (model and paper space are blocks too).</summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";

        private List<ObjectId> entities = new List<ObjectId>();

        internal override void CopyLists() { entities = new List<ObjectId>(entities); }

        public Point3d Origin { get; set; }
        public ObjectId LayoutId { get; set; }
        public bool IsLayout => !LayoutId.IsNull;
        public bool IsAnonymous => Name.StartsWith("*") && !IsLayout;
        public bool IsFromExternalReference => false;

        /// <summary>The stand-in reads no external drawings, so no block comes from one.</summary>
        public XrefStatus XrefStatus => IsFromExternalReference ? XrefStatus.Resolved : XrefStatus.NotAnXref;
        public ObjectId DrawOrderTableId
        {
            get
            {
                if (Database == null) throw Err.Status("NotInDatabase");
                if (drawOrder.IsNull) drawOrder = Database.AddObject(new DrawOrderTable(), ObjectId);
                return drawOrder;
            }
        }
        private ObjectId drawOrder;

        /// <summary>Adds the entity to this block and to its database.</summary>
        public ObjectId AppendEntity(Entity entity)
        {
            if (Database == null) throw Err.Status("NotInDatabase");
            var wasOther = entity.Database == null;
            if (!wasOther) throw Err.Status("AlreadyInDb");
            var id = Database.AddObject(entity, ObjectId);
            entities.Add(id);
            if (!drawOrder.IsNull) ((DrawOrderTable)drawOrder.Obj).Append(id);
            return id;
        }

        internal override void DropChild(ObjectId id)
        {
            entities.Remove(id);
            if (!drawOrder.IsNull) ((DrawOrderTable)drawOrder.Obj).DropChild(id);
        }

        internal IEnumerable<ObjectId> Entities => entities;

        /// <summary>The block references that insert this block (searched through the database).</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            var ids = new ObjectIdCollection();
            if (Database == null) return ids;
            foreach (var o in Database.Objects)
                if (o is BlockReference br && !br.IsErased && br.BlockTableRecord == ObjectId) ids.Add(br.ObjectId);
            return ids;
        }

        /// <summary>Enumerates the ids of the block's entities (erased ones left out).</summary>
        public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(entities.Where(id => !id.IsErased).ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum PlotType { Layout = 5 }

    public enum XrefStatus { NotAnXref = 0, Resolved = 1 }

    public sealed class BlockTableRecordEnumerator : IEnumerator, IDisposable
    {
        private readonly List<ObjectId> ids;
        private int index = -1;
        internal BlockTableRecordEnumerator(List<ObjectId> ids) { this.ids = ids; }
        public ObjectId Current => ids[index];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++index < ids.Count;
        public void Reset() { index = -1; }
        public void Dispose() { }
    }

    public sealed class LayerTableRecord : SymbolTableRecord
    {
        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);
        public ObjectId LinetypeObjectId { get; set; }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
        public bool IsOff { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsLocked { get; set; }

        /// <summary>Whether an entity of the database is on this layer.</summary>
        public bool IsUsed => Database != null && Database.Objects.Any(o => o is Entity e && !e.IsErased && string.Equals(e.Layer, Name, StringComparison.OrdinalIgnoreCase));
    }

    public sealed class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; } = string.Empty;
        public double TextSize { get; set; }
        public double XScale { get; set; } = 1.0;
        public double ObliquingAngle { get; set; }
        public Teigha.GraphicsInterface.FontDescriptor Font { get; set; }
    }

    public sealed class LinetypeTableRecord : SymbolTableRecord
    {
        private List<double> dashes = new List<double>();
        internal override void CopyLists() { dashes = new List<double>(dashes); }

        public string AsciiDescription { get; set; } = string.Empty;

        public int NumDashes
        {
            get => dashes.Count;
            set { while (dashes.Count < value) dashes.Add(0); if (dashes.Count > value) dashes.RemoveRange(value, dashes.Count - value); }
        }

        public void SetDashLengthAt(int index, double value) => dashes[index] = value;
    }

    public class DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    /// <summary>Objects by key, keys compared without case; enumerates its entries.</summary>
    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        private List<DBDictionaryEntry> entries = new List<DBDictionaryEntry>();

        internal override void CopyLists() { entries = new List<DBDictionaryEntry>(entries); }

        private int IndexOf(string key) => entries.FindIndex(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase) && !e.Value.IsErased);

        public int Count => entries.Count(e => !e.Value.IsErased);
        public bool Contains(string searchKey) => IndexOf(searchKey) >= 0;

        public ObjectId GetAt(string entryName)
        {
            int i = IndexOf(entryName);
            if (i < 0) throw Err.Status("KeyNotFound");
            return entries[i].Value;
        }

        /// <summary>Puts the object under the key (adding it to the database); an object that
        /// held the key before is erased.</summary>
        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            if (Database == null) throw Err.Status("NotInDatabase");
            Database.TransactionManager.TopTransaction?.Remember(this);
            int i = IndexOf(searchKey);
            var id = newValue.Database == null ? Database.AddObject(newValue, ObjectId) : newValue.ObjectId;
            if (i >= 0)
            {
                if (entries[i].Value != id) entries[i].Value.Obj.Erase();
                entries[i] = new DBDictionaryEntry(searchKey, id);
            }
            else entries.Add(new DBDictionaryEntry(searchKey, id));
            return id;
        }

        /// <summary>Takes the key out, also when its object was erased before.</summary>
        public ObjectId Remove(string key)
        {
            int i = IndexOf(key);
            if (i < 0) i = entries.FindIndex(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw Err.Status("KeyNotFound");
            var id = entries[i].Value;
            entries.RemoveAt(i);
            return id;
        }

        public void Remove(ObjectId objId) => entries.RemoveAll(e => e.Value == objId);

        public string NameAt(ObjectId id) => entries.FirstOrDefault(e => e.Value == id)?.Key ?? throw Err.Status("KeyNotFound");

        public void SetName(string oldName, string newName)
        {
            int i = IndexOf(oldName);
            if (i < 0) throw Err.Status("KeyNotFound");
            entries[i] = new DBDictionaryEntry(newName, entries[i].Value);
        }

        internal override void DropChild(ObjectId id) => Remove(id);

        public DbDictionaryEnumerator GetEnumerator() => new DbDictionaryEnumerator(entries.Where(e => !e.Value.IsErased).ToList());
        IEnumerator<DBDictionaryEntry> IEnumerable<DBDictionaryEntry>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class DbDictionaryEnumerator : IEnumerator<DBDictionaryEntry>
    {
        private readonly List<DBDictionaryEntry> entries;
        private int index = -1;
        internal DbDictionaryEnumerator(List<DBDictionaryEntry> entries) { this.entries = entries; }
        public DBDictionaryEntry Current => entries[index];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++index < entries.Count;
        public void Reset() { index = -1; }
        public void Dispose() { }
        public DBDictionaryEntry Entry => Current;
    }

    /// <summary>A record of typed values kept in a dictionary.</summary>
    public class Xrecord : DBObject
    {
        private TypedValue[] data;
        public ResultBuffer Data
        {
            get => data == null ? null : new ResultBuffer(data);
            set => data = value?.AsArray();
        }
    }

    /// <summary>A named set of entities, kept in the group dictionary.</summary>
    public class Group : DBObject
    {
        private List<ObjectId> ids = new List<ObjectId>();
        internal override void CopyLists() { ids = new List<ObjectId>(ids); }

        public Group(string description, bool selectable) { Description = description; Selectable = selectable; }

        public string Description { get; set; } = string.Empty;
        public bool Selectable { get; set; } = true;
        public string Name => OwnerId.IsNull ? string.Empty : ((DBDictionary)OwnerId.Obj).NameAt(ObjectId);
        public void Append(ObjectId id) { if (!ids.Contains(id)) ids.Add(id); }
        public void InsertAt(int index, ObjectId id) { if (!ids.Contains(id)) ids.Insert(index, id); }
        public void InsertAt(int index, ObjectIdCollection ids) { foreach (ObjectId id in ids) InsertAt(index++, id); }
        public void Append(ObjectIdCollection ids) { foreach (ObjectId id in ids) Append(id); }
    }

    /// <summary>The drawing order of a block's entities.</summary>
    public class DrawOrderTable : DBObject
    {
        private List<ObjectId> order;
        internal override void CopyLists() { if (order != null) order = new List<ObjectId>(order); }

        private List<ObjectId> Order => order ?? (order = ((BlockTableRecord)OwnerId.Obj).Entities.ToList());

        internal void Append(ObjectId id) { if (order != null) order.Add(id); }
        internal override void DropChild(ObjectId id) { order?.Remove(id); }

        public void MoveToBottom(ObjectIdCollection objectIds)
        {
            int at = 0;
            foreach (ObjectId id in objectIds) { Order.Remove(id); Order.Insert(at++, id); }
        }
    }

    /// <summary>A layout (model or a paper sheet) and the block that holds its entities.</summary>
    public class Layout : PlotSettings
    {
        public string LayoutName { get; set; } = string.Empty;
        public int TabOrder { get; set; }
        public ObjectId BlockTableRecordId { get; set; }
        public override bool ModelType => BlockTableRecordId.IsValid && ((BlockTableRecord)BlockTableRecordId.Obj).Name == BlockTableRecord.ModelSpace;

        /// <summary>The ids of the viewports in the layout's block.</summary>
        public ObjectIdCollection GetViewports()
        {
            var ids = new ObjectIdCollection();
            foreach (ObjectId id in (BlockTableRecord)BlockTableRecordId.Obj) if (id.Obj is Viewport) ids.Add(id);
            return ids;
        }
    }

    /// <summary>Makes, finds and switches the layouts of the working database.</summary>
    public class LayoutManager : DisposableWrapper
    {
        private static readonly LayoutManager current = new LayoutManager();
        public static LayoutManager Current => current;

        private static Database Db => HostApplicationServices.WorkingDatabase ?? throw Err.Status("NoDatabase");
        private static DBDictionary Layouts => (DBDictionary)Db.LayoutDictionaryId.Obj;

        public string CurrentLayout
        {
            get { var space = (BlockTableRecord)Db.CurrentSpaceId.Obj; return ((Layout)space.LayoutId.Obj).LayoutName; }
            set => SetCurrentLayoutId(GetLayoutId(value));
        }

        public ObjectId GetLayoutId(string name) => Layouts.Contains(name) ? Layouts.GetAt(name) : ObjectId.Null;
        public bool LayoutExists(string name) => Layouts.Contains(name);

        public void SetCurrentLayoutId(ObjectId layoutId)
        {
            var layout = (Layout)layoutId.Obj;
            Db.CurrentSpaceId = layout.BlockTableRecordId;
            Db.TileMode = layout.ModelType;
        }

        /// <summary>Adds a paper layout with its own paper space block.</summary>
        public ObjectId CreateLayout(string newName)
        {
            if (Layouts.Contains(newName)) throw Err.Status("DuplicateRecordName");
            var bt = (BlockTable)Db.BlockTableId.Obj;
            int n = 0;
            while (bt.Has(BlockTableRecord.PaperSpace + n)) n++;
            var btrId = bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace + n });
            var id = Layouts.SetAt(newName, new Layout { LayoutName = newName, TabOrder = Layouts.Count, BlockTableRecordId = btrId });
            ((BlockTableRecord)btrId.Obj).LayoutId = id;
            return id;
        }

        public void DeleteLayout(string delName)
        {
            var id = Layouts.GetAt(delName);
            var layout = (Layout)id.Obj;
            if (layout.ModelType) throw Err.Status(ErrorStatus.InvalidInput);
            if (Db.CurrentSpaceId == layout.BlockTableRecordId) Db.CurrentSpaceId = ((BlockTable)Db.BlockTableId.Obj)[BlockTableRecord.ModelSpace];
            Layouts.Remove(delName);
            layout.BlockTableRecordId.Obj.Erase();
            layout.Erase();
        }

        public void RenameLayout(string oldName, string newName)
        {
            Layouts.SetName(oldName, newName);
            ((Layout)Layouts.GetAt(newName).Obj).LayoutName = newName;
        }
    }
}
