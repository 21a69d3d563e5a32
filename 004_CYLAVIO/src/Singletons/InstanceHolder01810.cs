using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class InstanceHolder01810
    {
        internal static System.Drawing.Color GetCutColor(CompareTIN_VM setting) => setting.CutColor;
    }
}
