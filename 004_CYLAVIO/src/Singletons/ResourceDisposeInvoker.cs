using System;

namespace Singletons
{
    internal static class ResourceDisposeInvoker
    {
        internal static void Call(IDisposable disposable) => disposable.Dispose();
        internal static void Dispose2(IDisposable disposable) => disposable.Dispose();
    }
}
