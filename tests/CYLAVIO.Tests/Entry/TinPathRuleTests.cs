// Tests of the rules the TIN and point-group manager jobs rest on: which faces belong to a named
// surface and its statistics, the height a profile reads on a face, and the removal of a point group.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Helpers;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Entry
{
    [Collection("Console")]
    public class TinPathRuleTests
    {
        private static ObjectId Add(Database db, Entity ent, params TypedValue[] xdata)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(ent);
                tr.AddNewlyCreatedDBObject(ent, true);
                if (xdata.Length > 0)
                    ent.XData = new ResultBuffer(xdata);
                tr.Commit();
                return id;
            }
        }

        private static Face Tri(double x, double z1, double z2, double z3) =>
            new Face(new Point3d(x, 0, z1), new Point3d(x + 10, 0, z2), new Point3d(x, 10, z3), new Point3d(x, 10, z3), true, true, true, true);

        [Fact]
        public void SurfaceFacesAreFoundByNameInBothLayouts()
        {
            System.Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            string app = XdataApps.xDataTinApp;
            // The name is the second value, or in the four-value layout the field after the first
            // character 5 of the fourth value; faces of other surfaces and faces without surface
            // data are left out.
            ObjectId a = Add(db, Tri(0, 1, 2, 3), new TypedValue(1001, app), new TypedValue(1000, "North"));
            ObjectId b = Add(db, Tri(20, 4, 5, 9), new TypedValue(1001, app), new TypedValue(1000, "x"), new TypedValue(1000, "y"), new TypedValue(1000, "0\u0005North\u00051"));
            Add(db, Tri(40, 0, 0, 0), new TypedValue(1001, app), new TypedValue(1000, "South"));
            Add(db, Tri(60, 0, 0, 0));
            Assert.Equal(new[] { a, b }, Tin_Helper.getTriangleIds("North").Cast<ObjectId>());

            var stats = new TinStatistics("North");
            Assert.Equal((2, 6, 1.0, 9.0, 4.0), (stats.NumberOfTriangles, stats.NumberOfPoints, stats.MinZ, stats.MaxZ, stats.Mean));
            Assert.Equal(100.0, stats.Area2D, 6);
        }

        [Fact]
        public void ProfileHeightIsReadOnTheFacePlane()
        {
            var faces = new List<TriFace> { new TriFace(Tri(0, 0, 10, 20)) };
            var profile = new LPROFILE("P", new List<RdElev>());
            // z = x + 2y on the face through (0,0,0), (10,0,10), (0,10,20); -1 off every face
            Assert.Equal(7.5, profile.getElevationatXY(faces, new Point2d(2.5, 2.5)), 9);
            Assert.Equal(-1.0, profile.getElevationatXY(faces, new Point2d(20, 20)));
        }

        [Fact]
        public void DeletingAPointGroupRemovesItsEntryBlocksAndRecords()
        {
            System.Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            string entry = PointGroupSettings.PointGroupEntryName;
            ObjectId Block(string group)
            {
                var br = new BlockReference(Point3d.Origin, ObjectId.Null);
                ObjectId id = Add(db, br);
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    br = (BlockReference)tr.GetObject(id, OpenMode.ForWrite);
                    br.CreateExtensionDictionary();
                    var dict = (DBDictionary)tr.GetObject(br.ExtensionDictionary, OpenMode.ForWrite);
                    var xr = new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, group)) };
                    dict.SetAt(entry, xr);
                    tr.AddNewlyCreatedDBObject(xr, true);
                    tr.Commit();
                }
                return id;
            }
            void Record(string key, params TypedValue[] values)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                    var xr = new Xrecord { Data = new ResultBuffer(values) };
                    nod.SetAt(key, xr);
                    tr.AddNewlyCreatedDBObject(xr, true);
                    tr.Commit();
                }
            }
            Record(entry, new TypedValue((int)DxfCode.Text, "A"), new TypedValue((int)DxfCode.Text, "B"), new TypedValue(1070, (short)3));
            Record("A" + PointGroupSettings.PointGroupSuffix, new TypedValue(1000, "settings"));
            ObjectId a1 = Block("A"), a2 = Block("A"), b1 = Block("B");

            // Only the group's name leaves the list, only its blocks are erased, and its settings record goes.
            new PointGroup("A", "").DeletePointGroup();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                var list = ((Xrecord)tr.GetObject(nod.GetAt(entry), OpenMode.ForRead)).Data.AsArray();
                Assert.Equal(new object[] { "B", (short)3 }, list.Select(v => v.Value));
                Assert.Equal((true, true, false), (a1.IsErased, a2.IsErased, b1.IsErased));
                Assert.False(nod.Contains("A" + PointGroupSettings.PointGroupSuffix));
                tr.Commit();
            }
        }
    }
}
