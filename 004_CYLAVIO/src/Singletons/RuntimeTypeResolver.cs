using System;

namespace Singletons
{
    internal static class RuntimeTypeResolver
    {
        internal static Type GetClass(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);
    }
}
