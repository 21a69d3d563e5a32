// The jobs the TIN manager's buttons start, run on a surface of the host stand-in's drawing the way
// the program stores one: triangular faces tagged with the TIN extended data (application, surface
// name, lowest and highest elevation, flag). (The contour dialog's job has no test: its interval is
// a hidden number, so no level can be drawn here.)
using System;
using System.IO;
using System.Linq;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Views.Topography_Views;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Topography
{
    [Collection("Console")]
    public class TinJobTests
    {
        private static Database NewDrawing(string input = "")
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(new StringWriter());
            return Application.DocumentManager.Add("").Database;
        }

        // A 20 x 20 square of two faces on layer TIN_North, rising from 10 in the west to 30 in the east.
        private static ObjectId[] AddSurface(Database db, string name)
        {
            var corners = new[] { new Point3d(0, 0, 10), new Point3d(20, 0, 30), new Point3d(20, 20, 30), new Point3d(0, 20, 10) };
            var faces = new[] { new Face(corners[0], corners[1], corners[2], corners[2], true, true, true, true),
                                new Face(corners[0], corners[2], corners[3], corners[3], true, true, true, true) };
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                var ids = faces.Select(f =>
                {
                    f.Layer = "0";
                    ObjectId id = ms.AppendEntity(f);
                    tr.AddNewlyCreatedDBObject(f, true);
                    f.XData = new ResultBuffer(new TypedValue(1001, XdataApps.xDataTinApp), new TypedValue(1000, name),
                        new TypedValue(1040, 10.0), new TypedValue(1040, 30.0), new TypedValue(1070, 0));
                    return id;
                }).ToArray();
                tr.Commit();
                return ids;
            }
        }

        [Fact]
        public void RaiseLowerShiftsTheSurfaceAndItsRecord()
        {
            Database db = NewDrawing();
            ObjectId[] ids = AddSurface(db, "North");
            TinMetadataHelper.StoreTINMetadata("North", "North", "0", 10, 30, 2, 4, new Point3d(0, 0, 10), new Point3d(20, 20, 30), 400, 0, 0, 0);
            TinCommands2.ApplyElevationOffset("North", 2.5);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var f = (Face)tr.GetObject(ids[0], OpenMode.ForRead);
                Assert.Equal(new Point3d(20, 0, 32.5), f.GetVertexAt(1));
            }
            var meta = TinMetadataHelper.ReadTINMetadata("North");
            Assert.Equal((12.5, 32.5), (meta.MinZ, meta.MaxZ));
        }
    
        [Fact]
        public void ManagerExtractsOutlinesAndDeletesTheSelectedSurface()
        {
            Database db = NewDrawing();
            ObjectId[] north = AddSurface(db, "North");
            ObjectId[] south = AddSurface(db, "South");
            // The manager's list, as the window shows it; the buttons act on the surface selected.
            TinDataset tds = TinCommands2.LoadTinDatasets().Single(t => t.Name == "North");

            // (Extract points is tested in HelperFaultTests.)
            // Delineate boundary: a closed 3D polyline round the square, two sides level, two rising 20.
            ModelSpaceManager_CMD.DeliniateTinBoundary(tds);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                var outline = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Polyline3d>().Single();
                Assert.True(outline.Closed);
                Assert.Equal(40 + 2 * Math.Sqrt(800), outline.Length, 6);
            }

            // Delete: the surface's faces go, the other surface's stay.
            Assert.True(ModelSpaceManager_CMD.DeleteTinFromModel(tds.drawingFile));
            Assert.All(north, id => Assert.True(id.IsErased));
            Assert.All(south, id => Assert.False(id.IsErased));
        }
}
}
