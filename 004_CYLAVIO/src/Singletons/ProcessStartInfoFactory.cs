using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessStartInfoFactory
    {
        internal static ProcessStartInfo Create() => new ProcessStartInfo();
        internal static ProcessStartInfo Invoke() => new ProcessStartInfo();
    }
}
