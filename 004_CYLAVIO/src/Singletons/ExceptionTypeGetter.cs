namespace Singletons
{
    internal static class ExceptionTypeGetter
    {
        internal static System.Type GetExceptionType(System.Exception exception) => exception.GetType();
    }
}
