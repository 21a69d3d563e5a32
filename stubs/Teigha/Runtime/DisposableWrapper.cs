// Stand-in for the CAD host's API (Teigha.Runtime): the base of the host's managed wrappers.
// The stand-in keeps its objects in managed memory, so the pointer is only held.
using System;

namespace Teigha.Runtime
{
    public abstract class DisposableWrapper : IDisposable
    {
        private IntPtr unmanagedObject;

        protected DisposableWrapper() { }

        protected DisposableWrapper(IntPtr unmanagedPointer, bool autoDelete)
        {
            unmanagedObject = unmanagedPointer;
        }

        public IntPtr UnmanagedObject => unmanagedObject;
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WrapperAttribute : Attribute
    {
        public WrapperAttribute(string wrappedClass) { WrappedClass = wrappedClass; }
        public string WrappedClass { get; }
    }
}
