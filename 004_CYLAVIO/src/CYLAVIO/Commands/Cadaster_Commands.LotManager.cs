/*
 * Adds cadaster commands to the shared command class: one opens a floating palette, and the others
 * control a highlight overrule on lines and circles. The palette command loads the SID settings
 * and saves them again, then creates the palette once in EntryPoint.palette and reuses it on later
 * calls. MyHLOn, MyHLOff and SetHighlightColor share one static highlightOverrule, created by
 * whichever of them runs first, so a color set beforehand carries into MyHLOn.
 * HighlightOverruleOnOff keeps a separate overrule, and whether that field is null serves as its
 * on/off state.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Commands
{
    public partial class Cadaster_Commands
    {
        [CommandMethod("CYLAVIO", "LSM_SP", null, CommandFlags.Modal, null, "https://help.example/docs/cadaster/lsm/", "Import Raster Image")]
        public static void LotManager()
        {
            // 1. Cria uma instância modificável do "Document"
            Document currentDoc = Application.DocumentManager.MdiActiveDocument;
            // 2. Cria uma instância modificável da "Database" ao documento
            Database currentDb = currentDoc.Database;
            // 3. Cria uma instância modificável do "Editor" do documento
            Editor Ed = currentDoc.Editor;

            // OBTÉM / MANTÉM AS CONFIGURAÇÕES
            SID_Setting sid = SID_Setting_Service.ObterConfiguracoesSid();

            sid.PastaBase = sid.PastaBase;
            SID_Setting_Service.SalvarConfiguracoes(sid);

            // The palette is built only on first use, with docking turned off before it is shown.
            if (EntryPoint.palette == null)
            {
                EntryPoint.palette = new Views.FormPallette();
                EntryPoint.palette.DockEnabled = false;
                EntryPoint.palette.Visible = true;
                Ed.Regen();
            }
            else
            {
                // Later calls reuse the same palette and only make it visible again.
                EntryPoint.palette.Visible = true;
                Ed.Regen();
            }

            FormFade.FadeInt(EntryPoint.palette, 0);
            
        }

        [CommandMethod("MyHLOn")]
        public static void TurnOnMyHighlight()
        {
            if (highlightOverrule == null)
            {
                highlightOverrule = new MyHighlightOverrule();
            }
            Overrule.AddOverrule(RXClass.GetClass(typeof(Line)), highlightOverrule, true);
            Overrule.AddOverrule(RXClass.GetClass(typeof(Circle)), highlightOverrule, true);
            Overrule.Overruling = true;
        }

        [CommandMethod("MyHLOff")]
        public static void TurnOffMyHighlight()
        {
            if (highlightOverrule != null)
            {
                Overrule.RemoveOverrule(RXClass.GetClass(typeof(Line)), highlightOverrule);
                Overrule.RemoveOverrule(RXClass.GetClass(typeof(Circle)), highlightOverrule);
                // Overruling is a global switch, so this also stops the overrule registered by
                // HighlightOverruleOnOff from drawing until overruling is turned on again.
                Overrule.Overruling = false;
            }
        }

        public static void SetHighlightColor(int colorIndex)
        {
            if (highlightOverrule == null)
            {
                highlightOverrule = new MyHighlightOverrule();
            }
            // Creating the overrule here when it is missing lets a color chosen before MyHLOn take
            // effect, since MyHLOn keeps an existing instance.
            highlightOverrule.SetHighlightColor(colorIndex);
        }

		[CommandMethod("HighlightOverruleOnOff")]
		public static void HighlightOverruleTest()
		{
			// Get the current document and editor
			Document acDoc = Application.DocumentManager.MdiActiveDocument;
			Editor _editor = acDoc.Editor;

			if (previewHighlightOverrule == null)
			{
				previewHighlightOverrule = new MyHighlightOverrule();

                Overrule.AddOverrule(RXClass.GetClass(typeof(Line)), previewHighlightOverrule, true);
				Overrule.AddOverrule(RXClass.GetClass(typeof(Circle)), previewHighlightOverrule, true);

                Overrule.Overruling = true;

				_editor.WriteMessage("\nHighlight overrule 'ON' for all drawing lines and circles");
			}
			else
			{
				Overrule.RemoveOverrule(RXClass.GetClass(typeof(Line)), previewHighlightOverrule);
				Overrule.RemoveOverrule(RXClass.GetClass(typeof(Circle)), previewHighlightOverrule);

                Overrule.Overruling = false;
				// Clearing the field resets the toggle, so the next call builds a new overrule and
				// registers it for lines and circles again.
				previewHighlightOverrule = null;

				_editor.WriteMessage("\nHighlight overrule 'OFF'.");
			}
		}
	}
}
