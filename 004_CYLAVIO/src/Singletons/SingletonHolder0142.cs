using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0142
    {
        internal static DBObjectCollection CreateObjectCollection() => new DBObjectCollection();
    }
}
