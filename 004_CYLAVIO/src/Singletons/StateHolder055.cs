namespace Singletons
{
    internal static class StateHolder055
    {
        internal static System.Type GetExceptionType(System.Exception exception) => exception.GetType();
    }
}
