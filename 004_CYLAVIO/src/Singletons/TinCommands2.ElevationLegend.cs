/*
 * Builds elevation legends for a set of TIN triangle entities and rebuilds a TIN from a filtered
 * subset of its vertices. BuildElevationLegend reads a colour-ramp setting string from a result
 * buffer and derives a class count and a step count from it. It then takes the elevation range of
 * the triangles, asks the user for an insertion point and draws either a per-class legend or a
 * gradient legend on the legend layer. CreateTinFromPoints wraps the view model in a
 * BoundsChecker, loads the stored TIN by GUID and prunes its vertices. It then re-triangulates
 * them with TriangleNet, draws the new faces with xdata, and updates and saves the TIN metadata.
 */
using CYLAVIO;
using CYLAVIO.ViewModels.Topography_VMs;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Helpers;

namespace Singletons
{
    partial class TinCommands2
    {
        /// <summary>
        /// The contour, raster, gradient and step values start from resource constants, and the
        /// class-count branches below then override them.
        /// </summary>
        public static void BuildElevationLegend(Teigha.DatabaseServices.ResultBuffer resultBuffer, Teigha.DatabaseServices.ObjectIdCollection objectIds)
        {
            LanlaZa.ApplicationServices.Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            LanlaZa.EditorInput.Editor ed = SingletonHolder1052.GetEditor(doc);
            bool showContour = ResourceConstants.ReadInt32(225260) != 0;
            bool rasterise = ResourceConstants.ReadInt32(225264) != 0;
            bool gradientLegend = ResourceConstants.ReadInt32(225268) != 0;
            int steps = ResourceConstants.ReadInt32(225272);
            // Each selected entity becomes a TriFace. The second argument is a double read from
            // the resource constants.
            List<TriFace> tinTris = TriFaceListBuilder.GetTriangles(objectIds, ResourceConstants.ReadDouble(225276));
            Teigha.DatabaseServices.TypedValue[] Arr = ResultBufferArrayConverter.GetTypedValues(resultBuffer);
            // One typed value, picked by a constant index, is turned into the setting string that
            // the rest of the method parses.
            string parameters = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref Arr[ResourceConstants.ReadInt32(225284)]));
            var settingParameters = parameters;
            // The length and the single filled slot of the delimiter array both come from resource
            // constants before the string is split.
            var delimiter = new char[ResourceConstants.ReadInt32(225288)];
            delimiter[ResourceConstants.ReadInt32(225292)] = (char)ResourceConstants.ReadInt32(225296);
            string[] colorRampSettingValues = StringSplitter.Split(settingParameters, delimiter);
            // int.Parse throws on a non-numeric field, so a malformed setting string ends the
            // command before any prompt is shown.
            int rampClasses = int.Parse(colorRampSettingValues[ResourceConstants.ReadInt32(225300)]);

            // Each branch compares the class count against a constant. In the middle branch, steps
            // comes from an extra field only when the split gave the expected number of fields,
            // and otherwise from a constant default.
            if (rampClasses == ResourceConstants.ReadInt32(225304))
            {
                showContour = ResourceConstants.ReadInt32(225308) != 0;
                steps = ResourceConstants.ReadInt32(225312);
            }
            else if (rampClasses > ResourceConstants.ReadInt32(225316))
            {
                rasterise = ResourceConstants.ReadInt32(225320) != 0;
                if (colorRampSettingValues.Length == ResourceConstants.ReadInt32(225324))  // has steps
                    steps = int.Parse(colorRampSettingValues[ResourceConstants.ReadInt32(225328)]);
                else
                    steps = ResourceConstants.ReadInt32(225332);
            }
            else if (rampClasses == ResourceConstants.ReadInt32(225336))
            {
                gradientLegend = ResourceConstants.ReadInt32(225340) != 0;
            }
            // Both bounds are taken over every triangle. step holds the full span, so minZ 10 and
            // maxZ 50 give 40.
            double minZ = TriFaceMinElevationCalculator.GetMinZ(tinTris);
            double maxZ = MaxElevationCalculator.Calculate(tinTris);
            double step = maxZ - minZ;
            LanlaZa.EditorInput.PromptPointOptions pointOption=PromptPointOptionsFactory.CreatePointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33689))));
            LanlaZa.EditorInput.PromptPointResult userpoint = EditorPointPrompter.GetPoint(ed, pointOption);
            // The prompt status is reduced to 1 or 0 and compared with a constant. On a match the
            // method returns before anything is drawn.
            if (((int)PromptResultStatusReader.GetDoubleStatus(userpoint) == ResourceConstants.ReadInt32(225344) ? 1 : 0) == ResourceConstants.ReadInt32(225348))
                return;
            Point3d origin = PromptPointValueGetter.GetResultValue(userpoint);
            // In this branch every item spans the whole range from minZ to maxZ, and its colour is
            // taken from one entity in objectIds.
            if (rampClasses == ResourceConstants.ReadInt32(225352))
            {
                var ccrp = ElevationLegendFactory.CreateElevationLegend(SlotHolder076.FormatValue(StringTable.ReadInternedString(158221)));
                for (int i = ResourceConstants.ReadInt32(225356); i < rampClasses; i += ResourceConstants.ReadInt32(225376))
                {
                    ElevationLegendItem eli = ElevationLegendItemFactory.CreateLegendItem(i + ResourceConstants.ReadInt32(225360));
                    LegendItemMaximumSetter.SetMaximum(eli, maxZ);
                    ElevationLegendMinimumSetter.SetMinimum(eli, minZ);
                    // The colour index is read from the entity at a constant position in
                    // objectIds.
                    LegendItemColourSetter.SetColour(eli, EntityColorIndexReader.GetColorIndex(DbObjectReadOpener.Open(ObjectIdAt.Get(objectIds, ResourceConstants.ReadInt32(225364)))));
                    // When the read index equals a constant, the colour is resolved again through
                    // ColourIndexResolver from the same collection.
                    if (LegendItemColorIndexGetter.GetColour(eli) == ResourceConstants.ReadInt32(225368))
                    {
                        LegendItemColourSetter.SetColour(eli, ColourIndexResolver.Convert(EntityForReadOpener.Open(ObjectIdAt.Get(objectIds, ResourceConstants.ReadInt32(225372)))));
                    }

                    LegendItemAdder.Add(ElevationLegendItemsReader.GetItems(ccrp), eli);
                }
                // The legend layer is created before drawing so that the legend entities are
                // placed on it.
                DatabaseLayerAdder.CreateLayer(DocumentDatabaseGetter.GetDatabase(doc), CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND, ResourceConstants.ReadInt32(225380) != 0, (short)ResourceConstants.ReadInt32(225384));
                TerrainCadExporter.DrawElevationLegend(origin, ccrp, CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND);
            }

            // This test runs on its own, not as an else of the block above.
            if (rampClasses > ResourceConstants.ReadInt32(225388))
            {
                // The ramp is picked by the step count, and one colour per class is then computed
                // over the range.
                List<int> colourRamp = ColourRampListSelector.Get(CYLAVIO.Settings.ColorRampSettings.ColorRamps, steps);
                List<int> Colours = TinClassColourCalculator.GetColours(minZ, maxZ, rampClasses, colourRamp);
                List<double> ValueRamp = RampValueListFactory.CreateList(rampClasses);
                // Each class covers an equal share of the span. For example, a span of 40 over 4
                // classes gives 10 per class.
                double legendStep = step / rampClasses;
                for (int i = ResourceConstants.ReadInt32(225392); i < rampClasses; i += ResourceConstants.ReadInt32(225400))
                {
                    // With minZ 10 and legendStep 10, each appended value is 10 + 10 × (i +
                    // offset), where the offset is a resource constant.
                    LabelExtentValueAppender.Add(ValueRamp, minZ + (legendStep) * (i + ResourceConstants.ReadInt32(225396)));
                }

                ElevationLegend L = ElevationLegendFactory.CreateElevationLegend(SlotHolder076.FormatValue(StringTable.ReadInternedString(158221)));

                for (int i = ResourceConstants.ReadInt32(225404); i < rampClasses; i += ResourceConstants.ReadInt32(225420))
                {
                    LabelExtentValueAppender.Add(ValueRamp, minZ + (legendStep) * (i + ResourceConstants.ReadInt32(225408)));
                    ElevationLegendItem legendItem = ElevationLegendItemFactory.CreateLegendItem(i + ResourceConstants.ReadInt32(225412));
                    // The item's upper bound comes from the same formula as the ValueRamp entries.
                    LegendItemMaximumSetter.SetMaximum(legendItem, minZ + (legendStep) * (i + ResourceConstants.ReadInt32(225416)));
                    // The lower bound is the upper bound minus one step, so neighbouring classes
                    // share their boundary values.
                    ElevationLegendMinimumSetter.SetMinimum(legendItem, LegendItemValueReader.GetMaximum(legendItem) - legendStep);
                    // Colours is indexed by the class number, so it must hold at least rampClasses
                    // entries or this call goes out of range.
                    LegendItemColourSetter.SetColour(legendItem, ListElementAtGetter.GetAt(Colours, i));
                    LegendItemAdder.Add(ElevationLegendItemsReader.GetItems(L), legendItem);
                }
                DatabaseLayerAdder.CreateLayer(DocumentDatabaseGetter.GetDatabase(doc), CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND, ResourceConstants.ReadInt32(225424) != 0, (short)ResourceConstants.ReadInt32(225428));
                TerrainCadExporter.DrawElevationLegend(origin, L, CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND);
            }
            else if (gradientLegend)
            {
                // The gradient spans the full range from minZ to maxZ. This branch draws without
                // creating the legend layer first.
                GradientLegend L = GradientLegendFactory.CreateGradientLegend(SlotHolder076.FormatValue(StringTable.ReadInternedString(158221)), minZ, maxZ);
                TerrainCadExporter.DrawGradientLegend(origin, L, CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND);
            }
        }

        /// <summary>
        /// Each early exit writes a message to the editor and leaves the drawing and the metadata
        /// untouched.
        /// </summary>
        public static void CreateTinFromPoints(RemovePointsTin_VM viewModel)
        {
            // The checker keeps the view model as Range, and its two predicates read their bounds
            // from it.
            TinCommands2.BoundsChecker checker= new TinCommands2.BoundsChecker ();
            checker.Range = viewModel;
            LanlaZa.ApplicationServices.Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database db = DocumentDatabaseGetter.GetDatabase(doc);
            LanlaZa.EditorInput.Editor ed = SingletonHolder1052.GetEditor(doc);
            // The selected TIN's GUID is used to find its metadata. A null result means no stored
            // TIN, so the method stops.
            CYLAVIO.Helpers.TinMetadataHelper.TinMetadata tinMetadata = TinMetadataLoader.GetTinMetadata(TinDatasetGuidReader.GetGuid(RemovePointsTinSelectionReader.GetSelection(checker.Range)));

            if (tinMetadata == null)
            {
                Holder020.WriteMessage(ed, StringTable.ReadInternedString(157855));
                return;
            }

            // The same GUID finds the existing face entities. If their count equals a constant,
            // the method stops.
            Teigha.DatabaseServices.ObjectIdCollection objectIds = TinTriangleIdLookup.GetFaceIds(TinDatasetGuidReader.GetGuid(RemovePointsTinSelectionReader.GetSelection(checker.Range)));

            if (ObjectIdCollectionCounter.Count(objectIds) == ResourceConstants.ReadInt32(225432))
            {
                Holder020.WriteMessage(ed, StringTable.ReadInternedString(191185));
                return;
            }
            List<TriFace> tinTris = TriFaceListBuilder.GetTriangles(objectIds, ResourceConstants.ReadDouble(225436));
            List<Point3d> tinVerts = TriFaceVertexCollector.GetVertices(tinTris);

            // The view model's flag decides whether vertices outside the bounds or vertices within
            // tolerance are removed from the list.
            if (TinPointRemovalSideReader.GetRemoveOutside(checker.Range))
                TinVertexListPruner.RemoveAll(tinVerts, new Predicate<Point3d>(checker.IsOutsideBounds));
            else
                TinVertexListPruner.RemoveAll(tinVerts, new Predicate<Point3d>(checker.IsWithinTolerance));

            // Too few vertices remain to triangulate, so the method stops before the progress
            // window opens.
            if (Point3dCountReader.Count(tinVerts) < ResourceConstants.ReadInt32(225444))
            {
                Holder020.WriteMessage(ed, StringTable.ReadInternedString(191246));
                return;
            }

            // The using block disposes the progress window on every path, including the return
            // after a failed triangulation.
            using (ProgressWindowService pws = ProgressWindowServiceFactory.Create())
            {
                ProgressMessageSetter.SetMessage(pws, SlotHolder076.FormatValue(StringTable.ReadInternedString(191297)));

                TriangleNet.Geometry.Polygon p = TriangleNetPolygonFactory.CreatePolygon();
                foreach (Teigha.Geometry.Point3d pt3d in tinVerts)
                {
                    // The loop variable is copied because the coordinate readers take it by ref.
                    Teigha.Geometry.Point3d pt = pt3d;
                    // Only X and Y go into the vertex for triangulation, and the elevation is
                    // attached to it afterwards.
                    TriangleNet.Geometry.Vertex v1 = TriangleNetVertexFactory.CreateVertex(Point3dPlanarCoordinateReader.GetX(ref pt), Point3dYReader.GetY(ref pt));
                    MeshVertexElevationSetter.SetZ(v1, Point3dZReader.GetZ(ref pt));

                    MeshPolygonVertexAdder.AddVertex(p, v1);
                }

                TriangleNet.Meshing.ConstraintOptions cops = MeshConstraintOptionsFactory.CreateOptions();
                // The conforming Delaunay, convex and segment-splitting options all come from
                // resource constants.
                ConformingDelaunaySetter.Apply(cops, ResourceConstants.ReadInt32(225460) != 0);
                ConvexConstraintSetter.Apply(cops, ResourceConstants.ReadInt32(225464) != 0);
                SegmentSplittingSetter.Apply(cops, ResourceConstants.ReadInt32(225468));

                TriangleNet.Meshing.ConstraintOptions copts = cops;
                // A null mesh is reported to the user, and no faces are drawn.
                TriangleNet.Meshing.IMesh IM = TriangleNetPolygonTriangulator.Triangulate(p, copts);
                if (IM == null)
                {
                    Holder020.WriteMessage(ed, StringTable.ReadInternedString(191308));
                    return;
                }

                List<CYLAVIO.Models.Topography.TriFace> tris = MeshTriFaceExtractor.ToTriFaces(IM);
                List<Teigha.DatabaseServices.Face> fcs = ObjectIdFaceCollector.GetFaces(objectIds);
                double minZ = TriFaceMinElevationCalculator.GetMinZ(tris);
                double maxZ = MaxElevationCalculator.Calculate(tris);

                // A layer named after the TIN is created if needed, and the returned string is
                // stored as TIN_Description.
                string TIN_Description = NamedLayerEnsurer.EnsureLayer(db, TinMetadataNameAccessor.GetName(tinMetadata), ResourceConstants.ReadInt32(225472) != 0, ResourceConstants.ReadInt32(225476) != 0);

                // The xdata tags every new face with the TIN application name, the TIN name and
                // the TIN GUID.
                Teigha.DatabaseServices.TypedValue[] xdata = new Teigha.DatabaseServices.TypedValue[ResourceConstants.ReadInt32(225480)];
                xdata[ResourceConstants.ReadInt32(225484)] = new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(225488), CYLAVIO.Settings.XdataApps.xDataTinApp);
                xdata[ResourceConstants.ReadInt32(225492)] = new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(225496), TinMetadataNameReader.GetValue(tinMetadata));
                xdata[ResourceConstants.ReadInt32(225500)] = new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(225504), TinMetadataGuidGetter.GetId(tinMetadata));
                TinFaceSingleClassDrawer.DrawFaces(tris, TinMetadataNameAccessor.GetName(tinMetadata), TypedValueResultBufferFactory.CreateResultBuffer(xdata));
                // The metadata is updated only after the faces are drawn. Created and modified
                // each get a separate Now() call.
                TinMetadataMinZSetter.SetMinZ(tinMetadata, minZ);
                TinMetadataMaxZSetter.SetMaxZ(tinMetadata, maxZ);
                TinMetadataCreatedSetter.SetCreated(tinMetadata, OriginMappingAndClockFactory.Now());
                TinMetadataModifiedSetter.SetModified(tinMetadata, OriginMappingAndClockFactory.Now());
                TinMetadataVersionSetter.SetValue(tinMetadata, ResourceConstants.ReadDouble(225508));

                // The stored counts are those of the new mesh and of the pruned vertex list.
                TinMetadataTriangleCountSetter.SetTriangleCount(tinMetadata, TriangleListCounter.Count(tris));
                TinMetadataPointCountSetter.SetVertexCount(tinMetadata, Point3dCountReader.Count(tinVerts));

                // The metadata is saved under its own GUID, the same key used to load it.
                TinMetadataSaver.Save(TinMetadataGuidGetter.GetId(tinMetadata), tinMetadata);

                ProgressWindowCloser.Close(pws);
            }
            // The regen runs after the progress window has been disposed, so the new faces are
            // displayed.
            DrawingRegenerator.Regen(SingletonHolder1052.GetEditor(doc));
        }
    }
}
