/*
 * Opens a modeless TIN manager window for the active drawing, unless a license check stops it. The
 * view model and view live in static EntryPoint fields, built on first use and reused, and the
 * current document is attached before each showing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using Teigha.Runtime;
using CYLAVIO;
namespace Singletons
{
    internal class PgManagerCommands
    {
        public PgManagerCommands()
        {
        }

        [CommandMethod("CYLAVIO", "PGManager_SP", null, CommandFlags.Session, null, "https://docs.example/cylavio/docs/spcadhelp/pgm/", "TIN Manager")]
        public static void ShowPgManager()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            // The license result becomes 0 or 1 and is compared with a stored resource integer; on
            // a match a message goes to the command line and the command ends before any window
            // work.
            if ((SingletonHolder07814.CheckLicense(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224268))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }
            // A Teigha exception here is reported and not rethrown.
            if (EntryPoint.pgmVM == null)
            {
                try
                {
                    EntryPoint.pgmVM = PgmViewModelFactory.CreateViewModel(SingletonHolder0802.GetApplication());
                    EntryPoint.pgmView = PgmViewFactory.CreateView(EntryPoint.pgmVM);
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    SlotHolder046.ReportError(ExceptionMessageReader.GetExceptionMessage(ex));
                }
            }
            PgmViewModelDocumentSetter.AttachDocument(EntryPoint.pgmVM, document);
            // The document is attached again when the checker returns true for the view model's
            // name and the active document's name.
            if (DrawingNameMismatchChecker.CheckValues(PgmDocumentNameReader.GetCurrentValue(EntryPoint.pgmVM), DocumentNameReader.GetValue(document)))
            {
                PgmViewModelDocumentSetter.AttachDocument(EntryPoint.pgmVM, document);
            }
            ModelessWindowShower.ShowView(EntryPoint.pgmView);
        }
    }
}
