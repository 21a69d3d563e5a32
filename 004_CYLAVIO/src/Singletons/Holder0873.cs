using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0873
    {
        internal static LPROFILE CreateProfile(string name, Polyline alignment) => new LPROFILE(name, alignment);
    }
}
