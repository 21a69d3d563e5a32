/*
 * Lets the user pick a TIN face in the drawing and returns the triangle edge nearest the pick
 * point, and builds direction-independent keys for mesh edges. The picking method checks the
 * face's xdata against the given dataset guid before opening the face in a locked-document
 * transaction. It then measures the pick point's distance to each of the three edges flattened to
 * Z 0. A null result means the pick was cancelled, the face was unrecognised or belongs to another
 * dataset, or no edge had length; a message is written to the editor for the first three cases.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Newtonsoft.Json;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.LandXML;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CSharpModels = CYLAVIO.Models;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        //get sp line based on coordinates selected from face instead of adjLine
        public static SP_Line SelectEdgeFromFaceUsingPickedPoint(string guid)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // Keep the current CURSORSIZE so it can be restored once the face has been picked.
            var originalCursor = Application.GetSystemVariable("CURSORSIZE");
            Application.SetSystemVariable("CURSORSIZE", 5);

            PromptEntityOptions peo = new PromptEntityOptions("Select a face");
            peo.SetRejectMessage("Not a face");
            // Passing true makes this an exact type match, so only Face entities pass the prompt
            // filter.
            peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Face), true);

            var per = ed.GetEntity(peo);
            // The pick is over, so the cursor size is restored on every path that follows.
            Application.SetSystemVariable("CURSORSIZE", originalCursor);
            if (per.Status == PromptStatus.Cancel)                    // user pressed Esc
            {
                ed.WriteMessage("Operation cancelled!\n");
                return null;
            }

            // The TIN guid sits at xdata index 6, so fewer than 7 entries leave nothing to
            // compare.
            var xData = per.ObjectId.getXdata(XdataApps.xDataTinApp);
            if (xData == null || xData.AsArray().Length < 7)
            {
                doc.Editor.WriteMessage("Tin Face not recognised.");
                return null;
            }

            // A value at index 6 that is not a string becomes null through the as cast.
            var tinGuid = xData.AsArray()[6].Value as string;
            if (tinGuid != guid)
            {
                doc.Editor.WriteMessage("Face selected does not belong to current Tin dataset.");
                return null;
            }
            using (doc.LockDocument())
            {
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var face = tr.GetObject(per.ObjectId, OpenMode.ForRead) as Teigha.DatabaseServices.Face;
                    if (face == null)
                    {
                        ed.WriteMessage("Not a face.");
                        return null;
                    }

                    // The four corners are read in vertex order.
                    Point3d[] points = new Point3d[4];
                    for (short i = 0; i < 4; i++)
                    {
                        points[i] = face.GetVertexAt((short)i);
                    }
                    

                    CSharpModels.Cadaster.SP_Line[] segments = new CSharpModels.Cadaster.SP_Line[3];

                    // The modulo closes the triangle: edges run 0→1, 1→2 and 2→0, so the fourth
                    // corner is never used.
                    for (int i = 0; i < 3; i++)
                    {
                        Point3d p1 = points[i];
                        Point3d p2 = points[(i + 1) % 3];
                        segments[i] = new CSharpModels.Cadaster.SP_Line(p1, p2);
                    }

                    var pickedPoint = per.PickedPoint;
                    CSharpModels.Cadaster.SP_Line closestSegment = null;
                    double minDistance = double.MaxValue;

                    foreach (var segment in segments)
                    {
                        if (segment == null) continue;

                        // Both endpoints are dropped to Z 0 before the distance is measured.
                        var start = new Teigha.Geometry.Point3d(
                            segment.StartPoint.X, segment.StartPoint.Y, 0);

                        var end = new Teigha.Geometry.Point3d(
                            segment.EndPoint.X, segment.EndPoint.Y, 0);

                        // This Line is only a geometry helper; it is never added to the database
                        // and is disposed in the finally block.
                        var line = new Teigha.DatabaseServices.Line(start, end);
                        try
                        {
                            // Zero-length edges are skipped; if all three are skipped, null is
                            // returned.
                            if (line.Length > 0)
                            {
                                var closestOnSegment = line.GetClosestPointTo(pickedPoint, true);
                                var distance = closestOnSegment.DistanceTo(pickedPoint);

                                // The strict comparison means that when two edges are equally
                                // close, the earlier one in segments wins.
                                if (distance < minDistance)
                                {
                                    minDistance = distance;
                                    closestSegment = segment;
                                }
                            }
                        }
                        finally { line?.Dispose(); }
                    }
                    tr.Commit();

                    return closestSegment;
                }
            }
        }

        /// <summary>
        /// Packs the smaller vertex ID into the high 32 bits and the larger into the low 32, so (a,
        /// b) and (b, a) give the same key. For IDs 7 and 3: (3 &lt;&lt; 32) | 7 = 12884901895. The
        /// uint cast stops a negative ID from sign-extending over the high half.
        /// </summary>
        internal static long MakeEdgeKey(TriangleNet.Geometry.Vertex first, TriangleNet.Geometry.Vertex second)
        {
            return first.ID < second.ID
                ? ((long)first.ID << 32) | (uint)second.ID
                : ((long)second.ID << 32) | (uint)first.ID;
        }
    }
}
