// The profile style dialog's rows (Profile_Style_VM) and the ProfileStyle members they stand for.
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;
using Xunit;

namespace CYLAVIO.Tests.Topography
{
    public class ProfileStyleDialogTests
    {
        [Fact]
        public void RowsReorderAndOkWritesThemToTheStyle()
        {
            var style = new ProfileStyle { ChainageFormat = "0+000", showSlope = true, SLOPWdth = 4 };
            var vm = new Profile_Style_VM(style);
            Assert.Equal("Chainages,Elevations,IntermediateDistances,Slopes", Order(vm));
            Assert.Equal(4, vm.GetRecordByName(RecordName.Slopes).Width);

            // Showing a row moves the shown rows first, each group in record order.
            vm.GetRecordByName(RecordName.Elevations).Visible = true;
            Assert.Equal("Elevations,Slopes,Chainages,IntermediateDistances", Order(vm));
            Assert.True(style.showElevationLabels);

            // Hiding leaves the style until OK, which copies every row's flag and width.
            vm.GetRecordByName(RecordName.Slopes).Visible = false;
            vm.GetRecordByName(RecordName.Chainages).Width = 2.5;
            Assert.True(style.showSlope);
            bool closed = false;
            vm.Close = () => closed = true;
            vm.commandOK(null);
            Assert.True(closed);
            Assert.False(style.showSlope);
            Assert.True(style.showElevationLabels);
            Assert.Equal(2.5, style.CHNGWdth);
        }

        private static string Order(Profile_Style_VM vm) => string.Join(",", vm.NamedRecords.Select(r => r.RecordName));
    }
}
