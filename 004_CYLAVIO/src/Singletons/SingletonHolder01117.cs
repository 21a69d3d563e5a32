using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder01117
    {
        internal static Xrecord CreateXrecord() => new Xrecord();
    }
}
