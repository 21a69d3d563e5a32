/*
 * Turns a list of TriFace triangles into Face entities in the model space of the working database.
 * Each method locks the active document, opens one transaction, appends the faces one at a time
 * while updating a progress window, and returns the ObjectIds it gathered. Every face goes on the
 * given layer and can carry extended data built from the caller's ResultBuffer. The two ramp
 * methods can also colour each face by elevation class, using equal-height bands between the
 * lowest and highest Z of the input. The methods handle cancellation differently, so callers must
 * not assume the returned ids belong to committed objects.
 */
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using System.Drawing;
using LanlaZa.ApplicationServices;
using LanlaZa.DatabaseServices;
using System.Collections.Generic;
using CYLAVIO.Models.Raster;
using CYLAVIO.Extensions;

namespace CYLAVIO
{
    /// <summary>
    /// Drawing utilities using Teigha and DocumentLock-based transactions.
    /// </summary>
    public partial class Drawing
    {
        /// <summary>
        /// Draws faces with a single class and returns ObjectIdCollection.
        /// </summary>
        public static ObjectIdCollection drawFacesSingleClass(List<TriFace> polys, string layer, ResultBuffer rb = null)
        {
            ObjectIdCollection res = new ObjectIdCollection();
            Database dbCurrent = HostApplicationServices.WorkingDatabase;
            Document acDoc = Application.DocumentManager.MdiActiveDocument;

            double minZ = polys.getMinZ();
            double maxZ = polys.getMaxZ();
            // The layer is set up before the document is locked and the transaction opened, so it
            // exists by the time faces are assigned to it.
            createLayer(layer, false, 7);

            Extents3d exts = new Extents3d();

            // The document lock and the transaction both span the whole loop, so all faces are
            // committed together or not at all.
            using (acDoc.LockDocument())
            using (Transaction trans = dbCurrent.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = (BlockTable)trans.GetObject(dbCurrent.BlockTableId, OpenMode.ForRead);
                BlockTableRecord modelSpace = (BlockTableRecord)trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                var title = CYLAVIO.Views.LanguageManager.GetString("Title.DrawingTriangles");
                int numPolys = polys.Count;
                int progress1 = 1;

                using (var ps = new ProgressWindowService())
                {
                    ps.Show(title);
                    for (int i = 0; i < polys.Count; i += 1)
                    {
                        // On cancel this returns the ids gathered so far from inside the using
                        // block, so the transaction is disposed without Commit and the appended
                        // faces are not kept.
                        if (ps.IsCancelled)
                        {
                            Application.ShowAlertDialog("Operation cancelled.");
                            return res;
                        }
                        var triface = polys[i];
                        Face face = triface.toFace();
                        modelSpace.AppendEntity(face);
                        trans.AddNewlyCreatedDBObject(face, true);
                        exts.AddExtents(face.GeometricExtents);
                        // Colour index 256 is ByLayer in the ACI scheme, so every face shows the
                        // colour of the target layer.
                        face.ColorIndex = 256;
                        // use single-layer colors
                        face.Layer = layer;
                        // attach resultbuffer if available
                        if (rb != null)
                        {
                            // A new buffer is built from the caller's values for each face, so
                            // appending this face's elevation never changes rb or the buffers of
                            // other faces.
                            ResultBuffer rbCustom = new ResultBuffer(rb.AsArray());
                            // The Z of the first vertex is stored as a real value after the
                            // caller's entries, so each face carries its own elevation in its
                            // extended data.
                            rbCustom.Add(new TypedValue((int)DxfCode.Real, triface.Vertex1.Z));
                            face.XData = rbCustom;
                        }

                        res.Add(face.ObjectId);
                        // progress1 starts at 1 and is raised before the percentage is computed,
                        // so with 4 faces the first face reports 50.
                        progress1 += 1;
                        int progress = (int)((double)progress1 / (double)numPolys * 100);
                        ps.SetProgress(progress);
                    }

                    // Forces the bar to 100 once every face has been appended.
                    ps.SetProgress(100);
                    ps.Close();
                }

                trans.Commit();
            }
            return res;
        }

        /// <summary>
        /// Draws faces using a color ramp. Returns ObjectIdCollection.
        /// </summary>
        public static ObjectIdCollection drawFacesRamp(List<TriFace> polys, string layer, List<int> colorList, ResultBuffer rb = null,
            bool Classify = false, int NumOfClasses = 1)
        {
            ObjectIdCollection res = new ObjectIdCollection();
            Database dbCurrent = HostApplicationServices.WorkingDatabase;
            Document acDoc = Application.DocumentManager.MdiActiveDocument;

            double minZ = polys.getMinZ();
            double maxZ = polys.getMaxZ();
            double range = maxZ - minZ;
            // The class colours depend on the Z range, the class count and the supplied ramp.
            // getClass must return indexes inside this list.
            List<int> colorsForClass = ElevationLegend.generateColorsClasses(minZ, maxZ, NumOfClasses, colorList);

            int numOfClasses = NumOfClasses;
            List<double> Intervals = new List<double>(numOfClasses);
            // Splits the Z range into equal bands. With minZ 10, maxZ 30 and 4 classes,
            // deltaHeight is 5 and Intervals holds the upper bounds 15, 20, 25, 30.
            double deltaHeight = range / numOfClasses;

            for (int i = 0; i < numOfClasses; i += 1)
                Intervals.Add(minZ + deltaHeight * (i + 1));

            createLayer(layer, false, 7);

            Extents3d exts = new Extents3d();

            using (acDoc.LockDocument())
            using (var ps = new ProgressWindowService())
            {
                string title = CYLAVIO.Views.LanguageManager.GetString("Title.DrawingTriangles");
                ps.Show(title);
                // The try/finally closes the progress window whether the loop finishes, is
                // cancelled or throws.
                try
                {
                    using (Transaction trans = dbCurrent.TransactionManager.StartTransaction())
                    {
                        BlockTable blockTable = (BlockTable)trans.GetObject(dbCurrent.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord modelSpace = (BlockTableRecord)trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                        int numPolys = polys.Count;
                        for (int i = 0; i < polys.Count; i += 1)
                        {
                            // Breaking here leaves the faces already appended in the open
                            // transaction. They are discarded because Commit is skipped below.
                            if (ps.IsCancelled) { break; }
                            var triface = polys[i];
                            Face face = triface.toFace();
                            modelSpace.AppendEntity(face);
                            trans.AddNewlyCreatedDBObject(face, true);
                            exts.AddExtents(face.GeometricExtents);
                            // When Classify is false the colour is left as toFace produced it.
                            // Only the layer and extended data are set.
                            if (Classify)
                            {
                                int ind = ElevationLegend.getClass(face, Intervals);
                                face.ColorIndex = colorsForClass[ind];
                            }
                            face.Layer = layer;
                            if (rb != null)
                            {
                                ResultBuffer rbCustom = new ResultBuffer(rb.AsArray());
                                rbCustom.Add(new TypedValue((int)DxfCode.Real, triface.Vertex1.Z));
                                face.XData = rbCustom;
                            }

                            res.Add(face.ObjectId);
                            // Progress is based on faces already placed. With 4 faces it reports
                            // 25, 50, 75 and 100.
                            int progress = (int)((i + 1) / (double)numPolys * 100);
                            ps.SetProgress(progress);
                        }
                        // A cancelled run is never committed, but res still holds the ids
                        // collected before the cancel and is returned.
                        if (ps.IsCancelled == false) trans.Commit();
                    }
                }
                finally
                {
                    ps.Close();
                }
            }
            return res;
        }

        /// <summary>
        /// Draw faces with elevation ramp colors.
        /// </summary>
        public static ObjectIdCollection drawFaces(List<TriFace> polys, string layer, ResultBuffer rb = null,
            bool Classify = false, int NumOfClasses = 1)
        {
            ObjectIdCollection res = new ObjectIdCollection();
            Database dbCurrent = HostApplicationServices.WorkingDatabase;
            Document acDoc = Application.DocumentManager.MdiActiveDocument;

            double minZ = polys.getMinZ();
            double maxZ = polys.getMaxZ();
            double range = maxZ - minZ;
            // Fixed ramp of seven ACI colour indexes. colorsForClass[i] below requires
            // NumOfClasses to be at most 7, or indexing throws ArgumentOutOfRangeException.
            List<int> colorList = new List<int>();
            colorList.Add(3);
            colorList.Add(94);
            colorList.Add(74);
            colorList.Add(30);
            colorList.Add(32);
            colorList.Add(1);
            colorList.Add(190);
            List<int> colorsForClass = colorList;

            int numOfClasses = NumOfClasses;
            List<double> Intervals = new List<double>(numOfClasses);
            double deltaHeight = range / numOfClasses;
            // Same equal-band scheme as drawFacesRamp. The upper bound of class i is minZ plus (i
            // + 1) bands.
            for (int i = 0; i < numOfClasses; i += 1) Intervals.Add(minZ + deltaHeight * (i + 1));

            // Each legend item covers one band, numbered from 1. With minZ 10, deltaHeight 5, item
            // 2 spans 15 to 20 and uses the second ramp colour.
            ElevationLegend el = new ElevationLegend("Elevation");
            for (int i = 0; i < numOfClasses; i++)
            {
                var legendItem = new ElevationLegendItem(i + 1);
                legendItem.maxVal = minZ + deltaHeight * (i + 1);
                legendItem.minVal = minZ + deltaHeight * (i);
                legendItem.colorValue = colorsForClass[i];
                el.legendItems.Add(legendItem);
            }

            Extents3d exts = new Extents3d();

            string title = CYLAVIO.Views.LanguageManager.GetString("Title.DrawingTriangles");
            using (var ps = new ProgressWindowService())
            {
                ps.Show(title);
                // The progress window is shown before the document is locked, and the lock is
                // released before the window is disposed.
                using (acDoc.LockDocument())
                {
                    using (Transaction trans = dbCurrent.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            try
                            {
                                BlockTable blockTable = (BlockTable)trans.GetObject(dbCurrent.BlockTableId, OpenMode.ForRead);
                                BlockTableRecord modelSpace = (BlockTableRecord)trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                                int numPolys = polys.Count;
                                for (int i = 0; i < polys.Count; i += 1)
                                {
                                    // Cancelling closes the window, aborts the transaction and
                                    // returns an empty collection, so no ids of discarded faces
                                    // reach the caller.
                                    if (ps.IsCancelled)
                                    {
                                        ps.Close();
                                        trans.Abort();
                                        return new ObjectIdCollection();
                                    }
                                    var triface = polys[i];
                                    Face face = triface.toFace();
                                    modelSpace.AppendEntity(face);
                                    trans.AddNewlyCreatedDBObject(face, true);
                                    exts.AddExtents(face.GeometricExtents);
                                    if (Classify)
                                    {
                                        int ind = ElevationLegend.getClass(face, Intervals);
                                        face.ColorIndex = colorsForClass[ind];
                                    }
                                    face.Layer = layer;
                                    // Unlike the other two methods, the same rb instance is
                                    // assigned to every face and no per-face elevation is
                                    // appended.
                                    if (rb != null) face.XData = rb;
                                    res.Add(face.ObjectId);
                                    int progress = (int)((i + 1) / (double)numPolys * 100);
                                    ps.SetProgress(progress);
                                }
                                // Commit happens only after every face is appended, so a failure
                                // part way leaves the drawing unchanged.
                                trans.Commit();
                            }
                            catch
                            {
                                // Any exception aborts the transaction explicitly and is rethrown
                                // unchanged to the caller.
                                trans.Abort();
                                throw;
                            }
                        }
                        finally
                        {
                            // Runs on success, on failure and after the cancel path, so the
                            // progress window is always closed.
                            ps.Close();
                        }
                    }
                }
            }

            return res;
        }
    }
}
