/*
 * Cuts a triangulated surface into contour lines and draws them in the active drawing. The
 * surface's faces are first sliced at every elevation in a level list, and the resulting segments
 * are grouped by elevation in a dictionary. Each group is then joined into polylines, smoothed,
 * filtered by size and added to a layer chosen by the model's flags. Depending on those flags,
 * each polyline also gets xdata and labels. Layers and the xdata application name are prepared
 * before either phase runs. Each phase shows its own cancellable progress window; cancelling
 * returns at once, and a finally block still closes that window.
 */
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;

namespace Singletons
{
    internal partial class ContourBuilder
    {
        /// <summary>
        /// Reads every option from the model, which it also changes: on single-elevation paths it
        /// overwrites model.Layer with a name built from the prefix and the elevation, and drawing
        /// later places polylines on that layer.
        /// </summary>
        public static void BuildContours2(ContoursModel model)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // The application name must be registered before any xdata that carries it is
            // attached, as happens in the colour-by-elevation branch below.
            XdataHelper.RegisterApp(XdataApps.ContXDataApp);

            // Old labels tied to this surface's name are cleared first, so a rerun does not stack
            // duplicate labels over the new contours.
            if (model.RemoveExisting)
            {
                RemoveLabelsMatching(model.Surface.Name);
            }
            string surfaceName = model.Surface.Name;
            ObjectIdCollection faceIds = CreateContourFromTin.GetCollectionFromEntityId(model.Surface.ObjectId);
            double interval = model.Interval;
            // Collects the surface's triangular faces, passing a resource value through to the
            // face extraction.
            List<TriFace> faces = GeometryUtils.GetTriFaces(faceIds, ResourceConstants.ReadDouble(80072));

            TinStatistics stats = TinStatisticsFactory.Create(surfaceName);
            // These default levels span the surface's own minimum to maximum elevation. They are
            // kept only when none of the later level-setting blocks applies.
            List<double> levels = BuildAlignedSteps(stats.MinElevation, stats.MaxElevation, ResourceConstants.ReadDouble(80080), ResourceConstants.ReadDouble(80088));

            Dictionary<double, List<ContSegment>> contours;
            ProgressWindowService cutProgress, writeProgress;
            double singleElevation;

            // The flag checks below are independent rather than exclusive, so several blocks may
            // run and several layers may be ensured. The single-elevation layer name joins the
            // formatted prefix, a separator string and the elevation's default ToString text.
            if (model.MajorMinorLayers)
            {
                if (model.ByInterval)
                {
                    LayerService.EnsureLayer(db, model.MajorLayer, ResourceConstants.ReadInt32(80096) != 0, model.MajorColor);
                    LayerService.EnsureLayer(db, model.MinorLayer, ResourceConstants.ReadInt32(80100) != 0, model.MinorColor);
                }
                else if (model.SingleElevation)
                {
                    singleElevation = model.Elevation;
                    model.Layer = SingletonHolder06815.FormatMessage(model.NamePrefix) + StringTable.ReadInternedString(29131) + singleElevation.ToString();
                    LayerService.EnsureLayer(db, model.Layer, ResourceConstants.ReadInt32(80104) != 0, model.LayerColor);
                }
            }
            if (model.SingleLayer)
            {
                if (model.ByInterval)
                {
                    LayerService.EnsureLayer(db, model.Layer, ResourceConstants.ReadInt32(80108) != 0, model.LayerColor);
                }
                else
                {
                    singleElevation = model.Elevation;
                    model.Layer = SingletonHolder06815.FormatMessage(model.NamePrefix) + StringTable.ReadInternedString(29131) + singleElevation.ToString();
                    LayerService.EnsureLayer(db, model.Layer, ResourceConstants.ReadInt32(80112) != 0, model.LayerColor);
                }
            }
            // Level selection is order-dependent: a later matching block replaces the list from an
            // earlier one. For example, with SingleElevation set, the list becomes just
            // model.Elevation unless ColorByElevation with ByInterval then rebuilds it.
            if (model.ByInterval)
            {
                levels = BuildAlignedSteps(model.StartElevation, model.EndElevation, interval, ResourceConstants.ReadDouble(80116));
            }
            if (model.SingleElevation)
            {
                levels = new List<double> { model.Elevation };
            }
            if (model.ColorByElevation)
            {
                if (model.ByInterval)
                {
                    levels = BuildAlignedSteps(model.StartElevation, model.EndElevation, interval, ResourceConstants.ReadDouble(80124));
                    LayerService.EnsureLayer(db, model.ElevationLayer, ResourceConstants.ReadInt32(80132) != 0, model.ElevationLayerColor);
                }
                else
                {
                    singleElevation = model.Elevation;
                    model.Layer = SingletonHolder06815.FormatMessage(model.NamePrefix) + StringTable.ReadInternedString(29131) + singleElevation.ToString();
                    LayerService.EnsureLayer(db, model.Layer, ResourceConstants.ReadInt32(80136) != 0, model.LayerColor);
                }
            }
            if (model.AddLabels)
            {
                LayerService.EnsureLayer(db, model.LabelLayer, ResourceConstants.ReadInt32(80140) != 0, model.LabelColor);
            }

            // One empty bucket is created per level, and the cut loop indexes it with the same
            // double values, so exact key matches are guaranteed. Levels must be distinct, because
            // Dictionary.Add throws on a repeated key.
            contours = new Dictionary<double, List<ContSegment>>();
            foreach (double level in levels)
            {
                contours.Add(level, new List<ContSegment>());
            }

            cutProgress = new ProgressWindowService();
            try
            {
                cutProgress.Message = SlotHolder076.FormatValue(StringTable.ReadInternedString(131713));
                int faceCount = faces.Count;
                // Both the starting index and the stride come from resource values, so not every
                // face index needs to be visited.
                for (int f = ResourceConstants.ReadInt32(80144); f < faces.Count; f += ResourceConstants.ReadInt32(80176))
                {
                    // Cancelling here returns before anything is drawn; the finally block still
                    // closes the window.
                    if (cutProgress.IsCancelled)
                    {
                        ed.WriteMessage(StringTable.ReadInternedString(131722));
                        return;
                    }

                    TriFace triFace = faces[f];

                    foreach (double cutline in levels)
                    {
                        // Levels outside the face's Z range, widened by a margin on each side,
                        // cannot cross the face, so they are skipped without calling the cutter.
                        if (cutline < triFace.MinZ - ResourceConstants.ReadDouble(80148) || cutline > triFace.MaxZ + ResourceConstants.ReadDouble(80156)) continue;
                        List<ContSegment> tempList = BuildContourSegments(triFace, cutline);
                        contours[cutline].AddRange(tempList);
                    }

                    // Progress is a resource scale times f over faceCount, truncated to an int.
                    // For a scale s, face 50 of 200 gives s/4. When there are no faces the loop
                    // body never runs, so there is no division by zero.
                    int prog = (int)(ResourceConstants.ReadDouble(80168) * f / faceCount);
                    cutProgress.Progress = prog;
                }
            }
            finally
            {
                cutProgress.Close();
            }

            writeProgress = new ProgressWindowService();
            try
            {
                writeProgress.Message = SlotHolder076.FormatValue(StringTable.ReadInternedString(131797));
                // The level count is the denominator for the drawing phase's progress, and
                // currentPad is the running numerator, advanced once per level.
                int expectedContourCount = contours.Count;
                int currentPad = ResourceConstants.ReadInt32(80180);

                foreach (KeyValuePair<double, List<ContSegment>> kvp in contours)
                {
                    if (writeProgress.IsCancelled)
                    {
                        ed.WriteMessage(StringTable.ReadInternedString(131806));
                        // Polylines already added for earlier levels stay in the drawing when the
                        // user cancels partway through.
                        return;
                    }

                    double tempContourKey = kvp.Key;
                    List<ContSegment> tempContourValue = kvp.Value;
                    // Joins the unordered segments cut at this elevation into polylines, which are
                    // then handled one at a time.
                    List<Polyline> tempPolylineList = BuildPolylines(tempContourValue, tempContourKey);

                    foreach (Polyline poly in tempPolylineList)
                    {
                        // Smoothing uses the model's level and two resource flags; the smoothed
                        // copy is what gets added to the drawing.
                        Polyline smoothed = SmoothPolyline(poly, model.SmoothingLevel, ResourceConstants.ReadInt32(80184) != 0, ResourceConstants.ReadInt32(80188) != 0);
                        string contourLayer = "";
                        int contourType = ResourceConstants.ReadInt32(80192);

                        // This chain picks the layer, the contour type code and the labelling
                        // style for one polyline.
                        if (model.ByInterval)
                        {
                            // The colour is interpolated from the key's place between
                            // ColorMinElevation and ColorMaxElevation. The xdata records the
                            // application name, a formatted type string and the surface name, and
                            // is passed along with the colour.
                            if (model.ColorByElevation)
                            {
                                contourLayer = model.ElevationLayer;
                                ElevationColor elevationColor = TerrainCadExporter.CreateElevationColor(model.ColorMinElevation, model.ColorMaxElevation, tempContourKey);
                                ResultBuffer xdata = new ResultBuffer();
                                contourType = ResourceConstants.ReadInt32(80196);
                                xdata.Add(new TypedValue(ResourceConstants.ReadInt32(80200), XdataApps.ContXDataApp));
                                xdata.Add(new TypedValue(ResourceConstants.ReadInt32(80204), SingletonHolder11812.CreateString(StringTable.ReadInternedString(131859), contourType.ToString())));
                                xdata.Add(new TypedValue(ResourceConstants.ReadInt32(80208), model.Surface.Name));
                                // Polylines with too few vertices that are also no longer than the
                                // length threshold are dropped, so tiny slivers are not drawn or
                                // labelled.
                                if (smoothed.NumberOfVertices >= ResourceConstants.ReadInt32(80212) || smoothed.Length > ResourceConstants.ReadDouble(80216))
                                {
                                    ObjectId thisId = AddContourPolyline(smoothed, tempContourKey, contourType, contourLayer, elevationColor, xdata);
                                    if (model.AddLabels)
                                    {
                                        AddPolylineElevationLabels(thisId, elevationColor, model.LabelLayer, model.NamePrefix, model.TextStyle, model.TextHeight, model.LabelSpacing, model.LabelPrecision);
                                    }
                                }
                            }
                            else if (model.MajorMinorLayers)
                            {
                                // Aligned levels take one type code and the others take another.
                                // The layer choice compares with the literal 0, so the major layer
                                // is used only when the chosen code equals 0.
                                contourType = IsAlignedToInterval(tempContourKey, model.Interval, model.MajorEvery) ? ResourceConstants.ReadInt32(80232) : ResourceConstants.ReadInt32(80228);
                                contourLayer = contourType == 0 ? model.MajorLayer : model.MinorLayer;
                                if (smoothed.NumberOfVertices >= ResourceConstants.ReadInt32(80236) || smoothed.Length > ResourceConstants.ReadDouble(80240))
                                {
                                    ObjectId thisId = AddContourPolyline(smoothed, tempContourKey, contourType, contourLayer, model.Surface.Name);
                                    // Labels are added only when the polyline's type equals a
                                    // resource-defined code, so only one class of contour is
                                    // labelled.
                                    if (model.AddLabels && contourType == ResourceConstants.ReadInt32(80252))
                                    {
                                        AddLabelsAlongPolyline(thisId, model.LabelLayer, model.NamePrefix, model.TextStyle, model.TextHeight, model.LabelSpacing, model.LabelPrecision);
                                    }
                                }
                            }
                            else
                            {
                                // A plain interval run puts every contour on the single model
                                // layer with one fixed type code.
                                contourType = ResourceConstants.ReadInt32(80260);
                                contourLayer = model.Layer;
                                if (smoothed.NumberOfVertices >= ResourceConstants.ReadInt32(80264) || smoothed.Length > ResourceConstants.ReadDouble(80268))
                                {
                                    ObjectId thisId = AddContourPolyline(smoothed, tempContourKey, contourType, contourLayer, model.Surface.Name);
                                    if (model.AddLabels && contourType == ResourceConstants.ReadInt32(80280))
                                    {
                                        AddLabelsAlongPolyline(thisId, model.LabelLayer, model.NamePrefix, model.TextStyle, model.TextHeight, model.LabelSpacing, model.LabelPrecision);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The non-interval path draws onto model.Layer, which the
                            // layer-preparation blocks above may have set to the
                            // prefix-and-elevation name.
                            contourType = ResourceConstants.ReadInt32(80288);
                            contourLayer = model.Layer;
                            if (smoothed.NumberOfVertices >= ResourceConstants.ReadInt32(80292) || poly.Length > ResourceConstants.ReadDouble(80296))
                            {
                                ObjectId thisId = AddContourPolyline(smoothed, tempContourKey, contourType, contourLayer, model.Surface.Name);
                                if (model.AddLabels && contourType == ResourceConstants.ReadInt32(80308))
                                {
                                    AddLabelsAlongPolyline(thisId, model.LabelLayer, model.NamePrefix, model.TextStyle, model.TextHeight, model.LabelSpacing, model.LabelPrecision);
                                }
                            }
                        }
                    }

                    // The numerator grows by a resource step per level and is scaled against the
                    // level count. For example, after 3 of 12 levels with a step of 1, progress is
                    // the scale times 3/12, truncated.
                    currentPad += ResourceConstants.ReadInt32(80316);
                    int inc = (int)(ResourceConstants.ReadDouble(80320) * currentPad / expectedContourCount);
                    writeProgress.Progress = inc;
                }
            }
            finally
            {
                writeProgress.Close();
            }
        }
    }
}
