/*
 * Two modal editor commands open cross-section dialogs, one built from TIN datasets and one from
 * contours. Each command gets the active document, its database and its editor, and stops with an
 * editor message when the license check fails. It then reads an entity id from the database and
 * checks it, then collects alignment names. Each validation failure reports one error and ends the
 * command. When every check passes, the command shows its dialog and then calls
 * CommandFinisher.Finish.
 */
namespace Singletons
{
    using System.Collections.Generic;
    using LanlaZa.ApplicationServices;
    using LanlaZa.EditorInput;
    using CYLAVIO.Models.Topography;
    using CYLAVIO.Settings;
    using CYLAVIO.Views.Topography_Views;
    using Teigha.DatabaseServices;
    using Teigha.Runtime;

    internal partial class TopographyCommands
    {
        /// <summary>
        /// Registered in the CYLAVIO group as the modal command TCX_SP.
        /// </summary>
        [Teigha.Runtime.CommandMethodAttribute("CYLAVIO", "TCX_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/tcx/", "Import Raster Image")]
        public static void ImportTinCrossSection()
        {
            // The xdata application is registered before the license check runs, so this happens
            // even when the command then stops.
            RegAppEnsurer.RegisterApp(XdataApps.xdataXLSECapp);
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);
            // The license result is turned into 1 or 0 and compared with a value from
            // ResourceConstants. A match means the command writes its message and returns.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228364))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }
            else
            {
                // When this id equals the value from ResourceConstants, an error is reported and
                // nothing more happens.
                long entityId = SlotHolder114.GetEntityId(db);
                if (entityId == ResourceConstants.ReadInt32(228368))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    RegAppEnsurer.RegisterApp(XdataApps.xdataXLSECapp);
                    // Survey names and TIN datasets are both read before any checks run, and both
                    // lists are later passed to the dialog.
                    List<string> surveyNames = CrossSectionDrawer.GetAlignmentNames();
                    List<TinDataset> tins = SingletonHolder1119.GetTinDatasets();
                    // The checks run in this order: survey names, then TIN count, then
                    // CrossSectionBuilder.Validate. Only the first failure is reported.
                    if (GenericListCounter.GetCount(surveyNames) == ResourceConstants.ReadInt32(228372))
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(191935)));
                    }
                    else if (InstanceHolder0575.GetCount(tins) == ResourceConstants.ReadInt32(228376))
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(190619)));
                    }
                    else if ((CrossSectionBuilder.Validate() ? 1 : 0) == ResourceConstants.ReadInt32(228380))
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(192182)));
                    }
                    else
                    {
                        // This pass runs before the dialog opens. For each alignment, it looks up
                        // that alignment's section lines by its key and measures each line against
                        // the alignment.
                        List<Alignment> alList = CrossSectionDrawer.GetAlignments();
                        foreach (Alignment al in alList)
                        {
                            ObjectId alObjId = AlignmentObjectIdGetter.GetObjectId(al);
                            List<XSECLINE> xsecLines = CrossSectionBuilder.GetSectionLines(AlignmentNameReader.GetKey(al));
                            foreach (XSECLINE xsecLin in xsecLines)
                            {
                                // Each XSECLINE is disposed right after its offset is measured, so
                                // it must not be used outside this block.
                                using (xsecLin)
                                {
                                    CrossSectionBuilder.MeasureAlignmentOffset(SectionLineIdReader.GetObjectId(xsecLin), al);
                                }
                            }
                        }
                        // The dialog gets the same survey-name and TIN lists that passed the count
                        // checks.
                        XSEC_From_TIN_view xsecViewForm = TinSectionViewFactory.CreateTinView(surveyNames, tins);
                        bool? dialogResult = SingletonHolder01611.ShowDialog(xsecViewForm);
                        // Finish runs once the dialog closes, whatever result the dialog returns.
                        CommandFinisher.Finish();
                    }
                }
            }
        }

        /// <summary>
        /// Registered in the CYLAVIO group as the modal command CXFC_SP.
        /// </summary>
        [Teigha.Runtime.CommandMethodAttribute("CYLAVIO", "CXFC_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/cxfc/", "Import Raster Image")]
        public static void ImportContourCrossSection()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);
            // This follows the same license test as TCX_SP, but it has no explicit return. The
            // else branch alone holds the rest of the work.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228384))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long entityId = SlotHolder114.GetEntityId(db);
                if (entityId == ResourceConstants.ReadInt32(228388))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // Here the xdata application is registered only after the license and
                    // entity-id checks have passed.
                    RegAppEnsurer.RegisterApp(XdataApps.xdataXLSECapp);
                    List<string> surveyNames = CrossSectionDrawer.GetAlignmentNames();
                    // Alignments are loaded before validation because the contour dialog needs
                    // them. This command never checks for TIN datasets.
                    List<Alignment> alList = CrossSectionDrawer.GetAlignments();
                    if (GenericListCounter.GetCount(surveyNames) == ResourceConstants.ReadInt32(228392))
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(191935)));
                    }
                    else if ((CrossSectionBuilder.Validate() ? 1 : 0) == ResourceConstants.ReadInt32(228396))
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(192182)));
                    }
                    else
                    {
                        // The dialog's boolean option is true exactly when the value from
                        // ResourceConstants is nonzero.
                        XSEC_Cont_View xsecContForm = SectionContourViewFactory.CreateContourView(alList, ResourceConstants.ReadInt32(228400) != 0);
                        bool? dialogResult = SingletonHolder01611.ShowDialog(xsecContForm);
                        // Finish runs after the modal contour dialog closes.
                        CommandFinisher.Finish();
                    }
                }
            }
        }
    }

}
