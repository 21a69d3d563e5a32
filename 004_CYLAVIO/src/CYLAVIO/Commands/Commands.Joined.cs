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

        /// <summary>The start and end width of the hull polyline's vertices.</summary>
        private static double LineWidth;

        /// <summary>The summed length of the curves among the entities.</summary>
        private static double GetTotalLengths(Transaction tr, System.Collections.Generic.List<Entity> entities)
        {
            double total = 0;
            foreach (Entity e in entities)
                if (e is Curve c) total += c.GetDistanceAtParameter(c.EndParam) - c.GetDistanceAtParameter(c.StartParam);
            return total;
        }

        /// <summary>The block thumbnails made so far.</summary>
        private static string[] GetThumbnailFiles() =>
            System.IO.Directory.Exists(Settings.Paths.executableThumbnailsPath) ? System.IO.Directory.GetFiles(Settings.Paths.executableThumbnailsPath) : new string[0];

        /// <summary>The text with the block's attribute values (tab-separated) and the separator added.</summary>
        private static string AddConnections(BlockReference br, string separator, string text)
        {
            var values = new System.Collections.Generic.List<string>();
            foreach (ObjectId id in br.AttributeCollection)
                values.Add(((AttributeReference)id.GetObject(OpenMode.ForRead)).TextString);
            return text + string.Join("\t", values) + separator;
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
