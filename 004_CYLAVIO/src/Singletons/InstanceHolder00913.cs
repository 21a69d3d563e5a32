using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder00913
    {
        internal static TypedValue[] GetTypedValues(ResultBuffer buffer) => buffer.AsArray();
    }
}
