/*
 * Turns the triangular faces on a source layer into contour polylines in the active drawing. Faces
 * are read in one transaction and kept as Triangle2 objects plus a flat vertex list. The vertices
 * are deduplicated and sorted, and that sorted list becomes the shared index space that triangles,
 * edges and segments all refer to. Contour levels come from the model's range or single elevation,
 * and vertices sitting on a level are shifted before each triangle contributes three edges. For
 * each level the selected edges are chained into ContourSegment objects, turned into polylines,
 * filtered by vertex count or length, and written to a layer chosen by the model's mode flags,
 * optionally with labels.
 */
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Singletons
{
    internal partial class ContourBuilder
    {
        public static void BuildContours(ContoursModel model)
        {
            // Holds the point-to-index lookup that is filled later from the sorted points and read
            // by Triangle2.SetIndices, so it must be filled before any triangle is indexed.
            var state = new ContourState();

            // Get the current document and database
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            // Registers the xdata application name before any polyline is written, because the
            // elevation-colour branch attaches xdata under that name.
            CYLAVIO.Models.XData.XdataHelpers.CreateApp(CYLAVIO.Settings.XdataApps.ContXDataApp);

            // Removes the labels of a previous run
            if (model.ReplaceExisting)
                RemoveLabelsMatching(model.Name);

            // Only faces found on the model's source layer are considered, and their count sets
            // the limit of the first progress meter.
            ObjectIdCollection faceIds = TinFaceIdCollector.GetFaceIds(model.SourceLayer.Name);
            double interval = model.Interval;
            var triangles = new List<Triangle2>();
            var vertices = new Point3dCollection();

            // Collects the visible triangles of the surface
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                var facesMeter = new ProgressMeter();
                facesMeter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(131868)));
                facesMeter.SetLimit(faceIds.Count);

                foreach (ObjectId faceId in faceIds)
                {
                    // Each face is opened with an open mode read from the table and disposed as
                    // soon as its vertices have been read.
                    using (var face = (Face)tr.GetObject(faceId, (OpenMode)ResourceConstants.ReadInt32(80336)))
                    {
                        // Validity depends only on the Z values of the face's vertices. When the
                        // first two tested vertices both differ from their table values, the third
                        // vertex's Z comparison, turned into 1 or 0, is checked against a table
                        // integer; otherwise a table flag decides alone.
                        bool isValid;
                        if (face.GetVertexAt((short)ResourceConstants.ReadInt32(80340)).Z != ResourceConstants.ReadDouble(80344)
                            && face.GetVertexAt((short)ResourceConstants.ReadInt32(80352)).Z != ResourceConstants.ReadDouble(80356))
                            isValid = (face.GetVertexAt((short)ResourceConstants.ReadInt32(80364)).Z == ResourceConstants.ReadDouble(80368) ? 1 : 0) == ResourceConstants.ReadInt32(80376);
                        else
                            isValid = ResourceConstants.ReadInt32(80380) != 0;

                        if (isValid)
                        {
                            // Triangles whose Area is not above the table threshold are dropped
                            // together with their vertices, so every kept triangle adds three
                            // entries to vertices and a dropped one adds none.
                            var triangle = new Triangle2(face, ResourceConstants.ReadDouble(80384));
                            if (triangle.Area > ResourceConstants.ReadDouble(80392))
                            {
                                triangles.Add(triangle);
                                vertices.Add(face.GetVertexAt((short)ResourceConstants.ReadInt32(80400)));
                                vertices.Add(face.GetVertexAt((short)ResourceConstants.ReadInt32(80404)));
                                vertices.Add(face.GetVertexAt((short)ResourceConstants.ReadInt32(80408)));
                            }
                        }
                    }
                    facesMeter.MeterProgress();
                }
                facesMeter.Stop();
                tr.Commit();
            }

            // When the vertex count equals the table value, the run reports an error and stops. By
            // then the labels of a previous run may already have been removed, but no layer has
            // been created yet.
            if (vertices.Count == ResourceConstants.ReadInt32(80412))
            {
                SlotHolder046.ReportError(StringTable.ReadInternedString(131889));
                return;
            }

            // Progress meter initialization
            var meter = new ProgressMeter();
            // The same message text is used both for the meter and for the status bar updates in
            // the level-shifting loop.
            string message = StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(131986));
            int total = triangles.Count;
            int done = ResourceConstants.ReadInt32(80416);
            meter.Start(message);
            meter.SetLimit(triangles.Count);

            // Distinct vertices, sorted by X and then by Y
            Point3dCollection uniqueVertices = PointDuplicateRemover.RemoveDuplicates(vertices,
                new Tolerance(ResourceConstants.ReadDouble(80420), ResourceConstants.ReadDouble(80428)));
            // The deduplicated collection is copied into an array so LINQ can sort it. The order
            // of the resulting list defines the indices used by triangles and edges from here on.
            var vertexArray = new Point3d[uniqueVertices.Count];
            uniqueVertices.CopyTo(vertexArray, ResourceConstants.ReadInt32(80436));
            // LINQ ordering is stable, so the second descending sort sets the final order by the
            // GetY key. Points with equal GetY keys keep the GetX-descending order from the first
            // sort.
            List<Point3d> sortedPoints = vertexArray.ToList()
                .OrderByDescending(CoordinateSelectors.Instance.GetX).ToList()
                .OrderByDescending(CoordinateSelectors.Instance.GetY).ToList();

            // Creates the layers and the list of contour levels
            var levels = new List<double>();
            // The flags are tested one after another rather than as exclusive choices, so several
            // blocks can run. Later blocks overwrite the ContourLayerName and levels values set by
            // earlier ones.
            if (model.UseMajorMinor)
            {
                if (model.UseRange)
                {
                    ColoredLayerCreator.CreateLayer(acCurDb, model.MajorLayerName, ResourceConstants.ReadInt32(80440) != 0, model.MajorLayerColor);
                    ColoredLayerCreator.CreateLayer(acCurDb, model.MinorLayerName, ResourceConstants.ReadInt32(80444) != 0, model.MinorLayerColor);
                }
                else if (model.UseSingleLevel)
                {
                    // ContourLayerName is rebuilt from the formatted model name, a separator
                    // string and the single elevation. The model keeps this value, so the drawing
                    // loop below writes to the same layer.
                    model.ContourLayerName = SingletonHolder06815.FormatMessage(model.Name) + StringTable.ReadInternedString(29131) + model.Elevation.ToString();
                    ColoredLayerCreator.CreateLayer(acCurDb, model.ContourLayerName, ResourceConstants.ReadInt32(80448) != 0, model.ContourLayerColor);
                }
            }
            if (model.UseSingleLayer)
            {
                if (model.UseRange)
                {
                    ColoredLayerCreator.CreateLayer(acCurDb, model.ContourLayerName, ResourceConstants.ReadInt32(80452) != 0, model.ContourLayerColor);
                }
                else
                {
                    model.ContourLayerName = SingletonHolder06815.FormatMessage(model.Name) + StringTable.ReadInternedString(29131) + model.Elevation.ToString();
                    ColoredLayerCreator.CreateLayer(acCurDb, model.ContourLayerName, ResourceConstants.ReadInt32(80456) != 0, model.ContourLayerColor);
                }
            }
            // Levels come from BuildAlignedSteps between MinElevation and MaxElevation at the
            // model's interval. If neither UseRange nor UseSingleLevel is set, levels stays empty
            // and no contour is traced.
            if (model.UseRange)
                levels = BuildAlignedSteps(model.MinElevation, model.MaxElevation, interval, ResourceConstants.ReadDouble(80460));
            if (model.UseSingleLevel)
                levels = new List<double> { model.Elevation };
            if (model.UseElevationColors)
            {
                if (model.UseRange)
                {
                    // With elevation colours, the range list is rebuilt with its own fourth
                    // argument from the table and replaces the list built just above.
                    levels = BuildAlignedSteps(model.MinElevation, model.MaxElevation, interval, ResourceConstants.ReadDouble(80468));
                    ColoredLayerCreator.CreateLayer(acCurDb, model.ColorLayerName, ResourceConstants.ReadInt32(80476) != 0, model.ColorLayerColor);
                }
                else
                {
                    model.ContourLayerName = SingletonHolder06815.FormatMessage(model.Name) + StringTable.ReadInternedString(29131) + model.Elevation.ToString();
                    ColoredLayerCreator.CreateLayer(acCurDb, model.ContourLayerName, ResourceConstants.ReadInt32(80480) != 0, model.ContourLayerColor);
                }
            }
            if (model.AddLabels)
                ColoredLayerCreator.CreateLayer(acCurDb, model.LabelLayerName, ResourceConstants.ReadInt32(80484) != 0, model.LabelLayerColor);

            // Lowers the vertices that lie exactly on a contour level
            foreach (double level in levels)
            {
                // For each level, sortedPoints are passed through ElevationBucket.AdjustPoint and
                // the triangle corners whose Z equals the level are shifted by table offsets. This
                // runs before indexing, so both lists hold the adjusted values when indices are
                // assigned.
                var bucket = new ElevationBucket();
                bucket.Elevation = level;
                sortedPoints = sortedPoints.Select<Point3d, Point3d>(bucket.AdjustPoint).ToList();

                foreach (Triangle2 tri in triangles)
                {
                    // The test is exact floating-point equality, so a corner that is only a tiny
                    // amount off the level is left unchanged.
                    if (tri.P1.Z == bucket.Elevation)
                        tri.P1 = new Point3d(tri.P1.X, tri.P1.Y, tri.P1.Z - ResourceConstants.ReadDouble(80488));
                    if (tri.P2.Z == bucket.Elevation)
                        tri.P2 = new Point3d(tri.P2.X, tri.P2.Y, tri.P2.Z - ResourceConstants.ReadDouble(80496));
                    if (tri.P3.Z == bucket.Elevation)
                        tri.P3 = new Point3d(tri.P3.X, tri.P3.Y, tri.P3.Z - ResourceConstants.ReadDouble(80504));
                }

                done += ResourceConstants.ReadInt32(80512);
                // Both counters are cast to double before dividing, so the fraction is not
                // truncated by integer division; the fraction is then scaled by a table factor.
                double percent = (double)done / (double)total * ResourceConstants.ReadDouble(80516);
                StatusBarProgressReporter.UpdateProgress(message, percent);
                // Refresh and DoEvents let the host interface repaint and handle pending messages
                // during this long loop.
                PendingUiEventsProcessor.Refresh();
                WinFormsEventPump.DoEvents();
            }
            meter.Stop();

            // Builds the edges of the triangles
            message = SlotHolder076.FormatValue(StringTable.ReadInternedString(132007));
            total = triangles.Count;
            done = ResourceConstants.ReadInt32(80524);
            meter = new ProgressMeter();
            meter.Start(message);
            meter.SetLimit(triangles.Count);

            var edges = new List<Edge2>();
            // A fresh index map is created for this run before it is filled from the sorted
            // points.
            state.PointIndices = new();
            // AddIndex is called once per sorted point for its effect on state.PointIndices. The
            // list of bool results is built only to force the parallel query to run.
            sortedPoints.AsParallel().Select<Point3d, bool>(state.AddIndex).ToList();

            foreach (Triangle2 tri in triangles)
            {
                // SetIndices reads the index map, so the map must be complete at this point. The
                // three edges then pair corners 1-2, 3-1 and 2-3 by index.
                tri.SetIndices(state.PointIndices);
                edges.Add(new Edge2(tri.Index1, tri.Index2));
                edges.Add(new Edge2(tri.Index3, tri.Index1));
                edges.Add(new Edge2(tri.Index2, tri.Index3));
                meter.MeterProgress();

                done += ResourceConstants.ReadInt32(80528);
                double percent = (double)done / (double)total * ResourceConstants.ReadDouble(80532);
                StatusBarProgressReporter.UpdateProgress(message, percent);
                PendingUiEventsProcessor.Refresh();
                WinFormsEventPump.DoEvents();
            }
            meter.Stop();

            // Resolves the points of the edges
            message = SlotHolder076.FormatValue(StringTable.ReadInternedString(132028));
            total = edges.Count;
            done = ResourceConstants.ReadInt32(80540);
            meter = new ProgressMeter();
            meter.Start(message);
            meter.SetLimit(edges.Count);

            foreach (Edge2 edge in edges)
            {
                // UpdatePoints resolves the edge's index pair against sortedPoints, so each edge
                // holds current coordinates before the levels are traced.
                edge.UpdatePoints(sortedPoints);
                meter.MeterProgress();

                done += ResourceConstants.ReadInt32(80544);
                double percent = (double)done / (double)total * ResourceConstants.ReadDouble(80548);
                StatusBarProgressReporter.UpdateProgress(message, percent);
                PendingUiEventsProcessor.Refresh();
                WinFormsEventPump.DoEvents();
            }
            meter.Stop();

            // Main task: traces the contours level by level
            message = SlotHolder076.FormatValue(StringTable.ReadInternedString(132007));
            total = levels.Count;
            done = ResourceConstants.ReadInt32(80556);
            meter = new ProgressMeter();
            meter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(132049)));
            meter.SetLimit(levels.Count);

            foreach (double level in levels)
            {
                var levelBucket = new EdgeLevelBucket();
                levelBucket.Elevation = level;
                // Only edges accepted by EdgeLevelBucket.InElevationRange take part in this level.
                // This copy is used up as edges are chained, while the full edges list stays
                // intact for the next level.
                List<Edge2> levelEdges = edges.Where(levelBucket.InElevationRange).ToList();

                foreach (Edge2 edge in levelEdges)
                {
                    // Points are re-resolved first because an earlier edge at this level may have
                    // replaced a shared sortedPoints entry. An end point lying on the level is
                    // shifted in sortedPoints itself, so every other edge using that index sees
                    // the change on its next UpdatePoints.
                    edge.UpdatePoints(sortedPoints);
                    if (edge.EndPoint.Z == levelBucket.Elevation)
                    {
                        sortedPoints[edge.EndIndex] = new Point3d(edge.EndPoint.X, edge.EndPoint.Y, edge.EndPoint.Z - ResourceConstants.ReadDouble(80568));
                        edge.EndPoint = sortedPoints[edge.EndIndex];
                    }
                }

                var segments = new List<ContourSegment>();
                // Each pass builds one chain: it seeds the chain with two edges taken from table
                // positions and removes them from the pool. It then grows the chain while the
                // IndexOfEdge result keeps meeting the table test, so every pass shrinks
                // levelEdges.
                while (levelEdges.Count > ResourceConstants.ReadInt32(80624))
                {
                    var chain = new List<Edge2>();
                    chain.Add(levelEdges[ResourceConstants.ReadInt32(80576)]);
                    chain.Add(levelEdges[ResourceConstants.ReadInt32(80580)]);
                    // current is a copy of the chain's first edge and acts as the search key for
                    // ContainsEdge, IndexOfEdge and FindEdge. If the first pool test matches the
                    // table value, the chain is reversed so the search continues from its other
                    // end.
                    Edge2 current = chain.First().Copy();

                    levelEdges.RemoveAt(ResourceConstants.ReadInt32(80584));
                    levelEdges.RemoveAt(ResourceConstants.ReadInt32(80588));

                    if ((ContainsEdge(current, levelEdges) ? 1 : 0) == ResourceConstants.ReadInt32(80592))
                    {
                        chain.Reverse();
                        current = chain.First().Copy();
                    }

                    int position = IndexOfEdge(current, levelEdges);
                    while ((position == ResourceConstants.ReadInt32(80616) ? 1 : 0) == ResourceConstants.ReadInt32(80620))
                    {
                        // The edge matching current is removed first. The found position is then
                        // rounded down to a multiple of a table value, and the edge at that
                        // position joins the chain at a table index and leaves the pool.
                        levelEdges.Remove(FindEdge(current, levelEdges));
                        position -= position % ResourceConstants.ReadInt32(80596);
                        Edge2 next = levelEdges[position];
                        chain.Insert(ResourceConstants.ReadInt32(80600), next);
                        levelEdges.Remove(next);

                        // If current is found in the chain under the table test, the key is
                        // cleared; otherwise it moves to the chain's new first edge.
                        if ((IndexOfEdge(current, chain) == ResourceConstants.ReadInt32(80604) ? 1 : 0) == ResourceConstants.ReadInt32(80608))
                            current = null;
                        else
                            current = chain.First().Copy();

                        // When the new key fails the table test against the pool, the chain is
                        // reversed so the next search starts from its other end.
                        if (IndexOfEdge(current, levelEdges) == ResourceConstants.ReadInt32(80612))
                        {
                            chain.Reverse();
                            current = chain.First().Copy();
                        }
                        position = IndexOfEdge(current, levelEdges);
                    }
                    // The finished chain becomes one segment at this level, resolved against the
                    // current sortedPoints.
                    segments.Add(new ContourSegment(chain, levelBucket.Elevation, sortedPoints));
                }

                // Iterates between segments
                foreach (ContourSegment segment in segments)
                {
                    // The polyline is built from the segment using the contour interval and three
                    // table values. It is created for every segment, but only the elevation-colour
                    // branch disposes it through using.
                    Polyline polyline = segment.GetPolyLineFromContourSegment(interval, ResourceConstants.ReadDouble(80628),
                        ResourceConstants.ReadDouble(80636), ResourceConstants.ReadDouble(80644));
                    string layerName = "";
                    int type = ResourceConstants.ReadInt32(80652);

                    // Segments are drawn only when UseRange or UseSingleLevel is set. Each branch
                    // chooses the layer, type and colour for its mode.
                    if (model.UseRange || model.UseSingleLevel)
                    {
                        if (model.UseRange && model.UseElevationColors)
                        {
                            layerName = model.ColorLayerName;
                            // The colour is derived from the segment level within
                            // ColorMinElevation and ColorMaxElevation. The xdata records the app
                            // name, a type string and the source layer name.
                            ElevationColor color = TerrainCadExporter.CreateElevationColor(model.ColorMinElevation, model.ColorMaxElevation, segment.Level);
                            var xdata = new ResultBuffer();
                            type = ResourceConstants.ReadInt32(80656);
                            xdata.Add(new TypedValue(ResourceConstants.ReadInt32(80660), CYLAVIO.Settings.XdataApps.ContXDataApp));
                            xdata.Add(new TypedValue(ResourceConstants.ReadInt32(80664), StringTable.ReadInternedString(131859) + type.ToString()));
                            xdata.Add(new TypedValue(ResourceConstants.ReadInt32(80668), model.SourceLayer.Name));

                            using (polyline)
                            {
                                // A polyline is kept when it has at least the table count of
                                // vertices; below that count it is kept only if its length exceeds
                                // a table threshold. The same test guards the other two branches.
                                if ((polyline.NumberOfVertices >= ResourceConstants.ReadInt32(80672)
                                    ? ResourceConstants.ReadInt32(80684)
                                    : polyline.Length > ResourceConstants.ReadDouble(80676) ? 1 : 0) != 0)
                                {
                                    ObjectId polylineId = AddContourPolyline(polyline, segment.Level, type, layerName, color, xdata);
                                    if (model.AddLabels)
                                        AddPolylineElevationLabels(polylineId, color, model.LabelLayerName, model.Name, model.LabelTextStyle,
                                            model.LabelHeight, model.LabelSpacing, model.LabelDecimals);
                                }
                            }
                        }
                        else if (model.UseRange && model.UseMajorMinor)
                        {
                            // IsAlignedToInterval decides major or minor from the level, Interval
                            // and MajorEvery, and a type of 0 selects the major layer.
                            type = IsAlignedToInterval(segment.Level, model.Interval, model.MajorEvery)
                                ? ResourceConstants.ReadInt32(80692)
                                : ResourceConstants.ReadInt32(80688);
                            layerName = type == 0 ? model.MajorLayerName : model.MinorLayerName;

                            if ((polyline.NumberOfVertices >= ResourceConstants.ReadInt32(80696)
                                ? ResourceConstants.ReadInt32(80708)
                                : polyline.Length > ResourceConstants.ReadDouble(80700) ? 1 : 0) != 0)
                            {
                                ObjectId polylineId = AddContourPolyline(polyline, segment.Level, type, layerName, model.SourceLayer.Name);
                                // When AddLabels is set, labels are added only if type equals a
                                // table value; when it is off, a table flag decides instead.
                                if ((!model.AddLabels
                                    ? ResourceConstants.ReadInt32(80716)
                                    : type == ResourceConstants.ReadInt32(80712) ? 1 : 0) != 0)
                                    AddLabelsAlongPolyline(polylineId, model.LabelLayerName, model.Name, model.LabelTextStyle,
                                        model.LabelHeight, model.LabelSpacing, model.LabelDecimals);
                            }
                        }
                        else
                        {
                            // Every other drawn case, such as a single level or a range without
                            // colours or major/minor, writes to ContourLayerName, which may have
                            // been rebuilt from the elevation above.
                            type = ResourceConstants.ReadInt32(80720);
                            layerName = model.ContourLayerName;

                            if ((polyline.NumberOfVertices >= ResourceConstants.ReadInt32(80724)
                                ? ResourceConstants.ReadInt32(80736)
                                : polyline.Length > ResourceConstants.ReadDouble(80728) ? 1 : 0) != 0)
                            {
                                ObjectId polylineId = AddContourPolyline(polyline, segment.Level, type, layerName, model.SourceLayer.Name);
                                if ((!model.AddLabels
                                    ? ResourceConstants.ReadInt32(80744)
                                    : type == ResourceConstants.ReadInt32(80740) ? 1 : 0) != 0)
                                    AddLabelsAlongPolyline(polylineId, model.LabelLayerName, model.Name, model.LabelTextStyle,
                                        model.LabelHeight, model.LabelSpacing, model.LabelDecimals);
                            }
                        }
                    }
                }

                // Unlike the earlier loops, this final loop updates the status bar and meter once
                // per level but does not pump interface events.
                done += ResourceConstants.ReadInt32(80748);
                double percent = (double)done / (double)total * ResourceConstants.ReadDouble(80752);
                StatusBarProgressReporter.UpdateProgress(message, percent);
                meter.MeterProgress();
            }
            meter.Stop();
        }
    }
}
