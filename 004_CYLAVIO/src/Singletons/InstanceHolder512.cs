using System;
using Teigha.Runtime;

namespace Singletons
{
    internal static class InstanceHolder512
    {
        internal static RXClass GetClass(Type type) => RXClass.GetClass(type);
    }
}
