using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class DoubleValuePrompter
    {
        // Asks for a number, offering the suggested value; a cancelled prompt gives cancelValue.
        internal static double PromptDouble(string message, double suggested, double cancelValue)
        {
            var options = new PromptDoubleOptions(message) { DefaultValue = suggested, UseDefaultValue = true };
            PromptDoubleResult result = Application.DocumentManager.MdiActiveDocument.Editor.GetDouble(options);
            return result.Status == PromptStatus.OK ? result.Value : cancelValue;
        }
    }
}
