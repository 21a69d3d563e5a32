// Stand-in for the CAD host's API (LanlaZa.EditorInput): selection sets and the filters that sort
// the entities a selection takes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace LanlaZa.EditorInput
{
    public class SelectionSet : IEnumerable
    {
        private readonly List<ObjectId> ids;

        internal SelectionSet(IEnumerable<ObjectId> ids) { this.ids = ids.ToList(); }

        public int Count => ids.Count;
        public ObjectId[] GetObjectIds() => ids.ToArray();
        public IEnumerator GetEnumerator() => ids.Select(id => new SelectedObject(id)).GetEnumerator();
    }

    public class SelectedObject
    {
        internal SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    /// <summary>A list of DXF group codes and values that an entity must match: code 0 its type
    /// (DXF name), 1 its text, 2 its block name, 8 its layer, 100 one of its subclasses (AcDbEntity,
    /// AcDbCurve, AcDbLine...) and 1000 one of its extended-data strings, each a pattern with * and ?
    /// that may list alternatives separated by commas; code -4 groups the items that follow with
    /// "&lt;OR", "&lt;AND", "&lt;NOT" up to the closing "OR>", "AND>", "NOT>". Items outside a group
    /// must all match. An entity holding nothing under a code (a line's text, any other code) fails
    /// it.</summary>
    public class SelectionFilter
    {
        private readonly TypedValue[] values;

        public SelectionFilter(TypedValue[] value) { values = value ?? new TypedValue[0]; }

        public static SelectionFilter CreateFilter(TypedValue[] value) => new SelectionFilter(value);

        internal bool Matches(Entity entity)
        {
            int i = 0;
            return Group(entity, ref i, "AND");
        }

        private bool Group(Entity entity, ref int i, string op)
        {
            var results = new List<bool>();
            while (i < values.Length)
            {
                TypedValue v = values[i++];
                if (v.TypeCode == (int)DxfCode.Operator)
                {
                    string s = Convert.ToString(v.Value).Trim().ToUpperInvariant();
                    if (s.StartsWith("<")) { results.Add(Group(entity, ref i, s.Substring(1))); continue; }
                    break;
                }
                results.Add(Test(entity, v));
            }
            switch (op)
            {
                case "OR": return results.Any(r => r);
                case "XOR": return results.Count(r => r) == 1;
                case "NOT": return !results.All(r => r);
                default: return results.All(r => r);
            }
        }

        private static bool Test(Entity entity, TypedValue v) => Values(entity, v.TypeCode).Any(s => Like(s, v.Value));

        private static IEnumerable<string> Values(Entity entity, int code)
        {
            switch (code)
            {
                case (int)DxfCode.Start: return new[] { RXObject.GetClass(entity.GetType()).DxfName };
                case (int)DxfCode.Text: return entity is DBText text ? new[] { text.TextString } : entity is MText mtext ? new[] { mtext.Contents } : new string[0];
                case (int)DxfCode.BlockName: return entity is BlockReference block ? new[] { block.Name } : new string[0];
                case (int)DxfCode.LayerName: return new[] { entity.Layer };
                case (int)DxfCode.Subclass: return Subclasses(entity);
                case (int)DxfCode.ExtendedDataAsciiString:
                    return (entity.XData?.AsArray() ?? new TypedValue[0]).Where(x => x.TypeCode == code).Select(x => Convert.ToString(x.Value));
                default: return new string[0];
            }
        }

        /// <summary>The host's class names from the entity's class up to AcDbEntity: DBText is
        /// AcDbText, Polyline3d AcDb3dPolyline.</summary>
        private static IEnumerable<string> Subclasses(Entity entity)
        {
            for (Type t = entity.GetType(); t != typeof(DBObject); t = t.BaseType)
                if (!t.IsGenericType) yield return "AcDb" + Regex.Replace(t.Name, @"^DB|^(.+)([23]d)$", "$2$1");
        }

        private static bool Like(string name, object pattern)
        {
            foreach (string p in Convert.ToString(pattern).Split(','))
            {
                string re = "^" + Regex.Escape(p.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                if (Regex.IsMatch(name ?? string.Empty, re, RegexOptions.IgnoreCase)) return true;
            }
            return false;
        }
    }

    /// <summary>Where an entity lies against a selection polygon or fence, in plan (x,y): a curve
    /// by points along it, a point by its position, any other entity by its box.</summary>
    internal static class Area
    {
        private static List<Point3d> Outline(Entity e)
        {
            var pts = new List<Point3d>();
            if (e is Curve c)
            {
                double a = c.StartParam, b = c.EndParam;
                var pars = Enumerable.Range(0, 65).Select(k => a + (b - a) * k / 64).ToList();
                for (double p = Math.Ceiling(a); p < b; p++) pars.Add(p);
                pars.Sort();
                pts.AddRange(pars.Select(c.GetPointAtParameter));
            }
            else if (e is DBPoint point) pts.Add(point.Position);
            else if (e.Bounds is Extents3d box)
            {
                Point3d lo = box.MinPoint, hi = box.MaxPoint;
                pts.AddRange(new[] { lo, new Point3d(hi.X, lo.Y, 0), hi, new Point3d(lo.X, hi.Y, 0), lo });
            }
            return pts;
        }

        internal static Point3dCollection Polygon(Entity e) => new Point3dCollection(Outline(e));

        /// <summary>Whether the point lies inside the closed entity's outline.</summary>
        internal static bool Holds(Entity e, Point3d p) => InPolygon(p, Polygon(e));

        internal static bool Inside(Entity e, Point3dCollection polygon)
        {
            var pts = Outline(e);
            return pts.Count > 0 && pts.All(p => InPolygon(p, polygon));
        }

        /// <summary>Whether the outline crosses the polygon's sides (closed) or the fence's legs;
        /// for a polygon, a point of the outline inside it also counts.</summary>
        internal static bool Crosses(Entity e, Point3dCollection region, bool closed)
        {
            var pts = Outline(e);
            if (closed && pts.Any(p => InPolygon(p, region))) return true;
            int legs = closed ? region.Count : region.Count - 1;
            for (int i = 0; i + 1 < pts.Count; i++)
                for (int j = 0; j < legs; j++)
                    if (SegmentsCross(pts[i], pts[i + 1], region[j], region[(j + 1) % region.Count])) return true;
            return false;
        }

        private static bool InPolygon(Point3d p, Point3dCollection poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                    inside = !inside;
            return inside;
        }

        private static double Side(Point3d a, Point3d b, Point3d c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        /// <summary>Whether the segments meet (touching counts).</summary>
        private static bool SegmentsCross(Point3d a, Point3d b, Point3d c, Point3d d)
        {
            double d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
            if (d1 == 0 && d2 == 0)
                return Math.Max(Math.Min(a.X, b.X), Math.Min(c.X, d.X)) <= Math.Min(Math.Max(a.X, b.X), Math.Max(c.X, d.X))
                    && Math.Max(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y)) <= Math.Min(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y));
            return d1 * d2 <= 0 && d3 * d4 <= 0;
        }
    }
}
