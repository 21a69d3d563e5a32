using Teigha.DatabaseServices;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using LanlaZa.EditorInput;
using Newtonsoft.Json;
using CYLAVIO.Views.Hydro_Views;


namespace Singletons {
    class ViewCommands {
        /// <summary>
        /// Registered as the FNA_SP command, so the host runs this static method when a user enters
        /// that command name.
        /// </summary>
        [CommandMethod("FNA_SP")]
        public static void ExecuteFnaSp() {
            var document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var database = DocumentDatabaseGetter.GetDatabase(document);
            var editor = SingletonHolder1052.GetEditor(document);
            // The license check is turned into 1 or 0 and compared with a looked-up constant; on a
            // match a looked-up message goes to the editor and the command ends before any view is
            // built.
            if ((Tundra.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.GetConstant(221372)) {
                Holder020.WriteMessage(editor, StringTable.Lookup(187559));
                return;
            }
            // The view comes from the factory and is then shown as a dialog.
            CYLAVIO.Views.Hydro_Views.View view = HydroViewFactory.GetView();
            bool? result = SingletonHolder01611.ShowDialog(view);
        }
    }
}
