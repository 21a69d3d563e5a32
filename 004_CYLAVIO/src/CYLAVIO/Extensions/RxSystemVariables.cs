namespace CYLAVIO.Extensions
{
    /// <summary>
    /// Flags the extensions set for the rest of the session.
    /// </summary>
    public static class RxSystemVariables
    {
        public static bool LastEntitySelected { get; set; }
    }
}
