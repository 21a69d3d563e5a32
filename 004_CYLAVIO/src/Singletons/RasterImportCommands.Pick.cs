using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal partial class RasterImportCommands
    {
        /// <summary>The line between two points the user picks; null when the user cancels.</summary>
        private static Line GetCoordinates()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult first = ed.GetPoint(new PromptPointOptions("\nFirst point: "));
            if (first.Status != PromptStatus.OK) return null;
            PromptPointResult second = ed.GetPoint(new PromptPointOptions("\nSecond point: ") { BasePoint = first.Value, UseBasePoint = true });
            return second.Status == PromptStatus.OK ? new Line(first.Value, second.Value) : null;
        }

        /// <summary>The text of the image's product description file.</summary>
        private static string GetDDName(string ddPath) => System.IO.File.ReadAllText(ddPath);
    }
}
