using System;

namespace Singletons
{
    internal static class SingletonHolder10811
    {
        internal static void Call(IDisposable disposable) => disposable.Dispose();
        internal static void Dispose2(IDisposable disposable) => disposable.Dispose();
    }
}
