using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileLengthReader
    {
        internal static double Get(Profile profile) => profile.length;
        internal static double GetLabelInterval(Profile profile) => profile.length;
        internal static double GetLength(Profile profile) => profile.length;
    }
}
