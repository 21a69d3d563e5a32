namespace CYLAVIO.Extensions
{
    /// <summary>
    /// The messages the object id extensions report. The message table is not in the project:
    /// like StringTable, each reads as an empty string.
    /// </summary>
    public static class Msg
    {
        public static string InvokeObjectIdIsNULL => string.Empty;
        public static string Param_ObjectId => string.Empty;
        public static string NotEntity => string.Empty;
        public static string PromptLabelError => string.Empty;
    }
}
