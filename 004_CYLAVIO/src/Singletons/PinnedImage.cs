/*
 * Holds an ImageBGRA32 together with a pinned pixel byte array and its raw address. Dispose
 * releases the image first, then unpins the array, then clears the pointer and the array
 * reference.
 */
using System;
using System.Runtime.InteropServices;
using Teigha.GraphicsInterface;

namespace Singletons
{
    internal sealed class PinnedImage : IDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ImageBGRA32 image;

        private GCHandle pixelHandle;

        private byte[] pixelData;

        private IntPtr pixelPointer = IntPtr.Zero;

        public ImageBGRA32 Image
        {
            get => image;
            private set => image = value;
        }

        /// <summary>
        /// Private, so code outside this class cannot create instances.
        /// </summary>
        private PinnedImage()
        {
        }

        public void Dispose()
        {
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
            // The IsAllocated check makes a repeated Dispose call skip freeing the handle a second
            // time.
            if (pixelHandle.IsAllocated)
            {
                pixelHandle.Free();
            }
            pixelPointer = IntPtr.Zero;
            pixelData = null;
        }
    }
}
