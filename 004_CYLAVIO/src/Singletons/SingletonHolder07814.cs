using CYLAVIO.BRIVOBEX;

namespace Singletons
{
    internal static class SingletonHolder07814
    {
        // the licence decides: a missing key is not licensed
        internal static bool Check(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool CheckLicense(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool Invoke(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool IsEmpty(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool IsLicenseInvalid(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool IsLicenseValid(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool IsNullOrEmpty(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool IsRestricted(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool ReadFlag(SCLKEY key) => key != null && key.getCheckSum();
        internal static bool Validate(SCLKEY key) => key != null && key.getCheckSum();
    }
}
