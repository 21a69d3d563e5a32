using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ResultBufferValueAdder
    {
        internal static void Add(ResultBuffer buffer, TypedValue value) => buffer.Add(value);
        internal static void AddValue(ResultBuffer buffer, TypedValue value) => buffer.Add(value);
        internal static void Call(ResultBuffer buffer, TypedValue value) => buffer.Add(value);
    }
}
