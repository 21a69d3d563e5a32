using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder12413
    {
        internal static void SetPrompt(AttributeDefinition definition, string prompt) => definition.Prompt = prompt;
    }
}
