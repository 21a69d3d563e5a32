// Tests of the topography rules: contour level steps. (The alignment list itself can't load under
// Mono: the Alignment model holds a WPF brush. The volume table and cut/fill split read their
// counts and thresholds from the hidden number table, so they have no rule to test here.)
using System;
using System.Linq;
using Singletons;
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

        [Fact]
        public void ContourLevelsOfAStepOfTwoAndAHalfKeepTheirHalves()
        {
            Assert.Equal(new double[] { 10, 12.5, 15, 17.5, 20 }, ContourBuilder.BuildAlignedSteps(11, 21, 2.5));
        }
    }
}
