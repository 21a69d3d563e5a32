using LanlaZa.ApplicationServices;
using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    internal static class SingletonHolder0802
    {
        internal static DocumentCollection GetApplication() => Application.DocumentManager;
    }
}
