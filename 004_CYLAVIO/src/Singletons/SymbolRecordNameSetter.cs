using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolRecordNameSetter
    {
        internal static void SetName(SymbolTableRecord record, string name) => record.Name = name;
    }
}
