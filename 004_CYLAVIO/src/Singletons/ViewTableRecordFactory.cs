using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewTableRecordFactory
    {
        internal static ViewTableRecord CreateViewTableRecord() => new ViewTableRecord();
    }
}
