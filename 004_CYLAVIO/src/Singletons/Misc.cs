using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace Singletons
{
    /// <summary>The coordinate-system commands' shared steps (RasterImportCommands).</summary>
    internal static class Misc
    {
        /// <summary>The drawing's projection, unit and projection text.</summary>
        internal static (Projection, UnitLANNODEX, string) getCoordinateSystem(Document doc) => doc.getCurrentCRSFullData();

        /// <summary>Tells the user to select a coordinate system first.</summary>
        internal static void selectcurent(string message) => Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + message);

        /// <summary>Asks for one of the choices (the first is the default); null when the user cancels.</summary>
        internal static string askFromDropDown(Editor ed, string prompt, List<string> choices, int maxChoices)
        {
            var options = new PromptKeywordOptions(prompt);
            foreach (string choice in choices.GetRange(0, System.Math.Min(maxChoices, choices.Count)))
                options.Keywords.Add(choice);
            options.Keywords.Default = choices[0];
            PromptResult result = ed.GetKeywords(options);
            return result.Status == PromptStatus.OK ? result.StringResult : null;
        }

        internal static void finishCommand() => CommandFinisher.Finish();
    }
}
