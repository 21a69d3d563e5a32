using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EmberHolder2
    {
        internal static void Erase(DBObject obj) => obj.Erase();
    }
}
