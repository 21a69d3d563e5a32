using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0984
    {
        internal static ObjectId GetCurrent(SymbolTableEnumerator enumerator) => enumerator.Current;
    }
}
