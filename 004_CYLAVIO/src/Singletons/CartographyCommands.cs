/*
 * Defines the cartography commands. Most of them get the active Document, its Database and Editor,
 * and compare a license result with a stored constant. On the other branch they register the xdata
 * application names they need and gather input from a selection, a picked object, xdata or sheet
 * lists. That input goes to a modal dialog, followed by CommandFinisher.Finish. Modify commands
 * rebuild dialog state from the picked object's ObjectId and xdata. InsertAtlas and
 * InsertDataDrivenLayouts first run ClearPlotLayouts, which rescales entities on matching layouts
 * in one transaction under a document lock. The sheet commands fall back to those insert commands
 * when no sheets are found, and PlotLayout runs the plot engine's nested begin/end sequence for
 * the current layout.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.PlottingServices;
using CYLAVIO.Models;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Singletons
{
    /// <summary>
    /// The class declares no instance fields, so the instance modify commands and the static
    /// commands share state only through the static strings below and through settings classes such
    /// as Settings.TextStyleIds.
    /// </summary>
    class CartographyCommands
    {
        /// <summary>
        /// These three strings are set in the type initializer by passing
        /// InstanceHolder0039.Combine a directory derived from the executing assembly's location
        /// plus a stored string. If any of those calls throws, the first use of the class fails
        /// with a TypeInitializationException.
        /// </summary>
        public static string CommandErrorText = InstanceHolder0039.Combine(StateHolder99.GetDirectory(AssemblyLocationReader.GetLocation(SingletonHolder09516.GetAssembly())), StringTable.ReadInternedString(30538));
        public static string LicenseErrorText = InstanceHolder0039.Combine(StateHolder99.GetDirectory(AssemblyLocationReader.GetLocation(SingletonHolder09516.GetAssembly())), StringTable.ReadInternedString(75574));
        public static string SelectionErrorText = InstanceHolder0039.Combine(StateHolder99.GetDirectory(AssemblyLocationReader.GetLocation(SingletonHolder09516.GetAssembly())), StringTable.ReadInternedString(75605));

        #region Carto Xsection Commands

        /// <summary>
        /// Flow: license comparison, then a subtype check on the database, then registration of the
        /// symbol xdata app, then an object selection whose topoPoints feed CSVPointView.
        /// Cancelling the selection returns before the dialog and before CommandFinisher.Finish.
        /// </summary>
        [CommandMethod("CYLAVIO", "CSYSM_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/csysm/", "Import Raster Image")]
        public static void InsertCoordinateSystem()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            // The bool from CheckLicense becomes 0 or 1 and is compared with an integer read from
            // ResourceConstants. On a match only a two-part message is written to the command
            // line. Each command reads a different constant index here, so editing one index
            // changes the behaviour of that command alone.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213428))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // The long returned by SlotHolder114.GetEntityId for this database is compared
                // with a stored constant. Equality reports a stored error and ends the command
                // before any app registration, prompt or dialog.
                long subType = SlotHolder114.GetEntityId(db);
                if (subType == ResourceConstants.ReadInt32(213432))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // Registering the app name before prompting means it already exists in the
                    // drawing when the selection is read and the dialog runs.
                    RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName);

                    SelectionSet ss = UserSelectionSetPrompter.SelectObjects(StringTable.ReadInternedString(34889));

                    // Starting with an empty list keeps sp_pts non-null on every path, although a
                    // null selection set returns before the list is ever used.
                    List<topoPoint> sp_pts = TopoPointListFactory.CreatePointList();
                    if (ss != null)
                    {
                        sp_pts = SelectionTopoPointReader.ReadPoints(ss);
                    }
                    else return;

                    // When the point count read from the selection equals a stored value, only an
                    // error is reported; otherwise the whole list is handed to the view and Finish
                    // follows the dialog.
                    if (PointListCount.GetCount(sp_pts) == ResourceConstants.ReadInt32(213436))
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(181961)));
                    }
                    else
                    {
                        CYLAVIO.Views.Cartography_Views.CSVPointView window = CsvPointViewFactory.CreateView(sp_pts);
                        bool? result = SingletonHolder01611.ShowDialog(window);
                        CommandFinisher.Finish();
                    }
                }
            }
        }

        /// <summary>
        /// Both symbol xdata app names are registered before the license comparison, so they are
        /// added to the drawing even on the branch that only prints the license message.
        /// </summary>
        [CommandMethod("CYLAVIO", "SYM_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/sym/", "Import Raster Image")]
        public static void InsertSymbol()
        {
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName);
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.CARTO_SYM);

            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213440))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // The symbol dialog opens with no input of its own; whatever it does with the
                // drawing happens inside ShowDialog, before CommandFinisher.Finish runs.
                CYLAVIO.Views.Cartography_Views.InsertSymbol_View window = InsertSymbolViewFactory.CreateView();
                bool? result = SingletonHolder01611.ShowDialog(window);
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Declared with CommandFlags.UsePickSet, so an object selected before the command starts
        /// can be used. PickedEntityIdReader supplies one ObjectId, and ModifySymbol_view is built
        /// for that id after the license comparison.
        /// </summary>
        [CommandMethod("CYLAVIO", "MoodifySymbol", null, CommandFlags.UsePickSet, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/sym/", "Import Raster Image")]
        public void ModifySymbol()
        {
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.CARTO_SYM);
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);

            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName);
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.CARTO_SYM);
            Editor ed = SingletonHolder1052.GetEditor(doc);
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213444))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // A null ObjectId means no usable object came back; returning here skips the
                // dialog and CommandFinisher.Finish alike.
                ObjectId obj_id = PickedEntityIdReader.GetSelectedId(ed);
                if (ObjectIdEqualityChecker.AreEqual(obj_id, NullObjectIdFactory.GetNullId())) return;
                CYLAVIO.Views.Cartography_Views.ModifySymbol_view window = ModifySymbolViewFactory.CreateView(obj_id);
                bool? result = SingletonHolder01611.ShowDialog(window);
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// The north-arrow app name is registered only after the license comparison passes, and
        /// then an empty NA_View is shown.
        /// </summary>
        [CommandMethod("CYLAVIO", "NARROW_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/narrow/", "Import Raster Image")]
        public static void InsertNorthArrow()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213448))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.carto_NA_XDataAppName);
                CYLAVIO.Views.Cartography_Views.NA_View window = NorthArrowViewFactory.CreateView();
                bool? result = SingletonHolder01611.ShowDialog(window);
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Reads the picked arrow's stored properties and opens the same NA_View type that
        /// InsertNorthArrow uses, pre-filled with scale, rotation and name.
        /// </summary>
        [CommandMethod("CYLAVIO", "ModifyNorthArrow", null, CommandFlags.UsePickSet, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/narrow/", "Import Raster Image")]
        public void ModifyNorthArrow()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213452))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.carto_NA_XDataAppName);
                // No picked object means the properties are never read and the command ends
                // silently.
                ObjectId obj_id = PickedEntityIdReader.GetSelectedId(ed);
                if (ObjectIdEqualityChecker.AreEqual(obj_id, NullObjectIdFactory.GetNullId())) return;
                CYLAVIO.Drawing.NorthArrowProp naProp = NorthArrowPropertiesReader.ReadProperties(obj_id);
                // double.ToString() formats with the current culture, so a rotation of 1.5 becomes
                // "1.5" under an English culture and "1,5" under a German one. Whatever parses
                // these strings later receives that culture's format.
                string rotationTxt = naProp.rotation.ToString();
                string scaleTxt = naProp.scale.ToString();
                string name = naProp.name;
                // The view is built through NorthArrowDialogFactory, not NorthArrowViewFactory,
                // and receives the object id along with the current values. The dialog therefore
                // starts from this arrow's settings and knows which object they came from.
                CYLAVIO.Views.Cartography_Views.NA_View window = NorthArrowDialogFactory.CreateView(scaleTxt, rotationTxt, name, obj_id);
                bool? result = SingletonHolder01611.ShowDialog(window);
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Scale-bar insertion: after the license comparison, ScaleBarSettingsPreparer.Run executes
        /// before the view is constructed, so anything the view reads while being built already
        /// reflects that preparation.
        /// </summary>
        [CommandMethod("CYLAVIO", "SBAR_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/sbar/", "Import Raster Image")]
        public static void InsertScaleBar()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213456))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                ScaleBarSettingsPreparer.Run();
                CYLAVIO.Views.Cartography_Views.ScaleBarView window = ScaleBarWindowCreator.CreateView();
                bool? result = SingletonHolder01611.ShowDialog(window);
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Rebuilds the scale-bar dialog state from the picked object's xdata under the scale-bar
        /// app name. Eight locals start at stored defaults and are overwritten from fixed positions
        /// in the xdata when it exists. They are then passed with the id to ScaleBarView.
        /// </summary>
        [CommandMethod("CYLAVIO", "ModifyScalebar", null, CommandFlags.UsePickSet, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/sbar/", "Import Raster Image")]
        public void ModifyScaleBar()
        {
            Editor ed = SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213460))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                ObjectId obj_id = PickedEntityIdReader.GetSelectedId(ed);
                if (ObjectIdEqualityChecker.AreEqual(obj_id, NullObjectIdFactory.GetNullId())) return;
                // When the object carries no xdata under this app name, the buffer is null and
                // every default below stays in effect.
                ResultBuffer xRec = XdataReader.Read(obj_id, CYLAVIO.Settings.XdataApps.carto_SB_XDataAppName);
                string TEXT_STYLE_NAME = "";
                int TICKER_UP_COUNT = ResourceConstants.ReadInt32(213464);
                int TICKER_DOWN_COUNT = ResourceConstants.ReadInt32(213468);
                double TICKER_INTERVAL = ResourceConstants.ReadDouble(213472);
                string USER_LABEL_LEFT = "";
                string USER_LABEL_RIGHT = "";
                double TEXT_ELEVATION = ResourceConstants.ReadDouble(213480);
                double SUFFIX_BASE_ELEV = ResourceConstants.ReadDouble(213488);

                // Each read indexes data at a stored position, so the record needs more entries
                // than the largest of those positions. A shorter array throws
                // IndexOutOfRangeException. The two tick counts go through int.Parse, which throws
                // FormatException on text such as "2.5" or an empty string.
                if (ResultBufferInequalityChecker.AreDifferent(xRec, null))
                {
                    TypedValue[] data = ResultBufferArrayConverter.GetTypedValues(xRec);
                    TEXT_STYLE_NAME = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213496)]));
                    // The tick interval, base elevation and text elevation go through
                    // DoubleTextParser, while the counts use int.Parse directly; each value is
                    // first passed through SingletonHolder06815.FormatMessage.
                    TICKER_INTERVAL = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213500)])));
                    TICKER_UP_COUNT = int.Parse(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213504)])));
                    TICKER_DOWN_COUNT = int.Parse(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213508)])));
                    USER_LABEL_RIGHT = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213512)]));
                    USER_LABEL_LEFT = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213516)]));
                    SUFFIX_BASE_ELEV = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213520)])));
                    TEXT_ELEVATION = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213524)])));
                }
                // The positional order is left label then right label, although the values were
                // read right label first. Keep each value in its slot when editing this call. The
                // boolean argument comes from a stored constant.
                CYLAVIO.Views.Cartography_Views.ScaleBarView window = ScaleBarViewFactory.CreateView(obj_id, ResourceConstants.ReadInt32(213528) != 0, TEXT_STYLE_NAME, TICKER_UP_COUNT, TICKER_DOWN_COUNT, TICKER_INTERVAL, USER_LABEL_LEFT, USER_LABEL_RIGHT, SUFFIX_BASE_ELEV, TEXT_ELEVATION);
                bool? result = SingletonHolder01611.ShowDialog(window);
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Same gate as InsertCoordinateSystem (license comparison, then the database subtype
        /// check), after which the legend xdata app is registered and an empty LegendView opens.
        /// </summary>
        [CommandMethod("CYLAVIO", "LEGEND_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/legend/", "Import Raster Image")]
        public static void InsertLegend()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213532))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long subType = SlotHolder114.GetEntityId(db);

                if (subType == ResourceConstants.ReadInt32(213536))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xdata_CARTO_LEGEND);
                    CYLAVIO.Views.Cartography_Views.LegendView window = EmptyLegendViewFactory.CreateView();
                    bool? result = SingletonHolder01611.ShowDialog(window);
                    CommandFinisher.Finish();
                }
            }
        }

        /// <summary>
        /// The picked object goes straight to LegendView. A null ObjectId ends the command before
        /// any dialog.
        /// </summary>
        [CommandMethod("CYLAVIO", "ModifyLegend", null, CommandFlags.UsePickSet, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/legend/", "Import Raster Image")]
        public void ModifyLegend()
        {
            Editor ed = SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));

            ObjectId obj_id = PickedEntityIdReader.GetSelectedId(ed);
            if (ObjectIdEqualityChecker.AreEqual(obj_id, NullObjectIdFactory.GetNullId())) return;

            CYLAVIO.Views.Cartography_Views.LegendView window = LegendViewFactory.CreateView(obj_id);
            bool? result = SingletonHolder01611.ShowDialog(window);
            CommandFinisher.Finish();
        }

        /// <summary>
        /// Runs as a command and is also called directly by InsertAtlas and
        /// InsertDataDrivenLayouts. Under one document lock and one transaction, it visits each
        /// layout whose name passes IsMatch and whose paper-unit state passes the test below. It
        /// sets that layout's plot paper units and transforms every entity in its block record by
        /// one scaling matrix, then commits once and regenerates after the lock is released.
        /// </summary>
        [CommandMethod("CYLAVIO", "CPTU_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/cptu/", "Import Raster Image")]
        public static void ClearPlotLayouts()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213540))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                // This early return ends only ClearPlotLayouts; a caller such as InsertAtlas
                // continues with its own steps afterwards.
                return;
            }

            // One validator instance is reused for every layout processed in the loop.
            PlotSettingsValidator oPsv = PlotSettingsValidatorGetter.GetValidator();

            // The lock is taken explicitly because InsertAtlas is registered with
            // CommandFlags.Session, and commands in session context do not get the document locked
            // for them. Without the lock, opening layouts and entities for change would fail
            // there.
            DocumentLock lock1 = DocumentLocker.LockDocument(doc);

            try
            {
                Transaction trans = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
                try
                {
                    // The dictionary is only enumerated; layouts and entities are opened
                    // separately inside the loop with their own stored modes.
                    DBDictionary oLayoutsDict = TransactionObjectOpener.GetObject(trans, LayoutDictionaryIdGetter.GetLayoutDictionaryId(db), (OpenMode)ResourceConstants.ReadInt32(213544)) as DBDictionary;
                    DbDictionaryEnumerator dictEnumer = DictionaryEnumeratorFactory.GetEnumerator2(oLayoutsDict);
                    try
                    {
                        // The enumerator is disposed in the matching finally even when a layout
                        // throws part-way, so iteration resources are not left open.
                        while (DbDictionaryEnumeratorMover.MoveNext2(dictEnumer))
                        {
                            DBDictionaryEntry de = DictionaryEnumeratorEntryReader.ReadEntry(dictEnumer);
                            string layoutName = DictionaryEntryKeyGetter.GetEntryKey(ref de);
                            // Only entries whose key passes StringDifferenceChecker.IsMatch
                            // against one stored string are touched; every other layout is skipped
                            // unchanged.
                            if (StringDifferenceChecker.IsMatch(layoutName, StringTable.ReadInternedString(24217)))
                            {
                                // The layout id is looked up again by name through
                                // LayoutIdByNameFinder rather than taken from the entry, so the
                                // key must resolve to a layout by that same name.
                                ObjectId idLayout = LayoutIdByNameFinder.GetLayoutId(layoutName);
                                Layout layout = (Layout)TransactionObjectOpener.GetObject(trans, idLayout, (OpenMode)ResourceConstants.ReadInt32(213548));

                                // The paper-unit state is cast to int and compared with one
                                // constant, and the resulting 0 or 1 is compared with a second
                                // constant. For example, if the state equals the first constant
                                // and the second is 1, the layout is processed; with the second at
                                // 0 the test inverts and only other states pass.
                                if (((int)LayoutPaperUnitsGetter.GetLayoutState(layout) == ResourceConstants.ReadInt32(213552) ? 1 : 0) == ResourceConstants.ReadInt32(213556))
                                {
                                    // A failure to set paper units is only written to the command
                                    // line. The entities are still scaled, and the transaction can
                                    // still commit.
                                    try
                                    {
                                        PlotPaperUnitsSetter.SetPlotPaperUnits(oPsv, layout, (PlotPaperUnit)ResourceConstants.ReadInt32(213560));
                                    }
                                    catch (Teigha.Runtime.Exception ex)
                                    {
                                        Holder020.WriteMessage(ed, ExceptionMessageReader.GetExceptionMessage(ex));
                                    }

                                    // The layout's own block table record holds the entities drawn
                                    // on that layout, so only this layout's contents are
                                    // transformed.
                                    BlockTableRecord ms_blktr = (BlockTableRecord)TransactionObjectOpener.GetObject(trans, LayoutBlockRecordIdReader.GetBlockTableRecordId(layout), (OpenMode)ResourceConstants.ReadInt32(213564));
                                    BlockTableRecordEnumerator blkEnumer_ms = BlockRecordEntityEnumeratorGetter.GetEnumerator(ms_blktr);

                                    try
                                    {
                                        while (BlockRecordEnumeratorMover.MoveNext(blkEnumer_ms))
                                        {
                                            ObjectId ms_id = ObjectIdEnumeratorCurrentReader.GetCurrent(blkEnumer_ms);
                                            Entity ms_ent = (Entity)TransactionObjectOpener.GetObject(trans, ms_id, (OpenMode)ResourceConstants.ReadInt32(213568));
                                            // Each entity is opened with a stored mode and passed
                                            // through DbObjectModificationAccess.Prepare before
                                            // TransformBy changes its geometry.
                                            DbObjectModificationAccess.Prepare(ms_ent);
                                            // Scaling is about the point returned by
                                            // OriginMappingAndClockFactory.GetOrigin. With factor
                                            // f, a point 10 units right and 4 units up from that
                                            // origin ends 10f and 4f away; with f = 0.5 it lands
                                            // at 5 and 2.
                                            EntityMatrixTransformer.TransformBy(ms_ent, ScalingMatrixFactory.CreateMatrix(ResourceConstants.ReadDouble(213572), OriginMappingAndClockFactory.GetOrigin()));
                                        }
                                    }
                                    finally
                                    {
                                        if (blkEnumer_ms != null)
                                            ResourceDisposeInvoker.Dispose2(blkEnumer_ms);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (dictEnumer != null)
                            ResourceDisposeInvoker.Dispose2(dictEnumer);
                    }

                    // Commit happens once, after every matching layout has been processed. An
                    // exception escaping the loops skips it, and disposing an uncommitted
                    // transaction aborts every paper-unit and scaling change made so far.
                    TransactionCommitter.Commit(trans);
                }
                finally
                {
                    if (trans != null)
                        ResourceDisposeInvoker.Dispose2(trans);
                }
            }
            finally
            {
                // Released last, after the transaction, so all database work finishes while the
                // document is still locked.
                if (lock1 != null)
                    ResourceDisposeInvoker.Dispose2(lock1);
            }

            // Regen runs after the lock and transaction are released, so the display shows the
            // committed changes.
            DrawingRegenerator.Regen(ed);
            CommandFinisher.Finish();
        }

        #endregion

        #region Carto Atlas Commands

        /// <summary>
        /// Registered with CommandFlags.Session, unlike the modal commands around it. The atlas app
        /// name is registered before the license comparison. After the subtype check, the cutter
        /// state is reset, ClearPlotLayouts runs with its own license comparison and regen, and
        /// DDAtlas_View receives the sheet names read afterwards.
        /// </summary>
        [CommandMethod("CYLAVIO", "ATL_SP", null, CommandFlags.Session, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/atl/", "Import Raster Image")]
        public static void InsertAtlas()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.AtlasAppName);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213580))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long subType = SlotHolder114.GetEntityId(db);

                if (subType == ResourceConstants.ReadInt32(213584))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    PolylineCutterResetter.Reset();
                    // Called as a plain method, so its layout changes are committed and the
                    // drawing regenerated before the sheet names are listed for the dialog.
                    ClearPlotLayouts();
                    List<string> sheetNames = LayoutNameLister.ReadSheetNames();
                    CYLAVIO.Views.Cartography_Views.DDAtlas_View window = AtlasViewHolder.CreateView(sheetNames);
                    bool? result = SingletonHolder01611.ShowDialog(window);
                    CommandFinisher.Finish();
                }
            }
        }

        /// <summary>
        /// XATL_SP command to delete the existing Xsection PDF Atlas.
        /// </summary>
        [CommandMethod("CYLAVIO", "XATL_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/xatl/", "Import Raster Image")]
        public static void DeleteAtlas()
        {
            Database db = WorkingDatabaseGetter.GetDatabase();
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Editor ed = SingletonHolder1052.GetEditor(doc);

            // The atlas file list is gathered before the license comparison. On the matching
            // branch, a single stored message is written instead of the two-part message most
            // commands build.
            List<ValueTuple<string, bool>> file_list = SheetAligner.GetAtlasFiles();
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213588))
            {
                Holder020.WriteMessage(ed, StringTable.ReadInternedString(176315));
            }
            else
            {
                // When the list count does not exceed a stored threshold, an error is reported and
                // the method returns before CommandFinisher.Finish. Otherwise DeleteAtlas_View
                // receives each file name paired with its bool.
                if (FileListCounter.Count(file_list) > ResourceConstants.ReadInt32(213592))
                {
                    CYLAVIO.Views.Cartography_Views.DeleteAtlas_View window = DeleteAtlasViewFactory.CreateView(file_list);
                    bool? result = SingletonHolder01611.ShowDialog(window);
                }
                else
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(181982)));
                    return;
                }
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Opens CreateDDAtlasSheets_View for the names from SheetDrawingHelper. When there are too
        /// few names, it reports an error and falls back to the full InsertAtlas command.
        /// </summary>
        [CommandMethod("CYLAVIO", "SATL_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/satl/", "Import Raster Image")]
        public static void CreateAtlasSheets()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213596))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                PolylineCutterResetter.Reset();
                List<string> sheetNames = SheetDrawingHelper.GetSheetNames();
                if (GenericListCounter.Count(sheetNames) > ResourceConstants.ReadInt32(213600))
                {
                    CYLAVIO.Views.Cartography_Views.CreateDDAtlasSheets_View window = AtlasSheetsViewFactory.CreateView(sheetNames);
                    bool? result = SingletonHolder01611.ShowDialog(window);
                }
                else
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(182003)));
                    // InsertAtlas shows its own dialog and calls CommandFinisher.Finish itself, so
                    // Finish runs a second time when control returns to the line after this
                    // if/else.
                    InsertAtlas();
                }
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Uses the same preparation as InsertAtlas (cutter reset, then ClearPlotLayouts), then
        /// registers the align-atlas app name. DdAlignView receives the layout-derived names and
        /// the cross-section names; when there are too few section names, an error is reported and
        /// TopographyCommands.ImportDfa runs instead.
        /// </summary>
        [CommandMethod("CYLAVIO", "DDL_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/ddl/", "Import Raster Image")]
        public static void InsertDataDrivenLayouts()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213604))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                PolylineCutterResetter.Reset();

                ClearPlotLayouts();

                RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.AlignAtlasAppName);

                // Although named ctbFileNames, this list is filled by the same LayoutNameLister
                // call that InsertAtlas uses, read after ClearPlotLayouts has committed.
                List<string> ctbFileNames = LayoutNameLister.ReadSheetNames();
                List<string> sectionNames = CrossSectionDrawer.GetSectionNames();

                if (GenericListCounter.Count(sectionNames) > ResourceConstants.ReadInt32(213608))
                {
                    CYLAVIO.Views.Cartography_Views.DdAlignView window = DdAlignViewFactory.CreateView(ctbFileNames, sectionNames);
                    bool? result = SingletonHolder01611.ShowDialog(window);
                }
                else
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(182024)));
                    TopographyCommands.ImportDfa();
                }
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Falls back to InsertDataDrivenLayouts when SheetAligner returns too few names, and that
        /// command can itself fall back to TopographyCommands.ImportDfa. One empty drawing can
        /// therefore pass through three commands in a row.
        /// </summary>
        [CommandMethod("CYLAVIO", "SDDL_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/sddl/", "Import Raster Image")]
        public static void CreateAlignAtlasSheets()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213612))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                PolylineCutterResetter.Reset();

                List<string> ctbFileNames = SheetAligner.GetAlignSheetNames();

                if (GenericListCounter.Count(ctbFileNames) > ResourceConstants.ReadInt32(213616))
                {
                    CYLAVIO.Views.Cartography_Views.CreateAlignAtlasSheets_View window = AlignAtlasSheetsViewFactory.CreateView(ctbFileNames);
                    bool? result = SingletonHolder01611.ShowDialog(window);
                }
                else
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(182045)));
                    InsertDataDrivenLayouts();
                }
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// Under a document lock, the drawing is saved to its own document name with the database's
        /// security parameters before CreateAtlasPDF_View is offered the atlas files. A failed save
        /// reports a stored error, logs the exception text and returns, while the finally block
        /// still releases the lock.
        /// </summary>
        [CommandMethod("CYLAVIO", "CPDF_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/cpdf/", "Import Raster Image")]
        public static void CreateAtlasPdf()
        {
            Database db = WorkingDatabaseGetter.GetDatabase();
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213620))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // The list is captured before the save, so the dialog receives the files as they
                // stood before the drawing was written.
                List<ValueTuple<string, bool>> file_list = SheetAligner.GetAtlasFiles();
                DocumentLock lock1 = DocumentLocker.LockDocument(doc);
                try
                {
                    try
                    {
                        // Both the source database and the security parameters come from the same
                        // document. The overwrite flag and DwgVersion are read from stored
                        // constants.
                        SecureDwgSaveAsWriter.SaveAs(DocumentDatabaseGetter.GetDatabase(doc), DocumentNameGetter.GetName(doc), ResourceConstants.ReadInt32(213624) != 0, (DwgVersion)ResourceConstants.ReadInt32(213628), DrawingSecurityParametersGetter.GetSecurityParameters(DocumentDatabaseGetter.GetDatabase(doc)));
                    }
                    catch (Teigha.Runtime.Exception ex)
                    {
                        SlotHolder046.ReportError(StringTable.ReadInternedString(182066));
                        DebugMessageLogger.LogException(SingletonHolder06815.FormatMessage(ExceptionMessageReader.GetExceptionMessage(ex)));
                        return;
                    }
                }
                finally
                {
                    if (lock1 != null)
                        ResourceDisposeInvoker.Dispose2(lock1);
                }

                // The file count is checked only after a successful save, so a failed save never
                // reaches either the dialog or this error message.
                if (FileListCounter.Count(file_list) > ResourceConstants.ReadInt32(213632))
                {
                    CYLAVIO.Views.Cartography_Views.CreateAtlasPDF_View window = AtlasPdfViewFactory.CreateView(file_list);
                    bool? result = SingletonHolder01611.ShowDialog(window);
                }
                else
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(182183)));
                }
            }
        }

        /// <summary>
        /// Plots the current layout with one fixed set of overrides. A copy of the layout's
        /// settings gets its plot type, standard scale, window area, centering, device and media
        /// changed through the validator, and the result is validated into a PlotInfo. When the
        /// plot state matches a stored value, a publish engine and progress dialog run a
        /// single-sheet plot. This method carries no command attribute.
        /// </summary>
        public static void PlotLayout()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            // The transaction is disposed in the outer finally without Commit, which aborts it;
            // the layout is only read from here.
            Transaction trans = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
            try
            {
                LayoutManager layoutMgr = CurrentLayoutManagerGetter.GetCurrent();
                // The layout is resolved from the layout manager's current layout name, so the
                // plot always follows whichever layout is active when this runs.
                Layout layout = TransactionObjectOpener.GetObject(trans, LayoutManagerIdFinder.GetLayoutId(layoutMgr, CurrentLayoutNameGetter.GetCurrentLayout(layoutMgr)), (OpenMode)ResourceConstants.ReadInt32(213636)) as Layout;

                PlotInfo plotInfo = PlotInfoFactory.Create();
                PlotInfoLayoutSetter.SetLayout(plotInfo, DbObjectIdReader.GetObjectId(layout));

                // The new PlotSettings object is filled from the layout, so the overrides below
                // change this copy and leave the layout's own page setup as it was.
                PlotSettings plotSettings = PlotSettingsFactory.Create(ModelLayoutChecker.IsModelType(layout));
                PlotSettingsLayoutCopier.CopyFrom(plotSettings, layout);

                PlotSettingsValidator oPsv = PlotSettingsValidatorGetter.GetValidator();
                PlotTypeSetter.SetPlotType(oPsv, plotSettings, (PlotType)ResourceConstants.ReadInt32(213640));
                PlotStandardScaleSetter.SetUseStandardScale(oPsv, plotSettings, ResourceConstants.ReadInt32(213644) != 0);
                PlotStdScaleTypeSetter.SetStdScaleType(oPsv, plotSettings, (StdScaleType)ResourceConstants.ReadInt32(213648));

                Extents2d plotArea = default(Extents2d);
                // Four stored doubles initialize the Extents2d, which the validator then sets as
                // the plot window area.
                Extents2dInitializer.Initialize(ref plotArea, ResourceConstants.ReadDouble(213652), ResourceConstants.ReadDouble(213660), ResourceConstants.ReadDouble(213668), ResourceConstants.ReadDouble(213676));
                PlotWindowAreaSetter.SetPlotWindowArea(oPsv, plotSettings, plotArea);
                PlotCentering.SetPlotCentered(oPsv, plotSettings, ResourceConstants.ReadInt32(213684) != 0);
                // Two stored strings supply the plot configuration name and the media name for the
                // copied settings.
                PlotConfigurationNameSetter.SetPlotConfigurationName(oPsv, plotSettings, StringTable.ReadInternedString(125924), StringTable.ReadInternedString(182204));

                // The overridden settings are attached to plotInfo, so validation and every later
                // engine call use the copy instead of the layout's own setup.
                PlotInfoOverrideSetter.SetOverrideSettings(plotInfo, plotSettings);

                PlotInfoValidator plotInfoValidator = PlotInfoValidatorFactory.Create();
                PlotMediaMatchingPolicySetter.SetMatchingPolicy(plotInfoValidator, (MatchingPolicy)ResourceConstants.ReadInt32(213688));
                // Validation applies the stored media matching policy and must run before
                // BeginDocument and BeginPage, both of which take plotInfo.
                PlotInfoValidationRunner.Validate(plotInfoValidator, plotInfo);

                // Plotting proceeds only when the plot process state equals a stored value.
                // Otherwise the method ends after validation, with no plot and no message.
                if ((int)PlotProcessStateGetter.GetProcessPlotState() == ResourceConstants.ReadInt32(213692))
                {
                    PlotEngine plotEngine = PlotPublishEngineFactory.CreatePublishEngine();
                    try
                    {
                        // Five progress message slots, chosen by stored PlotMessageIndex values,
                        // are filled from stored strings before OnBeginPlot.
                        PlotProgressDialog progress = PlotProgressDialogFactory.Create(ResourceConstants.ReadInt32(213696) != 0, ResourceConstants.ReadInt32(213700), ResourceConstants.ReadInt32(213704) != 0);
                        try
                        {
                            PlotProgressMessageSetter.SetPlotMsgString(progress, (PlotMessageIndex)ResourceConstants.ReadInt32(213708), StringTable.ReadInternedString(182261));
                            PlotProgressMessageSetter.SetPlotMsgString(progress, (PlotMessageIndex)ResourceConstants.ReadInt32(213712), StringTable.ReadInternedString(182288));
                            PlotProgressMessageSetter.SetPlotMsgString(progress, (PlotMessageIndex)ResourceConstants.ReadInt32(213716), StringTable.ReadInternedString(182309));
                            PlotProgressMessageSetter.SetPlotMsgString(progress, (PlotMessageIndex)ResourceConstants.ReadInt32(213720), StringTable.ReadInternedString(182334));
                            PlotProgressMessageSetter.SetPlotMsgString(progress, (PlotMessageIndex)ResourceConstants.ReadInt32(213724), StringTable.ReadInternedString(182371));

                            PlotProgressRangeSetter.SetLowerPlotProgressRange(progress, ResourceConstants.ReadInt32(213728));
                            PlotUpperProgressRangeSetter.SetUpperPlotProgressRange(progress, ResourceConstants.ReadInt32(213732));
                            PlotProgressPositionSetter.SetPlotProgressPos(progress, ResourceConstants.ReadInt32(213736));

                            // The engine calls nest strictly: BeginPlot, BeginDocument, BeginPage,
                            // then BeginGenerateGraphics, followed by the matching End calls in
                            // reverse order. The progress notifications OnBeginPlot, OnBeginSheet,
                            // OnEndSheet and OnEndPlot bracket the same steps, and reordering
                            // either sequence breaks the order the engine expects.
                            PlotBeginNotifier.OnBeginPlot(progress);
                            PlotProgressVisibilitySetter.SetIsVisible(progress, ResourceConstants.ReadInt32(213740) != 0);
                            PlotEnginePlotStarter.BeginPlot(plotEngine, progress, null);

                            PlotEngineDocumentStarter.BeginDocument(plotEngine, plotInfo, DocumentNameGetter.GetName(doc), null, ResourceConstants.ReadInt32(213744), ResourceConstants.ReadInt32(213748) != 0, StringTable.ReadInternedString(182400));

                            // The status text is stored prefix + document name + stored separator
                            // + layout name. A document "Site.dwg" with layout "Layout1" therefore
                            // gives prefix, "Site.dwg", separator, "Layout1" run together.
                            PlotProgressMessageSetter.SetPlotMsgString(progress, (PlotMessageIndex)ResourceConstants.ReadInt32(213752), string.Concat(StringTable.ReadInternedString(182419), DocumentNameGetter.GetName(doc), StringTable.ReadInternedString(100471), LayoutNameReader.GetLayoutName(layout)));

                            // The sheet progress bar gets its own stored range and start position,
                            // separate from the overall plot range set above.
                            PlotProgressSheetStarter.OnBeginSheet(progress);
                            PlotSheetLowerRangeSetter.SetLowerSheetProgressRange(progress, ResourceConstants.ReadInt32(213756));
                            PlotSheetUpperRangeSetter.SetUpperSheetProgressRange(progress, ResourceConstants.ReadInt32(213760));
                            SheetProgressPositionSetter.SetSheetProgressPos(progress, ResourceConstants.ReadInt32(213764));

                            PlotPageInfo pageInfo = PlotPageInfoFactory.Create();
                            PlotEnginePageStarter.BeginPage(plotEngine, pageInfo, plotInfo, ResourceConstants.ReadInt32(213768) != 0, null);
                            PlotGraphicsStarter.BeginGenerateGraphics(plotEngine, null);
                            PlotEngineGraphicsFinisher.EndGenerateGraphics(plotEngine, null);
                            PlotPageEnder.EndPage(plotEngine, null);

                            SheetProgressPositionSetter.SetSheetProgressPos(progress, ResourceConstants.ReadInt32(213772));
                            PlotSheetEndNotifier.OnEndSheet(progress);

                            PlotEngineDocumentFinisher.EndDocument(plotEngine, null);

                            PlotProgressPositionSetter.SetPlotProgressPos(progress, ResourceConstants.ReadInt32(213776));
                            PlotEndNotifier.OnEndPlot(progress);
                            PlotEnginePlotFinisher.EndPlot(plotEngine, null);
                        }
                        finally
                        {
                            // Disposal runs inner-first: the progress dialog, then the engine,
                            // then the transaction, so each is released even when a plot call
                            // throws.
                            if (progress != null)
                                ResourceDisposeInvoker.Dispose2(progress);
                        }
                    }
                    finally
                    {
                        if (plotEngine != null)
                            ResourceDisposeInvoker.Dispose2(plotEngine);
                    }
                }
            }
            finally
            {
                if (trans != null)
                    ResourceDisposeInvoker.Dispose2(trans);
            }
        }

        /// <summary>
        /// Call-out insertion. It sets the shared call-out text style id, then looks for projection
        /// data in a document dictionary record. If found, a projection name and a unit (name plus
        /// factor) are parsed and given to CallOut_View; if not, the view gets only the flag.
        /// </summary>
        [CommandMethod("CYLAVIO", "CTEXT_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/ctext/", "Import Raster Image")]
        public static void InsertCallOut()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213780))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // Overwrites the shared Settings.TextStyleIds.XSEC_TS_CallOutId on each licensed
                // run, so any code reading that field afterwards sees the style id resolved here.
                CYLAVIO.Settings.TextStyleIds.XSEC_TS_CallOutId = ObjectIdResolver.GetStyleId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsLineCount, StringTable.ReadInternedString(72096), ResourceConstants.ReadInt32(213784) != 0, ResourceConstants.ReadInt32(213788) != 0, ResourceConstants.ReadDouble(213792), ResourceConstants.ReadDouble(213800)));

                // The flag starts from one stored constant and is replaced by a second stored
                // constant when the dictionary record is missing, so both constants decide which
                // dialog path runs.
                bool hasProjection = ResourceConstants.ReadInt32(213808) != 0;
                ResultBuffer projData = DocumentXrecordReader.ReadDictionaryData(doc, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                if (ResultBufferIdentityComparer.AreSame(projData, null))
                {
                    hasProjection = ResourceConstants.ReadInt32(213812) != 0;
                }

                if (hasProjection)
                {
                    // The projection text is split on one stored separator character, and a stored
                    // index picks the name part. With separator s, the text "A s B" splits into
                    // "A" and "B", and the index chooses between them.
                    TypedValue[] data = ResultBufferArrayConverter.GetTypedValues(projData);
                    string projText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213816)]));
                    char[] projSeparators = new char[ResourceConstants.ReadInt32(213820)];
                    projSeparators[ResourceConstants.ReadInt32(213824)] = (char)ResourceConstants.ReadInt32(213828);
                    string[] parts = StringSplitter.Split(projText, projSeparators);
                    string projName = SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(213832)]);

                    UnitLANNODEX unit = default(UnitLANNODEX);
                    // Unit data is read only when the record has more entries than a stored count.
                    // Shorter records get a unit built from a stored name and a stored factor
                    // instead.
                    if (data.Length > ResourceConstants.ReadInt32(213836))
                    {
                        string unitText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213840)]));
                        char[] unitSeparators = new char[ResourceConstants.ReadInt32(213844)];
                        unitSeparators[ResourceConstants.ReadInt32(213848)] = (char)ResourceConstants.ReadInt32(213852);
                        parts = StringSplitter.Split(unitText, unitSeparators);
                        string unitName = SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(213856)]);

                        string factorText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(213860)]));
                        char[] factorSeparators = new char[ResourceConstants.ReadInt32(213864)];
                        factorSeparators[ResourceConstants.ReadInt32(213868)] = (char)ResourceConstants.ReadInt32(213872);
                        parts = StringSplitter.Split(factorText, factorSeparators);
                        // The factor comes from one split part parsed by DoubleTextParser; unit
                        // name and factor are split the same way as the projection text, each on
                        // its own stored separator.
                        double unitFactor = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(213876)]));

                        DrawingUnitInitializer.Initialize(ref unit, unitName, unitFactor);
                    }
                    else
                    {
                        DrawingUnitInitializer.Initialize(ref unit, StringTable.ReadInternedString(76348), ResourceConstants.ReadDouble(213880));
                    }

                    // Only the name part reaches BlockExporter.ParseProjection. The dialog
                    // receives the flag, the parsed projection and the unit, and is shown through
                    // WindowDialogPresenter instead of SingletonHolder01611.
                    Projection projection = BlockExporter.ParseProjection(projName);
                    CYLAVIO.Views.Cartography_Views.CallOut_View window = CallOutViewFactory.CreateView(hasProjection, projection, unit);
                    bool? result = WindowDialogPresenter.ShowDialog(window);
                }
                else
                {
                    // Without projection data the view comes from a different factory and receives
                    // only the flag.
                    CYLAVIO.Views.Cartography_Views.CallOut_View window = CallOutWindowCreator.CreateView(hasProjection);
                    bool? result = SingletonHolder01611.ShowDialog(window);
                }
                CommandFinisher.Finish();
            }
        }

        /// <summary>
        /// After the license comparison, an empty LabelSegments_View opens and
        /// CommandFinisher.Finish follows it. All labelling work happens inside that dialog.
        /// </summary>
        [CommandMethod("CYLAVIO", "LBLP_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cartography/lblp_sp/", "Label Polylines")]
        public static void LabelPolylines()
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);

            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(213888))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                CYLAVIO.Views.Cartography_Views.LabelSegments_View window = LabelSegmentsViewFactory.CreateView();
                bool? result = SingletonHolder01611.ShowDialog(window);
                CommandFinisher.Finish();
            }
        }

        #endregion
    }
}
