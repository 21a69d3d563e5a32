using System;
using Teigha.Runtime;

namespace Singletons
{
    internal static class RuntimeClassResolver
    {
        internal static RXClass GetClass(Type type) => RXClass.GetClass(type);
    }
}
