// Stand-in for the CAD host's API (Teigha.DatabaseServices): the database objects and the
// entity properties that all drawn objects share, extended data included.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public abstract class DBObject : Teigha.GraphicsInterface.Drawable
    {
        // Extended data by application name, in the order the applications were first set.
        private List<KeyValuePair<string, List<TypedValue>>> xdata = new List<KeyValuePair<string, List<TypedValue>>>();

        protected DBObject() { }
        protected internal DBObject(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) { }

        public Database Database { get; internal set; }
        public Handle Handle { get; internal set; }
        public ObjectId OwnerId { get; internal set; }
        public ObjectId ObjectId => Database == null ? ObjectId.Null : new ObjectId(this);
        public ObjectId Id => ObjectId;
        public bool IsErased { get; private set; }
        public ObjectId ExtensionDictionary { get; private set; }
        internal OpenMode OpenedAs { get; set; } = OpenMode.ForWrite;
        public bool IsWriteEnabled => OpenedAs == OpenMode.ForWrite;
        public bool IsReadEnabled => true;

        public void UpgradeOpen() { OpenedAs = OpenMode.ForWrite; }
        public void DowngradeOpen() { OpenedAs = OpenMode.ForRead; }

        public void Erase() => Erase(true);

        /// <summary>Marks the object erased (or brings it back); the object stays in the
        /// database, so its id still opens it with openErased.</summary>
        public void Erase(bool erasing)
        {
            if (Database == null) throw Err.Status("NotInDatabase");
            if (IsErased == erasing) throw Err.Status(erasing ? "WasErased" : "WasNotErased");
            Database.TransactionManager.TopTransaction?.Remember(this);
            IsErased = erasing;
        }

        /// <summary>Takes off the extension dictionary when it holds nothing.</summary>
        public void ReleaseExtensionDictionary()
        {
            if (ExtensionDictionary.IsNull || ((DBDictionary)ExtensionDictionary.Obj).Count > 0) return;
            ExtensionDictionary.Obj.Erase();
            ExtensionDictionary = ObjectId.Null;
        }

        public void CreateExtensionDictionary()
        {
            if (Database == null) throw Err.Status("NotInDatabase");
            if (!ExtensionDictionary.IsNull) return;
            ExtensionDictionary = Database.AddObject(new DBDictionary(), ObjectId);
        }

        /// <summary>All the object's extended data: for each application its name (1001) then its
        /// values; null when there is none. Setting it replaces the data of the applications it
        /// names and removes those that come with no values.</summary>
        public ResultBuffer XData
        {
            get
            {
                if (xdata.Count == 0) return null;
                var rb = new ResultBuffer();
                foreach (var app in xdata)
                {
                    rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, app.Key));
                    foreach (var v in app.Value) rb.Add(v);
                }
                return rb;
            }
            set
            {
                if (value == null) return;
                string app = null;
                var values = new List<TypedValue>();
                foreach (TypedValue tv in value)
                {
                    if (tv.TypeCode == (short)DxfCode.ExtendedDataRegAppName)
                    {
                        if (app != null) SetApp(app, values);
                        app = Convert.ToString(tv.Value);
                        values = new List<TypedValue>();
                    }
                    else if (app == null) throw Err.Status("BadDxfSequence");
                    else values.Add(tv);
                }
                if (app != null) SetApp(app, values);
            }
        }

        private void SetApp(string app, List<TypedValue> values)
        {
            int i = xdata.FindIndex(p => string.Equals(p.Key, app, StringComparison.OrdinalIgnoreCase));
            if (values.Count == 0) { if (i >= 0) xdata.RemoveAt(i); return; }
            var pair = new KeyValuePair<string, List<TypedValue>>(app, values);
            if (i >= 0) xdata[i] = pair; else xdata.Add(pair);
        }

        /// <summary>The application's name (1001) and values, or null when it has none.</summary>
        public ResultBuffer GetXDataForApplication(string application)
        {
            foreach (var app in xdata)
                if (string.Equals(app.Key, application, StringComparison.OrdinalIgnoreCase))
                {
                    var rb = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, app.Key));
                    foreach (var v in app.Value) rb.Add(v);
                    return rb;
                }
            return null;
        }

        /// <summary>A copy of this object outside any database.</summary>
        public virtual object Clone()
        {
            var c = Copy();
            c.Database = null;
            c.Handle = default;
            c.OwnerId = ObjectId.Null;
            c.IsErased = false;
            c.ExtensionDictionary = ObjectId.Null;
            c.OpenedAs = OpenMode.ForWrite;
            c.DetachSubObjects();
            return c;
        }

        /// <summary>A field-by-field copy whose lists are its own (used by Clone and to undo).</summary>
        internal DBObject Copy()
        {
            var c = (DBObject)MemberwiseClone();
            c.xdata = xdata.Select(p => new KeyValuePair<string, List<TypedValue>>(p.Key, new List<TypedValue>(p.Value))).ToList();
            c.CopyLists();
            return c;
        }

        /// <summary>Gives a copy its own lists.</summary>
        internal virtual void CopyLists() { }

        /// <summary>Puts objects that this one owns into its database as it enters one.</summary>
        internal virtual void AddSubObjects() { }

        /// <summary>Makes a cloned object's owned objects clones too.</summary>
        internal virtual void DetachSubObjects() { }

        /// <summary>Forgets an owned object made in an aborted transaction.</summary>
        internal virtual void DropChild(ObjectId id) { }
    }

    public abstract class Entity : DBObject
    {
        private string layer = "0";
        private string linetype = "ByLayer";

        protected Entity() { }
        protected internal Entity(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) { }

        /// <summary>The layer name; on an entity outside a database it is looked up in the
        /// working database.</summary>
        public string Layer
        {
            get => layer;
            set
            {
                var table = Table(d => d.LayerTableId);
                if (table != null && !table.Has(value)) throw Err.Status("KeyNotFound");
                layer = table != null ? ((SymbolTableRecord)table[value].Obj).Name : value;
            }
        }

        public ObjectId LayerId
        {
            get { var t = Table(d => d.LayerTableId); return t != null && t.Has(layer) ? t[layer] : ObjectId.Null; }
            set { layer = ((SymbolTableRecord)value.Obj).Name; }
        }

        public string Linetype
        {
            get => linetype;
            set
            {
                var table = Table(d => d.LinetypeTableId);
                if (table != null && !table.Has(value)) throw Err.Status("KeyNotFound");
                linetype = value;
            }
        }

        public ObjectId LinetypeId
        {
            get { var t = Table(d => d.LinetypeTableId); return t != null && t.Has(linetype) ? t[linetype] : ObjectId.Null; }
            set { linetype = ((SymbolTableRecord)value.Obj).Name; }
        }

        private Database defaultsDb;

        private SymbolTable Table(Func<Database, ObjectId> id)
        {
            var db = Database ?? defaultsDb ?? HostApplicationServices.WorkingDatabase;
            return db == null ? null : id(db).Obj as SymbolTable;
        }

        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);

        /// <summary>The color's index: 256 by layer, 0 by block, 1-255 the indexed colors.</summary>
        public int ColorIndex
        {
            get => Color.ColorIndex;
            set => Color = Color.FromColorIndex(value == 256 ? ColorMethod.ByLayer : value == 0 ? ColorMethod.ByBlock : ColorMethod.ByAci, (short)value);
        }

        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public double LinetypeScale { get; set; } = 1.0;
        public bool Visible { get; set; } = true;
        public ObjectId BlockId => OwnerId;

        /// <summary>Takes the current layer, linetype and color of the database.</summary>
        public void SetDatabaseDefaults() => SetDatabaseDefaults(Database ?? HostApplicationServices.WorkingDatabase);

        public void SetDatabaseDefaults(Database db)
        {
            if (db == null) return;
            defaultsDb = db;
            if (!db.Clayer.IsNull) layer = ((SymbolTableRecord)db.Clayer.Obj).Name;
            if (!db.Celtype.IsNull) linetype = ((SymbolTableRecord)db.Celtype.Obj).Name;
            Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
            LinetypeScale = 1.0;
            LineWeight = LineWeight.ByLayer;
        }

        /// <summary>Takes the layer, color, linetype, weight and visibility of another entity.</summary>
        public void SetPropertiesFrom(Entity entity)
        {
            layer = entity.layer; linetype = entity.linetype; Color = entity.Color; LineWeight = entity.LineWeight;
            LinetypeScale = entity.LinetypeScale; Visible = entity.Visible;
        }

        /// <summary>The normal of the entity's own coordinate system.</summary>
        internal virtual Vector3d EcsNormal => Vector3d.ZAxis;

        /// <summary>The entity's coordinate system: its plane's axes (by the arbitrary axis rule) to world.</summary>
        public Matrix3d Ecs => Matrix3d.PlaneToWorld(EcsNormal);

        /// <summary>Whether GeometricExtents has a box to give.</summary>
        internal virtual bool HasExtents => true;

        /// <summary>The box round the entity, computed from its geometry.</summary>
        public virtual Extents3d GeometricExtents => throw Err.Status("InvalidExtents");

        public Extents3d? Bounds => HasExtents ? GeometricExtents : (Extents3d?)null;

        /// <summary>Moves, turns, scales or mirrors the entity by the matrix.</summary>
        public virtual void TransformBy(Matrix3d matrix) => throw Err.Status(ErrorStatus.NotApplicable);

        public virtual Entity GetTransformedCopy(Matrix3d transform)
        {
            var e = (Entity)Clone();
            e.TransformBy(transform);
            return e;
        }

        /// <summary>Breaks the entity into simpler entities.</summary>
        public virtual void Explode(DBObjectCollection entitySet) => throw Err.Status(ErrorStatus.NotApplicable);

        /// <summary>The line and arc pieces the entity's outline is made of (for intersections),
        /// or null when it has none.</summary>
        internal virtual List<Seg> Outline() => null;

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
            => Intersections.Find(this, entityPointer, intersectType, points);

        public void Highlight() { }
        public void Unhighlight() { }
        public void RecordGraphicsModified(bool setModified) { }

        /// <summary>Draws the entity at once: the stand-in host has no screen to draw on.</summary>
        public void Draw() { }
    }

    /// <summary>The path of nested ids from the outer block reference down to an entity.</summary>
    public struct FullSubentityPath
    {
        private readonly ObjectId[] ids;
        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
    }

    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }

    public enum LineWeight
    {
        LineWeight013 = 13, LineWeight070 = 70, ByLayer = -1, ByLineWeightDefault = -3
    }

    /// <summary>One value of extended data, an xrecord or a filter: a DXF group code and its value.</summary>
    public struct TypedValue : IEquatable<TypedValue>
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
        public bool Equals(TypedValue other) => TypeCode == other.TypeCode && Equals(Value, other.Value);
        public override bool Equals(object obj) => obj is TypedValue tv && Equals(tv);
        public override int GetHashCode() => TypeCode ^ (Value?.GetHashCode() ?? 0);
        public override string ToString() => "(" + TypeCode + "," + Value + ")";
    }

    public sealed class ResultBuffer : DisposableWrapper, IEnumerable<TypedValue>, System.Collections.IEnumerable
    {
        private readonly List<TypedValue> values = new List<TypedValue>();
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { this.values.AddRange(values); }
        public void Add(TypedValue value) => values.Add(value);
        public TypedValue[] AsArray() => values.ToArray();
        public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(values);
        IEnumerator<TypedValue> IEnumerable<TypedValue>.GetEnumerator() => GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => values.GetEnumerator();
        public override bool Equals(object obj) => obj is ResultBuffer rb && rb.values.SequenceEqual(values);
        public override int GetHashCode() => values.Count;
        public override string ToString() => "(" + string.Join(" ", values) + ")";
    }

    public sealed class ResultBufferEnumerator : IEnumerator<TypedValue>
    {
        private readonly List<TypedValue> values;
        private int index = -1;
        internal ResultBufferEnumerator(List<TypedValue> values) { this.values = values; }
        public TypedValue Current => values[index];
        object System.Collections.IEnumerator.Current => Current;
        public bool MoveNext() => ++index < values.Count;
        public void Reset() { index = -1; }
        public void Dispose() { }
    }

    /// <summary>DXF group codes.</summary>
    public enum DxfCode
    {
        Operator = -4, Start = 0, Text = 1, BlockName = 2, LayerName = 8, Real = 40, Int32 = 90, Subclass = 100,
        BinaryChunk = 310, BinaryData = 310, ExtendedDataAsciiString = 1000, ExtendedDataRegAppName = 1001,
        ExtendedDataReal = 1040, ExtendedDataInteger16 = 1070, ExtendedDataInteger32 = 1071
    }
}
