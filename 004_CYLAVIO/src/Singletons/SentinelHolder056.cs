using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SentinelHolder056
    {
        internal static TextStyleTableRecord CreateTextStyleRecord() => new TextStyleTableRecord();
    }
}
