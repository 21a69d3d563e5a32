/*
 * Computes cut and fill volumes between two TIN surfaces over the area where their bounding
 * rectangles overlap, running the work as a chain of progress-reporting tasks. drawVolumeSurfaceBG
 * builds nine task descriptors. Each one reads its inputs by key from one shared dictionary: the
 * seeded view-model values plus the OutputKey names of earlier tasks. The chain loads each
 * surface's triangle faces, indexes them, and filters them to the overlap. It then merges the
 * shared points into one elevation cloud and meshes it, clipping to a picked polyline when one is
 * set. Results are written back through the static view model that the task methods share.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.Strtree;
using Singletons;
using CYLAVIO.Models.Topography;
using CYLAVIO.ProgressBar;
using CYLAVIO.ViewModels.Topography_VMs;
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet.Geometry;
using Database = Teigha.DatabaseServices.Database;
using Exception = System.Exception;
using Geometry = NetTopologySuite.Geometries.Geometry;
using Polygon = NetTopologySuite.Geometries.Polygon;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Static helper; the task methods read the same view model, so drawVolumeSurfaceBG must assign
    /// it before the tasks run.
    /// </summary>
    public class SurfaceVolumeHelper
    {
        /// <summary>
        /// View model captured by drawVolumeSurfaceBG. GenerateMeshAndGetTriFaces, CalculateVolumes
        /// and UpdateViewModel read and write through it, so it holds the most recently passed
        /// instance.
        /// </summary>
        private static CompareTIN_VM _vm;
        /// <summary>
        /// Entry point: checks that the two surfaces overlap, then hands the task chain to a
        /// progress window; on no overlap it only clears the report flag.
        /// </summary>
        public static void drawVolumeSurfaceBG(CompareTIN_VM vm1)
        {
            _vm = vm1;
            string commandName = CYLAVIOCommands.VOL;

            // The statistics supply each surface's XY bounds, which define the rectangles compared
            // below.
            TinStatistics slopeAreaResult1 = (_vm.Surface1SlopeArea.CalculateSlopeAreaStats());
            TinStatistics slopeAreaResult2 = (_vm.Surface2SlopeArea.CalculateSlopeAreaStats());

            Extents3d extents1 = new Extents3d(
                new Point3d(slopeAreaResult1.XMin, slopeAreaResult1.YMin, ResourceConstants.ReadDouble(123236)),
                new Point3d(slopeAreaResult1.XMax, slopeAreaResult1.YMax, ResourceConstants.ReadDouble(123244)));

            Extents3d extents2 = new Extents3d(
                new Point3d(slopeAreaResult2.XMin, slopeAreaResult2.YMin, ResourceConstants.ReadDouble(123252)),
                new Point3d(slopeAreaResult2.XMax, slopeAreaResult2.YMax, ResourceConstants.ReadDouble(123260)));

            // Create polygons from the extents
            Polygon e1 = TinHelpers.SurfaceTinProcessor.CreateRectanglePolygon(
                new Coordinate(slopeAreaResult1.XMin, slopeAreaResult1.YMin),
                new Coordinate(slopeAreaResult1.XMax, slopeAreaResult1.YMax));
            // Both rectangles are built from min/max corners, so e1 and e2 are axis-aligned boxes
            // in plan view.
            Polygon e2 = TinHelpers.SurfaceTinProcessor.CreateRectanglePolygon(
                new Coordinate(slopeAreaResult2.XMin, slopeAreaResult2.YMin),
                new Coordinate(slopeAreaResult2.XMax, slopeAreaResult2.YMax));

            // Overlap of the two boxes; for example (0,0)-(10,10) and (5,5)-(20,20) give the box
            // (5,5)-(10,10). Boxes that only touch give a line or point, not an empty result, so
            // they still pass the check below.
            Geometry intersectionOf2Extents = e1.Intersection(e2);

            // For a box overlap the envelope has the same bounds as the geometry; it is passed on
            // so later tasks can run rectangle queries against the indexes.
            Envelope geometryIntersectionEnvelope = intersectionOf2Extents.EnvelopeInternal;


            // Check if extents intersect
            if (intersectionOf2Extents.IsEmpty)
            {
                // Disjoint extents end here with the report flag false; no tasks are created and
                // no window is shown.
                vm1.drawVolumeSurfaceBGReport = false;
                return;
            }

            // Prepare task inputs
            var taskInputs = new Dictionary<string, object>()
            {
                { "realFileLocation1", _vm.Surface1SlopeArea.Name },
                { "realFileLocation2", _vm.Surface2SlopeArea.Name },
                { "intersectionOf2Extents", intersectionOf2Extents },
                { "geometryIntersectionEnvelope", geometryIntersectionEnvelope },
                { "showProgress", _vm.ShowProgress },
                { "intersectionPoly", _vm.IntersectionPoly },
                { "surfaceComparison", _vm.SurfaceComparison },
                { "drawPoints", _vm.DrawPoints },
                { "centerPoint", _vm.CenterPoint },
                { "distanceBetweenTriFaces", _vm.DistanceBetweenTriFaces }
            };
            //  Task 1
            var getTriangulatedFacesTask1 = new TaskInfo
            {
                Name = "Generate Triangle Faces for Both Surfaces",
                Execute = (inputs, reportProgress) =>
                {
                    // Name of the first surface, taken from the view model's slope-area object and
                    // matched against the drawing's TIN datasets.
                    string sourceTinName = inputs["realFileLocation1"] as string;
                    reportProgress(10, "Generate Triangle Faces for 1st Surface");
                    // FirstOrDefault yields null when no dataset has this name, and the ObjectIds
                    // access below then throws.
                    TinDataset tin1 = TinHelpers.SurfaceTinProcessor.GetTinDatasets()
                        .Where(tin => tin.Name == sourceTinName)
                        .FirstOrDefault();
                    ObjectIdCollection tin1Ids = new ObjectIdCollection(tin1.ObjectIds);
                    // Converts the dataset's entities into triangle faces, using a tolerance read
                    // from resource constants.
                    List<TriFace> surface1Faces = TinHelpers.SurfaceTinProcessor.GetTriFacesFromEntities(tin1Ids, ResourceConstants.ReadDouble(234084));
                    reportProgress(40, "Triangle Faces Generated");

                    string targetTinName = inputs["realFileLocation2"] as string;
                    reportProgress(50, "Generate Triangle Faces for 2nd Surface");
                    // Same lookup for the second surface; a missing name fails the same way as for
                    // the first.
                    TinDataset tin2 = TinHelpers.SurfaceTinProcessor.GetTinDatasets()
                        .Where(tin => tin.Name == targetTinName)
                        .FirstOrDefault();
                    ObjectIdCollection tin2Ids = new ObjectIdCollection(tin2.ObjectIds);
                    List<TriFace> surface2Faces = TinHelpers.SurfaceTinProcessor.GetTriFacesFromEntities(tin2Ids, ResourceConstants.ReadDouble(234100));
                    reportProgress(90, "Triangle Faces Generated");
                    reportProgress(100, "Generating Triangle Faces Completed");

                    // Both face lists travel as one tuple under OutputKey "surfaceFaces"; later
                    // tasks cast back to exactly this tuple type.
                    return (surface1Faces, surface2Faces);
                },
                DependsOn = new List<string>() { "realFileLocation1", "realFileLocation2" },
                OutputKey = "surfaceFaces"
            };
            //   Task 2
            var buildSpatialIndexTask2 = new TaskInfo
            {
                Name = "Build Spatial Index for Both Surfaces",
                Execute = (inputs, reportProgress) =>
                {
                    // The cast must match the stored tuple type exactly, or it throws
                    // InvalidCastException.
                    var (surface1Faces, surface2Faces) = ((List<TriFace>, List<TriFace>))inputs["surfaceFaces"];
                    reportProgress(10, "Building Spatial Index for 1st Surface");
                    // STR-tree over every face of a surface, so the filter step can query by
                    // envelope instead of scanning all faces.
                    STRtree<TriFace> surface1FacesSpatialIndex = TinHelpers.SurfaceTinProcessor.createSpatialIndex(surface1Faces);
                    reportProgress(50, "Building Spatial Index for 1st Surface Successful");
                    reportProgress(50, "Building Spatial Index for 2nd Surface");
                    STRtree<TriFace> surface2FacesSpatialIndex = TinHelpers.SurfaceTinProcessor.createSpatialIndex(surface2Faces);
                    reportProgress(100, "Building Spatial Index for 2nd Surface Successful");

                    // Stored under "surfaceFacesSpatialIndex"; the mesh step also reads these
                    // whole-surface indexes.
                    return (surface1FacesSpatialIndex, surface2FacesSpatialIndex);
                },
                DependsOn = new List<string>() { "surface1Faces", "surface2Faces" },
                OutputKey = "surfaceFacesSpatialIndex"
            };
            //    Task 3
            var filterTriFacesTask3 = new TaskInfo
            {
                Name = "Filter Surface Faces Within Intersection Geometry",
                Execute = (inputs, reportProgress) =>
                {
                    var (surface1FacesSpatialIndex, surface2FacesSpatialIndex) = ((STRtree<TriFace>, STRtree<TriFace>))inputs["surfaceFacesSpatialIndex"];
                    // The overlap box from the initial check, seeded into the shared inputs before
                    // any task ran.
                    var intersectionGeometry = inputs["intersectionOf2Extents"] as Geometry;
                    reportProgress(10, "Filtering Intersecting or Contained Triangles 1st Surface");
                    // Keeps only the first surface's faces selected against the overlap geometry,
                    // which shrinks the work for every later step.
                    List<TriFace> intersectingTriFaces1 = TinHelpers.SurfaceTinProcessor.FindIntersectingTriFaces1(surface1FacesSpatialIndex, intersectionGeometry);
                    reportProgress(50, "Filtering Intersecting or Contained Triangles 1st Surface Completed");
                    reportProgress(50, "Filtering Intersecting or Contained Triangles 2nd Surface");
                    List<TriFace> intersectingTriFaces2 = TinHelpers.SurfaceTinProcessor.FindIntersectingTriFaces1(surface2FacesSpatialIndex, intersectionGeometry);
                    reportProgress(100, "Filtering Intersecting or Contained Triangles 2nd Surface Completed");

                    // Filtered lists are stored under "intersectingTriFaces"; the coordinate task
                    // reads them directly.
                    return (intersectingTriFaces1, intersectingTriFaces2);
                },
                DependsOn = new List<string>() { "surfaceFacesSpatialIndex", "intersectionOf2Extents" },
                OutputKey = "intersectingTriFaces"
            };
            //    Task 4
            var buildSpatialIndexTask4 = new TaskInfo
            {
                Name = "Build Spatial Index for Filtered Faces",
                Execute = (inputs, reportProgress) =>
                {
                    var (intersectingTriFaces1, intersectingTriFaces2) = ((List<TriFace>, List<TriFace>))inputs["intersectingTriFaces"];
                    reportProgress(10, "Building Spatial Index for Filtered Faces of 1st Surface");
                    // Second index built only over the filtered faces, so the envelope queries
                    // that follow scan fewer entries.
                    STRtree<TriFace> intersectingSpatialIndex1 = TinHelpers.SurfaceTinProcessor.createSpatialIndex(intersectingTriFaces1);
                    reportProgress(50, "Building Spatial Index for Filtered Faces of 1st Surface Successful");
                    reportProgress(50, "Building Spatial Index for Filtered Faces of 2nd Surface");
                    STRtree<TriFace> intersectingSpatialIndex2 = TinHelpers.SurfaceTinProcessor.createSpatialIndex(intersectingTriFaces2);
                    reportProgress(100, "Building Spatial Index for Filtered Faces of 2nd Surface Successful");

                    return (intersectingSpatialIndex1, intersectingSpatialIndex2);
                },
                DependsOn = new List<string>() { "intersectingTriFaces" },
                OutputKey = "intersectingTriFacesSpatialIndex"
            };
            //    Task 5
            var intersectGeometryTask5 = new TaskInfo
            {
                Name = "Intersect Surface Geometries",
                Execute = (inputs, reportProgress) =>
                {
                    // One factory is shared by both unions so the two merged geometries use the
                    // same settings before they are intersected.
                    GeometryFactory geometryFactory = new GeometryFactory();
                    var (intersectingSpatialIndex1, intersectingSpatialIndex2) = ((STRtree<TriFace>, STRtree<TriFace>))inputs["intersectingTriFacesSpatialIndex"];
                    // Envelope of the overlap box; it limits which indexed faces each union
                    // gathers.
                    var envelope = inputs["geometryIntersectionEnvelope"] as Envelope;
                    reportProgress(10, "Merging Triangles of 1st Surface");
                    // Merges the first surface's faces within the envelope into one footprint
                    // geometry.
                    Geometry surface1Geometry = TinHelpers.SurfaceTinProcessor.UnionTriFacesInEnvelope(intersectingSpatialIndex1, envelope, geometryFactory);
                    reportProgress(40, "Merging Triangles of 2nd Surface");
                    Geometry surface2Geometry = TinHelpers.SurfaceTinProcessor.UnionTriFacesInEnvelope(intersectingSpatialIndex2, envelope, geometryFactory);
                    reportProgress(70, "Intersecting Surface Geometries");
                    // Area covered by both merged surfaces. The mesh step takes its boundary
                    // coordinates from this when no intersection polyline is set.
                    Geometry intersectionGeometry = surface1Geometry.Intersection(surface2Geometry);
                    reportProgress(100, "Intersecting Surface Geometries Completed");

                    return intersectionGeometry;
                },
                DependsOn = new List<string>() { "intersectingTriFaces1", "intersectingTriFaces2", "geometryIntersectionEnvelope" },
                OutputKey = "intersectionGeometry"
            };
            //     Task 6
            var generateCoordinatesTask6 = new TaskInfo
            {
                Name = "Generate Coordinates for Overlapping Triangles",
                Execute = (inputs, reportProgress) =>
                {
                    reportProgress(5, "Generate Coordinates");
                    var (intersectingSpatialIndex1, intersectingSpatialIndex2) = ((STRtree<TriFace>, STRtree<TriFace>))inputs["intersectingTriFacesSpatialIndex"];
                    var (intersectingTriFaces1, intersectingTriFaces2) = ((List<TriFace>, List<TriFace>))inputs["intersectingTriFaces"];
                    reportProgress(20, "Collecting Shared Coordinates");
                    // Collects the XY points shared between the first surface's filtered faces and
                    // the second surface's index, as a set so repeats appear once.
                    HashSet<Coordinate> sharedCoordinates = TinHelpers.SurfaceTinProcessor.GetSharedCoordinates(intersectingTriFaces1, intersectingSpatialIndex2);
                    reportProgress(40, "Getting Elevations from 1st Surface");
                    // Looks up each shared point on the first surface's filtered triangles to
                    // attach a surface-1 elevation.
                    List<CoordinateZ> coordinateDictionary1 = sharedCoordinates.GetPointsInPolygon(intersectingSpatialIndex1);
                    reportProgress(60, "Getting Elevations from 2nd Surface");
                    List<CoordinateZ> coordinateDictionary2 = sharedCoordinates.GetPointsInPolygon(intersectingSpatialIndex2);
                    reportProgress(80, "Combining Coordinates");
                    // Combines the two elevation lists into one list of points; the mesh step
                    // reads this list as its vertex cloud.
                    List<CoordinateZ> combinedCoordinateDictionary = coordinateDictionary1.MergeCoordinates(coordinateDictionary2);
                    reportProgress(100, "Generating Coordinates Completed");

                    // Stored under "coordinateDictionary1", the key GenerateMeshAndGetTriFaces
                    // reads.
                    return combinedCoordinateDictionary;
                },
                DependsOn = new List<string>() { "intersectingTriFacesSpatialIndex", "coordinateDictionary2" },
                OutputKey = "coordinateDictionary1"
            };
            //     Task 7
            var generateMeshTask7 = new TaskInfo
            {
                Name = "Generate Mesh and Get TriFaces",
                Execute = GenerateMeshAndGetTriFaces,
                DependsOn = new List<string>() { "coordinateDictionary1", "showProgress", "intersectionPoly", "intersectionGeometry" },
                OutputKey = "triFaces1"
            };
            //     Task 8
            var calculateSummationTask8 = new TaskInfo
            {
                Name = "Calculate Volume and Areas",
                Execute = CalculateVolumes,
                DependsOn = new List<string>() { "triFaces1" },
                OutputKey = "calculatedResults"
            };
            //     Task 9
            var updateViewModelTask9 = new TaskInfo
            {
                Name = "Calculate Volume and Areas",
                Execute = UpdateViewModel,
                DependsOn = new List<string>() { "triFaces1", "surfaceComparison" },
                OutputKey = null
            };

            // List order matches the data flow, because each task reads keys written by the tasks
            // listed before it.
            var tasks = new List<TaskInfo>()
            {
                getTriangulatedFacesTask1,
                buildSpatialIndexTask2,
                filterTriFacesTask3,
                buildSpatialIndexTask4,
                intersectGeometryTask5,
                generateCoordinatesTask6,
                generateMeshTask7,
                calculateSummationTask8,
                updateViewModelTask9,
            };
            // The progress view model runs the chain with the seeded inputs; the window only
            // displays its progress.
            var viewModel = new TaskProgressViewModel(new ProgressBar.ProgressBar());
            var waitingScreen = new TaskProgressWindow(viewModel);
            viewModel.ExecuteTasks(tasks, taskInputs);
            // ShowDialog keeps this method waiting until the progress window closes.
            bool? result = waitingScreen.ShowDialog();
        }
        /// <summary>
        /// Positional-input variant: reads a coordinates file path from inputs[0] and returns the
        /// faces extracted from that file.
        /// </summary>
        public static object GetTriFaces(object[] inputs, Action<int, string> reportProgress)
        {
            string surface1CombinedTriCoordinatesFile = inputs[0] as string;
            reportProgress(10, $"Steps to generate faces from {surface1CombinedTriCoordinatesFile}");
            var surface1TriFaces = TinHelpers.SurfaceTinProcessor.extractTriFacesFromTriCoordinatesFile(surface1CombinedTriCoordinatesFile);
            reportProgress(100, $"Building faces from {surface1CombinedTriCoordinatesFile} is completed!!!");

            return surface1TriFaces;
        }
        /// <summary>
        /// Positional-input variant that indexes one face list; a non-list inputs[0] becomes null
        /// through the as-cast before it is indexed.
        /// </summary>
        public static object BuildSpatialIndex( object[] inputs, Action<int, string> reportProgress)
        {
            var surface1TriFaces = inputs[0] as List<TriFace>;
            reportProgress(10, "Building Spatial Index");
            var surface1FacesSpatialIndex = TinHelpers.SurfaceTinProcessor.createSpatialIndex(surface1TriFaces);
            reportProgress(100, "Building Spatial Index Successful");

            return surface1FacesSpatialIndex;
        }
        /// <summary>
        /// Positional-input variant of the filter step for a single surface: inputs[0] is the face
        /// index, inputs[1] the geometry to filter against.
        /// </summary>
        public static object GetIntersectingOrContainedTRiFaces( object[] inputs, Action<int, string> reportProgress)
        {
            var surface1FacesSpatialIndex = inputs[0] as STRtree<TriFace>;
            var intersectionGeometry = inputs[1] as Geometry;

            reportProgress(10, "Filtering Intersecting or Contained Triangles 1st Surface");
            var intersectingTriFaces1 = TinHelpers.SurfaceTinProcessor.FindIntersectingTriFaces1(surface1FacesSpatialIndex, intersectionGeometry);
            reportProgress(100, "Filtering Intersecting or Contained Triangles Completed");

            return intersectingTriFaces1;
        }
        /// <summary>
        /// Task 7. Meshes the merged elevation cloud and returns its triangle faces, clipped to the
        /// intersection polyline when one is set. Boundary points also get elevations from both
        /// surfaces; any failure throws and stops the chain.
        /// </summary>
        public static object GenerateMeshAndGetTriFaces(Dictionary<string, Object> inputs, Action<int, string> reportProgress)
        {
            // Get inputs
            var coordinateDictionary1 = inputs["coordinateDictionary1"] as List<CoordinateZ>;
            // These unboxing casts throw when a key is missing or holds another type, so the
            // seeded inputs must keep these exact types.
            var showProgress = (bool)inputs["showProgress"];
            // ObjectId.Null means no boundary polyline was given; this selects both the boundary
            // source and whether clipping happens.
            var intersectionPoly = (ObjectId)inputs["intersectionPoly"];
            var intersectionGeometry = inputs["intersectionGeometry"] as Geometry;

            reportProgress(10, "Generate Mesh and Get TriFaces");

            // Convert to TriangleNet vertices
            var vertices1 = coordinateDictionary1.ConvertToVertices();

            var vertices2 = new List<Vertex>();
            // Elevation range of the cloud; Min and Max throw on an empty vertex list.
            var minElevation = vertices1.Min(vertex => vertex.Z);
            var maxElevation = vertices1.Max(vertex => vertex.Z);

            // The whole-surface indexes from the second task, used here to give elevations to the
            // boundary points.
            var spatialIndexes = ((STRtree<TriFace>, STRtree<TriFace>))inputs["surfaceFacesSpatialIndex"];
            var intersectingTriFaces1 = spatialIndexes.Item1;
            var intersectingTriFaces2 = spatialIndexes.Item2;

            var coordinateDictionary2 = new List<Coordinate>();
            List<CoordinateZ> coordinateDictionary1_1;
            List<CoordinateZ> coordinateDictionary2_1;
            List<CoordinateZ> combinedCoordinateDictionary;

            // Create coordinates from intersection
            if (intersectionPoly != ObjectId.Null)
            {
                // With a polyline, its vertices are the boundary points.
                Point3dCollection points = intersectionPoly.GetPointsInPolyline();
                foreach (Point3d point3d in points)
                {
                    vertices2.Add(new Vertex(point3d.X, point3d.Y));
                    coordinateDictionary2.Add(new Coordinate(point3d.X, point3d.Y));
                }
            }
            else
            {
                // Without one, every coordinate of the overlap footprint is used; a polygon ring
                // repeats its first coordinate at the end.
                foreach (Coordinate geometryPoint in intersectionGeometry.Coordinates)
                {
                    vertices2.Add(new Vertex(geometryPoint.X, geometryPoint.Y));
                    coordinateDictionary2.Add(new Coordinate(geometryPoint.X, geometryPoint.Y));
                }
            }
            // Looks up each boundary point's elevation on the first surface, then the second, and
            // merges the two results.
            coordinateDictionary1_1 = coordinateDictionary2.GetPointsInPolygon(intersectingTriFaces1);
            coordinateDictionary2_1 = coordinateDictionary2.GetPointsInPolygon(intersectingTriFaces2);
            combinedCoordinateDictionary = coordinateDictionary1_1.MergeCoordinates(coordinateDictionary2_1);

            // The first fill only collected plan positions; the list is rebuilt so each boundary
            // vertex carries its merged elevation.
            vertices2.Clear();
            foreach (CoordinateZ coordinate in combinedCoordinateDictionary)
            {
                var vertex = new Vertex(coordinate.X, coordinate.Y);
                vertex.Z = coordinate.Z;
                vertices2.Add(vertex);
            }

            // Repeats the first boundary vertex at the end to close the ring; an empty merged list
            // throws here on index 0.
            var closingVertex = new Vertex(combinedCoordinateDictionary[0].X, combinedCoordinateDictionary[0].Y);
            closingVertex.Z = combinedCoordinateDictionary[0].Z;
            vertices2.Add(closingVertex);
            reportProgress(15, "Boundary vertices prepared.");

            Contour contour = new Contour(vertices2, ResourceConstants.ReadInt32(123340), ResourceConstants.ReadInt32(123344) != 0);

            List<Segment> segments2 = new List<Segment>();

            // The mesh is built from the interior cloud only; a null mesh reports the failure and
            // throws, ending the chain.
            var mesh = vertices1.ConvertToGenericMesh();
            if (mesh == null)
            {
                reportProgress(10, "Failed to create mesh.");
                throw new Exception("Failed to create mesh.");
            }
            // Converts the mesh into a list of TriFace objects, the form that clipping and the
            // volume step use.
            var meshposition = mesh.Transpose();
            reportProgress(20, "Mesh created successfully.");

            // Boundary as a polyline: the picked entity when set, otherwise one built from the
            // footprint coordinates with a flag read from resource constants.
            Polyline skipPolyline = intersectionPoly != ObjectId.Null
                ? AcadUtilities.TransactHelper.GetEntity(intersectionPoly) as Polyline
                : coordinateDictionary2.ToPolyline(ResourceConstants.ReadInt32(123356) != 0);

            List<TriFace> triFaces1 = new List<TriFace>();
            // Only a picked polyline triggers clipping, using the view model's tolerance;
            // otherwise the faces are returned unclipped.
            if (intersectionPoly != ObjectId.Null)
                triFaces1 = meshposition.ClipToBoundary(mesh, skipPolyline, _vm.ClipTolerance);
            else
                triFaces1 = meshposition;

            // Drops faces whose area is below a threshold read from resource constants, so very
            // small triangles do not enter the volume sums.
            triFaces1.RemoveAll(u => u.Area < ResourceConstants.ReadDouble(234204));
            reportProgress(30, "Mesh processing complete.");

            return triFaces1;
        }
        /// <summary>
        /// Task 8. Sums cut and fill over the meshed faces and stores the record on the view model,
        /// setting the report flag even when it throws.
        /// </summary>
        private static object CalculateVolumes(Dictionary<string, Object> inputs, Action<int, string> reportProgress)
        {
            var triFaces1 = inputs["triFaces1"] as List<TriFace>;
            // A missing or mistyped "triFaces1" gives null here; the flag is still set before
            // throwing so the caller sees the report as finished.
            if(triFaces1 == null)
            {
                _vm.drawVolumeSurfaceBGReport = true;
                throw new InvalidOperationException("Calculation returned null results.");
            }
            reportProgress(30, "DEBUGGING");

            (double sumSurface1TopElevation, double sumSurface2BottomElevation
                , double totalCutVolume, double totalFillVolume) = CrossSectionDrawer.ComputeCutFill(triFaces1, ResourceConstants.ReadDouble(123372));
            reportProgress(50, "Completed calculation on geometry!!!");

            CutFillVolumeRecord calculatedResults = new CutFillVolumeRecord
                (sumSurface1TopElevation, sumSurface2BottomElevation, totalCutVolume, totalFillVolume);

            // The record goes to the view model directly, and the flag is set only after it is
            // assigned.
            _vm.volumeResult = calculatedResults;
            _vm.drawVolumeSurfaceBGReport = true;
            reportProgress(60, "DEBUGGING");

            return calculatedResults;
        }
        /// <summary>
        /// Task 9. Hands the final face list to the view model; it has no output key because no
        /// later task reads from it.
        /// </summary>
        private static Object UpdateViewModel(Dictionary<string, Object> inputs, Action<int, string> reportProgress)
        {
            reportProgress(40, "Updating ViewModel");

            // A hard cast, unlike the as-cast in CalculateVolumes, so a missing or mistyped entry
            // throws here.
            var triFaces1 = (List<TriFace>)inputs["triFaces1"];
            _vm.IntersectingTriFaces1 = triFaces1;
            return null;
        }
        /// <summary>
        /// Draws each coordinate as a point entity in the current space, all inside one
        /// transaction.
        /// </summary>
        public static void drawCoordinates(List<CoordinateZ> coords)
        {
            Database db = AcadUtilities.DBHelper.GetDwgDatabase();

            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                // The current space is opened for write once, and every point is appended to it.
                BlockTableRecord btr = (BlockTableRecord)acTrans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (var coord in coords)
                {
                    var myPoint = new DBPoint(new Point3d(coord.X, coord.Y, coord.Z));
                    btr.AppendEntity(myPoint);

                    // Each new point must be registered with the transaction, or it is not kept
                    // when the transaction commits.
                    acTrans.AddNewlyCreatedDBObject(myPoint, true);
                }

                // Single commit at the end; an exception before this leaves the using block
                // without a commit, so none of the points are kept.
                acTrans.Commit();
            }
        }
    }
}
