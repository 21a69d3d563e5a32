// The cadaster label settings that NTS_SP reads: readSettings takes what the settings dialog
// saved, and a saved height of 0.15 falls back to the dialog's larger heights.
using CYLAVIO.Settings;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Cadaster
{
    public class CadasterSettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBackWithTheirFallbacks()
        {
            var saved = CYLAVIO.Properties.Settings.Default;
            saved.thEdge = 0.15; saved.pointOffset = 0.15; saved.thArea = 1.25; saved.lypIdLayer = ""; saved.lypAreaLayer = "AREAS"; saved.nodArea = 3; saved.arcRadius = true;
            // The unit tables, read last, take their column types from the hidden string table, which
            // gives none here: the read stops there, after the label settings.
            var stop = Assert.Throws<System.ArgumentNullException>(() => Cadaster_Settings.readSettings());
            Assert.Equal("dataType", stop.ParamName);
            Assert.Equal(0.60, Cadaster_Settings.thEdge);
            Assert.Equal(0.30, Cadaster_Settings.EdgeOffset);
            Assert.Equal(1.25, Cadaster_Settings.thPlotArea);
            Assert.Equal("Parcel_IDs", Cadaster_Settings.LYR_PLOTNUM);
            Assert.Equal("AREAS", Cadaster_Settings.LYR_AREA);
            Assert.Equal(3, Cadaster_Settings.nodArea);
            Assert.True(Cadaster_Settings.radiusForArcs);
        }
    }
}
