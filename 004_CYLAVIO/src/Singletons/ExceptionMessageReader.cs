using System;

namespace Singletons
{
    internal static class ExceptionMessageReader
    {
        internal static string Call(Exception exception) => exception.Message;
        internal static string GetExceptionMessage(Exception exception) => exception.Message;
    }
}
