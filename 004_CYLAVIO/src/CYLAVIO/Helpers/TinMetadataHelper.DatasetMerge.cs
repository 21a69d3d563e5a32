/*
 * Merges two or more TIN datasets into one new TIN in the active drawing. Vertices from every
 * input's faces are pooled, deduplicated and re-triangulated with Triangle.NET, using constraint
 * options from the elevation settings. The resulting faces are written to the drawing with XData
 * holding the merged name and a fresh GUID key. The same key is stored with computed metadata so
 * the two can be matched. A shared progress window reports each phase and is disposed in the
 * finally block whichever way the method ends.
 */
using CYLAVIO.Services;
using CYLAVIO.Models.Topography;
using System;
using System.Linq;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using TriangleNet.Topology;
using TriangleNet;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using CYLAVIO.Settings;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        public static void MergeTINs(List<TinDataset> datasets, string mergedName)
        {
            // A null list or a single dataset is rejected before any document or progress state is
            // touched.
            if (datasets == null || datasets.Count < 2)
                throw new Exception("Min. 2 TINs needed for the merge!");

            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            ProgressWindowService progress = ProgressWindowService.Instance;

            try
            {
                progress.Open("Merging ... Please wait");
                // With 3 TINs, totalSteps is 6, and the first pass of the collection loop reports
                // (1 * 100) / 6, which is 16 percent.
                int totalSteps = datasets.Count + 3; // +1 per TIN, +1 for Delaunay, +1 for writing
                int currentStep = 0;

                // 1.Collect points
                List<Point3d> allPoints = new List<Point3d>();
                foreach (var ds in datasets)
                {
                    // Each raw face row of the dataset is wrapped in a TriFace so the vertex
                    // helper can read it.
                    var faces = ds.Faces.Select(row => new TriFace(row)).ToList();
                    allPoints.AddRange(TinDataset.GetVerticiesFromTin(faces));
                    currentStep++;
                    progress.Progress = (int)((currentStep * 100.0) / totalSteps);
                }

                // 2.Create triangulation
                var poly = new Polygon();
                // Points count as duplicates when Point3d equality says so, so a vertex shared by
                // two input TINs enters the triangulation once.
                List<Point3d> verts = allPoints.Distinct().ToList(); // Remove duplicates
                foreach (var pt in verts)
                {
                    // Triangle.NET triangulates in 2D, so elevation is carried in attribute slot 0
                    // of each vertex.
                    var v = new Vertex(pt.X, pt.Y);
                    v.Attributes[0] = pt.Z;
                    var v1 = v;

                    v = new Vertex(pt.X, pt.Y);
                    v.Attributes[0] = pt.Z;
                    var v2 = v;

                    v = new Vertex(pt.X, pt.Y);
                    v.Attributes[0] = pt.Z;
                    var v3 = v;

                    // Each point is added as three vertices at identical coordinates, joined by
                    // three segments into a closed loop.
                    poly.Add(v1);
                    poly.Add(v2);
                    poly.Add(v3);

                    poly.Add(new Segment(v1, v2));
                    poly.Add(new Segment(v2, v3));
                    poly.Add(new Segment(v3, v1));
                }
                currentStep++;
                progress.Progress = (int)((currentStep * 100.0) / totalSteps);

                // 3.Calculate delaunay
                var opts = new ConstraintOptions();
                // The settings hold these flags as integers, and any non-zero value turns the
                // option on.
                opts.ConformingDelaunay = Manager.Settings.Elevation.TriangleConformingDelaunay != 0;
                opts.Convex = Manager.Settings.Elevation.TriangleConvex != 0;
                opts.SegmentSplitting = Manager.Settings.Elevation.TriangleSegmentSplitting;

                var qualityOpts = new QualityOptions();
                var mesh = poly.Triangulate(opts);
                var outputFaces = TinDataset.GetFacesFromMesh(mesh);

                // An empty mesh ends the merge without writing anything to the drawing or storing
                // metadata, and the finally block still disposes the progress window.
                if (outputFaces.Count == 0)
                {
                    progress.Close();
                    return; // something went wrong
                }

                currentStep++;
                progress.Progress = (int)((currentStep * 100.0) / totalSteps);

                // 4.Store faces and vertices
                string refnumber = Guid.NewGuid().ToString();
                string name = String.Format("{0}{1}", "TIN merged - ", mergedName);
                TinDataset.StoreFacesVerticesInDWG(db, name, true, true);
                // Save the TIN name and key in the XData
                TypedValue[] acTypValArList = new TypedValue[3];
                // The XData order is the registered application name, then the merged name, then
                // the key.
                acTypValArList.SetValue(new TypedValue((int)DxfCode.ExtendedDataRegAppName, (string)XdataApps.xDataTinApp), 0);
                acTypValArList.SetValue(new TypedValue((int)DxfCode.ExtendedDataAsciiString, mergedName), 1);
                acTypValArList.SetValue(new TypedValue((int)DxfCode.ExtendedDataAsciiString, refnumber), 2);
                var resBuf = new ResultBuffer(acTypValArList);
                var ids = Utils.SaveObjectInDWG(outputFaces, name, resBuf, true);

                // Calculate coverage index
                var hullArea = TriFace.GetConvexHullArea(outputFaces);
                var faceArea = TriFace.GetFlatArea(outputFaces);

                currentStep++;
                progress.Progress = (int)((currentStep * 100.0) / totalSteps);

                // 5.Calculate metadata
                var points = TinDataset.GetVerticiesFromTin(outputFaces);
                TinMetadata meta = new TinMetadata();
                meta.Key = refnumber;
                meta.Name = mergedName;
                meta.HandleFace = name;
                meta.FaceCount = ids.Count;
                meta.HullArea = hullArea;
                meta.FaceArea = faceArea;
                meta.PointCount = points.Count;
                meta.FaceCount = outputFaces.Count;
                meta.AreaRatio = 0;
                meta.CheckDate = DateTime.Now.ToShortDateString();
                meta.Blob = 0;
                // The metadata is stored after the faces exist in the drawing and carries the same
                // key as their XData.
                Manager.StoreTinMetaData(meta);

                currentStep++;
                progress.Progress = (int)((currentStep * 100.0) / totalSteps);

                // 6.Done
                progress.Close();
                
                // The metadata view model is reloaded only when it exists, and it reads from this
                // document.
                if(EntryPoint.tmVM!=null)
                    EntryPoint.tmVM.LoadMetaData(doc);
                // Zooms to the drawing's extents once the merged TIN has been written.
                ZoomService.ZoomExtend(doc.Database);
            }
            finally
            {
                // Dispose runs on success, on the early return and on exceptions alike, and on
                // success Close has already been called.
                if (progress != null)
                    progress.Dispose();
            }
        }
    }
}
