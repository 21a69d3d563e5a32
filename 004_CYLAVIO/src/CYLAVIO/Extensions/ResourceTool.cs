namespace CYLAVIO.Extensions
{
    /// <summary>
    /// Message resources of the NTS extensions. The resource table is not in the project: like
    /// StringTable, every key reads as an empty string.
    /// </summary>
    public static class ResourceTool
    {
        public static string GetString(string key) => string.Empty;
    }
}
