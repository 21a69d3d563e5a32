namespace Singletons
{
    /// <summary>
    /// A caption by section and key (SymbolPlacer.ScaleBarInsert prompts with one): its text is the key's
    /// through the language manager, which gives the key back, as the project ships no
    /// translation table.
    /// </summary>
    internal class Loc
    {
        private readonly string key;

        public Loc(string section, string key)
        {
            this.key = key;
        }

        public override string ToString() => CYLAVIO.Views.LanguageManager.GetString(key);
    }
}
