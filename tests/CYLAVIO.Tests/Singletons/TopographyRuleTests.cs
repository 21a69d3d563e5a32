// Tests of the topography rules: contour level steps and contour labels. (The alignment list
// itself can't load under Mono: the Alignment model holds a WPF brush. The volume table and
// cut/fill split read their counts and thresholds from the hidden number table, so they have no
// rule to test here.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Models;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Singletons
{
    [Collection("Console")]
    public class TopographyRuleTests
    {
        [Fact]
        public void ContourLevelsFollowTheStepGrid()
        {
            // Aligned steps start on the multiple of the step at or below the start.
            Assert.Equal(new double[] { 10, 15, 20, 25, 30, 35, 40, 45 }, ContourBuilder.BuildAlignedSteps(12.3, 47.9, 5));
            Assert.Equal(new double[] { 12, 17 }, ContourBuilder.BuildAlignedSteps(12.3, 20.7, 5, 2));
            // Adding 0.1 fifteen times lands just above 1.5; the level there is still drawn.
            Assert.Equal(Enumerable.Range(0, 16).Select(i => i / 10.0), ContourBuilder.BuildAlignedSteps(0, 1.5, 0.1).Select(l => Math.Round(l, 9)));
            Assert.Equal(3.0, ContourBuilder.BuildAlignedSteps(0.4, 3.0, 0.2).Last());
            // Plain steps follow the whole number at or above the start.
            Assert.Equal(new double[] { 13, 16, 19 }, ContourBuilder.BuildSteps(12.3, 20.7, 3));
            Assert.Empty(ContourBuilder.BuildSteps(20.2, 20.7, 1));
        }

        private static Polyline Pline(double elevation, params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            pl.Elevation = elevation;
            return pl;
        }

        [Fact]
        public void ContourLabelsFollowTheSpacingAndStayUpright()
        {
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");
            // A contour running west, 250 long, labelled every 100: labels at 0, 100 and 200, turned
            // by half a turn so they read upright, showing the elevation with the asked decimals.
            List<DBText> texts = ContourBuilder.PlaceTextAlongPolyline(Pline(12.5, 250, 5, 0, 5), "0", "Left", 2, 100, 2);
            Assert.Equal(new[] { 250.0, 150.0, 50.0 }, texts.Select(t => Math.Round(t.Position.X, 6)));
            Assert.All(texts, t => Assert.Equal(0, t.Rotation, 6));
            Assert.All(texts, t => Assert.Equal("12.50", t.TextString));
            Assert.All(texts, t => Assert.Equal(AttachmentPoint.BaseLeft, t.Justify));
            // A label past a bend follows the segment it lies on; one on a contour no longer than
            // the spacing sits at its middle.
            texts = ContourBuilder.PlaceTextAlongPolyline(Pline(3, 0, 0, 100, 0, 100, 150), "0", "Center", 1, 120, 0);
            Assert.Equal(0, texts[1].Position.DistanceTo(new Point3d(100, 20, 3)), 6);
            Assert.Equal(Math.PI / 2, texts[1].Rotation, 6);
            texts = ContourBuilder.PlaceTextAlongPolyline(Pline(7, 0, 0, 40, 0), "0", "Center", 1, 100, 0);
            Assert.Equal(0, Assert.Single(texts).Position.DistanceTo(new Point3d(20, 0, 7)), 6);
        }
    }
}
