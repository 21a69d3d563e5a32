/*
 * Collects the distinct vertices of a TIN's triangular faces in the active drawing. ExtractPoints
 * locks the document, opens a transaction and passes the dataset's face ids to ExtractTinFaces,
 * which reads each Face entity into a TriFace. The three vertices of every triangle go into a set
 * that treats points within 1e-6 as equal, while a progress window advances toward 90 percent. The
 * set's contents come back as a list, which is empty when the dataset is null or has no faces.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet;
using TriangleNet.Geometry;
using static LanlaZa.ApplicationServices.Application;
using OpenMode = Teigha.DatabaseServices.OpenMode;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        /// <summary>
        /// Extracts all points from a tin and returns them as an point3d collection
        /// </summary>
        public static List<Point3d> ExtractPoints(TinDataset tds)
        {
            List<Point3d> wgsPoints = new List<Point3d>();
            if (tds == null) return wgsPoints;

            Document doc = DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            ProgressWindowService pwSrv = new ProgressWindowService();
            try
            {
                pwSrv.Show(CYLAVIO.Views.LanguageManager.GetString("tm_dsm_show"));

                using (DocumentLock dlock = doc.LockDocument())
                {
                    using (var tr = db.TransactionManager.StartTransaction())
                    {
                        var faces = tds.Faces;
                        // Returning here gives the caller an empty list and skips Close, leaving
                        // the finally block to dispose the progress window.
                        if (faces.Count == 0) return wgsPoints;

                        var triangles = ExtractTinFaces(faces);

                        // Use a HashSet for faster duplicate checks
                        var unique = new HashSet<Point3d>(new PointToleranceComparer(1e-6));

                        // Progress is scaled to a maximum of 90: with 4 faces, the first pass
                        // gives (int)(1/4.0*90) = 22 and the last gives 90.
                        int totalFaces = triangles.Count;
                        for (int i = 0; i < totalFaces; i++)
                        {
                            var face = triangles[i];

                            // Add points
                            unique.Add(face.Vertex1);
                            unique.Add(face.Vertex2);
                            unique.Add(face.Vertex3);

                            // Update progress
                            int progress = (int)((i + 1) / (double)totalFaces * 90);
                            pwSrv.UpdateProgress(progress);
                        }

                        // Convert to List and return
                        wgsPoints = unique.ToList();
                        tr.Commit();
                    }
                }

                pwSrv.Close();
            }
            finally
            {
                // The finally block runs on early returns and exceptions as well, so the window is
                // disposed on every path out of the try.
                if (pwSrv != null) pwSrv.Dispose();
            }

            return wgsPoints;
        }

        /// <summary>The triangles of the given drawing faces; ids of other entities are skipped.</summary>
        private static List<TriFace> ExtractTinFaces(ObjectIdCollection faces)
        {
            var tris = new List<TriFace>();
            Database db = DocumentManager.MdiActiveDocument.Database;
            // This opens its own transaction, which is nested inside the caller's transaction when
            // reached from ExtractPoints.
            using (var tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in faces)
                    if (tr.GetObject(id, OpenMode.ForRead) is Face f)
                        tris.Add(new TriFace(f));
                tr.Commit();
            }
            return tris;
        }
    }

}
