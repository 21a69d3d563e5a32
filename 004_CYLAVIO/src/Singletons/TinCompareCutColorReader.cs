using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinCompareCutColorReader
    {
        internal static System.Drawing.Color GetCutColor(CompareTIN_VM setting) => setting.CutColor;
    }
}
