using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    /// <summary>
    /// Closes a command: after its transactions are committed, the selection it left is cleared and
    /// the drawing is regenerated, so what follows sees and shows the committed data.
    /// </summary>
    public static class CommandFinisher
    {
        public static void Finish()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            doc.Editor.SetImpliedSelection(new ObjectId[0]);
            doc.Editor.Regen();
            doc.Editor.PostCommandPrompt();
        }
    }
}
