/*
 * Two editor commands share setup and work on TIN surfaces in the drawing. Each first checks the
 * license and stops with a message on one outcome, then creates the line-count text style and the
 * table-data layer. The first hands the loaded TIN datasets to a dialog. The second reads surface
 * faces in a transaction and keeps them as triangles. It then steps through elevation levels,
 * summing plan area and volume per level, prompts for a rectangle and passes the per-level results
 * and the picked width to the table drawer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        /// <summary>
        /// Runs only once a license check and a database entity-id check pass and at least one TIN
        /// dataset is loaded. The dialog then drives the rest. Any early return skips
        /// CommandFinisher.Finish, which is reached only after the dialog has been shown.
        /// </summary>
        [CommandMethod("CYLAVIO", "AVC_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/topography/avc/", "Import Raster Image")]
        public static void ImportRasterImage()
        {
            LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument((SingletonHolder0802.GetApplication()));
            Database database = DocumentDatabaseGetter.GetDatabase((document));
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor((document));
            // The boolean license result is turned into 1 or 0 and compared with a stored integer;
            // a match writes the formatted message to the command line and ends the command before
            // any drawing state is touched.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228664))
            {
                Holder020.WriteMessage((editor), SingletonHolder11812.CreateString((StringTable.ReadInternedString(23821)), (SlotHolder076.FormatValue((StringTable.ReadInternedString(23907))))));
                return;
            }
            // The id comes from the database, and a value equal to the stored constant is reported
            // as an error and stops the command before the style and layer are created.
            long entityId = SlotHolder114.GetEntityId((database));
            if (entityId == ResourceConstants.ReadInt32(228668))
            {
                SlotHolder046.ReportError((SlotHolder076.FormatValue((StringTable.ReadInternedString(159045)))));
                return;
            }
            // The resolved id is written to a static settings field, so it is shared with every
            // other command that reads XSEC_TS_LineCountId; both commands here overwrite it each
            // time they run.
            CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId = ObjectIdResolver.GetTextStyleId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsLineCount, (StringTable.ReadInternedString(72096)), ResourceConstants.ReadInt32(228672) != 0, ResourceConstants.ReadInt32(228676) != 0, ResourceConstants.ReadDouble(228680), ResourceConstants.ReadDouble(228688)));
            DatabaseLayerAdder.CreateLayer((database), (CYLAVIO.Settings.Layers.LYR_LineTableData), ResourceConstants.ReadInt32(228696) != 0, (short)ResourceConstants.ReadInt32(228700));
            List<CYLAVIO.Models.Topography.TinDataset> datasets = SingletonHolder1119.GetTinDatasets();
            // The dialog is opened only when the dataset count is above the stored threshold;
            // otherwise an error is reported and the method returns without finishing the command.
            if (InstanceHolder0575.GetCount(datasets) > ResourceConstants.ReadInt32(228704))
            {
                createAVC_View view = CreateAvcViewFactory.CreateView(datasets);
                // The dialog is modal, so the code after this branch runs only once the user
                // closes it.
                bool? dialogResult = WindowDialogPresenter.ShowDialog(view);
            }
            else
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(190619)));
                return;
            }
            CommandFinisher.Finish();
        }
        /// <summary>
        /// Works in four phases in a fixed order: read the surface faces into a triangle list,
        /// build the elevation levels, compute one area and volume total per level, then ask for a
        /// rectangle and draw the table. The triangle list is filled inside the transaction but
        /// only read after it is disposed, and the volume list must be complete before DrawTable is
        /// called.
        /// </summary>
        public static void ComputeCutFillVolumes()
        {
            Point3d topLeft = default, bottomRight = default;
            LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument((SingletonHolder0802.GetApplication()));
            Database database = DocumentDatabaseGetter.GetDatabase((document));
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor((document));
            // Same license gate as the raster command: a match between the 1/0 result and the
            // stored integer prints the message and returns.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228708))
            {
                Holder020.WriteMessage((editor), SingletonHolder11812.CreateString((StringTable.ReadInternedString(23821)), (SlotHolder076.FormatValue((StringTable.ReadInternedString(23907))))));
                return;
            }
            CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId = ObjectIdResolver.GetTextStyleId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsLineCount, (StringTable.ReadInternedString(72096)), ResourceConstants.ReadInt32(228712) != 0, ResourceConstants.ReadInt32(228716) != 0, ResourceConstants.ReadDouble(228720), ResourceConstants.ReadDouble(228728)));
            DatabaseLayerAdder.CreateLayer((database), (CYLAVIO.Settings.Layers.LYR_LineTableData), ResourceConstants.ReadInt32(228736) != 0, (short)ResourceConstants.ReadInt32(228740));
            // Each entry holds a surface name with its lowest and highest Z. Three stored indices
            // select the entry whose faces are read and the entries that supply the lower and
            // upper elevation bounds, so the list must be long enough for all three indices.
            List<(string Name, double MinZ, double MaxZ)> surfaces = SurfaceElevationRangeLister.GetSurfaceRanges();
            (string Name, double MinZ, double MaxZ) surfaceRange = SurfaceRangeGetter.GetItem((surfaces), ResourceConstants.ReadInt32(228744));
            ObjectIdCollection faceIds = TinFaceIdCollector.GetSurfaceFaceIds((surfaceRange.Name));
            (string Name, double MinZ, double MaxZ) minRange = SurfaceRangeGetter.GetItem((surfaces), ResourceConstants.ReadInt32(228748));
            double minElevation = minRange.MinZ;
            (string Name, double MinZ, double MaxZ) maxRange = SurfaceRangeGetter.GetItem((surfaces), ResourceConstants.ReadInt32(228752));
            // These two bounds fix the elevation span that the levels cover: minElevation is the
            // base entry of the volume list and maxElevation is appended as the final level.
            double maxElevation = maxRange.MaxZ;
            List<CYLAVIO.Models.Topography.Triangle2> triangles = TriangleListFactory.CreateTriangleList();
            List<double> levels;
            List<SectionVolume> volumes;
            LanlaZa.EditorInput.PromptPointOptions pointOptions;
            LanlaZa.EditorInput.PromptPointResult pointResult;
            Point3d firstCorner;
            LanlaZa.EditorInput.PromptCornerOptions cornerOptions;
            LanlaZa.EditorInput.PromptPointResult cornerResult;
            Point3d secondCorner;
            double width, height;
            // The transaction is disposed in the finally block whether or not Commit is reached,
            // so an exception while reading faces rolls the read back without leaving the
            // transaction open.
            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager((database)));
            try
            {
                BlockTable blockTable = (BlockTable)(TransactionObjectOpener.GetObject((transaction), BlockTableIdGetter.GetBlockTableId((database)), (OpenMode)ResourceConstants.ReadInt32(228756)));
                BlockTableRecord modelSpace = (BlockTableRecord)(TransactionObjectOpener.GetObject((transaction), (SymbolTableRecordIdGetter.GetBlockRecordId((blockTable), BlockTableRecord.ModelSpace)), (OpenMode)ResourceConstants.ReadInt32(228760)));
                // Faces are enumerated from the id collection; each one is opened through the
                // transaction and disposed in its own finally so a failure on one face still
                // releases it.
                System.Collections.IEnumerator faceEnumerator = ObjectIdEnumeratorGetter.GetEnumerator((faceIds));
                try
                {
                    while (EnumeratorMoveNextCaller.MoveNext2((faceEnumerator)))
                    {
                        ObjectId faceId = (ObjectId)EnumeratorCurrentObjectReader.GetCurrentSelectedObject((faceEnumerator));
                        Face face = (Face)(TransactionObjectOpener.GetObject((transaction), (faceId), (OpenMode)ResourceConstants.ReadInt32(228764)));
                        try
                        {
                            Point3d vertex = FaceVertexReader.GetVertexAt((face), (short)ResourceConstants.ReadInt32(228768));
                            int include;
                            // Reads the Z of the face's vertices one at a time against stored
                            // constants. A match on the first or second vertex sets include to a
                            // stored value without reading further, and only when both differ does
                            // the third vertex decide include through the nested 1/0 comparison.
                            if (Point3dZReader.GetZ(ref vertex) != ResourceConstants.ReadDouble(228772))
                            {
                                vertex = FaceVertexReader.GetVertexAt((face), (short)ResourceConstants.ReadInt32(228780));
                                if (Point3dZReader.GetZ(ref vertex) != ResourceConstants.ReadDouble(228784))
                                {
                                    vertex = FaceVertexReader.GetVertexAt((face), (short)ResourceConstants.ReadInt32(228792));
                                    include = (Point3dZReader.GetZ(ref vertex) == ResourceConstants.ReadDouble(228796) ? 1 : 0) == ResourceConstants.ReadInt32(228804) ? 1 : 0;
                                }
                                else
                                {
                                    include = ResourceConstants.ReadInt32(228808);
                                }
                            }
                            else
                            {
                                include = ResourceConstants.ReadInt32(228808);
                            }
                            // Only the low byte of include is tested, so the stored values must be
                            // 0 or non-zero in that byte for the face to be skipped or kept as
                            // intended.
                            if ((byte)include != 0)
                            {
                                CYLAVIO.Models.Topography.Triangle2 triangle = Triangle2Factory.CreateTriangle((face), ResourceConstants.ReadInt32(228812) != 0);
                                Triangle2ListAdder.Add((triangles), (triangle));
                            }
                        }
                        finally
                        {
                            if (((object)(face))!=null) ResourceDisposeInvoker.Dispose2((face));
                        }
                    }
                }
                finally
                {
                    // The enumerator is released only if it implements IDisposable; the cast
                    // returns null otherwise and the dispose call is skipped.
                    IDisposable disposable = (faceEnumerator as System.IDisposable);
                    if (disposable != null) ResourceDisposeInvoker.Dispose2((disposable));
                }
                TransactionCommitter.Commit((transaction));
            }
            finally
            {
                if (((object)(transaction))!=null) ResourceDisposeInvoker.Dispose2((transaction));
            }
            // BuildSteps turns the elevation span and two stored values into a list of thresholds.
            // Appending maxElevation makes the final level the top of the span.
            levels = ContourBuilder.BuildSteps((minElevation), (maxElevation), ResourceConstants.ReadDouble(228816), ResourceConstants.ReadDouble(228824));
            LabelExtentValueAppender.AddLevel((levels), (maxElevation));
            volumes = SectionVolumeListFactory.CreateVolumeList();
            // The first table row is the base level at minElevation, with stored starting values
            // for its area and volume, so the volume list always has one more row than there are
            // levels.
            SectionVolumeListAppender.AddVolume((volumes), (new SectionVolume((minElevation), ResourceConstants.ReadDouble(228832), ResourceConstants.ReadDouble(228840))));
            List<double>.Enumerator levelEnumerator = ThresholdLevelEnumeratorGetter.GetLevelEnumerator((levels));
            try
            {
                while (LevelEnumeratorAdvancer.MoveNextLevel(ref levelEnumerator))
                {
                    // A fresh filter per level carries that level's Threshold, so both Where
                    // predicates below test triangles against the same elevation.
                    ElevationFilter filter = new ElevationFilter();
                    filter.Threshold = ThresholdLevelEnumeratorReader.GetCurrentLevel(ref levelEnumerator);
                    // Triangles wholly accepted by IsAboveThreshold contribute their full plan
                    // area. Volume adds (threshold minus mean elevation) times plan area; for
                    // example a triangle with mean Z 102 and plan area 10 at threshold 105 adds 10
                    // to area and 30 to volume.
                    List<CYLAVIO.Models.Topography.Triangle2> selected = System.Linq.Enumerable.ToList<CYLAVIO.Models.Topography.Triangle2>(System.Linq.Enumerable.Where<CYLAVIO.Models.Topography.Triangle2>(triangles, filter.IsAboveThreshold));
                    // Area and volume restart from stored values at each level, so every row holds
                    // its own total and not a running sum across levels.
                    double area = ResourceConstants.ReadDouble(228848);
                    double volume = ResourceConstants.ReadDouble(228856);
                    List<CYLAVIO.Models.Topography.Triangle2>.Enumerator triangleEnumerator = TriangleEnumeratorFactory.GetEnumerator((selected));
                    try
                    {
                        while (TriangleListEnumeratorMover.MoveNext(ref triangleEnumerator))
                        {
                            CYLAVIO.Models.Topography.Triangle2 triangle = TriangleEnumeratorCurrentReader.GetCurrent(ref triangleEnumerator);
                            area += Triangle2PlanAreaGetter.GetArea((triangle));
                            volume += (filter.Threshold - TriangleMeanElevationReader.GetMeanElevation((triangle))) * Triangle2PlanAreaGetter.GetArea((triangle));
                        }
                    }
                    finally
                    {
                        triangleEnumerator.Dispose();
                    }
                    // Triangles accepted by IsInRange are split at the threshold elevation into
                    // two point collections, and only one of the two parts is added for each
                    // triangle.
                    selected = System.Linq.Enumerable.ToList<CYLAVIO.Models.Topography.Triangle2>(System.Linq.Enumerable.Where<CYLAVIO.Models.Topography.Triangle2>(triangles, filter.IsInRange));
                    List<CYLAVIO.Models.Topography.Triangle2>.Enumerator crossingEnumerator = TriangleEnumeratorFactory.GetEnumerator((selected));
                    try
                    {
                        while (TriangleListEnumeratorMover.MoveNext(ref crossingEnumerator))
                        {
                            CYLAVIO.Models.Topography.Triangle2 crossingTriangle = TriangleEnumeratorCurrentReader.GetCurrent(ref crossingEnumerator);
                            (Point3dCollection, Point3dCollection) split = CrossSectionDrawer.BuildCornerPoints((Triangle2FirstVertexReader.GetFirstVertex((crossingTriangle))), (TriangleSecondVertexGetter.GetSecondVertex((crossingTriangle))), (TriangleThirdVertexReader.GetThirdVertex((crossingTriangle))), (filter.Threshold));
                            Point3dCollection lowerPart = (split.Item1);
                            Point3dCollection upperPart = (split.Item2);
                            (double, double) lowerRange = PointElevationRangeCalculator.GetElevationRange((lowerPart));
                            double lowerMin = lowerRange.Item1;
                            double lowerMax = lowerRange.Item2;
                            (double, double) upperRange = PointElevationRangeCalculator.GetElevationRange((upperPart));
                            double upperMin = upperRange.Item1;
                            double upperMax = upperRange.Item2;
                            // Chooses which split part counts. When the lower part's top is not
                            // within the stored tolerance of the threshold, the choice comes from
                            // a stored integer. Otherwise the lower part is used only if the upper
                            // part's bottom is also within tolerance. In every other case the
                            // upper part is used.
                            if ((byte)(!(AbsoluteValueCalculator.Abs((lowerMax - filter.Threshold)) < ResourceConstants.ReadDouble(228864)) ? ResourceConstants.ReadInt32(228880) : (AbsoluteValueCalculator.Abs((upperMin - filter.Threshold)) < ResourceConstants.ReadDouble(228872) ? 1 : 0)) != 0)
                            {
                                // The chosen part is treated like a whole triangle: its polygon
                                // area is added, and its volume is the threshold minus its mean
                                // point elevation, times that same area.
                                area += PointCollectionAreaCalculator.GetPolygonArea((lowerPart));
                                double lowerElevation = PointsMeanElevationCalculator.GetAverageElevation((lowerPart));
                                volume += (filter.Threshold - lowerElevation) * PointCollectionAreaCalculator.GetPolygonArea((lowerPart));
                            }
                            else
                            {
                                area += PointCollectionAreaCalculator.GetPolygonArea((upperPart));
                                double upperElevation = PointsMeanElevationCalculator.GetAverageElevation((upperPart));
                                volume += (filter.Threshold - upperElevation) * PointCollectionAreaCalculator.GetPolygonArea((upperPart));
                            }
                        }
                    }
                    finally
                    {
                        crossingEnumerator.Dispose();
                    }
                    // The level's totals are stored before printing, so the table rows and the
                    // command-line lines come in the same level order.
                    SectionVolumeListAppender.AddVolume((volumes), (new SectionVolume((filter.Threshold), (area), (volume))));
                    LanlaZa.EditorInput.Editor messageEditor = (editor);
                    string format = (StringTable.ReadInternedString(192224));
                    // The format string gets three arguments in stored slots: the threshold, the
                    // area and the volume of this level.
                    object[] args = new object[ResourceConstants.ReadInt32(228884)];
                    args[ResourceConstants.ReadInt32(228888)] = filter.Threshold;
                    args[ResourceConstants.ReadInt32(228892)] = area;
                    args[ResourceConstants.ReadInt32(228896)] = volume;
                    EditorMessageWriter.WriteFormattedMessage((messageEditor), (format), (args));
                }
            }
            finally
            {
                levelEnumerator.Dispose();
            }
            // The rectangle is asked for only after all levels are computed, so cancelling here
            // drops the drawing step but the per-level messages have already been printed.
            pointOptions = PromptPointOptionsFactory.CreatePointOptions((StringTable.ReadInternedString(126266)));
            pointResult = EditorPointPrompter.GetPoint((editor), (pointOptions));
            // The prompt status is compared with a stored code and the 1/0 result with another
            // stored integer; a match ends the command with nothing drawn.
            if (((int)PromptResultStatusReader.GetDoubleStatus((pointResult)) == ResourceConstants.ReadInt32(228900) ? 1 : 0) == ResourceConstants.ReadInt32(228904))
            {
                return;
            }
            firstCorner = PromptPointValueGetter.GetValue((pointResult));
            // The corner prompt is anchored at the first point so the user drags a rectangle from
            // it.
            cornerOptions = PromptCornerOptionsFactory.CreateCornerOptions((StringTable.ReadInternedString(60259)), (firstCorner));
            cornerResult = EditorCornerPrompter.GetCorner((editor), (cornerOptions));
            if (((int)PromptResultStatusReader.GetDoubleStatus((cornerResult)) == ResourceConstants.ReadInt32(228908) ? 1 : 0) == ResourceConstants.ReadInt32(228912))
            {
                return;
            }
            secondCorner = PromptPointValueGetter.GetValue((cornerResult));
            // Equal X coordinates give the test a stored integer; otherwise it is true only when
            // the Y coordinates are equal. A true test prints a message and draws nothing.
            if ((byte)(Point3dPlanarCoordinateReader.GetX(ref firstCorner) == Point3dPlanarCoordinateReader.GetX(ref secondCorner) ? ResourceConstants.ReadInt32(228916) : (Point3dYReader.GetY(ref firstCorner) == Point3dYReader.GetY(ref secondCorner) ? 1 : 0)) != 0)
            {
                Holder020.WriteMessage((editor), (StringTable.ReadInternedString(126305)));
            }
            else
            {
                // Width and height are absolute differences, so corner order does not matter;
                // corners (10,5) and (4,9) give width 6 and height 4.
                width = AbsoluteValueCalculator.Abs((Point3dPlanarCoordinateReader.GetX(ref firstCorner) - Point3dPlanarCoordinateReader.GetX(ref secondCorner)));
                height = AbsoluteValueCalculator.Abs((Point3dYReader.GetY(ref firstCorner) - Point3dYReader.GetY(ref secondCorner)));
                // The corners are normalised so topLeft takes the smaller X and larger Y and
                // bottomRight the larger X and smaller Y; for (10,5) and (4,9) that gives topLeft
                // (4,9) and bottomRight (10,5), each with a stored Z.
                Point3dAssigner.InitPoint(ref topLeft, SmallerValuePicker.Min(Point3dPlanarCoordinateReader.GetX(ref firstCorner), Point3dPlanarCoordinateReader.GetX(ref secondCorner)), DoubleMaximumPicker.Max(Point3dYReader.GetY(ref firstCorner), Point3dYReader.GetY(ref secondCorner)), ResourceConstants.ReadDouble(228920));
                Point3dAssigner.InitPoint(ref bottomRight, DoubleMaximumPicker.Max(Point3dPlanarCoordinateReader.GetX(ref firstCorner), Point3dPlanarCoordinateReader.GetX(ref secondCorner)), SmallerValuePicker.Min(Point3dYReader.GetY(ref firstCorner), Point3dYReader.GetY(ref secondCorner)), ResourceConstants.ReadDouble(228928));
                bottomRight = Point3dVectorAdder.Translate((bottomRight), (new Vector3d((ResourceConstants.ReadDouble(228936)), (ResourceConstants.ReadDouble(228944)), (ResourceConstants.ReadDouble(228952)))));
                bottomRight = firstCorner;
                // The drawer receives the full volume list, including the base row, along with the
                // point and the rectangle width.
                CrossSectionDrawer.DrawTable((volumes), (bottomRight), (width));
            }
        }
    }
}
