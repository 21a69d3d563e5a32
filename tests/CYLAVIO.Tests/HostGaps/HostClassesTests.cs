// Tests of 001's host classes as 004's code uses them: the MText a drawing helper places and the
// Ray a polyline is cut with.
using System;
using System.IO;
using System.Linq;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.HostGaps
{
    [Collection("Console")]
    public class HostClassesTests
    {
        [Fact]
        public void DrawnMTextKeepsItsContentsHeightAndPlace()
        {
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            CYLAVIO.Drawing.DrawMText(new Point3d(3, 4, 0), "Lot 7\\PArea 120", 2.5);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                MText text = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<MText>().Single();
                Assert.Equal("Lot 7\\PArea 120", text.Contents);
                Assert.Equal(2.5, text.TextHeight);
                Assert.Equal(new Point3d(3, 4, 0), text.Location);
            }
        }

        [Fact]
        public void RayRunsOnPastItsSecondPointOneWayOnly()
        {
            var square = new Polyline { Closed = true };
            foreach (var v in new[] { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10) })
                square.AddVertexAt(square.NumberOfVertices, v, 0, 0, 0);
            var ray = new Ray { BasePoint = new Point3d(5, 5, 0), SecondPoint = new Point3d(6, 5, 0) };
            var hits = new Point3dCollection();
            square.IntersectWith(ray, Intersect.OnBothOperands, hits, IntPtr.Zero, IntPtr.Zero);
            Assert.Equal(new[] { new Point3d(10, 5, 0) }, hits.Cast<Point3d>().ToArray());
        }
    }
}
