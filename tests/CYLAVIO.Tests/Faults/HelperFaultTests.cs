// Faults of the helpers that the TIN manager and the 3D polyline offset rest on, each run through
// the code the job's button or command calls, on a drawing of the host stand-in.
using System;
using System.Collections.Generic;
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

namespace CYLAVIO.Tests.Faults
{
    [Collection("Console")]
    public class HelperFaultTests
    {
        private static Database NewDrawing(string input = "")
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(new StringWriter());
            return Application.DocumentManager.Add("").Database;
        }

        private static List<T> InModelSpace<T>(Database db) where T : DBObject
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead))
                    .Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
        }

        [Fact]
        public void ManagerExtractsEveryVertexOfASurfaceTaggedWithFourValues()
        {
            Database db = NewDrawing();
            // A 2 x 1 strip of four faces, vertices one unit apart, tagged (application, name,
            // lowest, highest) as the manager's list reads a surface.
            var p = new[] { new Point3d(0, 0, 10), new Point3d(1, 0, 11), new Point3d(2, 0, 12),
                            new Point3d(0, 1, 13), new Point3d(1, 1, 14), new Point3d(2, 1, 15) };
            var tris = new[] { (0, 1, 4), (0, 4, 3), (1, 2, 5), (1, 5, 4) };
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                foreach (var (a, b, c) in tris)
                {
                    var f = new Face(p[a], p[b], p[c], p[c], true, true, true, true);
                    ms.AppendEntity(f);
                    tr.AddNewlyCreatedDBObject(f, true);
                    f.XData = new ResultBuffer(new TypedValue(1001, XdataApps.xDataTinApp), new TypedValue(1000, "North"),
                        new TypedValue(1040, 10.0), new TypedValue(1040, 15.0));
                }
                tr.Commit();
            }

            TinDataset tds = TinCommands2.LoadTinDatasets().Single(t => t.Name == "North");
            // Its faces are found by name (the fourth value holds no name field), and no vertex
            // is merged with a neighbour one unit away.
            List<Point3d> points = ModelSpaceManager_CMD.ExtractPoints(tds);
            Assert.Equal(6, points.Count);
            Assert.All(p, q => Assert.Contains(q, points));
        }

        [Fact]
        public void OffsetOfA3dPolylineKeepsEachVertexHeightAcrossAStraightRun()
        {
            Database db = NewDrawing();
            ObjectId id;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                var pl = new Polyline3d(Poly3dType.SimplePoly, new Point3dCollection(), false);
                id = ms.AppendEntity(pl);
                tr.AddNewlyCreatedDBObject(pl, true);
                // Three vertices in line along X, then a turn north.
                foreach (var v in new[] { new Point3d(0, 0, 1), new Point3d(5, 0, 2), new Point3d(10, 0, 3), new Point3d(10, 10, 4) })
                {
                    var vertex = new PolylineVertex3d(v);
                    pl.AppendVertex(vertex);
                    tr.AddNewlyCreatedDBObject(vertex, true);
                }
                tr.Commit();
            }

            // What OFFPL3_SP runs past its licence check.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Poly3dOffsetHelper.CreateOffsetOf3dPolyline((Polyline3d)tr.GetObject(id, OpenMode.ForWrite), 1);
                tr.Commit();
            }

            Polyline3d offset = InModelSpace<Polyline3d>(db).Single(p => p.ObjectId != id);
            List<Point3d> vertices;
            using (Transaction tr = db.TransactionManager.StartTransaction())
                vertices = offset.Cast<ObjectId>().Select(v => ((PolylineVertex3d)tr.GetObject(v, OpenMode.ForRead)).Position).ToList();
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, vertices.Select(v => v.Z));
            // One side or the other of the path, one unit away in plan: the straight run's middle
            // vertex is moved to the side like its ends, and the corner is where the two offset
            // legs meet.
            double side = Math.Round(vertices[0].Y, 9);
            Assert.Equal(1, Math.Abs(side));
            Assert.Equal((0.0, 5.0, 10 - side, 10 - side), (Math.Round(vertices[0].X, 9), Math.Round(vertices[1].X, 9), Math.Round(vertices[2].X, 9), Math.Round(vertices[3].X, 9)));
            Assert.Equal((side, side, 10.0), (Math.Round(vertices[1].Y, 9), Math.Round(vertices[2].Y, 9), Math.Round(vertices[3].Y, 9)));
        }

        [Fact]
        public void PickingAnEdgeToSwapRestoresTheCursorSize()
        {
            NewDrawing("*cancel*\n");
            var output = new StringWriter();
            Console.SetOut(output);
            Application.SetSystemVariable("CURSORSIZE", 20);

            // The swap-edges job's pick, cancelled.
            Assert.Null(TinMetadataHelper.SelectEdgeFromFaceUsingPickedPoint("North"));

            Assert.Contains("Operation cancelled!", output.ToString());
            Assert.Equal(20, Application.GetSystemVariable("CURSORSIZE"));
        }
    }
}
