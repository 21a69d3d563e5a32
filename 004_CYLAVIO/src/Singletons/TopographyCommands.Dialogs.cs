/*
 * Opens the topography dialogs for the active drawing: alignment definition, RDM and XLN views
 * over alignments, TIN creation from layer names, and contour generation from existing TINs. All
 * six methods first get the document, database and editor, then pass the same two guards: a
 * license comparison and a check of the id returned by SlotHolder114.GetEntityId. After that they
 * register any needed xdata application and gather alignments, layer names or TINs. They then show
 * a modal view and call CommandFinisher.Finish. The alignment and TIN methods also search for a
 * name that is not yet in use, so the dialog can offer it as a default.
 */
using Teigha.DatabaseServices;
using CYLAVIO;
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.Runtime;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Views.Topography_Views;
namespace Singletons
{
    internal partial class TopographyCommands
    {
        /// <summary>
        /// The search state is kept in its own object, so its Predicate can read the current
        /// Pattern on each pass of the name search.
        /// </summary>
        [CommandMethod("CYLAVIO", "DFA_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/topography/dfa/", "Import Raster Image")]
        public static void ImportDfa()
        {
            TopographyCommands.DfaSearchState state = new TopographyCommands.DfaSearchState();
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database dat = DocumentDatabaseGetter.GetDatabase(document);
            Editor ed = SingletonHolder1052.GetEditor(document);
            // CheckLicense is turned into 0 or 1 and compared with a stored constant. On a match
            // only a message is written to the editor, and nothing else runs.
            if ((SingletonHolder07814.CheckLicense(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(227972))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // If the database yields an id equal to a stored constant, an error is reported
                // and the command stops before any app is registered or any dialog is built.
                long objectId = SlotHolder114.GetEntityId(dat);
                if (objectId == ResourceConstants.ReadInt32(227976))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // The alignment xdata application is registered before the dialog opens, so
                    // anything the view writes under that app name already has a registered owner.
                    RegAppEnsurer.RegisterApp(XdataApps.xdataAlignApp);
                    List<string> list = CrossSectionDrawer.GetAlignmentNames();
                    // The loop flag and the starting index come from stored constants. If the flag
                    // reads zero, the loop is skipped and the view receives the empty Pattern set
                    // just below.
                    bool flag1 = ResourceConstants.ReadInt32(227980) != 0;
                    int index = ResourceConstants.ReadInt32(227984);
                    state.Pattern = "";
                    string defaultFileName = StringTable.ReadInternedString(35436);
                    // The loop leaves only through the break, once the match count equals a stored
                    // constant. The index grows by a stored step between tries.
                    while (flag1)
                    {
                        // Each candidate is a fixed prefix string joined to the text of the
                        // current index. For example, if the prefix text is P and the index is i,
                        // the candidate is P followed by i's text.
                        state.Pattern = SingletonHolder11812.CreateString(StringTable.ReadInternedString(35457), IntegerToStringConverter.IndexToString(ref index));
                        // The predicate is created on the first pass and cached on the state.
                        // Because it reads state.Pattern when it is called, every later pass tests
                        // the new candidate without a new delegate.
                        if (GenericListCounter.GetCount(StringListMatchFinder.FindAll(list, state.Predicate ?? (state.Predicate = new Predicate<string>(state.Matches)))) == ResourceConstants.ReadInt32(227988))
                        {
                            defaultFileName = state.Pattern;
                            break;
                        }
                        index += ResourceConstants.ReadInt32(227992);
                    }
                    // The view receives state.Pattern, not defaultFileName. The two only hold the
                    // same value because the loop exits through the break.
                    Define_Alignment_View defineAlignmentView = DefineAlignmentViewFactory.CreateView(state.Pattern, list);
                    bool? nullable = SingletonHolder01611.ShowDialog(defineAlignmentView);
                    // Finish runs whatever the dialog returns; the bool? result is not inspected.
                    CommandFinisher.Finish();
                }
            }
        }

        /// <summary>
        /// Same guards as ImportDfa, then an RDM dialog built from the alignment objects rather
        /// than their names.
        /// </summary>
        [CommandMethod("CYLAVIO", "RDM_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/topography/rdm/", "Import Raster Image")]
        public static void ImportRdm()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database dat = DocumentDatabaseGetter.GetDatabase(document);
            Editor ed = SingletonHolder1052.GetEditor(document);
            if ((SingletonHolder07814.CheckLicense(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(227996))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long objectId = SlotHolder114.GetEntityId(dat);
                if (objectId == ResourceConstants.ReadInt32(228000))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    RegAppEnsurer.RegisterApp(XdataApps.xdataRDM);
                    List<string> list1 = CrossSectionDrawer.GetAlignmentNames();
                    List<Alignment> list2 = CrossSectionDrawer.GetAlignments();
                    // The count of names decides whether the dialog opens, but the view is built
                    // from list2, the Alignment objects, which are fetched separately.
                    if (GenericListCounter.GetCount(list1) > ResourceConstants.ReadInt32(228004))
                    {
                        RDM_View rdmView = ChainageRulerViewFactory.CreateView(list2);
                        bool? nullable = SingletonHolder01611.ShowDialog(rdmView);
                    }
                    else
                    {
                        // This branch returns before CommandFinisher.Finish, so Finish runs only
                        // after a dialog has been shown.
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(191935)));
                        return;
                    }
                    CommandFinisher.Finish();
                }
            }
        }

        /// <summary>
        /// Registers two xdata applications, unlike the RDM command, then shows the XLN view over
        /// the alignments.
        /// </summary>
        [CommandMethod("CYLAVIO", "VCX_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/topography/vcx/", "Import Raster Image")]
        public static void ImportVcx()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database dat = DocumentDatabaseGetter.GetDatabase(document);
            Editor ed = SingletonHolder1052.GetEditor(document);
            if ((SingletonHolder07814.CheckLicense(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228008))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long objectId = SlotHolder114.GetEntityId(dat);
                if (objectId == ResourceConstants.ReadInt32(228012))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    RegAppEnsurer.RegisterApp(XdataApps.xdataXLNapp);
                    RegAppEnsurer.RegisterApp(XdataApps.xdataXLSECapp);
                    List<string> list1 = CrossSectionDrawer.GetAlignmentNames();
                    List<Alignment> list2 = CrossSectionDrawer.GetAlignments();
                    // As in ImportRdm, a name count not above the stored constant reports an error
                    // and returns without calling Finish.
                    if (GenericListCounter.GetCount(list1) > ResourceConstants.ReadInt32(228016))
                    {
                        XLN_View xlnView = XlnViewFactory.CreateView(list2);
                        bool? nullable = SingletonHolder01611.ShowDialog(xlnView);
                    }
                    else
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(191935)));
                        return;
                    }
                    CommandFinisher.Finish();
                }
            }
        }

        /// <summary>
        /// Builds a TIN dialog whose default name is searched against the drawing's layer names.
        /// </summary>
        public static void CreateTin()
        {
            TopographyCommands.PrefixFilter filter = new TopographyCommands.PrefixFilter();
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database dat = DocumentDatabaseGetter.GetDatabase(document);
            Editor ed = SingletonHolder1052.GetEditor(document);
            if ((SingletonHolder07814.CheckLicense(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228020))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long objectId = SlotHolder114.GetEntityId(dat);
                if (objectId == ResourceConstants.ReadInt32(228024))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // Every layer name is copied one by one into a fresh list. The search and the
                    // view then work on this copy, not on the list returned by GetAllLayerNames.
                    List<string> list1 = DrawingLayerNameLister.GetAllLayerNames();
                    List<string> list2 = SlotHolder074.CreateList();
                    foreach (string allLayerName in list1)
                    {
                        string item = allLayerName;
                        StringListAdder.AddItem(list2, item);
                    }
                    // Both Pattern and defaultFileName start as the same stored string. If the
                    // layer list is too short to pass the count test below, that initial string is
                    // what the view gets.
                    bool flag1 = ResourceConstants.ReadInt32(228028) != 0;
                    int index = ResourceConstants.ReadInt32(228032);
                    filter.Pattern = StringTable.ReadInternedString(191954);
                    string defaultFileName = StringTable.ReadInternedString(191954);
                    if (GenericListCounter.GetCount(list2) > ResourceConstants.ReadInt32(228036))
                    {
                        while (flag1)
                        {
                            // Candidates use a different prefix string than ImportDfa. They are
                            // matched through the PrefixFilter's cached predicate, which reads
                            // Pattern at call time.
                            filter.Pattern = SingletonHolder11812.CreateString(StringTable.ReadInternedString(191963), IntegerToStringConverter.IndexToString(ref index));
                            if (GenericListCounter.GetCount(StringListMatchFinder.FindAll(list2, filter.Predicate ?? (filter.Predicate = new Predicate<string>(filter.Matches)))) == ResourceConstants.ReadInt32(228040))
                            {
                                defaultFileName = filter.Pattern;
                                break;
                            }
                            index += ResourceConstants.ReadInt32(228044);
                        }
                    }
                    // This view is built from defaultFileName, which equals filter.Pattern
                    // whenever the loop ran and broke out.
                    CreateTin_View createTinView = CreateTinViewFactory.Create(defaultFileName, list2);
                    bool? nullable = SingletonHolder01611.ShowDialog(createTinView);
                    CommandFinisher.Finish();
                }
            }
        }

        /// <summary>
        /// Same layer copy and name search as CreateTin, but matched through a SuffixFilter. The
        /// view also receives an extra flag.
        /// </summary>
        public static void CreateTinWithOptions()
        {
            TopographyCommands.SuffixFilter filter = new TopographyCommands.SuffixFilter();
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database dat = DocumentDatabaseGetter.GetDatabase(document);
            Editor ed = SingletonHolder1052.GetEditor(document);
            if ((SingletonHolder07814.CheckLicense(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228048))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long objectId = SlotHolder114.GetEntityId(dat);
                if (objectId == ResourceConstants.ReadInt32(228052))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    List<string> list1 = DrawingLayerNameLister.GetAllLayerNames();
                    List<string> list2 = SlotHolder074.CreateList();
                    foreach (string allLayerName in list1)
                    {
                        string item = allLayerName;
                        StringListAdder.AddItem(list2, item);
                    }
                    bool flag1 = ResourceConstants.ReadInt32(228056) != 0;
                    int index = ResourceConstants.ReadInt32(228060);
                    // As in CreateTin, the initial pattern is kept when the layer count test fails
                    // and the loop never runs.
                    filter.Pattern = StringTable.ReadInternedString(191954);
                    string defaultFileName = StringTable.ReadInternedString(191954);
                    if (GenericListCounter.GetCount(list2) > ResourceConstants.ReadInt32(228064))
                    {
                        while (flag1)
                        {
                            filter.Pattern = SingletonHolder11812.CreateString(StringTable.ReadInternedString(191963), IntegerToStringConverter.IndexToString(ref index));
                            if (GenericListCounter.GetCount(StringListMatchFinder.FindAll(list2, filter.Predicate ?? (filter.Predicate = new Predicate<string>(filter.Matches)))) == ResourceConstants.ReadInt32(228068))
                            {
                                defaultFileName = filter.Pattern;
                                break;
                            }
                            index += ResourceConstants.ReadInt32(228072);
                        }
                    }
                    // The third argument is a stored constant compared with zero, so it is fixed
                    // for every call of this command.
                    CreateTin_View createTinView = TinCreationViewFactory.CreateView(filter.Pattern, list2, ResourceConstants.ReadInt32(228076) != 0);
                    bool? nullable = SingletonHolder01611.ShowDialog(createTinView);
                    CommandFinisher.Finish();
                }
            }
        }

        /// <summary>
        /// Shows the contour generator only when TINs already exist in the drawing.
        /// </summary>
        [CommandMethod("CYLAVIO", "CNTR_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/topography/cntr/", "Import Raster Image")]
        public static void ImportContours()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database dat = DocumentDatabaseGetter.GetDatabase(document);
            Editor ed = SingletonHolder1052.GetEditor(document);
            if ((SingletonHolder07814.CheckLicense(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228080))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long objectId = SlotHolder114.GetEntityId(dat);
                if (objectId == ResourceConstants.ReadInt32(228084))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // The TIN list is counted with InstanceHolder0575.GetCount, not
                    // GenericListCounter. The view then receives the whole list unchanged.
                    List<TinDataset> allTin = SingletonHolder1119.GetAllTins();
                    if (InstanceHolder0575.GetCount(allTin) > ResourceConstants.ReadInt32(228088))
                    {
                        Gen_Contours_View genContoursView = ContourGeneratorViewFactory.CreateView(allTin);
                        bool? nullable = SingletonHolder01611.ShowDialog(genContoursView);
                    }
                    else
                    {
                        // With too few TINs, an error is reported and the command returns without
                        // calling Finish.
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(191970)));
                        return;
                    }
                    CommandFinisher.Finish();
                }
            }
        }
    }
}
