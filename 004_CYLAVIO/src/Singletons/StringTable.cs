// Stand-in for the project's hidden string table, which is not in the project: every id gives
// string.Empty. Nothing is decoded and no text stands in place of the table.
namespace Singletons
{
    public static class StringTable
    {
        public static string ReadInternedString(int id) => string.Empty;

        public static string Lookup(int id) => string.Empty;

        public static class DiagnosticMessages
        {
            public static string GetString(int id) => string.Empty;
        }
    }
}
