/*
 * Turns a triangulated mesh into drawing entities and tags them with TIN XData. The relief type,
 * skip value and table name come from the source ResultBuffer, unless a non-empty customTable is
 * passed. The relief type picks one of three drawing routines. Faces are optionally limited to
 * those whose centroid lies inside a boundary. Their elevation range goes into the XData record
 * that every drawing routine receives. After drawing, the editor display and the TIN manager's
 * line list are refreshed, so the new entities show up in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Singletons
{
    internal partial class TinCommands2
    {
        // Helper method to create and attach TIN XData
        public static void CreateTinEntities(TriangleNet.Meshing.IMesh mesh, Teigha.DatabaseServices.ResultBuffer sourceData, string name, string customTable = "", Teigha.Geometry.Point3dCollection boundary = null)
        {
            LanlaZa.ApplicationServices.Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            // The buffer is read by position, so every branch below depends on the order in which
            // the source data was written; an index beyond the array length throws.
            Teigha.DatabaseServices.TypedValue[] values = sourceData.AsArray();
            // These are defaults only: isPrimary is overwritten further down, and reliefType and
            // skip are replaced by parsed values in the first branch.
            int reliefType = ResourceConstants.ReadInt32(226944);
            bool isPrimary = ResourceConstants.ReadInt32(226948) != 0;
            int skip = ResourceConstants.ReadInt32(226952);
            string tableName = "";


            // Longer source records carry an encoded "type/skip" field plus a separate table name
            // field. Shorter records have only one text field, from which the table name is split
            // out while the relief type falls back to a fixed value.
            if (values.Length > ResourceConstants.ReadInt32(226956))
            {
                string raw = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(226960)]));
                char[] separators = new char[ResourceConstants.ReadInt32(226964)];
                separators[ResourceConstants.ReadInt32(226968)] = (char)ResourceConstants.ReadInt32(226972);
                // The separator array holds exactly one character, so Split breaks the text only
                // on that character.
                string[] parts = raw.Split(separators);
                // int.Parse throws FormatException if this part is not a plain integer, which
                // aborts the whole command before anything is drawn.
                reliefType = int.Parse(SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(226976)]));
                // skip keeps its default unless the split produced enough parts to hold a second
                // number, so older records with only a type still work.
                if (parts.Length > ResourceConstants.ReadInt32(226980)) skip = int.Parse(SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(226984)]));
                
                tableName = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(226988)]));
            }
            else
            {
                reliefType = ResourceConstants.ReadInt32(226992);
                // In this branch skip is never parsed and keeps the default read at the top of the
                // method.
                string text = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(226996)]));
                char[] textSeparators = new char[ResourceConstants.ReadInt32(227000)];
                textSeparators[ResourceConstants.ReadInt32(227004)] = (char)ResourceConstants.ReadInt32(227008);
                string[] textParts = text.Split(textSeparators);
                tableName = SingletonHolder06815.FormatMessage(textParts[ResourceConstants.ReadInt32(227012)]);
            }
            // All three flags are reset here, whatever was set earlier. The range checks below
            // then set at most one of them from reliefType, and the draw step acts on that result.
            isPrimary = ResourceConstants.ReadInt32(227016) != 0;
            bool isSecondary = ResourceConstants.ReadInt32(227020) != 0;
            bool isAdditional = ResourceConstants.ReadInt32(227024) != 0;
            // typeCode keeps the relief type for the XData "type/skip" string and for the
            // additional-TIN drawer, independent of the flag logic.
            int typeCode = reliefType; //typ reliéfu
            if (reliefType < ResourceConstants.ReadInt32(227028)) isPrimary = ResourceConstants.ReadInt32(227032) != 0; //Primární 
            else if (reliefType == ResourceConstants.ReadInt32(227036)) isSecondary = ResourceConstants.ReadInt32(227040) != 0; //Sekundární             
            else if (reliefType > ResourceConstants.ReadInt32(227044)) isAdditional = ResourceConstants.ReadInt32(227048) != 0; // Dodatkový

            // Only an exact empty string keeps the parsed table name; any other value, including
            // whitespace, replaces it.
            if (customTable != "") tableName = customTable; //přepsat vlastní tabulkou

            // lists1 through lists5 and allLists are all the same list reference, so each AddList
            // below appends to one shared collection of five entries.
            List<System.Collections.Generic.List<int>> indexLists = NestedIndexListFactory.CreateIndexLists();
            List<System.Collections.Generic.List<int>> lists1 = indexLists;
            var indices1 = TriangleIndexListFactory.CreateIndexList();
            // Each inner list receives ten integer values; their order is kept as written, and the
            // selector later receives the whole nested list together with skip.
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227052));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227056));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227060));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227064));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227068));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227072));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227076));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227080));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227084));
            IntIndexListAdder.AddIndex(indices1, ResourceConstants.ReadInt32(227088));
            NestedIntListAdder.AddList(lists1, indices1);
            List<System.Collections.Generic.List<int>> lists2 = indexLists;
            var indices2 = TriangleIndexListFactory.CreateIndexList();
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227092));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227096));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227100));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227104));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227108));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227112));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227116));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227120));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227124));
            IntIndexListAdder.AddIndex(indices2, ResourceConstants.ReadInt32(227128));
            NestedIntListAdder.AddList(lists2, indices2);
            List<System.Collections.Generic.List<int>> lists3 = indexLists;
            var indices3 = TriangleIndexListFactory.CreateIndexList();
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227132));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227136));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227140));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227144));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227148));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227152));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227156));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227160));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227164));
            IntIndexListAdder.AddIndex(indices3, ResourceConstants.ReadInt32(227168));
            NestedIntListAdder.AddList(lists3, indices3);
            List<System.Collections.Generic.List<int>> lists4 = indexLists;
            var indices4 = TriangleIndexListFactory.CreateIndexList();
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227172));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227176));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227180));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227184));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227188));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227192));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227196));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227200));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227204));
            IntIndexListAdder.AddIndex(indices4, ResourceConstants.ReadInt32(227208));
            NestedIntListAdder.AddList(lists4, indices4);
            List<System.Collections.Generic.List<int>> lists5 = indexLists;
            var indices5 = TriangleIndexListFactory.CreateIndexList();
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227212));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227216));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227220));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227224));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227228));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227232));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227236));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227240));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227244));
            IntIndexListAdder.AddIndex(indices5, ResourceConstants.ReadInt32(227248));
            NestedIntListAdder.AddList(lists5, indices5);
            // allLists therefore holds the five ten-value lists in the order indices1 to indices5
            // were added.
            List<System.Collections.Generic.List<int>> allLists = indexLists;

            List<CYLAVIO.Models.Topography.TriFace> faces = MeshTriFaceExtractor.GetFaces(mesh);
            List<CYLAVIO.Models.Topography.TriFace> selectedFaces = TriFaceListFactory.CreateFaceList();
            // Without a boundary every mesh face is used; with one, a face is kept only if its
            // centroid falls inside the polyline built from the boundary points.
            if (NullChecker.NotEquals(boundary, null))
            {
                // The boundary points are converted once, before the loop, so the containment test
                // reuses the same polyline for every face.
                Teigha.DatabaseServices.Polyline boundaryPolyline = PointsToPolylineConverter.CreatePolyline(boundary);
                foreach (CYLAVIO.Models.Topography.TriFace face in faces)
                {
                    if (NullChecker.NotEquals(boundary, null))
                    {
                        Teigha.Geometry.Point3d centroid = TriFaceCentroidGetter.GetCentroid(face);
                        // A face that straddles the boundary is kept or dropped as a whole,
                        // depending only on where its centroid lies.
                        if (PointInBoundaryChecker.IsInside(centroid, boundaryPolyline))
                        {
                            selectedFaces.Add(face);
                        }
                    }
                }
            }
            else
            {
                // This assigns the same list object rather than a copy, so selectedFaces and faces
                // share contents from here on.
                selectedFaces = faces;
            }

            // Both extremes are taken over the selected faces only, so a boundary narrows the
            // recorded range and, for primary TINs, the gradient range.
            double minElevation = TriFaceMinElevationCalculator.GetMinElevation(selectedFaces);
            double maxElevation = MaxElevationCalculator.GetMaxElevation(selectedFaces);
            Teigha.DatabaseServices.ResultBuffer tinData = ResultBufferFactory.CreateResultBuffer();

            // The first entry names the registered XData application; the following entries must
            // stay in this order because readers of the record access it by position.
            ResultBufferValueAdder.AddValue(tinData, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(227252), CYLAVIO.Settings.XdataApps.xDataTinApp)); //Typ aplikace
            ResultBufferValueAdder.AddValue(tinData, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(227256), tableName));
            ResultBufferValueAdder.AddValue(tinData, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(227260), DoubleBoxer.Box(ref minElevation))); //Hodnota elevation min
            ResultBufferValueAdder.AddValue(tinData, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(227264), DoubleBoxer.Box(ref maxElevation))); //Hodnota elevation max
            // Type and skip are stored as one text value. For example, typeCode 3 and skip 2
            // produce "3", then the separator string, then "2", which matches the split-and-parse
            // format the first branch reads back.
            ResultBufferValueAdder.AddValue(tinData, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(227268), string.Concat(IntegerToStringConverter.ToText(ref typeCode), StringTable.ReadInternedString(29358), IntegerToStringConverter.ToText(ref skip)))); //Typ/skip


            Teigha.DatabaseServices.ResultBuffer tinXData = tinData;
            // The collection starts empty and is replaced by whichever drawer runs; if no flag is
            // set, no drawer is called and nothing is drawn.
            Teigha.DatabaseServices.ObjectIdCollection createdIds = ObjectIdCollectionFactory.CreateIdCollection();

            // Checked in the order additional, secondary, primary. Since the range checks set at
            // most one flag, this order only matters if that logic changes.
            if (isAdditional)//Dodatkový
            {
                // Additional TINs are coloured from the ramp that ColourRampListSelector returns
                // for the shared nested list and skip; typeCode is passed on as well.
                createdIds = TinFaceColorRampDrawer.CreateAdditionalTin(selectedFaces, name, ColourRampListSelector.Get(allLists, skip), tinXData, ResourceConstants.ReadInt32(227272) != 0, typeCode);
            }

            else if (isSecondary)
            {
                // Secondary TINs take neither elevations nor a colour ramp, only the faces, name
                // and XData.
                createdIds = TinFaceSingleClassDrawer.CreateSecondaryTin(selectedFaces, name, tinXData);
            }
            else if (isPrimary)//Primární
            {
                // Primary TINs are coloured by elevation between the computed minimum and maximum
                // of the selected faces.
                createdIds = TinGradientFaceDrawer.CreatePrimaryTin(selectedFaces, name, minElevation, maxElevation, tinXData);
            }

            // Regenerating after drawing makes the new entities visible without waiting for user
            // action.
            DrawingRegenerator.Refresh(SingletonHolder1052.GetEditor(doc));
            // The TIN manager's current view model is refreshed last, after the entities exist, so
            // its list can include the newly created TIN.
            TinManagerLinesRefresher.Run(TinManagerViewModelGetter.GetCurrent());
        }
    }
}
