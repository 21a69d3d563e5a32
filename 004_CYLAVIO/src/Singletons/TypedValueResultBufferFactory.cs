using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TypedValueResultBufferFactory
    {
        internal static ResultBuffer CreateResultBuffer(TypedValue[] values) => new ResultBuffer(values);
    }
}
