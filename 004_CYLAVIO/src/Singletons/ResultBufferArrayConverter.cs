using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ResultBufferArrayConverter
    {
        internal static TypedValue[] GetTypedValues(ResultBuffer buffer) => buffer.AsArray();
    }
}
