using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileNameGetter
    {
        internal static string Get(Profile profile) => profile.name;
        internal static string GetName(Profile profile) => profile.name;
        internal static string GetTitle(Profile profile) => profile.name;
    }
}
