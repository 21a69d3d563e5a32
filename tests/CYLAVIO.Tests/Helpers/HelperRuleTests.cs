// Tests of the rules the helpers and extensions compute: polyline centroids and repeated
// vertices, the line jig's sampler, attribute queries and profile style loading.
using System;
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
        public void PolylinesGiveCentroidsAndDropRepeatedVertices()
        {
            // An L of two squares' area 300: the area centroid is (25/3, 25/3), the vertex mean (10, 10).
            Polyline l = Pline(0, 0, 20, 0, 20, 10, 10, 10, 10, 20, 0, 20);
            l.Elevation = 4;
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
        public void LineJigFollowsTheSampledPointAndCancels()
        {
            // The line the georeference windows' picks and the quick section take.
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");

            Console.SetIn(new StringReader("1,1\n3,4\n"));
            Line line = LineJigger.Jig();
            Assert.Equal(new Point3d(1, 1, 0), line.StartPoint);
            Assert.Equal(new Point3d(3, 4, 0), line.EndPoint);

            Console.SetIn(new StringReader("*cancel*\n"));
            Assert.Null(LineJigger.Jig());
        }

        [Fact]
        public void NotBeforeAQueryValueSelectsTheOtherRows()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            foreach (var (id, name) in new[] { (1, "Bob"), (2, "Ann"), (3, "Eve") }) table.Rows.Add(id, name);

            Assert.True(QueryHelper.SelectRowsWithQuery(table, "Name = Not Bob", out var rows));
            Assert.Equal(new[] { 2, 3 }, rows.Select(r => (int)r["Id"]));
        }

        [Fact]
        public void MissingStyleFileLoadsNoProfileStyles()
        {
            Assert.Empty(Style_Helper.LoadProfileStyles(Path.Combine(Path.GetTempPath(), "no-such-typeset.xml")));
        }

        [Fact]
        public void SingularMatrixWithAZeroEarlyColumnHasNoInverse()
        {
            Assert.Null(MatrixHelper.InvertMatrix(new double[,] { { 0, 1 }, { 0, 1 } }));
            Assert.Equal(new double[,] { { 0, 1 }, { 1, 0 } }, MatrixHelper.InvertMatrix(new double[,] { { 0, 1 }, { 1, 0 } }));
        }
    }
}
