using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    /// <summary>The visibility states of the point symbol blocks (SymbolPlacer.InsertBlock).</summary>
    internal enum BlockVisibility { Noir, prgFontéVidéHachuré }

    /// <summary>What SymbolPlacer does with a symbol reference before it is added to the drawing.</summary>
    internal static class SymbolBlockPlacement
    {
        /// <summary>
        /// Asks for the insertion point of the reference, in the given visibility state; false when
        /// the user cancels.
        /// </summary>
        public static bool DragToPlace(this BlockReference reference, int visibility)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult result = ed.GetPoint(new PromptPointOptions("\nInsertion point (" + (BlockVisibility)visibility + "): "));
            if (result.Status != PromptStatus.OK) return false;
            reference.Position = result.Value;
            return true;
        }

        /// <summary>The symbol's scale, kept as the reference's scale factors.</summary>
        public static void SetDynBlockScale(this BlockReference reference, double scale) => reference.ScaleFactors = new Scale3d(scale);

        public static double GetDynBlockScale(this BlockReference reference) => reference.ScaleFactors.X;
    }
}
