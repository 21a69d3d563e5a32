namespace Singletons
{
    /// <summary>The commands' error and prompt texts by their number in the string table.</summary>
    internal static class Message_EY
    {
        internal static string Get_Error_Message(int id) => StringTable.ReadInternedString(id);
        internal static string Get_Prompt_Message(int id) => StringTable.ReadInternedString(id);
    }
}
