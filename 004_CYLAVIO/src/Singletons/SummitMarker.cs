using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SummitMarker
    {
        internal static ViewTableRecord CreateViewTableRecord() => new ViewTableRecord();
    }
}
