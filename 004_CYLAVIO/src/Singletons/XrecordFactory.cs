using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class XrecordFactory
    {
        internal static Xrecord CreateXrecord() => new Xrecord();
    }
}
