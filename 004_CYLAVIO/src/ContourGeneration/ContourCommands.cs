/*
 * Turns the triangles of a TIN surface into contour polylines and elevation labels in model space.
 * BuildContours reads the surface's faces and collects their distinct vertices into one indexed
 * list. It splits every triangle into three directed edges and, for each contour height, chains
 * the edges that straddle that height into segments by matching each edge with its reverse. Each
 * segment is smoothed, appended through AppendContourPolyline and, when labelling is on, labelled
 * through PlaceContourLabels. Contours and labels carry xdata under ContXDataApp: the second value
 * marks the kind ("contour:1", "contour:0" or "DBText"), and a third value on contours and placed
 * labels names the surface. EraseTaggedEntities, DeleteContourLabels and RelabelContours find
 * their entities by that xdata, while the remaining helpers build height lists, classify major
 * heights and label contours crossed by a user-drawn line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gssoft.Gscad.ApplicationServices;
using Gssoft.Gscad.DatabaseServices;
using Gssoft.Gscad.EditorInput;
using Gssoft.Gscad.Geometry;
using Gssoft.Gscad.Runtime;
using CYLAVIO;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.JIGS;
using CYLAVIO.Models.Carto;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;
using static CYLAVIO.Settings.XdataApps;
using static CYLAVIO.Settings.Layers;
using Document = Gssoft.Gscad.ApplicationServices.Document;
using Application = Gssoft.Gscad.ApplicationServices.Core.Application;
using Exception = Gssoft.Gscad.Runtime.Exception;

namespace ContourGeneration
{
    internal class ContourCommands
    {
        public static void BuildContours(ContourArgs cPac)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // The application name must be registered before any xdata under ContXDataApp can be
            // written to contours or labels below.
            Drawing.RegisterTheApp(ContXDataApp);

            // Erasing matches the third xdata value against selStrTinName. Contours are tagged
            // with selTinName.Item1 and placed labels with selStrTinName, so only entities whose
            // stored name equals selStrTinName are removed.
            if (cPac.EraseExisting)
            {
                EraseTaggedEntities(cPac.selStrTinName);
            }

            ObjectIdCollection triIds = Tin_Helper.getTriangleIds(cPac.selTinName.Item1);

            double interval = cPac.interval;
            List<TRI> tris = new List<TRI>();
            List<Point3d> pts = new List<Point3d>();


            //==================================TRI GENERATION========================
            ProgressMeter pm = new ProgressMeter();
            pm.Start(EntryPoint.readLangValue("Retrieving points from TIN surface"));
            pm.SetLimit(triIds.Count);

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);


                foreach (ObjectId id in triIds)
                {
                    using (Face tri = (Face)tr.GetObject(id, OpenMode.ForRead))
                    {
                        // Triangles with any vertex at Z equal to -99999 are left out entirely, so
                        // none of their points enter pts either.
                        if (tri.GetVertexAt(0).Z != -99999 && tri.GetVertexAt(1).Z != -99999 && tri.GetVertexAt(2).Z != -99999)
                        {
                            TRI t = new TRI(tri); //initialize the new TRI element.
                            // Triangles whose plan area is 0.01 or less are dropped together with
                            // their vertices, so slivers never produce edges.
                            if (t.Area2D > 0.0100)
                            {
                                tris.Add(t);
                                pts.Add(tri.GetVertexAt(0));
                                pts.Add(tri.GetVertexAt(1));
                                pts.Add(tri.GetVertexAt(2));
                            }
                        }
                    }
                    pm.MeterProgress();
                    // Pumping the message loop and repainting keeps the progress meter visible
                    // during long surfaces; the same pair follows every metered step below.
                    System.Windows.Forms.Application.DoEvents();
                    Application.UpdateScreen();
                }
                tr.Commit();
            }
            pm.Stop();


            pm = new ProgressMeter();
            pm.Start(" " + EntryPoint.readLangValue("Retrieving points from TIN surface"));
            pm.SetLimit(tris.Count);

            // Points with a NaN or infinite Z are removed before Distinct and the Min/Max below,
            // which would otherwise be poisoned by them.
            pts.RemoveAll(a => double.IsNaN(a.Z) || double.IsInfinity(a.Z));
            List<Point3d> ptsDistinct = pts.Distinct(new PointEqualityComparer()).ToList();
            List<Point3d> ptsOrderd = ptsDistinct.OrderByDescending(a => a.Y).ToList(); //ordered north to south so that the coordinate array runs in "rows"
            // OrderByDescending is a stable sort, so the final list runs by X descending, and the
            // earlier Y ordering only decides between points with equal X.
            List<Point3d> ptIndexOrder = ptsOrderd.OrderByDescending(a => a.X).ToList();

            double minZ = ptIndexOrder.Min(a => a.Z);
            double maxZ = ptIndexOrder.Max(a => a.Z);
            //===================================CONTOURING BEGINS==============================

            List<double> heights = new List<double>();

            // When neither atInterval nor onlySingle is set, heights stays empty and the loops
            // below draw nothing.
            if (cPac.atInterval == true)
            {
                // The range comes from cPac.SminZ and cPac.SmaxZ, not from the surface's own minZ
                // and maxZ computed above.
                heights = GetIntervalLevels(cPac.SminZ, cPac.SmaxZ, interval);
                db.createLayer(cPac.MajorLayer, false, cPac.acColorMajor);
                db.createLayer(cPac.MinorLayer, false, cPac.acColorMinor);
                if (cPac.doLabeling) db.createLayer(cPac.LabelLayer, false, cPac.acColorLabel);
            }
            else if(cPac.onlySingle == true)
            {
                // For example, surface name "S1" and height 120 give the layers "S1_index_120" and
                // "S1_label_120". The label layer is created with the major colour.
                cPac.MajorLayer = cPac.selStrTinName.ToString() + "_index_" + cPac.singleHeight.ToString();
                cPac.LabelLayer = cPac.selStrTinName.ToString() + "_label_" + cPac.singleHeight.ToString();
                db.createLayer(cPac.MajorLayer, false, cPac.acColorMajor);
                db.createLayer(cPac.LabelLayer, false, cPac.acColorMajor);
                heights = new List<double>() { cPac.singleHeight };
            }

            foreach (double h in heights)
            {
                // The same 0.001 lowering is applied to ptIndexOrder here and to the TRI vertices
                // below, so the triangle coordinates still equal the dictionary keys built from
                // ptIndexOrder when setIndices runs.
                ptIndexOrder = ptIndexOrder.Select(a => a.Z == h ? new Point3d(a.X, a.Y, a.Z - 0.001) : a).ToList(); //vertices lying exactly on a contour height are
                                                                                                                     //lowered by 1mm so the contour does not pass
                                                                                                                     //through the vertex itself.

                if (tris.Find(a => a.p1.Z == h) != null || tris.Find(a => a.p2.Z == h) != null || tris.Find(a => a.p3.Z == h) != null)
                {
                    //found at least one triangle with a vertex at the same height. solve this by lowering the contour slightly
                    foreach (TRI t in tris)
                    {
                        if (t.p1.Z == h) t.setP1(new Point3d(t.p1.X, t.p1.Y, t.p1.Z - 0.001));
                        if (t.p2.Z == h) t.setP2(new Point3d(t.p2.X, t.p2.Y, t.p2.Z - 0.001));
                        if (t.p3.Z == h) t.setP3(new Point3d(t.p3.X, t.p3.Y, t.p3.Z - 0.001));
                    }
                }
            }
            pm.Stop();

            pm = new ProgressMeter();
            pm.Start(EntryPoint.readLangValue("Generating edges"));
            pm.SetLimit(tris.Count);
            List<edg> edges = new List<edg>();
            // Maps each vertex to its position in ptIndexOrder, so edges store positions that
            // later address ptIndexOrder directly. The dictionary is not updated when ptIndexOrder
            // entries are lowered afterwards.
            Dictionary<Point3d, int> pointsIndex = new Dictionary<Point3d, int>();
            int i = 0;
            foreach (Point3d pt in ptIndexOrder)
            {
                pointsIndex.Add(pt, i);
                i++;
            }

            // Each triangle yields three edges in cyclic order, so an edge shared with a neighbour
            // of the same winding appears there in the opposite direction; the tracing below finds
            // neighbours by the reverse of an edge. Each triangle's three edges stay adjacent in
            // the list.
            foreach (TRI t in tris)
            {
                t.setIndices(pointsIndex);
                edges.Add(new edg(t.k, t.i));
                edges.Add(new edg(t.j, t.k));
                edges.Add(new edg(t.i, t.j));
                pm.MeterProgress();
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();
            }
            pm.Stop();

            pm = new ProgressMeter();
            pm.Start(EntryPoint.readLangValue("Setting edge geometry"));
            pm.SetLimit(edges.Count);
            // The minZ and maxZ that the height filter below reads are only used after this pass
            // over every edge.
            foreach (edg edge in edges)
            {
                edge.setGeometry(ptIndexOrder);
                pm.MeterProgress();
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();
            }
            pm.Stop();

            pm = new ProgressMeter();
            pm.Start(EntryPoint.readLangValue("Analyzing & sorting Intersections..."));
            pm.SetLimit(heights.Count);
            foreach (double height in heights)
            {
                // Where keeps list order. With no vertex exactly at the height, a crossed triangle
                // contributes exactly two edges, so hair holds the crossing edges in consecutive
                // pairs per triangle, and the pairing below relies on this.
                List<edg> hair = edges.Where(ed => ed.minZ <= height && height <= ed.maxZ).ToList(); //should save iterations

                foreach (edg edge in hair)
                {
                    // The geometry is re-read because lowerings made for earlier heights have
                    // changed entries of ptIndexOrder.
                    edge.setGeometry(ptIndexOrder);

                    if (edge.p2.Z == height)
                    {
                        // The 0.1 lowering is written back into the shared ptIndexOrder, so every
                        // other edge ending at that vertex, the ContourSegment and all later
                        // heights see the new Z.
                        ptIndexOrder[edge.b] = new Point3d(edge.p2.X, edge.p2.Y, edge.p2.Z - 0.1);
                        edge.p2 = ptIndexOrder[edge.b];
                    }
                }



                List<ContourSegment> conSegs = new List<ContourSegment>();
                edg currentEdge = new edg();

                // Each pass traces one contour segment and removes all of its edges from hair; the
                // loop ends when every crossing edge has been used.
                while (hair.Count > 0)
                {
                    List<edg> currentEdgeLoop = new List<edg>();
                    // The two crossing edges of one triangle seed the loop, stored in reverse
                    // order so that the edge at the front is the one extended next.
                    currentEdgeLoop.Add(hair[1]);
                    currentEdgeLoop.Add(hair[0]);
                    currentEdge = currentEdgeLoop.First().reverse(); //clockwise order
                    hair.RemoveAt(0);
                    hair.RemoveAt(0);

                    // If no triangle across that edge is crossed (for example at the surface
                    // boundary), the trace starts from the other edge of the pair instead.
                    if(!ContainsEdge(currentEdge, hair))
                    {
                        currentEdgeLoop.Reverse();
                        currentEdge = currentEdgeLoop.First().reverse(); //reverse order
                    }

                    int nextEdgeIndex = IndexOfEdge(currentEdge, hair);
                    while (nextEdgeIndex != -1)
                    {
                        hair.Remove(FindMatchingEdge(currentEdge, hair)); //remove the match index from the list
                        // Rounding the match index down to even finds the matched edge's partner.
                        // If the match was at 4, its partner moves from 5 to 4 after the removal
                        // and 4 stays 4. If the match was at 5, the partner stays at 4 and 5
                        // becomes 4.
                        nextEdgeIndex -= nextEdgeIndex % 2;
                        edg nextEdge = hair[nextEdgeIndex];
                        // The partner becomes the new front of the loop, and removing it as well
                        // keeps the remaining hair aligned in pairs.
                        currentEdgeLoop.Insert(0, nextEdge);
                        hair.Remove(nextEdge);

                        //if the current edge already occurs in the segment then the segment is closed. else:
                        if (IndexOfEdge(currentEdge, currentEdgeLoop) != -1)
                        {
                            // A null current edge makes IndexOfEdge return -1, so the check below
                            // switches the trace to the other end of the loop.
                            currentEdge = null;
                        }
                        else
                        {
                            currentEdge = currentEdgeLoop.First().reverse();
                        }
                        //if there is no more edges that match the new index of the last edge
                        //then reverse the order of the segment list and continue
                        if (IndexOfEdge(currentEdge, hair) == -1)
                        {
                            currentEdgeLoop.Reverse();
                            currentEdge = currentEdgeLoop.First().reverse();
                        }
                        nextEdgeIndex = IndexOfEdge(currentEdge, hair);

                    }

                    // ptIndexOrder is passed so the segment sees the lowered coordinates.
                    conSegs.Add(new ContourSegment(currentEdgeLoop, height, ptIndexOrder));
                }
                foreach (ContourSegment cons in conSegs)
                {
                    Polyline p = cons.getSmoothContourPolyline(interval, 0.5, 5d, 5d);
                    string layer;
                    // With interval 2 and major index 5, height 110 goes on the major layer and
                    // 112 on the minor layer; single-height mode always uses the major layer.
                    layer = IsMajorElevation(cons.z, cPac.interval, cPac.selMajorIndex) ? cPac.MajorLayer : cPac.MinorLayer;
                    if (cPac.onlySingle) layer = cPac.MajorLayer;

                    int isM = IsMajorElevation(cons.z, cPac.interval, cPac.selMajorIndex) ? 1 : 0;
                    if (cPac.onlySingle) isM = 1;
                    // Disposing after the append only releases the managed wrapper of the now
                    // database-resident polyline.
                    using (p)
                    {
                        if (p.NumberOfVertices >= 2 || p.Length > 0)
                        {
                            // The surface name stored as the third xdata value is
                            // selTinName.Item1.
                            ObjectId id = AppendContourPolyline(p, cons.z, isM, layer, cPac.selTinName.Item1); //draw the contour
                                                                                          //label the contour
                            if (cPac.doLabeling == true && isM == 1)
                            {
                                // Only major contours are labelled, and in single-height mode
                                // every contour counts as major.
                                PlaceContourLabels(id, cPac.LabelLayer, cPac.selStrTinName, cPac.Placement, cPac.textHeight, cPac.labelInterval, cPac.nod);
                            }
                        }
                    }
                }

                pm.MeterProgress();
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();
            } //going through each height and making contours for each.
            pm.Stop();
        }

        /// <summary>
        /// Works in thousandths so the modulo runs on whole numbers: elevation 105, offset 0,
        /// interval 1 gives 105000 % 5000 = 0, which is true. Elevation 106 gives 1000, which is
        /// false. A zero interval gives a NaN remainder, which compares false.
        /// </summary>
        public static bool IsAtIntervalStep(double elevation, double interval, double offset)
        {
            bool b = false;

            b = (Math.Round(elevation * 1000d + offset * 1000d, 0) % (5d * interval * 1000d) == 0);

            return b;
        }

        public static bool IsMajorElevation(double elevation, double interval, int offset)
        {
            bool b = false;

            // With interval 2 and offset 5, elevation 110 gives 110000 % 10000 = 0, which is
            // major. 112 leaves 2000, which is minor. A zero offset or interval divides by 0.0,
            // giving NaN and so false.
            b = (Math.Round(elevation * 1000d, 0) % (offset * interval * 1000d) == 0);

            return b;
        }

        /// <summary>
        /// Labels the contours that a user-drawn line crosses, placing one label at each crossing
        /// rotated along the contour.
        /// </summary>
        public static void LabelContoursInteractive(Label_Contours_VM labCont)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            db.createLayer(ContLabelLayer, false, (short)1);
            Line customPoly = LineJigger.Jig();
            if (customPoly == null) return;
            if (customPoly.Length == 0)
            {
                ed.WriteMessage("Command cancelled. " + EntryPoint.readLangValue("custom polyline has zero length"));
                return;
            }

            // Both ends are flattened to Z 0, so the fence and the intersection below work in
            // plan.
            customPoly.StartPoint = new Point3d(customPoly.StartPoint.X, customPoly.StartPoint.Y, 0); //in the world ucs force to 0 elevation
            customPoly.EndPoint = new Point3d(customPoly.EndPoint.X, customPoly.EndPoint.Y, 0);

            int LabelIntermediate = labCont.LabelIntermediate ? 2 : 1;
            // A layer filter value may list several names separated by commas, so the index layer
            // and, when requested, the intermediate layer are matched by one LayerName entry.
            string strArray = labCont.LabelIntermediate ? labCont.selIndexLayer + "," + labCont.selInterLayer : labCont.selIndexLayer;
            TypedValue[] layerToFind = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.LayerName, strArray),
                new TypedValue((int)DxfCode.Operator, "OR>"),
            };

            SelectionFilter lineFilter = new SelectionFilter(layerToFind);
            Point3dCollection vertices = new Point3dCollection();
            vertices.Add(new Point3d(customPoly.StartPoint.X, customPoly.StartPoint.Y, 0));
            vertices.Add(new Point3d(customPoly.EndPoint.X, customPoly.EndPoint.Y, 0));

            Point3dCollection pBis = vertices;

            // The fence runs along the two endpoints of the jigged line. A cancelled or empty
            // selection ends the command without changes.
            PromptSelectionResult selRes = ed.SelectFence(pBis, lineFilter);
            if (selRes.Status != PromptStatus.OK || selRes.Value.Count == 0) return;

            // Left puts the text above its attachment point (TopCenter) and Right puts it below
            // (BottomCenter); any other value centres it.
            AttachmentPoint Just;
            if (labCont.Placement == "Left")
            {
                Just = AttachmentPoint.TopCenter;
            }
            else if (labCont.Placement == "Right")
            {
                Just = AttachmentPoint.BottomCenter;
            }
            else
            {
                Just = AttachmentPoint.MiddleCenter;
            }            

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                OpenMode.ForWrite) as BlockTableRecord;
                foreach (SelectedObject sel in selRes.Value)
                {
                    // Every selected object is cast to Polyline, so the layer filter is what keeps
                    // other entity types out.
                    Polyline Contour = (Polyline)tr.GetObject(sel.ObjectId, OpenMode.ForRead);

                    Point3dCollection tempPoints = new Point3dCollection();

                    // A clone at elevation 0 lies in the same plane as the flattened line, so
                    // IntersectWith finds the crossings. The stored contour keeps its real
                    // elevation, which the label text is read from.
                    Polyline ContourClone = Contour.Clone() as Polyline;
                    ContourClone.Elevation = 0; //converting to zero elevation.
                    ContourClone.IntersectWith(customPoly, Intersect.OnBothOperands, tempPoints, System.IntPtr.Zero, System.IntPtr.Zero);



                    foreach (Point3d p in tempPoints)
                    {
                        Point3d pCl = ContourClone.GetClosestPointTo(p, true);
                        double parCl = ContourClone.GetParameterAtPoint(pCl);
                        // The tangent is sampled 0.01 parameter units on each side of the
                        // crossing. Each side falls back to the crossing itself when that would
                        // step before the start or past the end.
                        double par1 = parCl - 0.01 <= 0 ? parCl : parCl - 0.01;
                        double par2 = parCl + 0.01 <= Contour.EndParam ? parCl + 0.01 : parCl;


                        Point3d ptb1 = ContourClone.GetPointAtParameter(par1);
                        Point3d ptb2 = ContourClone.GetPointAtParameter(par2);
                        Line tline = new Line(ptb1, ptb2);
                        double tline_angle = tline.Angle;
                        // Angles strictly between 90 and 270 degrees are turned by half a turn
                        // (the expression equals angle minus pi), so 200 degrees becomes 20
                        // degrees and the text never reads upside down.
                        if (tline_angle > Math.PI / 2 && tline_angle < (3 * Math.PI) / 2)
                        {
                            tline_angle = Math.PI / 2 - (Math.PI * 1.5d - tline_angle);
                        }
                        DBText Label = Drawing.getLabel(Contour.Elevation, labCont.textHeight, tline_angle, ContLabelLayer, pCl, labCont.nod, Just);
                        btr.AppendEntity(Label);
                        tr.AddNewlyCreatedDBObject(Label, true);
                        Label.Layer = ContLabelLayer;
                        Label.ColorIndex = 256;
                        // Alignment-justified text only takes its final position once it is in the
                        // database, so this follows the append.
                        Label.AdjustAlignment(db);
                        tline.Dispose();
                    }
                    ContourClone.Dispose();
                }
                tr.Commit();
            }
            customPoly.Dispose();
        }

        /// <summary>
        /// Removes the existing contour labels and labels every tagged contour polyline again.
        /// </summary>
        /// <param name="labCont">label settings: placement, text height, label interval and decimal places</param>
        public static void RelabelContours(Label_Contours_VM labCont)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // All contour labels are erased first, whatever their surface, so the relabelling
            // starts from none.
            DeleteContourLabels();

            List<Polyline> existing_Contours = new List<Polyline>();
            using (doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                    OpenMode.ForWrite) as BlockTableRecord;
                    foreach (ObjectId id in btr)
                    {
                        Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);

                        if (ent is Polyline)
                        {
                            ResultBuffer rb = ent.GetXDataForApplication(ContXDataApp);
                            if (rb != null)
                            {
                                TypedValue[] arr = rb.AsArray();
                                string retString = arr[1].Value.ToString();
                                string[] retstringArr = retString.Split(':');

                                // Only polylines whose second xdata value starts with "contour"
                                // (major or minor) are relabelled.
                                if (retstringArr[0].ToString() == "contour")
                                {
                                    Polyline p = ent as Polyline;
                                    // Clones are taken so the polylines stay usable after the
                                    // transaction commits; each is disposed once labelled.
                                    existing_Contours.Add(p.Clone() as Polyline);
                                }
                            }
                        }
                    }
                    tr.Commit();
                }
            }

            db.createLayer(ContLabelLayer, false, true);
            foreach (Polyline p in existing_Contours)
            {
                // Every contour gets labels here, minor ones included, unlike BuildContours, which
                // labels only major contours.
                List<DBText> labelYek = CreateContourLabels(p, labCont.Placement, labCont.textHeight, labCont.labelInterval, labCont.nod);

                Drawing.drawTextObjects(labelYek, ContLabelLayer);
                p.Dispose();
            }
        }

        /// <summary>
        /// Creates elevation labels along a contour polyline at a regular distance, without adding them to the drawing.
        /// </summary>
        /// <param name="a">contour polyline</param>
        /// <param name="placement">choice of Left, Center or Right</param>
        /// <param name="textHeight">choice of label text height</param>
        /// <param name="offsetDist">choice of label interval distance</param>
        /// <param name="decimalPlace">decimal placer values</param>
        /// <returns>The return value is a list of all the labels that will be generated</returns>
        public static List<DBText> CreateContourLabels(Polyline a, string placement = "Center", double textHeight = 1, double offsetDist = 100, int decimalPlace = 0)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            List<DBText> labelYek = new List<DBText>();
            List<IPnt> tstDraw = new List<IPnt>();

            int maxIndx = a.NumberOfVertices - 1;

            // offsetDist must be positive: with zero, a.Length / offsetDist is infinite and
            // Convert.ToInt32 throws.
            if (a.Length > offsetDist)
            {
                // Labels go at every whole interval from the start. Length 250 with interval 100
                // gives labels at 0, 100 and 200; length 300 also puts one at the very end.
                int partitions = Convert.ToInt32(Math.Floor(a.Length / offsetDist));
                IPnt first = new IPnt(a.GetPointAtDist(0));
                first.dist = 0;
                first.lbl = a.Elevation.ToString($"F{decimalPlace}");
                tstDraw.Add(first);
                for (int i = 1; i <= partitions; i++)
                {
                    Point3d ptest = a.GetPointAtDist(i * offsetDist);
                    IPnt cPt = new IPnt(ptest);
                    cPt.dist = i * offsetDist;
                    cPt.lbl = a.Elevation.ToString($"F{decimalPlace}");
                    tstDraw.Add(cPt);
                }

                foreach (IPnt c in tstDraw)
                {
                    // The rotation follows the straight chord between neighbouring vertices,
                    // ignoring any arc bulge. At the start vertex it points to vertex 1, and at
                    // the last vertex it comes from the one before.
                    if (c.p == a.GetPoint3dAt(0))
                    {
                        using (Line firstLine = new Line(c.p, a.GetPoint3dAt(1)))
                        {
                            double firstAngle = firstLine.Angle;
                            if (firstAngle > Math.PI / 2 && firstAngle < (3 * Math.PI) / 2)
                            {
                                firstAngle = Math.PI / 2 - (Math.PI * 1.5d - firstAngle);
                            }
                            c.angle = firstAngle;
                        }

                    }
                    else if (c.p == a.GetPoint3dAt(maxIndx))
                    {
                        using (Line secondLine = new Line(a.GetPoint3dAt(maxIndx - 1), c.p))
                        {
                            double rt = secondLine.Angle;
                            if (rt > Math.PI / 2 && rt < (3 * Math.PI) / 2)
                            {
                                rt = Math.PI / 2 - (Math.PI * 1.5d - rt);
                            }
                            c.angle = rt;
                        }

                    }
                    else
                    {
                        // At an interior vertex, the label follows the segment leaving that
                        // vertex.
                        bool hasVertex = false;
                        for (int j = 1; j < maxIndx; j++)
                        {
                            if (c.p == a.GetPoint3dAt(j))
                            {
                                using (Line verLine = new Line(c.p, a.GetPoint3dAt(j + 1)))
                                {
                                    double vlNorm = verLine.Angle;
                                    if (vlNorm > Math.PI / 2 && vlNorm < (3 * Math.PI) / 2)
                                    {
                                        vlNorm = Math.PI / 2 - (Math.PI * 1.5d - vlNorm);
                                    }
                                    c.angle = vlNorm;
                                }
                                hasVertex = true;
                                break;
                            }
                        }


                        if (!hasVertex)
                        {
                            // Between vertices, the floor and ceiling of the parameter give the
                            // vertices that bound the point's segment. If this throws, the label
                            // keeps whatever angle the IPnt already held.
                            try
                            {
                                double parameter = a.GetParameterAtPoint(c.p);
                                Point3d p1 = a.GetPoint3dAt(Convert.ToInt32(Math.Floor(parameter)));
                                Point3d p2 = a.GetPoint3dAt(Convert.ToInt32(Math.Ceiling(parameter)));
                                using (Line normalLine = new Line(p1, p2))
                                {
                                    double norm = normalLine.Angle;
                                    if (norm > Math.PI / 2 && norm < (3 * Math.PI) / 2)
                                    {
                                        norm = Math.PI / 2 - (Math.PI * 1.5d - norm);
                                    }
                                    c.angle = norm;
                                }
                            }
                            catch (Exception)
                            {
                                //do nothing
                            }
                        }

                    }
                }
            }
            else //shorter than or equal to the label interval
            {
                // A contour no longer than the interval gets one label at its midpoint, and its
                // angle is never computed.
                Point3d halfInd = a.GetPointAtDist(a.Length / 2);
                IPnt halfPnt = new IPnt(halfInd);
                halfPnt.lbl = a.Elevation.ToString($"F{decimalPlace}");
                tstDraw.Add(halfPnt);
            }

            AttachmentPoint Just = AttachmentPoint.MiddleCenter;
            if (placement == "Center")
            {
                Just = AttachmentPoint.MiddleCenter;
            }
            else if (placement == "Left")
            {
                Just = AttachmentPoint.TopCenter;
            }
            else if (placement == "Right")
            {
                Just = AttachmentPoint.BottomCenter;
            }


            foreach (IPnt c in tstDraw)
            {
                // These labels carry only the app name and "DBText", with no surface name, so
                // EraseTaggedEntities, which needs a third value, does not remove them;
                // DeleteContourLabels does.
                ResultBuffer rb = new ResultBuffer();
                rb.Add(new TypedValue(1001, ContXDataApp));
                rb.Add(new TypedValue(1000, "DBText"));
                // The texts are not added to any database; the caller must append them, as
                // RelabelContours does through Drawing.drawTextObjects.
                DBText label = new DBText();
                label.TextString = c.lbl.ToString();
                label.Justify = Just;
                label.AlignmentPoint = c.p;
                label.Height = textHeight;
                label.Rotation = c.angle;
                label.Layer = ContLabelLayer;
                label.XData = rb;

                labelYek.Add(label);
            }
            return labelYek;
        }

        /// <summary>
        /// Uses the same placement and rotation rules as CreateContourLabels, but reads the
        /// polyline by id and appends the labels to model space within one transaction.
        /// </summary>
        public static void PlaceContourLabels(ObjectId p, string labLayer, string fileName, string placement = "Center", double textHeight = 1, double offsetDist = 100, int decimalPlace = 0)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            List<DBText> labelYek = new List<DBText>();
            List<IPnt> tstDraw = new List<IPnt>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                OpenMode.ForWrite);


                // The polyline must already be in the database, so BuildContours calls this only
                // after AppendContourPolyline has committed.
                Polyline a = (Polyline)tr.GetObject(p, OpenMode.ForRead);

                int maxIndx = a.NumberOfVertices - 1;

                if (a.Length > offsetDist)
                {
                    int partitions = Convert.ToInt32(Math.Floor(a.Length / offsetDist));
                    IPnt first = new IPnt(a.GetPointAtDist(0));
                    first.dist = 0;
                    first.lbl = a.Elevation.ToString($"F{decimalPlace}");
                    tstDraw.Add(first);
                    for (int i = 1; i <= partitions; i++)
                    {
                        Point3d ptest = a.GetPointAtDist(i * offsetDist);
                        IPnt cPt = new IPnt(ptest);
                        cPt.dist = i * offsetDist;
                        cPt.lbl = a.Elevation.ToString($"F{decimalPlace}");
                        tstDraw.Add(cPt);
                    }

                    foreach (IPnt c in tstDraw)
                    {
                        if (c.p == a.GetPoint3dAt(0))
                        {
                            Line firstLine = new Line(c.p, a.GetPoint3dAt(1));
                            double firstAngle = firstLine.Angle;
                            if (firstAngle > Math.PI / 2 && firstAngle < (3 * Math.PI) / 2)
                            {
                                firstAngle = Math.PI / 2 - (Math.PI * 1.5d - firstAngle);
                            }
                            c.angle = firstAngle;
                            firstLine.Dispose();
                        }
                        else if (c.p == a.GetPoint3dAt(maxIndx))
                        {
                            Line secondLine = new Line(a.GetPoint3dAt(maxIndx - 1), c.p);
                            double rt = secondLine.Angle;
                            if (rt > Math.PI / 2 && rt < (3 * Math.PI) / 2)
                            {
                                rt = Math.PI / 2 - (Math.PI * 1.5d - rt);
                            }
                            c.angle = rt;
                            secondLine.Dispose();
                        }
                        else
                        {
                            bool hasVertex = false;
                            for (int j = 1; j < maxIndx; j++)
                            {
                                if (c.p == a.GetPoint3dAt(j))
                                {
                                    Line verLine = new Line(c.p, a.GetPoint3dAt(j + 1));
                                    double vlNorm = verLine.Angle;
                                    if (vlNorm > Math.PI / 2 && vlNorm < (3 * Math.PI) / 2)
                                    {
                                        vlNorm = Math.PI / 2 - (Math.PI * 1.5d - vlNorm);
                                    }
                                    c.angle = vlNorm;
                                    verLine.Dispose();
                                    hasVertex = true;
                                    break;
                                }
                            }


                            if (!hasVertex)
                            {
                                try
                                {
                                    double parameter = a.GetParameterAtPoint(c.p);
                                    Point3d p1 = a.GetPoint3dAt(Convert.ToInt32(Math.Floor(parameter)));
                                    Point3d p2 = a.GetPoint3dAt(Convert.ToInt32(Math.Ceiling(parameter)));
                                    Line normalLine = new Line(p1, p2);
                                    double norm = normalLine.Angle;
                                    if (norm > Math.PI / 2 && norm < (3 * Math.PI) / 2)
                                    {
                                        norm = Math.PI / 2 - (Math.PI * 1.5d - norm);
                                    }
                                    c.angle = norm;
                                    normalLine.Dispose();
                                }
                                catch (Exception)
                                {
                                    //do nothing
                                }
                            }

                        }
                    }
                }
                else //shorter than or equal to the label interval
                {
                    Point3d halfInd = a.GetPointAtDist(a.Length / 2);
                    IPnt halfPnt = new IPnt(halfInd);
                    halfPnt.lbl = a.Elevation.ToString($"F{decimalPlace}");
                    tstDraw.Add(halfPnt);
                }

                AttachmentPoint Just = AttachmentPoint.MiddleCenter;
                if (placement == "Center")
                {
                    Just = AttachmentPoint.MiddleCenter;
                }
                else if (placement == "Left")
                {
                    Just = AttachmentPoint.TopCenter;
                }
                else if (placement == "Right")
                {
                    Just = AttachmentPoint.BottomCenter;
                }


                foreach (IPnt c in tstDraw)
                {
                    ResultBuffer rb = new ResultBuffer();
                    rb.Add(new TypedValue(1001, ContXDataApp));
                    rb.Add(new TypedValue(1000, "DBText"));
                    // The third value ties each label to its surface, so EraseTaggedEntities
                    // removes it together with that surface's contours.
                    rb.Add(new TypedValue(1000, fileName));
                    DBText label = new DBText();
                    label.TextString = c.lbl.ToString();
                    label.Justify = Just;
                    label.AlignmentPoint = c.p;
                    label.Height = textHeight;
                    // Annotation_Helper.Readable is applied on top of the already flipped angle,
                    // unlike in CreateContourLabels.
                    label.Rotation = Annotation_Helper.Readable(c.angle);
                    label.XData = rb;
                    labelYek.Add(label);
                    btr.AppendEntity(label);
                    tr.AddNewlyCreatedDBObject(label, true);
                    // AdjustAlignment needs the text to be database-resident, so it follows
                    // AppendEntity and AddNewlyCreatedDBObject.
                    label.AdjustAlignment(db);
                    label.Layer = labLayer;
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Erases every model-space entity whose ContXDataApp xdata has a third value equal to the
        /// given surface name.
        /// </summary>
        public static void EraseTaggedEntities(string no)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            using (doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                    OpenMode.ForWrite) as BlockTableRecord;
                    foreach (ObjectId id in btr)
                    {
                        Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);

                        ResultBuffer rb = ent.GetXDataForApplication(ContXDataApp);
                        if (rb != null)
                        {
                            TypedValue[] arr = rb.AsArray();

                            // arr[0] is the application name and arr[1] the kind tag, so the
                            // surface name is at index 2. Entities with only two values are
                            // skipped.
                            if (arr.Length > 2 && arr[2].Value.ToString() == no)
                            {
                                // Objects are read first and upgraded to write only when they
                                // match, so untouched entities are never opened for write.
                                ent.UpgradeOpen();
                                ent.Erase();
                            }
                        }

                    }
                    tr.Commit();
                }
                ed.Regen();
            }
        }

        /// <summary>
        /// Erases every text in model space that carries ContXDataApp xdata, whatever its surface.
        /// </summary>
        public static void DeleteContourLabels()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            using (doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                    OpenMode.ForWrite) as BlockTableRecord;
                    foreach (ObjectId id in btr)
                    {
                        Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);

                        if (ent is DBText)
                        {
                            ResultBuffer rb = ent.GetXDataForApplication(ContXDataApp);
                            if (rb != null)
                            {
                                ent.UpgradeOpen();
                                ent.Erase();
                            }
                        }
                    }
                    tr.Commit();
                }
                ed.Regen();
            }
        }

        /// <summary>
        /// Returns every multiple-of-interval height strictly above ceil(minZ) and up to
        /// floor(maxZ). For example, minZ 101.3, maxZ 118.7 and interval 5 give starter 102 and
        /// proOffset 3, so the heights are 105, 110 and 115.
        /// </summary>
        public static List<double> GetIntervalLevels(double minZ, double maxZ, double interval, double offsetHeight = 0)
        {
            List<double> hgts = new List<double>();
            double starter = Math.Ceiling(minZ); //make it the next greatest integer of minZ so decimal places are excluded entirely...
            // When starter is already a multiple, proOffset equals the whole interval: minZ 100
            // starts at 105, not 100. A zero interval gives NaN here, and the list stays empty.
            double proOffset = interval - (starter % interval);

            double max = Math.Floor(maxZ); //must not allow the heights to surpass this
            double starterOffsetZ = starter + offsetHeight + proOffset;
            while (starterOffsetZ <= max)
            {
                hgts.Add(starterOffsetZ);
                starterOffsetZ += interval;
            }
            return hgts;
        }
        /// <summary>
        /// Unlike GetIntervalLevels, the first height is ceil(minZ) plus offsetHeight without
        /// snapping to the interval: minZ 101.3, maxZ 118.7 and interval 5 give 102, 107, 112 and
        /// 117.
        /// </summary>
        public static List<double> GetLevelSequence(double minZ, double maxZ, double interval, double offsetHeight = 0)
        {
            List<double> hgts = new List<double>();
            double starter = Math.Ceiling(minZ); //make it the next greatest integer of minZ so decimal places are excluded entirely...

            double max = Math.Floor(maxZ); //must not allow the heights to surpass this
            double starterOffsetZ = starter + offsetHeight;
            while (starterOffsetZ <= max)
            {
                hgts.Add(starterOffsetZ);
                starterOffsetZ += interval;
            }
            return hgts;
        }
        /// <summary>
        /// Adds the contour polyline to model space with its elevation, layer and contour tag.
        /// </summary>
        /// <param name="cons">contour polyline</param>
        /// <param name="h">elevation</param>
        /// <param name="ind">1 for a major contour, 0 for a minor one</param>
        /// <param name="lay">layer name</param>
        /// <param name="no">surface name</param>
        /// <returns>the id of the added polyline</returns>
        public static ObjectId AppendContourPolyline(Polyline cons, double h, int ind, string lay, string no)
        {
            ObjectIdCollection acObjIdColl = new ObjectIdCollection();
            Database acCurDb = HostApplicationServices.WorkingDatabase;
            ObjectId p = ObjectId.Null;
            // The second value "contour:1" or "contour:0" is what RelabelContours splits on ':' to
            // recognise contours, and the third value is what EraseTaggedEntities matches.
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(1001, ContXDataApp));
            rb.Add(new TypedValue(1000, "contour:" + ind.ToString()));
            rb.Add(new TypedValue(1000, no));
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                         OpenMode.ForWrite);

                    // The polyline must be appended and added to the transaction before xdata,
                    // layer and elevation are set on it.
                    btr.AppendEntity(cons);
                    tr.AddNewlyCreatedDBObject(cons, true);

                    cons.XData = rb;

                    cons.Layer = lay;
                    cons.Elevation = h;
                    acObjIdColl.Add(cons.ObjectId);
                
                tr.Commit();
                // The id is read after commit; it was assigned at AppendEntity and stays valid.
                p = cons.ObjectId;
            }
            return p;
        }

        /// <summary>
        /// Matches the direction exactly (same a and same b) and returns null when nothing matches.
        /// </summary>
        public static edg FindMatchingEdge(edg a, List<edg> b)
        {
            edg ret = b.Where(x => x.a == a.a && x.b == a.b).FirstOrDefault();

            return ret;
        }
        /// <summary>
        /// Returns the position of the first edge that EdgComparer finds equal, or -1 when there is
        /// none or when the edge is null, which the contour tracing uses to switch ends.
        /// </summary>
        public static int IndexOfEdge(edg a, List<edg> b)
        {
            EdgComparer c = new EdgComparer();
            int ret = -1; //lesser than zero
            if (a != null)
            {
                for (int index = 0; index < b.Count; index++)
                {
                    if (c.Equals(a, b[index]))
                    {
                        ret = index;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Unlike IndexOfEdge there is no null check; the edge is passed to EdgComparer as is.
        /// </summary>
        public static bool ContainsEdge(edg a, List<edg> b)
        {
            EdgComparer c = new EdgComparer();
            bool ret = false;

            foreach(edg e in b)
            {
                if (c.Equals(a, e))
                {
                    ret = true;
                    break;
                }
            }
            return ret;

        }
    }
}
