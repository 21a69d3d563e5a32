using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TypedValueDataReader
    {
        internal static object GetValue(ref TypedValue value) => value.Value;
    }
}
