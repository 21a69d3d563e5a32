using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0503
    {
        internal static ResultBuffer CreateResultBuffer(TypedValue[] values) => new ResultBuffer(values);
    }
}
