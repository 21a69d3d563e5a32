using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeDefinitionPromptSetter
    {
        internal static void SetPrompt(AttributeDefinition definition, string prompt) => definition.Prompt = prompt;
    }
}
