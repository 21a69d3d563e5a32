using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    internal static class HostSystemVariableReader
    {
        internal static object GetSystemVariable(string name) => Application.GetSystemVariable(name);
    }
}
