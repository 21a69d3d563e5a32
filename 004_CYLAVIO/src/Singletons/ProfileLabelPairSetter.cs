using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileLabelPairSetter
    {
        internal static void Assign(Profile profile, double interval, int index) => profile.setLabelPairs(interval, index);
    }
}
