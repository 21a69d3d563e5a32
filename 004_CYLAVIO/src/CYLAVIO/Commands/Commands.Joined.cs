using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {
        private sealed partial class EntityIdMatcher
        {
            /// <summary>The entity the matcher looks for.</summary>
            internal Entity TargetEntity;
        }
    }

    public partial class BGCommands
    {
        /// <summary>The image file the user names; empty when none is given.</summary>
        private static string GetImageFilePath()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptResult res = ed.GetString(new PromptStringOptions("\nImage file: ") { AllowSpaces = true });
            return res.Status == PromptStatus.OK ? res.StringResult : string.Empty;
        }
    }
}
