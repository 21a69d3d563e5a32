// Tests of the rules the helpers and extensions compute: row queries, line and polyline
// measures, and the line jigs' samplers.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.JIGS;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Helpers
{
    [Collection("Console")]
    public class HelperRuleTests
    {
        private static Polyline Pline(params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2)
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            pl.Closed = true;
            return pl;
        }

        [Fact]
        public void QueriesSelectRowsByAndOrAndNot()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Kind", typeof(string));
            table.Columns.Add("Area", typeof(double));
            table.Rows.Add(1, "House", 12.5);
            table.Rows.Add(2, "Shed", 4.0);
            table.Rows.Add(3, "House", 30.0);

            Assert.True(QueryHelper.SelectRowsWithQuery(table, "Kind = House And Area > 20 Or Id < 2", out List<DataRow> rows));
            Assert.Equal(new[] { 3, 1 }, rows.Select(r => (int)r["Id"]));

            Assert.True(QueryHelper.SelectRowsWithQuery(table, "Not Kind=House", out rows));
            Assert.Equal(new[] { 2 }, rows.Select(r => (int)r["Id"]));

            Assert.True(QueryHelper.SelectRowsWithQuery(table, "Area>=12.5 And Area<=20", out rows));
            Assert.Equal(new[] { 1 }, rows.Select(r => (int)r["Id"]));

            Assert.False(QueryHelper.SelectRowsWithQuery(table, "Height>1", out rows));
            Assert.False(QueryHelper.SelectRowsWithQuery(table, "Area", out rows));
        }

        [Fact]
        public void LinesGiveSideCollinearityAndParallels()
        {
            var l = new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
            Assert.Equal(-2, l.getSignedDist(new Point3d(0, 2, 0)), 9);
            Assert.Equal(3, l.getSignedDist(new Point3d(5, -3, 0)), 9);

            // Lines that meet at one point are collinear only when the point lies between their far ends.
            Assert.False(new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)).IsCollinearTo(new Line(new Point3d(1, 0, 0), new Point3d(2, 1, 0)), out bool parallel));
            Assert.False(parallel);
            Assert.False(new Line(new Point3d(0, 0, 0), new Point3d(2, 0, 0)).IsCollinearTo(new Line(new Point3d(1, -1, 0), new Point3d(1, 1, 0)), out parallel));
            Assert.False(parallel);
            // Lines that never meet, even extended, count as parallel, those on one line too.
            Assert.False(new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)).IsCollinearTo(new Line(new Point3d(0, 1, 0), new Point3d(1, 1, 0)), out parallel));
            Assert.True(parallel);
            Assert.False(new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)).IsCollinearTo(new Line(new Point3d(3, 0, 0), new Point3d(5, 0, 0)), out parallel));
            Assert.True(parallel);
        }

        [Fact]
        public void PolylinesGiveOrientationCentroidsAndDropRepeatedVertices()
        {
            // An L of two squares' area 300: the area centroid is (25/3, 25/3), the vertex mean (10, 10).
            Polyline l = Pline(0, 0, 20, 0, 20, 10, 10, 10, 10, 20, 0, 20);
            l.Elevation = 4;
            Assert.False(l.IsClockwise());
            Assert.True(Pline(0, 0, 0, 10, 10, 10, 10, 0).IsClockwise());
            Point3d c = l.Centroid();
            Assert.Equal(25.0 / 3, c.X, 6);
            Assert.Equal(25.0 / 3, c.Y, 6);
            Assert.Equal(4, c.Z);
            Assert.Equal(new Point3d(10, 10, 0), l.GetCentroid());

            Polyline twice = Pline(0, 0, 0, 0, 10, 0, 10, 10, 0, 0).removeDuplicates();
            Assert.Equal(3, twice.NumberOfVertices);
            Assert.Equal(new Point2d(10, 10), twice.GetPoint2dAt(2));
        }

        [Fact]
        public void LineJigsFollowTheSampledPointAndCancel()
        {
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");

            Console.SetIn(new StringReader("3,4\n"));
            Line line = LineJigger.Jig(new Point3d(1, 1, 0));
            Assert.Equal(new Point3d(1, 1, 0), line.StartPoint);
            Assert.Equal(new Point3d(3, 4, 0), line.EndPoint);

            // The reversed jig mirrors the end through the first point.
            Console.SetIn(new StringReader("2,2\n5,3\n"));
            line = LineRevJigger.Jig();
            Assert.Equal(new Point3d(5, 3, 0), line.EndPoint);
            Assert.Equal(new Point3d(-1, 1, 0), line.StartPoint);

            Console.SetIn(new StringReader("*cancel*\n"));
            Assert.Null(LineJigger.Jig(new Point3d(1, 1, 0)));
        }
    }
}
