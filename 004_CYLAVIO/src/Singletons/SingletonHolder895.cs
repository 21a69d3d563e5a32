using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder895
    {
        internal static void SetName(SymbolTableRecord record, string name) => record.Name = name;
    }
}
