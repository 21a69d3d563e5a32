/*
 * Numbers cadastral lot polylines in order along a user-drawn line and labels each one with a text
 * entity. AnnotateParcels takes the open polyline from PolylineCommands2.CreateOpenPolyline and
 * selects the lot polylines that the polygon of its vertices crosses or encloses. It keeps only
 * lots that carry LOT_SD xdata and sorts them by where each lot's centroid projects onto that
 * line. For each lot in that order it calls AddPlotText with the current name, then advances the
 * name numerically or through ShiftLetters. AddPlotText adds the label to model space and
 * cross-links the text and the polyline through xdata. The final name and lot number are stored in
 * Cadaster_Settings.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Helpers;
using CYLAVIO.JIGS;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cadaster_VMs;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Xceed.Wpf.Toolkit;
using Exception = System.Exception;
using FileInfo = System.IO.FileInfo;
using Label = System.Windows.Controls.Label;
using TextBox = Xceed.Wpf.Toolkit.TextBox;
using Window = System.Windows.Window;
using CYLAVIO.Models;
using System.Web;
using static System.Environment;
using Newtonsoft.Json;
using BitMiracle.LibTiff.Classic;
using System.Windows.Controls;

using Teigha.DatabaseServices;
using Teigha.Geometry;
namespace Singletons
{
    internal partial class PolylineCutter
    {
        public static void Reset()
        {
        }

        /// <summary>
        /// Adds shift to the last character and carries any overflow to the left, like incrementing
        /// a base-26 number written in A to Z. A non-letter whose code stays at or below 'Z' is
        /// passed over, and the same shift moves on to the character on its left. With shift 1,
        /// "AZ" gives "BA": 'Z' wraps to 'A' with a carry of 1, then 'A' becomes 'B' and the loop
        /// stops. "ZZ" wraps both characters and returns CreateString("ERR", "AA").
        /// </summary>
        public static string ShiftLetters(string text,
            int shift)
        {
            char[] chars = text.ToCharArray();
            for (int i = chars.Length -
                         1;
                i > -1; i--)
            {
                int code = chars[
                               i]
                           +
                           shift;
                // Codes above 'Z' (90) wrap back into A..Z. The new shift becomes the carry for
                // the next character to the left. For example, 'Y' plus 3 gives 92, which is
                // stored as 'B' with a carry of 1 because (92-65)/26 is 1.
                if (code > 90)
                {
                    chars[
                            i]
                        = (char) (65 + (code - 65)
                            % 26);
                    shift =
                        (code - 65) / 26;
                    // A carry left over at the leftmost character has no position to go to, so the
                    // method stops with the ERR string rather than making the text longer.
                    if (i == 0 && shift > 0)
                        return SingletonHolder11812.CreateString("ERR", new string(chars));
                }
                else if (char.IsLetter(
                             chars[i]))
                {
                    // A letter that does not overflow absorbs the whole shift, so no character
                    // further left changes.
                    chars[i] = (char) code;
                    break;
                }
            }

            // Reached after the break, or when every character was visited without any letter
            // absorbing the shift.
            return new string(chars);
        }
        /// <summary>
        /// Any exception inside the outer try is printed on the command line with the error prefix,
        /// and the command then finishes. The early returns inside the try leave the method before
        /// CommandFinisher.Finish runs.
        /// </summary>
        public static void AnnotateParcels(Annotate_Parcels_TB_VM viewModel)
        {
            Document doc =
                SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);
            CadasterSettingsEnsurer.Prepare();
            ObjectId
                selectedId =
                ObjectIdResolver.GetObjectId(ParcelHandleReader.GetHandle(viewModel));
            try
            {
                Point3dCollection
                    points = Point3dCollectionFactory.CreatePointCollection();
                TypedValue[] filterValues = new[]
                {
                    new TypedValue((int) DxfCode.Start, "LWPOLYLINE")
                };
                SelectionFilter filter = SelectionFilterFactory.CreateSelectionFilter(filterValues);
                Matrix3d ucs = CurrentUcsMatrixGetter.GetUcs(ed);
                PlineJig jig = PlineJigFactory.CreateJig(ucs);
                Polyline boundary = null;
                // This open polyline is the line along which lots are numbered; a null result ends
                // the command.
                boundary = PolylineCommands2.CreateOpenPolyline(false);
                if (ObjectReferenceComparer.AreEqual(boundary,
                    null))
                {
                    return;
                }

                // A boundary whose measured length is exactly 360 also ends the command without
                // labelling anything.
                if (PolylineLengthMeasurer.Measure(
                        boundary) == 360d)
                    return;
                // lotNumber starts from the view model's value and grows by the increment once for
                // each labelled lot.
                int lotNumber =
                    ParcelLotNumberReader.GetLotNumber(viewModel);
                // The boundary's vertices become the selection polygon, and the filter limits the
                // selection to LWPOLYLINE entities that cross or lie inside that polygon.
                points = PolylinePoint3dCollectionGetter.GetVertices(boundary);
                PromptSelectionResult selectionResult =
                    FilteredCrossingPolygonSelector.SelectByPolygon(ed,
                        points, filter);
                SelectionSet selectionSet =
                    PromptSelectionSetGetter.GetSelectionSet(selectionResult);
                // A null or empty selection ends the command before any transaction starts.
                if (selectionSet == null || SelectionSetCounter.GetCount(selectionSet) == 0) return;
                List<Polyline> polylines = PolylineListFactory.CreatePolylineList();
                double minDist = -1;
                List<lotDist> lotDistances = LotDistanceListFactory.CreateLotDistList();
                Transaction
                    tr =
                        TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
                try
                {
                    // The first pass only measures each lot's position along the boundary; nothing
                    // is written in this loop.
                    foreach (SelectedObject selectedObject in selectionSet)
                    {
                        Entity entity =
                            (Entity)TransactionObjectOpener.GetObject(
                                tr,
                                SelectedObjectIdReader.GetObjectId(selectedObject), OpenMode.ForRead);
                        Polyline lot =
                            entity as Polyline;
                        try
                        {
                            ResultBuffer xdata =
                                ApplicationXDataReader.ReadXData(lot,
                                    XdataApps.LOT_SD_XDataAppName);
                            // Only polylines tagged with LOT_SD xdata count as lots; any others
                            // are skipped and get no number.
                            if (ResultBufferIdentityComparer.AreSame(xdata,
                                    null))
                            {
                                continue;
                            }

                            Centroid centroid = CentroidFactory.CreateCentroid();
                            Point3d centroidPoint =
                                PolylineCentroidCalculator.GetCentroid(centroid, lot);
                            // The centroid is projected onto the boundary without extending it, so
                            // a lot beyond either end maps to that end point.
                            Point3d closestPoint = CurveClosestPointFinder.GetClosestPointTo(boundary,
                                centroidPoint, false);
                            // The distance from the boundary's start to that projection goes
                            // through PolylineDistanceParameterFinder, and the result becomes the
                            // sort key stored with the object id.
                            double distAtPoint =
                                CurveParameterAtPointReader.GetDistanceAtPoint(boundary,
                                    closestPoint);
                            double distance = PolylineDistanceParameterFinder.GetParameterAtDistance(
                                boundary, distAtPoint);
                            lotDist lotDistance = LotDistFactory.Create(
                                distance, SelectedObjectIdReader.GetObjectId(selectedObject));
                            LotDistanceListAppender.AddItem(lotDistances, lotDistance);
                        }
                        finally
                        {
                            // This finally block also runs on the continue above, so every opened
                            // lot is disposed.
                            if (lot != null)
                                ResourceDisposeInvoker.Dispose2(lot);
                        }
                    }

                    string
                        lotName = ParcelAnnotationLotNameGetter.GetLotName(viewModel);
                    // Ascending order numbers the lots from the boundary's start toward its end.
                    // Because OrderBy is stable, lots with equal keys keep their selection order.
                    List<lotDist> sortedLots =
                        lotDistances.OrderBy(w => w.dist).ToList();
                    foreach (lotDist item in sortedLots)
                    {
                        // Each lot is reopened by its id through DbObjectReadOpener, not through
                        // tr.
                        Polyline lotPolyline =
                            DbObjectReadOpener.OpenObject(LotDistanceIdGetter.GetObjectId(item)) as
                                Polyline;
                        try
                        {
                            ResultBuffer lotXdata =
                                ApplicationXDataReader.ReadXData(lotPolyline,
                                    XdataApps.LOT_SD_XDataAppName);
                            // Skipping here still runs the finally block and also skips the name
                            // increment below, so only lots that get a label use up a name.
                            if (ResultBufferIdentityComparer.AreSame(
                                    lotXdata, null))
                            {
                                continue;
                            }

                            Polyline polyline = lotPolyline;
                            Centroid lotCentroid = CentroidFactory.CreateCentroid();
                            Point3d lotCentroidPoint =
                                PolylineCentroidCalculator.GetCentroid(lotCentroid, lotPolyline);
                            List<pEdge> edges =
                                LotEdgeExtractor.GetEdges(lotPolyline);
                            double area = CurveAreaReader.GetArea(lotPolyline);
                            double areaInUnits;
                            UnitLANNODEX lengthUnit = ParcelAnnotationUnitGetter.GetLengthUnit(viewModel);
                            double lengthFactor =
                                LinearUnitFactorReader.GetFactor(ref lengthUnit);
                            // GetFactor takes the unit by ref, so the unit is read again from the
                            // view model before the second call.
                            lengthUnit = ParcelAnnotationUnitGetter.GetLengthUnit(viewModel);
                            double
                                squareFactor = lengthFactor * LinearUnitFactorReader.GetFactor(ref lengthUnit);
                            UnitAPU areaUnit = ParcelAreaUnitReader.GetAreaUnit(viewModel);
                            // The area is scaled by the square of the length factor and divided by
                            // the area-unit factor. For example, with both factors 2, an area of
                            // 10 becomes 10 * (4 / 2) = 20.
                            areaInUnits = area *
                                          (squareFactor / AreaUnitFactorReader.GetFactor(ref areaUnit));
                            // The label uses the current name; the name advances only after this
                            // lot has been written.
                            AddPlotText(LotDistanceIdGetter.GetObjectId(item), lotName,
                                viewModel);
                        }
                        finally
                        {
                            if (lotPolyline != null)
                                ResourceDisposeInvoker.Dispose2(lotPolyline);
                        }

                        // In alphabetic mode, "C" with an increment of 2 becomes "E". "Z" with an
                        // increment of 2 wraps to 'B' with a carry out of the first character, so
                        // the name becomes the ERR string.
                        if (ParcelAlphabeticOptionReader.IsAlphabetic(viewModel))
                        {
                            lotName =
                                ShiftLetters(lotName,
                                    ParcelIncrementReader.GetIncrement(viewModel));
                        }
                        else
                        {
                            // Numeric mode parses the name: "7" with an increment of 2 becomes
                            // "9". A non-numeric name throws here, which the outer catch reports
                            // after tr is disposed without a commit.
                            int current = int.Parse(lotName);
                            int next = current +
                                       ParcelIncrementReader.GetIncrement(viewModel);
                            lotName = IntegerToStringConverter.ToText(ref next);
                        }

                        // The lot number advances by the same step as the name, both locally and
                        // in the view model, and LOTNUM follows the local value after each lot.
                        lotNumber += ParcelIncrementReader.GetIncrement(viewModel);
                        ParcelLotNumberSetter.SetLotNumber(viewModel,
                            ParcelLotNumberReader.GetLotNumber(viewModel) + ParcelIncrementReader.GetIncrement(viewModel));
                        Cadaster_Settings.LOTNUM = lotNumber;
                    }

                    // The transaction commits once, after every lot is labelled; an exception
                    // before this point leaves it disposed uncommitted.
                    TransactionCommitter.Commit(tr);
                    // lotName now holds the name that comes after the last labelled lot, which is
                    // the name a later run would start from.
                    Cadaster_Settings.strLotNum = lotName;
                }
                finally
                {
                    if (tr != null)
                        ResourceDisposeInvoker.Dispose2(tr);
                }

                Cadaster_Settings.NumericValue = ParcelNumericOptionReader.GetNumericValue(viewModel);
                // Reset has an empty body, so this call changes no state.
                Reset();
                // Regenerating redraws the drawing so the new labels appear.
                DrawingRegenerator.Regenerate(ed);
            }
            catch (Exception e)
            {
                // The exception is formatted through FormatMessage and printed to the editor
                // instead of being passed to the caller.
                Holder020.WriteMessage(ed,
                    SingletonHolder11812.CreateString(NewLineProvider.GetErrorPrefix(),
                        SingletonHolder06815.FormatMessage(e)));
            }

            // Reached after normal completion or a caught exception, but not after the early
            // returns above.
            CommandFinisher.Finish();
        }

        /// <summary>
        /// Creates one centred label at a lot polyline's centroid and links the two entities both
        /// ways. The text's xdata holds the polyline's handle and the label, and the polyline's
        /// xdata holds the label. The method uses its own transaction on the working database and
        /// commits it before returning. When AnnotateParcels calls it, the caller's transaction is
        /// still open.
        /// </summary>
        public static void AddPlotText(ObjectId polylineId,
            string lotName, Annotate_Parcels_TB_VM viewModel)
        {
            Database db = WorkingDatabaseGetter.GetDatabase();
            Editor ed = SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
            Transaction tr = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
            try
            {
                BlockTable blockTable =
                    (BlockTable) TransactionObjectOpener.GetObject(tr,
                        BlockTableIdGetter.GetBlockTableId(db), OpenMode.ForRead);
                // Model space is opened for write because the new text is appended to it.
                BlockTableRecord modelSpace =
                    (BlockTableRecord) TransactionObjectOpener.GetObject(tr,
                        SymbolTableRecordIdGetter.GetBlockRecordId(blockTable,
                            BlockTableRecord.ModelSpace), OpenMode.ForWrite);
                TextStyleTable
                    textStyleTable =
                        TransactionObjectOpener.GetObject(tr,
                            TextStyleTableIdGetter.GetTextStyleTableId(db),
                            OpenMode.ForRead) as TextStyleTable;
                // The polyline is opened for write because its xdata is replaced at the end of the
                // method.
                Polyline polyline =
                    TransactionObjectOpener.GetObject(tr,
                        polylineId, OpenMode.ForWrite) as Polyline;
                // Of the three style ids looked up here, only plotNumStyleId is applied to the
                // text.
                ObjectId
                    plotNumStyleId =
                        SymbolTableRecordIdGetter.GetBlockRecordId(textStyleTable,
                            TextStyles.tsPlotNum);
                ObjectId
                    plotAreaStyleId =
                        SymbolTableRecordIdGetter.GetBlockRecordId(textStyleTable,
                            TextStyles.tsPlotArea);
                ObjectId
                    plotEdgeStyleId =
                        SymbolTableRecordIdGetter.GetBlockRecordId(textStyleTable,
                            TextStyles.tsPlotEdge);

                // In the standard xdata group codes, 1001 holds the registered application name
                // and 1000 a string, here the polyline's handle. The label follows under
                // DxfCode.Text.
                ResultBuffer textXdata = ResultBufferFactory.CreateResultBuffer();
                ResultBufferValueAdder.Add(textXdata,
                    new TypedValue(1001, XdataApps.LOT_SD_XDataAppName));
                ResultBufferValueAdder.Add(textXdata,
                    new TypedValue(1000, DbObjectHandleReader.GetHandle(polyline).ToString()));
                // The label is prefix, then FormatMessage(lotName), then suffix. The same
                // concatenation is built three times in this method, so all three copies must
                // change together.
                ResultBufferValueAdder.Add(textXdata,
                    new TypedValue((int) DxfCode.Text,
                        string.Concat(ParcelLabelPrefixReader.GetPrefix(viewModel),
                        SingletonHolder06815.FormatMessage(lotName),
                            ParcelSuffixReader.GetSuffix(viewModel))));

                //Centroid should be in Global Coord as the vertices of pLine are in Global Coord system
                Centroid centroid = CentroidFactory.CreateCentroid();
                double txHi = ParcelAnnotationTextSizeGetter.GetTextSize(viewModel) *
                              (1.0 / 0.12);
                // The centroid serves both as the alignment point and as the position of the text.
                Point3d centroidPoint =
                    PolylineCentroidCalculator.GetCentroid(centroid, polyline);
                DBText plotText = DbTextFactory.Create2();
                DbTextStringSetter.SetTextString(plotText,
                    string.Concat(ParcelLabelPrefixReader.GetPrefix(viewModel),
                        SingletonHolder06815.FormatMessage(lotName),
                        ParcelSuffixReader.GetSuffix(viewModel)));
                // With centred horizontal alignment, the alignment point decides where the text
                // sits.
                TextAlignmentPointSetter.SetAlignmentPoint(plotText, centroidPoint);
                DbTextHeightColorSetter.SetColor(plotText,
                    ParcelLabelColorReader.GetColor(viewModel));
                TextRotationSetter.SetRotation(plotText,
                    ParcelAnnotationTextSizeGetter.GetTextSize(viewModel) * (12.0 / 0.12));
                EntityLayerSetter.SetLayer(plotText, Cadaster_Settings.LYR_PLOTNUM);
                TextHorizontalModeSetter.SetHorizontalMode(plotText, TextHorizontalMode.TextCenter);
                DbTextPositionSetter.SetPosition(plotText, centroidPoint);
                DbTextStyleIdSetter.SetTextStyleId(plotText, plotNumStyleId);
                EntityColorIndexSetter.SetColorIndex(plotText, 12);

                //Attach Xdata to the Text
                DbObjectXDataSetter.SetXData(plotText, textXdata);
                // The text is appended to model space and registered with the transaction before
                // its alignment is adjusted.
                BlockRecordEntityAppender.AppendEntity(modelSpace, plotText);
                EntityAdder.AddToTransaction(tr, plotText,
                    false);
                // AdjustAlignment recomputes the text's placement from the alignment point and the
                // centred mode set above, using db.
                DbTextAlignmentAdjuster.AdjustAlignment(plotText, db);

                //Add Xdata to Polyline
                ResultBuffer polylineXdata = ResultBufferFactory.CreateResultBuffer();
                // The polyline gets the same application name with only the label string. This
                // replaces any xdata it already had under that application, which is the xdata
                // later runs test for.
                ResultBufferValueAdder.Add(polylineXdata,
                    new TypedValue((int) DxfCode.ExtendedDataRegAppName, XdataApps.LOT_SD_XDataAppName));
                ResultBufferValueAdder.Add(polylineXdata,
                    new TypedValue((int) DxfCode.ExtendedDataAsciiString,
                        string.Concat(ParcelLabelPrefixReader.GetPrefix(viewModel),
                            SingletonHolder06815.FormatMessage(lotName),
                            ParcelSuffixReader.GetSuffix(viewModel))));
                DbObjectModificationAccess.Refresh(polyline);
                DbObjectXDataSetter.SetXData(polyline, polylineXdata);
                // Commit writes the new text and both xdata changes together; if an exception
                // occurs first, the finally block disposes the transaction without committing.
                TransactionCommitter.Commit(tr);
            }
            finally
            {
                if (tr != null)
                    ResourceDisposeInvoker.Dispose2(tr);
            }
        }
    }
}
