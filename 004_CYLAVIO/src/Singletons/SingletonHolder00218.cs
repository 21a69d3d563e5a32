using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder00218
    {
        internal static string Get(Profile profile) => profile.name;
        internal static string GetName(Profile profile) => profile.name;
        internal static string GetTitle(Profile profile) => profile.name;
    }
}
