using System;

namespace Singletons
{
    internal static class DisposableReleaser
    {
        internal static void Dispose(IDisposable disposable) => disposable.Dispose();
        internal static void DisposeObject(IDisposable disposable) => disposable.Dispose();
    }
}
