using System;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        // The shared selector instance and the delegates its callers create once and keep.
        internal sealed partial class ElevationSelectors
        {
            internal static readonly ElevationSelectors Instance = new ElevationSelectors();
            internal static Comparison<ModelPoint> PntComparer;
            internal static Predicate<offElv> OffElvPredicate;
            internal static Func<offElv, double> OffElvMaxSelectorG;
            internal static Func<offElv, double> OffElvMaxSelectorH;
            internal static Func<offElv, double> OffElvMinSelectorE;
            internal static Func<offElv, double> OffElvMinSelectorF;
            internal static Func<System.Linq.IGrouping<string, XSECLINE>, XSECLINE> XSecLineGroupPicker;

            // The offsets that bound a section's points.
            internal double GetOffElvElevationA(offElv offset) => OffElvOffsetReader.Invoke(offset);
            internal double GetOffElvElevationB(offElv offset) => OffElvOffsetReader.Invoke(offset);
            internal double GetOffElvElevationE(offElv offset) => OffElvOffsetReader.Invoke(offset);
            internal double GetOffElvElevationF(offElv offset) => OffElvOffsetReader.Invoke(offset);
        }
    }
}
