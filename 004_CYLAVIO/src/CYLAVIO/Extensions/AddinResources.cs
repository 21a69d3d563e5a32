namespace CYLAVIO.Extensions
{
    /// <summary>
    /// The add-in's message resources. The resource table is not in the project: like
    /// StringTable, every key reads as an empty string.
    /// </summary>
    public static class AddinResources
    {
        public static string getResource(string key) => string.Empty;
    }
}
