using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class AllowedEntityClassAdder
    {
        internal static void AddAllowedClass(PromptEntityOptions options, System.Type type, bool exactMatch) => options.AddAllowedClass(type, exactMatch);
    }
}
