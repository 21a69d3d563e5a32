// Tests of the topography rules: contour level steps, and the section lines the cross-section
// commands find in a drawing by their extended data. (The alignment list itself can't load under
// Mono: the Alignment model holds a WPF brush.)
using System;
using System.IO;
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
            Assert.Equal(new[] { 0.5, 0.75, 1.0 }, ContourBuilder.BuildAlignedSteps(0.6, 1.1, 0.25));
            // Plain steps follow the whole number at or above the start.
            Assert.Equal(new double[] { 13, 16, 19 }, ContourBuilder.BuildSteps(12.3, 20.7, 3));
            Assert.Empty(ContourBuilder.BuildSteps(20.2, 20.7, 1));
        }

        private static ObjectId Add(Database db, Entity ent, params TypedValue[] xdata)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(ent);
                tr.AddNewlyCreatedDBObject(ent, true);
                if (xdata.Length > 0) ent.XData = new ResultBuffer(xdata);
                tr.Commit();
                return id;
            }
        }

        [Fact]
        public void RedrawingSectionsRemovesOnlyThoseOfTheirTagAndAlignment()
        {
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(30, 40), 0, 0, 0);
            ObjectId alignId = Add(db, pl, new TypedValue(1001, XdataApps.xdataAlignApp), new TypedValue(1000, "AL_1"), new TypedValue(1000, "1F"), new TypedValue(1071, 0));

            // Section lines drawn for the alignment under a tag go when it is redrawn; others stay.
            ObjectId tagged = Add(db, new Line(new Point3d(-5, 0, 0), new Point3d(5, 0, 0)), new TypedValue(1001, XdataApps.xdataXLNapp), new TypedValue(1000, "T"), new TypedValue(1000, "AL_1"), new TypedValue(1000, "0"));
            ObjectId otherTag = Add(db, new Line(new Point3d(-5, 1, 0), new Point3d(5, 1, 0)), new TypedValue(1001, XdataApps.xdataXLNapp), new TypedValue(1000, "U"), new TypedValue(1000, "AL_1"), new TypedValue(1000, "0"));
            CrossSectionDrawer.RemoveExistingSections(alignId, "T", "AL_1");
            Assert.True(tagged.IsErased);
            Assert.False(otherTag.IsErased);
        }
    }
}
