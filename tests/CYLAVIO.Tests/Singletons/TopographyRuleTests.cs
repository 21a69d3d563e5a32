// Tests of the topography rules: contour level steps and contour labels, and the sampling of a
// cross section across contours. (The alignment list itself can't load under Mono: the Alignment model holds
// a WPF brush. The volume table and cut/fill split read their counts and thresholds from the
// hidden number table, so they have no rule to test here.)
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

        [Fact]
        public void CrossSectionSamplesContoursAlongTheSection()
        {
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");
            // The section crosses the contours in plan: each crossing takes the contour's elevation,
            // and the contours keep their own elevations afterwards.
            var contours = new List<Polyline> { Pline(20, 0, 10, 100, 10), Pline(10, 0, 30, 60, 30) };
            var section = new Line(new Point3d(50, 0, 0), new Point3d(50, 50, 0));
            List<ModelPoint> samples = ProfileBuilder.IntersectPolylines(contours, section);
            Assert.Equal(new[] { (50.0, 10.0, 20.0), (50.0, 30.0, 10.0) }, samples.Select(p => (Math.Round(p.x, 6), Math.Round(p.y, 6), p.ZCoordinate)));
            Assert.Equal(new[] { 20.0, 10.0 }, contours.Select(c => c.Elevation));
            // Their places along the section, measured from a later start, and the elevation bands
            // the drawn profile spans.
            Polyline ground = Pline(0, 50, 0, 50, 50);
            ProfileBuilder.SetDistancesAlongPolyline(samples, ground);
            Assert.Equal(new[] { 10.0, 30.0 }, samples.Select(p => Math.Round(p.Length, 6)));
            ProfileBuilder.NormalizeListElevations(samples, ground);
            Assert.Equal(new[] { 0.0, 20.0 }, samples.Select(p => Math.Round(p.Length, 6)));
            Assert.Equal(9, ProfileBuilder.GetMinElevationBand(samples));
            Assert.Equal(21, ProfileBuilder.GetMaxElevationBand(samples));
        }
    }
}
