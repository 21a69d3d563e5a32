using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class InstanceHolder002
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.right;
    }
}
