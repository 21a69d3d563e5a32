namespace CYLAVIO.BRIVOBEX
{
    /// <summary>Where the user stands with the licence server.</summary>
    public enum UserStatus
    {
        NotRegistered,
        NotActivated,
        Licensed,
        Registered,
        Authenticated,
        Trial,
        Expired,
        LicenceExpired,
        FutureStart,
        Certified,
        Corporate,
        Suspended,
        Error
    }

    /// <summary>Names of the key's members that a server reply sets.</summary>
    public static class ErrorPrompt
    {
        public const string CLNT14 = nameof(SCLKEY.Status);
    }

    /// <summary>One licence of the user's account, as the licence server lists it.</summary>
    public class UserLIC
    {
    }
}

namespace CYLAVIO
{
    /// <summary>The parts of the product a licence can cover.</summary>
    public enum LicenceComponents
    {
        CYLAVIO_CORE
    }
}
