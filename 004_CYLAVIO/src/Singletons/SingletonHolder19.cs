using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder19
    {
        internal static object GetValue(ref TypedValue value) => value.Value;
    }
}
