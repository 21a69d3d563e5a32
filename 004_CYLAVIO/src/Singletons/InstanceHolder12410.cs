using System;

namespace Singletons
{
    internal static class InstanceHolder12410
    {
        internal static Exception CreateException(string message) => new Exception(message);
    }
}
