// Stand-in for the FreeImage .NET wrapper (namespace FreeImageAPI), which NuGet doesn't serve
// here. Written from the project's callers; every member hands the work to FreeImage's own C
// library (Debian's libfreeimage.so.3) through P/Invoke.
using System;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
    public enum FREE_IMAGE_FORMAT { FIF_UNKNOWN = -1, FIF_BMP = 0, FIF_JPEG = 2, FIF_PNG = 13, FIF_TIFF = 18 }

    public enum FREE_IMAGE_LOAD_FLAGS { DEFAULT = 0 }

    public enum FREE_IMAGE_SAVE_FLAGS { DEFAULT = 0 }

    /// <summary>A handle to a bitmap that FreeImage holds.</summary>
    public struct FIBITMAP
    {
        internal IntPtr Handle;

        public bool IsNull => Handle == IntPtr.Zero;
    }

    /// <summary>One pixel colour, in FreeImage's byte order on little-endian machines.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }

    public static class FreeImage
    {
        private const string Lib = "libfreeimage.so.3";
        private const double MetersPerInch = 0.0254;

        public static FIBITMAP Load(FREE_IMAGE_FORMAT format, string path, FREE_IMAGE_LOAD_FLAGS flags)
            => new FIBITMAP { Handle = FreeImage_Load(format, path, (int)flags) };

        public static bool Save(FREE_IMAGE_FORMAT format, FIBITMAP bitmap, string path, FREE_IMAGE_SAVE_FLAGS flags)
            => FreeImage_Save(format, bitmap.Handle, path, (int)flags) != 0;

        public static void Unload(FIBITMAP bitmap) => FreeImage_Unload(bitmap.Handle);

        public static FIBITMAP Allocate(int width, int height, int bitsPerPixel)
            => new FIBITMAP { Handle = FreeImage_Allocate(width, height, bitsPerPixel, 0, 0, 0) };

        public static uint GetWidth(FIBITMAP bitmap) => FreeImage_GetWidth(bitmap.Handle);

        public static uint GetHeight(FIBITMAP bitmap) => FreeImage_GetHeight(bitmap.Handle);

        public static uint GetBPP(FIBITMAP bitmap) => FreeImage_GetBPP(bitmap.Handle);

        /// <summary>Horizontal resolution in dots per inch (FreeImage keeps dots per metre).</summary>
        public static uint GetResolutionX(FIBITMAP bitmap) => (uint)Math.Round(FreeImage_GetDotsPerMeterX(bitmap.Handle) * MetersPerInch);

        public static uint GetResolutionY(FIBITMAP bitmap) => (uint)Math.Round(FreeImage_GetDotsPerMeterY(bitmap.Handle) * MetersPerInch);

        public static void SetResolutionX(FIBITMAP bitmap, uint dpi) => FreeImage_SetDotsPerMeterX(bitmap.Handle, (uint)Math.Round(dpi / MetersPerInch));

        public static void SetResolutionY(FIBITMAP bitmap, uint dpi) => FreeImage_SetDotsPerMeterY(bitmap.Handle, (uint)Math.Round(dpi / MetersPerInch));

        /// <summary>The colour at column x of line y (line 0 is the bottom one); false for images
        /// of fewer than 24 bits per pixel or outside the image.</summary>
        public static bool GetPixelColor(FIBITMAP bitmap, uint x, uint y, out RGBQUAD color) => FreeImage_GetPixelColor(bitmap.Handle, x, y, out color) != 0;

        public static bool SetPixelColor(FIBITMAP bitmap, uint x, uint y, ref RGBQUAD color) => FreeImage_SetPixelColor(bitmap.Handle, x, y, ref color) != 0;

        [DllImport(Lib)] private static extern IntPtr FreeImage_Load(FREE_IMAGE_FORMAT format, string path, int flags);
        [DllImport(Lib)] private static extern int FreeImage_Save(FREE_IMAGE_FORMAT format, IntPtr bitmap, string path, int flags);
        [DllImport(Lib)] private static extern void FreeImage_Unload(IntPtr bitmap);
        [DllImport(Lib)] private static extern IntPtr FreeImage_Allocate(int width, int height, int bitsPerPixel, uint redMask, uint greenMask, uint blueMask);
        [DllImport(Lib)] private static extern uint FreeImage_GetWidth(IntPtr bitmap);
        [DllImport(Lib)] private static extern uint FreeImage_GetHeight(IntPtr bitmap);
        [DllImport(Lib)] private static extern uint FreeImage_GetBPP(IntPtr bitmap);
        [DllImport(Lib)] private static extern uint FreeImage_GetDotsPerMeterX(IntPtr bitmap);
        [DllImport(Lib)] private static extern uint FreeImage_GetDotsPerMeterY(IntPtr bitmap);
        [DllImport(Lib)] private static extern void FreeImage_SetDotsPerMeterX(IntPtr bitmap, uint value);
        [DllImport(Lib)] private static extern void FreeImage_SetDotsPerMeterY(IntPtr bitmap, uint value);
        [DllImport(Lib)] private static extern int FreeImage_GetPixelColor(IntPtr bitmap, uint x, uint y, out RGBQUAD color);
        [DllImport(Lib)] private static extern int FreeImage_SetPixelColor(IntPtr bitmap, uint x, uint y, ref RGBQUAD color);
    }
}

namespace FreeImageAPI.Plugins
{
    /// <summary>The callers name this namespace only in using directives.</summary>
    public static class PluginNamespace
    {
    }
}
