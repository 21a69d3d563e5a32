/*
 * Offsets a 3D polyline sideways in the XY plane and draws the result in model space, and also
 * turns an arc into its complement on the same circle. Vertices are read with repeated neighbours
 * dropped and split into flat segments by Get2dSegmnets. Each segment is offset, and neighbouring
 * offset segments are joined at their extended intersection. Each joined point then takes back the
 * Z of the source vertex at the same index. CreateOffsetOf3dPolyline runs this on a Polyline3d and
 * hands the points to Create3dPolyline, while GetOffsetOf3dPolyline runs it on a point list and
 * returns the points.
 */
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// 3D 折线偏移工具类
    /// 
    /// 用于对三维折线（Polyline3d）进行水平面偏移，生成新的折线。
    /// 在计算偏移后的折线之前，需要先忽略顶点中的 Z 值，将折线投影到 XY 平面进行处理，
    /// 然后将偏移后的线重新添加到 3D 多段线中，并返回偏移后的顶点列表。
    /// </summary>
    public static class Poly3dOffsetHelper
    {
        /// <summary>
        /// 将 3D Polyline 偏移（Offset），并捕捉内部尖锐拐点
        /// </summary>
        /// <param name="pl">原始折线</param>
        /// <param name="offset">偏移距离</param>
        public static void CreateOffsetOf3dPolyline(Polyline3d pl, double offset)
        {
            // Repeated neighbouring vertices are removed first, so a zero-length segment never
            // reaches the offset and intersection steps. At least two distinct vertices are
            // needed, otherwise lines is empty and lines[0] throws.
            var points = GetVerticesOf3dPolyline(pl);

            var lines = Get2dSegmnets(points);
            var polyline = new List<Point3d>();
            // The first point is the start of the first offset segment, because the open end has
            // no neighbour to intersect with.
            polyline.Add(lines[0].GetOffsetCurves(offset).StartPoint);

            for (int i = 0; i < lines.Count - 1; i++)
            {
                SPLine sp1 = lines[i];
                SPLine sp2 = lines[i + 1];

                SPLine ls1 = sp1.GetOffsetCurves(offset);
                SPLine ls2 = sp2.GetOffsetCurves(offset);

                // The run stops with a cancel message, and nothing is drawn, when offsetting keeps
                // the first segment's angle but changes the second's, as judged by
                // SPLine.GetAngle.
                if (sp1.GetAngle() == ls1.GetAngle()
                    && sp2.GetAngle() != ls2.GetAngle())
                {
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(MessageContainer.OperationCancel);
                    return;
                }

                // Both offset segments are extended, so a corner still meets when the offset lines
                // fall short of each other. Only the first intersection is used; segments in line
                // meet at the offset of their shared vertex.
                Point3dCollection pt3ds = ls1.IntersectWith(ls2, Intersect.ExtendBoth);
                polyline.Add(pt3ds.Count > 0 ? pt3ds[0] : ls1.EndPoint);
            }
            // Closing with the end of the last offset segment gives N points for N vertices: 4
            // vertices give 3 segments, so 1 start, 2 corner points and 1 end.
            polyline.Add(lines.Last().GetOffsetCurves(offset).EndPoint);

            for (int i = 0; i < polyline.Count; i++)
            {
                // 拼完后保持跟带拐角的顶点一样的Z值
                Point3d point = polyline[i];
                // Index i of the offset list is matched to index i of the source vertices: every
                // inner corner adds exactly one point.
                Point3d curvePoint = points[i];
                polyline[i] = point.SetZ(curvePoint.Z);
            }

            // The new polyline copies the source's color index and layer, and the source entity is
            // not modified here.
            Create3dPolyline(polyline, pl.ColorIndex, pl.Layer);
        }

        /// <summary>
        /// Same computation as CreateOffsetOf3dPolyline, but on a caller-supplied point list that
        /// is not deduplicated here, and nothing is drawn. It returns null after the cancel
        /// message, so callers must check for that.
        /// </summary>
        public static List<Point3d> GetOffsetOf3dPolyline(List<Point3d> points, double offset)
        {
            var lines = Get2dSegmnets(points);
            var node = new List<Point3d>();
            node.Add(lines[0].GetOffsetCurves(offset).StartPoint);

            for (int i = 0; i < lines.Count - 1; i++)
            {
                SPLine sp1 = lines[i];
                SPLine sp2 = lines[i + 1];

                SPLine ls1 = sp1.GetOffsetCurves(offset);
                SPLine ls2 = sp2.GetOffsetCurves(offset);

                if (sp1.GetAngle() == ls1.GetAngle()
                    && sp2.GetAngle() != ls2.GetAngle())
                {
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(MessageContainer.OperationCancel);
                    return null;
                }

                Point3dCollection pt3ds = ls1.IntersectWith(ls2, Intersect.ExtendBoth);
                node.Add(pt3ds.Count > 0 ? pt3ds[0] : ls1.EndPoint);
            }
            node.Add(lines.Last().GetOffsetCurves(offset).EndPoint);

            // 拼完后保持跟带拐角的顶点一样的Z值
            for (int i = 0; i < node.Count; i++)
            {
                var point = node[i];
                var point1 = points[i];
                // Each point keeps its offset X and Y and takes Z from the input point at the same
                // index.
                node[i] = point.SetZ(point1.Z);
            }
            return node;
        }

        /// <summary>
        /// Draws an open simple 3D polyline through the points in model space of the active
        /// document, inside its own transaction. Null or fewer than two points only print a general
        /// message.
        /// </summary>
        public static void Create3dPolyline(List<Point3d> points, int colorIdx, string layer)
        {
            if (points == null || points.Count < 2)
            {
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(MessageContainer.General);
                return;
            }

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor editor = doc.Editor;

            using Transaction trans = db.TransactionManager.StartTransaction();

            // The block table and model space are opened for write so the new entity can be
            // appended.
            BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
            BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            // 创建一个新的 3D 多段线
            using (Polyline3d polyline = new Polyline3d(
                Poly3dType.SimplePoly,  // 构建为类型为简单的多段线
                new Point3dCollection(), // 空顶点集合（后续添加）
                false))                  // 不闭合 true闭合
            {
                polyline.Layer = layer;
                int colorIndex = colorIdx;
                polyline.ColorIndex = colorIndex;
                // The polyline is appended to model space and registered with the transaction
                // before any vertex is added, and each vertex is registered right after
                // AppendVertex.
                btr.AppendEntity(polyline);
                trans.AddNewlyCreatedDBObject(polyline, true);

                foreach (Point3d pt in points)
                {
                    using var vertex = new PolylineVertex3d(pt);
                    ObjectId vId = polyline.AppendVertex(vertex);
                    trans.AddNewlyCreatedDBObject(vertex, true);
                }
            }
            // The success message is printed only after the commit.
            trans.Commit();
            editor.WriteMessage(MessageContainer.OperationSuccess);
        }

        /// <summary>
        /// 获取 3DPolyline 的顶点（去重）
        /// </summary>
        /// <param name="pl">3D 多段线对象</param>
        /// <returns>返回顶点集合</returns>
        public static List<Point3d> GetVerticesOf3dPolyline(Polyline3d pl)
        {
            // Only neighbouring repeats within 1e-6 are dropped: (0,0,0), (0,0,0.0000005),
            // (5,0,0), (0,0,0) keeps the first, third and fourth points.
            var vertices = new List<Point3d>();
            // 通过事务访问顶点列表
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using Transaction trans = db.TransactionManager.StartTransaction();

            // 容差
            Tolerance tolerance = new Tolerance(0.000001, 0.000001);

            // 上一个点
            Point3d? previousPos = null;

            // 遍历使用的 ObjectId 表
            foreach (ObjectId objectId in pl)
            {
                using PolylineVertex3d vertex = trans.GetObject(objectId, OpenMode.ForRead) as PolylineVertex3d;
                // Objects in the polyline's id list that are not PolylineVertex3d are skipped
                // without updating previousPos.
                if (vertex != null)
                {
                    Point3d currentPos = vertex.Position;

                    // 冗余坐标检查
                    if (previousPos != null
                        && currentPos.IsEqualTo((Point3d)previousPos, tolerance))
                    {
                        continue;
                    }
                    vertices.Add(currentPos);
                    previousPos = currentPos;
                }
            }

            trans.Commit();
            return vertices;
        }

        /// <summary>
        /// 将折线投影到平面并拆分成单段线段 (SPLine)
        /// </summary>
        /// <param name="points">折线顶点</param>
        /// <returns>拆分后的 SPLine 列表</returns>
        public static List<SPLine> Get2dSegmnets(List<Point3d> points)
        {
            var slCollection = new List<SPLine>();
            // Each point goes through toPoint2D and then toPoint3D before segmenting. Segment j
            // joins converted points j-1 and j, so N points give N-1 segments, and a single point
            // gives none.
            var s1 = points[0].toPoint2D().toPoint3D();
            for (int j = 1; j < points.Count; j += 1)
            {
                var s2 = points[j].toPoint2D().toPoint3D();
                SPLine spLine = new SPLine(s1, s2);
                slCollection.Add(spLine);
                s1 = s2;
            }
            return slCollection;
        }
    }
}
namespace CYLAVIO.Helpers
{
    /// <summary>
    /// 曲线补全
    /// </summary>
    public static class CurveComplementHelper
    {
        /// <summary>
        /// 补全 Arc 对象的内容
        /// </summary>
        /// <param name="arc">要补全的 Arc 对象</param>
        /// <returns>补全后的 Arc 对象</returns>
        public static Arc GetComplementOfArc(Arc arc)
        {
            // 获取圆心坐标
            Point3d center = arc.Center;

            // 获取半径
            double radius = arc.Radius;

            // 获取起始角度和终止角度
            double startAngle = arc.StartAngle;
            double endAngle = arc.EndAngle;
            // Swapping the start and end angles gives the arc covering the rest of the circle,
            // since an arc runs counterclockwise from its start angle to its end angle. For
            // example, a quarter arc from 0 to π/2 becomes the three-quarter arc from π/2 round to
            // 0. A new Arc is returned and the input arc is left as it was.
            return new Arc(center, radius, endAngle, startAngle);
        }
    }
}
