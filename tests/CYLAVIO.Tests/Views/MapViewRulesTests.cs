// Tests of what the map windows' view models compute outside WPF.
using System;
using CYLAVIO.ViewModels.Bing_VMs;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Views
{
    public class MapViewRulesTests
    {
        [Fact]
        public void TilePixelSizeHalvesPerZoomLevelAndShrinksWithLatitude()
        {
            // At the equator a zoom-0 tile of 256 pixels spans the whole circumference.
            var equator = new TileResolution { Latitude = 0 };
            Assert.Equal(2 * Math.PI * 6378137 / 256, equator.GetResolution(0), 6);
            Assert.Equal(equator.GetResolution(0) / 2, equator.GetResolution(1), 6);
            Assert.Equal(equator.GetResolution(0) / 1024, equator.GetResolution(10), 9);
            // At 60 degrees the meridian scale halves the ground size of a pixel.
            Assert.Equal(equator.GetResolution(5) / 2, new TileResolution { Latitude = 60 }.GetResolution(5), 6);
        }
    }
}
