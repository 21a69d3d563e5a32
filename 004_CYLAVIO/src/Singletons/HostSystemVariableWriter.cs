using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    internal static class HostSystemVariableWriter
    {
        internal static void SetSystemVariable(string name, object value) => Application.SetSystemVariable(name, value);
        internal static void SetVariable(string name, object value) => Application.SetSystemVariable(name, value);
        internal static void Write(string name, object value) => Application.SetSystemVariable(name, value);
    }
}
