namespace SP
{
    public enum StringAlias
    {
        WaitingInitializationOperations
    }

    /// <summary>
    /// The texts of the progress dialog by id. Like the project's other texts they are in its
    /// hidden string table, which is not in the project, so every id gives string.Empty.
    /// </summary>
    public static class SPLanguage
    {
        public static string getMessage(int id) => Singletons.StringTable.Lookup(id);

        public static string getMessage(StringAlias alias) => Singletons.StringTable.Lookup((int)alias);
    }
}
