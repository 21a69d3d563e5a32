using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileNameSetter
    {
        internal static void SetName(Profile profile, string name) => profile.name = name;
    }
}
