using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Holder0315
    {
        internal static void AddAllowedClass(PromptEntityOptions options, System.Type type, bool exactMatch) => options.AddAllowedClass(type, exactMatch);
    }
}
