/*
 * Exposes two kernel32 locale queries: the system ANSI code page and the current user's default UI
 * language, which is returned as a CultureInfo.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace Singletons
{
    internal static class SystemLocale
    {
        [DllImport("kernel32.dll", EntryPoint = "GetACP")]
        private static extern uint GetACP();

        [DllImport("kernel32.dll", EntryPoint = "GetUserDefaultUILanguage")]
        private static extern ushort GetUserDefaultUILanguage();

        /// <summary>
        /// 取得系統安裝語言的ACP Encoding
        /// </summary>
        public static uint GetAnsiCodePage()
        {
            return GetACP();
        }

        public static CultureInfo GetUserUILocale()
        {
            ushort sysLCID;
            sysLCID = GetUserDefaultUILanguage();
            // The 16-bit language ID is widened to an LCID, and the CultureInfo constructor throws
            // CultureNotFoundException if .NET does not recognize it.
            return new CultureInfo((int)sysLCID);
        }
    }
}
