using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileChainageLabelIndexReader
    {
        internal static int GetChainageLabelIndex(ProfileStyle style) => style.RDLabelIndex;
        internal static int Invoke(ProfileStyle style) => style.RDLabelIndex;
    }
}
