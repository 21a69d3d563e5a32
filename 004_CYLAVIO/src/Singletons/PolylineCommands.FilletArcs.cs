/*
 * Computes a fillet arc between two lines that cross. Both public fillet methods follow the same
 * steps. They intersect the lines, extend and reverse each line so it starts at the crossing, and
 * set its colour. They then place a center one radius from the crossing, toward the midpoint of
 * one point taken along each line. Finally they take each line's other meeting point with a circle
 * of that radius. CreateFilletArc2 returns an Arc, built by BuildArcThroughPoint or
 * CreateTangentArc. CreateFilletArcParameters returns a signed sweep angle and the two 2D
 * endpoints. Both methods change the Line objects passed in.
 */
using System;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Media;
using MediaColor = System.Windows.Media.Color;
using MediaBrush = System.Windows.Media.Brush;
using Line = Teigha.DatabaseServices.Line;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using ComponentModel_ = System.ComponentModel;
using Runtime_ = System.Runtime;
using Serialization_ = System.Runtime.Serialization;
using Services_ = Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons {
    internal partial class PolylineCommands 
    {
   /// <summary>
   /// 求圆弧与两线段的切点坐标
   /// </summary>
   /// <param name="l1">与圆弧相切的直线1</param>
   /// <param name="l2">与圆弧相切的直线2</param>
   /// <param name="radius">圆弧半径</param>
   public static Arc CreateFilletArc2(Line l1, Line l2, double radius)
    {
        // 线线求交
        var pts = new Point3dCollection();
        l1.IntersectWith(l2, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
        // If the lines do not meet on both operands, there is no crossing to fillet, so null is
        // returned.
        if (pts.Count == 0) return null;
        Point3d iPt = pts[0];
        l1.Extend(true, iPt);
        l2.Extend(true, iPt);

        Point3d tmpPt = l1.StartPoint;
        // A line whose start lies farther from the crossing than the value read here is reversed.
        // This makes GetPointAtDist below measure from the crossing end.
        if (tmpPt.DistanceTo(iPt) > ResourceConstants.ReadDouble(220244)) l1.ReverseCurve();
        tmpPt = l2.StartPoint;
        if (tmpPt.DistanceTo(iPt) > ResourceConstants.ReadDouble(220252)) l2.ReverseCurve();

        EntityColorIndexSetter.SetColorIndex(l1, ResourceConstants.ReadInt32(220260));
        EntityColorIndexSetter.SetColorIndex(l2, ResourceConstants.ReadInt32(220264));

        var dirPt1 = l1.GetPointAtDist(ResourceConstants.ReadDouble(220268));
        var dirPt2 = l2.GetPointAtDist(ResourceConstants.ReadDouble(220276));
        // Example: l1 runs from (0,0) to (10,0) and l2 from (0,0) to (0,10), with both points at
        // distance d. The midpoint is then (d/2,d/2), so the unit vector is about (0.707,0.707).
        var midPt = new Point3d((dirPt1.X + dirPt2.X) / 2.0, (dirPt1.Y + dirPt2.Y) / 2.0, 0.0);

        var nv = midPt - iPt;
        // A zero vector, for example from two lines running in opposite directions, gives no
        // direction for the center.
        if (nv.Length == 0.0) return null;
        var unit = nv / nv.Length;
        // The center lies exactly one radius from the crossing, so the circle passes through it.
        // With radius 2 in the example, the center is about (1.414,1.414).
        var center = iPt + radius * unit;

        var cir = new Circle(center, Vector3d.ZAxis, radius);
        pts = new Point3dCollection();
        l1.IntersectWith(cir, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
        // Each line meets the circle at up to two points. Any point lying at the crossing is
        // skipped; if no second point exists, null is returned.
        Point3d stPt = pts[0];
        // In the example, l1 meets the circle at (0,0) and (2.828,0). The crossing is skipped,
        // which leaves stPt at (2.828,0).
        if (stPt.DistanceTo(iPt) < ResourceConstants.ReadDouble(220324))
        {
            if (pts.Count < 2) { cir.Dispose(); return null; }
            stPt = pts[1];
        }

        pts = new Point3dCollection();
        l2.IntersectWith(cir, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
        Point3d edPt = pts[0];
        // Same choice for l2. In the example this gives edPt at (0,2.828).
        if (edPt.DistanceTo(iPt) < ResourceConstants.ReadDouble(220344))
        {
            if (pts.Count < 2) { cir.Dispose(); return null; }
            edPt = pts[1];
        }

        var va = stPt - center;
        var vb = edPt - center;
        var vc = iPt - center;
        var ang1 = va.GetAngleTo(vc, Vector3d.ZAxis);
        var ang2 = vc.GetAngleTo(vb, Vector3d.ZAxis);
        Arc arc;
        // GetAngleTo with the Z reference gives counter-clockwise angles. In the example both ang1
        // and ang2 are 3π/2, so BuildArcThroughPoint is used.
        if (Math.Abs(ang1 - ang2) < ResourceConstants.ReadDouble(220356))
        {
            // Argument order matters. The center is passed as stPoint, edPt as throughPoint, stPt
            // as edPoint and the crossing as the point the arc may avoid.
            arc = BuildArcThroughPoint(center, radius, edPt, stPt, iPt);
        }
        else
        {
            arc = CreateTangentArc(stPt, edPt, radius, iPt);
        }

        // The second argument is GetClosestPointTo's extend flag, read as a nonzero int.
        tmpPt = arc.GetClosestPointTo(iPt, ResourceConstants.ReadInt32(220364) != 0);
        if ((tmpPt.DistanceTo(iPt) < ResourceConstants.ReadDouble(220368) ? 1 : 0) == ResourceConstants.ReadInt32(220376))
        {
            // When the nearness test matches the read flag, a reversed clone is returned and the
            // first arc is left unchanged.
            arc = (Arc)arc.Clone();
            arc.ReverseCurve();
        }

        return arc;
    }

   /// <summary>
   /// On failure it returns a zero angle and default points. The tuple holds the sweep angle, the
   /// start point and the end point.
   /// </summary>
   public static (double,Point2d,Point2d) CreateFilletArcParameters(Line l1, Line l2, double radius)
    {
        // 线线求交
        var pts = new Point3dCollection();
        l1.IntersectWith(l2, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
        if (pts.Count == 0) return (0,new Point2d(),new Point2d());
        Point3d iPt = pts[0];
        l1.Extend(true, iPt);
        l2.Extend(true, iPt);

        Point3d tmpPt = l1.StartPoint;
        if (tmpPt.DistanceTo(iPt) > ResourceConstants.ReadDouble(220400)) l1.ReverseCurve();
        tmpPt = l2.StartPoint;
        if (tmpPt.DistanceTo(iPt) > ResourceConstants.ReadDouble(220408)) l2.ReverseCurve();

        EntityColorIndexSetter.SetColorIndex(l1, ResourceConstants.ReadInt32(220416));
        EntityColorIndexSetter.SetColorIndex(l2, ResourceConstants.ReadInt32(220420));

        var dirPt1 = l1.GetPointAtDist(ResourceConstants.ReadDouble(220424));
        var dirPt2 = l2.GetPointAtDist(ResourceConstants.ReadDouble(220432));
        var midPt = new Point3d((dirPt1.X + dirPt2.X) / 2.0, (dirPt1.Y + dirPt2.Y) / 2.0, 0.0);

        var nv = midPt - iPt;
        if (nv.Length == 0.0) return (0,new Point2d(),new Point2d());
        var unit = nv / nv.Length;
        var center = iPt + radius * unit;

        var cir = new Circle(center, Vector3d.ZAxis, radius);
        pts = new Point3dCollection();
        l1.IntersectWith(cir, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
        Point3d stPt = pts[0];
        if (stPt.DistanceTo(iPt) < ResourceConstants.ReadDouble(220488))
        {
            if (pts.Count < 2) { cir.Dispose(); return (0,new Point2d(),new Point2d()); }
            stPt = pts[1];
        }

        pts = new Point3dCollection();
        l2.IntersectWith(cir, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
        Point3d edPt = pts[0];
        if (edPt.DistanceTo(iPt) < ResourceConstants.ReadDouble(220508))
        {
            if (pts.Count < 2) { cir.Dispose(); return (0,new Point2d(),new Point2d()); }
            edPt = pts[1];
        }
        // The circle is needed only to find the two end points.
        cir.Dispose();

        var va = stPt - center;
        var vb = edPt - center;
        var vc = iPt - center;
        var ang1 = va.GetAngleTo(vc, Vector3d.ZAxis);
        var ang2 = vc.GetAngleTo(vb, Vector3d.ZAxis);
        double deltaAngle;
        if (Math.Abs(ang1 - ang2) < ResourceConstants.ReadDouble(220528))
        {
            // 非常特殊的角度
            deltaAngle = Math.PI;
        }
        else
        {
            Arc arc = CreateTangentArc(stPt, edPt, radius, iPt);
            deltaAngle = arc.TotalAngle;
            Polyline curPl = new Polyline();
            try
            {
                // A temporary two-vertex polyline is built. It uses deltaAngle as the first
                // vertex's third AddVertexAt argument, and the vertex indices are read from
                // resources.
                curPl.AddVertexAt(ResourceConstants.ReadInt32(220544), stPt.toPoint2D(), deltaAngle, 0, 0);
                curPl.AddVertexAt(ResourceConstants.ReadInt32(220564), edPt.toPoint2D(), ResourceConstants.ReadDouble(220568), 0, 0);
                tmpPt = curPl.GetClosestPointTo(iPt, ResourceConstants.ReadInt32(220592) != 0);
                double isEqual1 = tmpPt.DistanceTo(iPt);
                EntityColorIndexSetter.SetColorIndex(curPl, ResourceConstants.ReadInt32(220596));
                // If that polyline comes near the crossing, the sign of the angle is flipped.
                if (isEqual1 < ResourceConstants.ReadDouble(220600)) deltaAngle = -deltaAngle;
            }
            finally
            {
                // The try/finally disposes the temporary polyline even if a call above throws.
                if (curPl != null) curPl.Dispose();
            }
        }

        return (deltaAngle,stPt.toPoint2D(),edPt.toPoint2D());
    }

    /// <summary>
    /// 绘制 圆弧
    /// </summary>
    public static Arc BuildArcThroughPoint(Point3d stPoint, double radius, Point3d throughPoint,
        Point3d edPoint, Point3d unThroughPoint)
    {
        var v1 = (throughPoint - stPoint);
        var v2 = (edPoint - stPoint);
        // Both angles are counter-clockwise from the X axis. In the example, throughPoint is at
        // 3π/4 and edPoint at 7π/4.
        var angle1 = Vector3d.XAxis.GetAngleTo(v1, Vector3d.ZAxis);
        var angle2 = Vector3d.XAxis.GetAngleTo(v2, Vector3d.ZAxis);

        // Adding a full turn keeps the end angle at or above the start angle, so the arc runs
        // counter-clockwise from throughPoint to edPoint.
        if (angle2 < angle1) angle2 += Math.PI * 2.0;

        var arc = new Arc(stPoint, radius, angle1, angle2);
        var closestPt = arc.GetClosestPointTo(unThroughPoint, ResourceConstants.ReadInt32(220616) != 0);
        // The distance from unThroughPoint to the arc is compared with the read threshold. When
        // that result matches the read flag, the complementary arc from angle2 back to angle1 is
        // used instead.
        if ((unThroughPoint.DistanceTo(closestPt) > ResourceConstants.ReadDouble(220620) ? 1 : 0) == ResourceConstants.ReadInt32(220628))
        {
            arc = new Arc(stPoint, radius, angle2, angle1);
        }

        return arc;
    }
}
}
