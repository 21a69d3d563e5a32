using System;

namespace Singletons
{
    internal static class PlainExceptionFactory
    {
        internal static Exception CreateException(string message) => new Exception(message);
    }
}
