/*
 * Compares triangle faces by their vertex sets and carries the geometry of a road cross-section
 * line. TriFaceComparer makes faces that share the same three vertices in any order equal and hash
 * alike, so they collapse in hashed collections. XSECLINE stores the end points, a center point,
 * the offsets either side of it and the chainage. It gets these from one of three constructors,
 * depending on whether the center is the midpoint, a given point, or read from a ResultBuffer.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

using SCG = System.Collections.Generic;

namespace CYLAVIO.Models.Topography
{
    public class TriFaceComparer : SCG.IEqualityComparer<TriFace>
    {
        public TriFaceComparer(

        ) { }
        public bool Equals(TriFace x, TriFace y)
        {
            // Two null faces are also unequal, since any null returns false before keys are built.
            if (x == null || y == null)
                return false;
            return keyOf(x) == keyOf(y);
        }
        public int GetHashCode(TriFace obj)
        {
            return keyOf(obj).GetHashCode();
        }

        /// <summary>The face's three vertices in a set order, so the same face built twice has one key.</summary>
        private static string keyOf(TriFace f)
        {
            // Sorting the vertex strings makes the key independent of winding: faces (A,B,C) and
            // (C,A,B) give the same joined string.
            var v = new SCG.List<string> { f.Vertex1.ToString(), f.Vertex2.ToString(), f.Vertex3.ToString() };
            v.Sort(StringComparer.Ordinal);
            return string.Join(";", v);
        }
    }
    public class XSECLINE : IDisposable
    {
        private Point3d _sp; // start point
        public Point3d sp { get { return _sp; } set { _sp = value; } }
        private Point3d _ep; //end point
        public Point3d ep { get { return _ep; } set { _ep = value; } }
        private Point3d _center; // road center point
        public Point3d center { get { return _center; } set { _center = value; } }
        private double _totalOff;
        public double totalOff { get { return _totalOff; } set { _totalOff = value; } }
        private double _chainage; // road chainage
        public double chainage { get { return _chainage; } set { _chainage = value; } }
        private double _leftOff;
        public double leftOff { get { return _leftOff; } set { _leftOff = value; } }
        private double _rightOff;
        public double rightOff { get { return _rightOff; } set { _rightOff = value; } }
        private double _length;
        public double length { get { return _length; } set { _length = value; } }
        private string _groupName;
        public string groupName { get { return _groupName; } set { _groupName = value; } }
        private ObjectId _oid;
        public ObjectId oid { get { return _oid; } set { _oid = value; } }
        private string _alignHandle;
        public string alignHandle { get { return _alignHandle; } set { _alignHandle = value; } }
        // The end points under the names the section views use.
        public Point3d From => sp;
        public Point3d To => ep;

        public XSECLINE(Point3d sp, Point3d ep)
        {
            this.sp = sp; this.ep = ep;
            // The length is measured in plan, ignoring Z, and the center is the plan midpoint with
            // Z set to zero.
            this.length = new Point2d(sp.X, sp.Y).GetDistanceTo(new Point2d(ep.X, ep.Y));
            this.center = new Point3d((sp.X + ep.X) / 2, (sp.Y + ep.Y) / 2, 0.0);
            // The center is lifted to sp's Z before measuring, so leftOff is half the plan length.
            // For sp (0,0,5) and ep (6,8,9), length is 10, center is (3,4,0), and leftOff and
            // rightOff are both 5.
            Vector3d toCenter = sp.GetVectorTo(new Point3d(this.center.X, this.center.Y, sp.Z));
            this.leftOff = toCenter.Length;
            this.rightOff = this.length - this.leftOff;
            // Chainage is still zero here, so totalOff equals length; the same holds in the next
            // constructor.
            this.totalOff = this.length - this.chainage;
        }
        public XSECLINE(Point3d sp, Point3d ep, Point3d p)
        {
            this.sp = sp;
            this.ep = ep;
            // Unlike the two-point constructor, length and leftOff are 3D distances, and p is used
            // as given without projecting it onto the line.
            this.length = sp.DistanceTo(ep);
            this.center = p;
            Vector3d toCenter = sp.GetVectorTo(this.center);
            this.leftOff = toCenter.Length;
            this.rightOff = this.length - this.leftOff;
            this.totalOff = this.length - this.chainage;
        }
        public XSECLINE(Point3d sp, Point3d ep, ResultBuffer rb)
        {
            this.sp = sp; this.ep = ep;
            TypedValue[] rba = rb.AsArray();
            if (rba.Length == 5)
            {
                TypedValue rbas4 = rba[4];
                var tmpStr = Convert.ToString(rbas4.Value);
                // A five-value buffer carries chainage and left offset as quoted text at index 4.
                // Splitting on the double quote puts them at odd positions: a"12.3456"b"4.5"c
                // gives chainage 12.346 and leftOff 4.5. groupName stays unset in this branch.
                var splitedStr = tmpStr.Split((char)34);
                this.chainage = Math.Round(Convert.ToDouble(Convert.ToString(splitedStr[1])), 3);
                this.leftOff = Convert.ToDouble(Convert.ToString(splitedStr[3]));
            }
            else
            {
                // With any count other than five values, index 1 holds the chainage, index 2 the
                // left offset and index 3 the group; fewer than four values throws.
                this.chainage = Math.Round(Convert.ToDouble(Convert.ToString(rba[1].Value)), 3);
                this.leftOff = Convert.ToDouble(Convert.ToString(rba[2].Value));
                this.groupName = Convert.ToString(rba[3].Value);
            }
            this.length = sp.DistanceTo(ep);
            // The temporary Line exists only to find the point at distance leftOff along sp to ep,
            // and the using block disposes it.
            using (var line = new Line(sp, ep))
            {
                try
                {
                    var p = line.GetPointAtDist(this.leftOff);
                    this.center = p;
                }
                catch (Teigha.Runtime.Exception) { }
                this.rightOff = Math.Round(line.Length - this.leftOff, 3);
                this.totalOff = Math.Round(line.Length - this.chainage, 3);
            }
        }
        public void Dispose()
        {
        }
    }
}
