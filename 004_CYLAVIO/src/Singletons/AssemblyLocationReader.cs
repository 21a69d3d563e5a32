using System.Reflection;

namespace Singletons
{
    internal static class AssemblyLocationReader
    {
        internal static string Call(Assembly assembly) => assembly.Location;
        internal static string GetLocation(Assembly assembly) => assembly.Location;
    }
}
