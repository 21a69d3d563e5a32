using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LongProfileFactory
    {
        internal static LPROFILE CreateProfile(string name, Polyline alignment) => new LPROFILE(name, alignment);
    }
}
