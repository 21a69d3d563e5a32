/*
 * Exposes the GDI DeleteObject function for releasing GDI handles from managed code.
 */
using System.Runtime.InteropServices;

namespace CYLAVIO.Extensions
{
    public static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(System.IntPtr hObject);
    }
}
