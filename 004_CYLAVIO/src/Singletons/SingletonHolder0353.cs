using System.Diagnostics;

namespace Singletons
{
    internal static class SingletonHolder0353
    {
        internal static ProcessStartInfo CreateStartInfo(string fileName) => new ProcessStartInfo(fileName);
    }
}
