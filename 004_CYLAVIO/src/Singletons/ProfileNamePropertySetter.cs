using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileNamePropertySetter
    {
        internal static void Assign(Profile profile, string name) => profile.setProperties(name);
    }
}
