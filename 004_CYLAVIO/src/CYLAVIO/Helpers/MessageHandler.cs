using Singletons;

namespace CYLAVIO
{
    /// <summary>
    /// The commands' messages. Get reads a message by its number from the project's string table
    /// (StringTable); the named messages are not in the project and, like StringTable's, read as empty.
    /// </summary>
    public static class MessageHandler
    {
        public static string Get(string id) => StringTable.ReadInternedString(int.Parse(id));

        public static string CYLAVIO_NOT_REGISTERED_MESSAGE => string.Empty;
        public static string SUBSCRIPTION_EXPIRED_MESSAGE => string.Empty;
        public static string BUFFER_DISTANCE_MESSAGE => string.Empty;
        public static string ADD_BUFFER_MODE_MESSAGE => string.Empty;
        public static string INSIDE_BUFFER_KEYWORD => string.Empty;
        public static string MULTIPLE_BUFFER_KEYWORD => string.Empty;
    }
}
