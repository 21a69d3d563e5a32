using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder0023
    {
        internal static void Assign(Profile profile, string name) => profile.setProperties(name);
    }
}
