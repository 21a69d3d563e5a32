using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    internal static class SingletonHolder1006
    {
        internal static object GetSystemVariable(string name) => Application.GetSystemVariable(name);
    }
}
