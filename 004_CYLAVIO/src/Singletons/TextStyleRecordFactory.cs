using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextStyleRecordFactory
    {
        internal static TextStyleTableRecord CreateTextStyleRecord() => new TextStyleTableRecord();
    }
}
