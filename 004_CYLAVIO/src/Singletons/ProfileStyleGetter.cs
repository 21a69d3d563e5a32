using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleGetter
    {
        internal static ProfileStyle GetStyle(Profile profile) => profile.style;
        internal static ProfileStyle GetTarget(Profile profile) => profile.style;
    }
}
