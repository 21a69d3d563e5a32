using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    /// <summary>The line points are projected onto (LCX_SP).</summary>
    internal static class LineAlignment
    {
        /// <summary>The line the user picks, read from the drawing; null when nothing is picked.</summary>
        internal static Line SelectObject()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            PromptEntityOptions options = new PromptEntityOptions("\nSelect a line: ");
            options.SetRejectMessage("\nNot a line.");
            options.AddAllowedClass(typeof(Line), true);
            PromptEntityResult result = doc.Editor.GetEntity(options);
            if (result.Status != PromptStatus.OK) return null;
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                Line line = (Line)tr.GetObject(result.ObjectId, OpenMode.ForRead);
                tr.Commit();
                return line;
            }
        }
    }
}
