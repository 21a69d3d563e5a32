using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class ControlSurface
    {
        internal static string GetValue(TinMetadataHelper.TinMetadata metadata) => metadata.Name;
    }
}
