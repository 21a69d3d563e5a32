// Tests of the rules the TIN jobs rest on: which faces belong to a named surface.
using System.IO;
using System.Linq;
using CYLAVIO.Helpers;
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
        }
    }
}
