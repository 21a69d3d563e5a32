// Stand-in for the CAD host's API (Teigha.DatabaseServices): block references with their
// attributes, and the symbol helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    /// <summary>An insert of a block: the block's entities placed by position, scale and rotation.</summary>
    public class BlockReference : Entity
    {
        private List<AttributeReference> attributes = new List<AttributeReference>();

        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection(this);
        }

        internal override void CopyLists() { attributes = new List<AttributeReference>(attributes); AttributeCollection = new AttributeCollection(this); }

        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1, 1, 1);
        public double Rotation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public AttributeCollection AttributeCollection { get; private set; }
        public bool IsDynamicBlock => false;
        public ObjectId DynamicBlockTableRecord => BlockTableRecord;
        public string Name => BlockTableRecord.IsNull ? string.Empty : ((SymbolTableRecord)BlockTableRecord.Obj).Name;

        /// <summary>Block coordinates to world: less the block's origin, scaled, turned about the
        /// normal, moved to Position.</summary>
        public Matrix3d BlockTransform
        {
            get
            {
                var origin = BlockTableRecord.IsNull ? Point3d.Origin : ((BlockTableRecord)BlockTableRecord.Obj).Origin;
                var s = ScaleFactors;
                return Matrix3d.Displacement(Position - Point3d.Origin)
                    * Matrix3d.Rotation(Rotation, Normal, Point3d.Origin)
                    * ScaleMatrix(s)
                    * Matrix3d.Displacement(Point3d.Origin - origin);
            }
        }

        private static Matrix3d ScaleMatrix(Scale3d s) => new Matrix3d(new double[] { s.X, 0, 0, 0, 0, s.Y, 0, 0, 0, 0, s.Z, 0, 0, 0, 0, 1 });

        internal IList<AttributeReference> Attributes => attributes;

        internal override void AddSubObjects()
        {
            foreach (var a in attributes) if (a.Database == null) Database.AddObject(a, ObjectId);
        }

        internal override void DetachSubObjects()
        {
            attributes = attributes.Select(a => (AttributeReference)a.Clone()).ToList();
            AttributeCollection = new AttributeCollection(this);
        }

        internal override void DropChild(ObjectId id) => attributes.Remove(id.Obj as AttributeReference);

        /// <summary>The block's entities placed by BlockTransform (the block's attribute
        /// definitions left out).</summary>
        private IEnumerable<Entity> Placed()
        {
            if (BlockTableRecord.IsNull) yield break;
            var m = BlockTransform;
            foreach (ObjectId id in (BlockTableRecord)BlockTableRecord.Obj)
                if (id.Obj is Entity e && !(e is AttributeDefinition)) yield return e.GetTransformedCopy(m);
        }

        internal override bool HasExtents => Placed().Any(e => e.HasExtents) || attributes.Count > 0;

        public override Extents3d GeometricExtents
        {
            get
            {
                Extents3d? ext = null;
                foreach (var e in Placed().Concat(attributes.Where(a => !a.IsErased && !a.Invisible)))
                {
                    if (!e.HasExtents) continue;
                    var x = e.GeometricExtents;
                    if (ext.HasValue) { var v = ext.Value; v.AddExtents(x); ext = v; } else ext = x;
                }
                return ext ?? throw Err.Status("InvalidExtents");
            }
        }

        internal override List<Seg> Outline()
        {
            var segs = new List<Seg>();
            foreach (var e in Placed()) { var o = e.Outline(); if (o != null) segs.AddRange(o); }
            return segs;
        }

        /// <summary>The block's entities placed as this reference places them, its attributes
        /// as texts.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (var e in Placed()) entitySet.Add(e);
        }

        public override void TransformBy(Matrix3d transform)
        {
            var x = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0).TransformBy(transform);
            Position = Position.TransformBy(transform);
            Rotation = Math.Atan2(x.Y, x.X);
            double k = x.Length;
            ScaleFactors = new Scale3d(ScaleFactors.X * k, ScaleFactors.Y * k, ScaleFactors.Z * k);
            foreach (var a in attributes) a.TransformBy(transform);
        }
    }

    /// <summary>The attribute references of a block reference; enumerates their ids.</summary>
    public class AttributeCollection : IEnumerable
    {
        private readonly BlockReference owner;
        internal AttributeCollection(BlockReference owner) { this.owner = owner; }

        public int Count => owner.Attributes.Count;

        /// <summary>Adds the attribute to the reference (and to its database).</summary>
        public ObjectId AppendAttribute(AttributeReference attributeToAdd)
        {
            owner.Attributes.Add(attributeToAdd);
            if (owner.Database == null) return ObjectId.Null;
            owner.Database.TransactionManager.TopTransaction?.Remember(owner);
            return owner.Database.AddObject(attributeToAdd, owner.ObjectId);
        }

        public IEnumerator GetEnumerator() => owner.Attributes.Select(a => a.ObjectId).ToList().GetEnumerator();
    }

    public static class SymbolUtilityServices
    {
        public static ObjectId GetBlockModelSpaceId(Database database) => ((BlockTable)database.BlockTableId.Obj)[BlockTableRecord.ModelSpace];
        public static ObjectId GetBlockPaperSpaceId(Database database) => ((BlockTable)database.BlockTableId.Obj)[BlockTableRecord.PaperSpace];

        private const string Forbidden = "<>/\\\":;?*|,=`";

        /// <summary>Throws when the name can't name a symbol (empty, or with a forbidden character).</summary>
        public static void ValidateSymbolName(string name, bool allowVerticalBar)
        {
            if (string.IsNullOrEmpty(name) || name.Any(c => Forbidden.IndexOf(c) >= 0 && !(allowVerticalBar && c == '|')) || name.Trim().Length != name.Length)
                throw Err.Status(ErrorStatus.InvalidInput);
        }
    }
}
