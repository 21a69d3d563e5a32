using System;

namespace Singletons
{
    internal static class InstanceHolder118
    {
        internal static string Call(Exception exception) => exception.Message;
        internal static string GetExceptionMessage(Exception exception) => exception.Message;
    }
}
