/*
 * Reads polygon records from a shapefile into shpPolygon objects, and lists a field's values for
 * import choices. ReadPolygons visits the records in turn and builds the rings for each one. For a
 * multipart shape it splits the parts into one outer ring and a list of holes; otherwise it copies
 * every vertex into the outer ring. It then stamps the record's name, label, layer, hatch and
 * label settings, taken from the import view model and the record's fields. ReadFieldValues walks
 * the same records to collect one field's values, and ListDocumentNames returns a one-item list.
 */
using BitMiracle.LibTiff.Classic;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Utilities;
using CYLAVIO.Helpers;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.ViewModels.Import_VMs;
using System;
using System.Collections.Generic;
using System.Windows;
using CYLAVIO.Models.SHP;
using Teigha.Geometry;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.Index.Quadtree;
using System.Linq;
using CYLAVIO.Models;
using CYLAVIO.Models.AutoNumber;
using System.Dynamic;
using Newtonsoft.Json;
using System.Diagnostics.Eventing.Reader;

namespace Singletons
{
    partial class ShapeImporter
    {
        /// <summary>
        /// Returns one shpPolygon per visited record, in record order, stepping a Teigha progress
        /// meter and letting pending UI events run after each record.
        /// </summary>
        public static List<shpPolygon> ReadPolygons(ShapeFile shapeFile, Import_SHP_VM importVm)
        {
            List<shpPolygon> lstPol = new List<shpPolygon>();
            // Stays empty unless the name-column option is on, and the empty value later skips the
            // numeric name parse.
            string nameColumnName = "";
            if (ShpImportUseNameColumnReader.Get(importVm)) { nameColumnName = ShpImportNameColumnReader.Get(importVm); }
            // Empty when labels are off, which skips every label read below.
            string labelColumnName = ShpImportShowLabelsReader.Get(importVm) ? ShpLabelColumnReader.Get(importVm) : "";
            string idColumnName = ShpDxfDescriptionFieldReader.Get(importVm);
            Teigha.Runtime.ProgressMeter progressMeter = new Teigha.Runtime.ProgressMeter();
            // The meter limit is the record count, and each record steps the meter.
            progressMeter.SetLimit(ShapeRecordCounter.Get(shapeFile));
            progressMeter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(145454)));
            // The loop start and step come from resource constants, and each pass handles record
            // i.
            for (int i = ResourceConstants.ReadInt32(100352); i < ShapeRecordCounter.Get(shapeFile); i += ResourceConstants.ReadInt32(100440))
            {
                // The field, part and vertex getters below take only shapeFile, so every read for
                // this record depends on this seek coming first.
                ShapeFileRecordSeeker.Set(shapeFile, i);

                shpPolygon shpPolygon = new shpPolygon();

                // In the single-part branch this collection becomes the outer ring; the multipart
                // branch replaces it for each outer part.
                Point3dCollection temp_point3dCollection = new Point3dCollection();


                // Compares the record's part count with a constant to choose between splitting
                // parts into rings and copying all vertices into one ring.
                if (BulgeVertexCounter.Get(ShapeFilePartsReader.Get(shapeFile)) > ResourceConstants.ReadInt32(100356))
                {
                    ShpPolygonMultipartSetter.Set(shpPolygon, ResourceConstants.ReadInt32(100360) != 0);
                    shpPolygon.DimensionType = Point3dCollectionListFactory.Create();
                    if (nameColumnName != "")
                    {
                        double value = ResourceConstants.ReadDouble(100364);
                        // double.TryParse sets value to 0 when parsing fails, so the constant read
                        // above is always overwritten: a field of "12.5" gives DoubleName 12.5,
                        // while "A1" gives 0.
                        bool parsed = double.TryParse(SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), nameColumnName))), out value);
                        shpPolygon.DoubleName = value;
                    }
                    for (int j = ResourceConstants.ReadInt32(100372); j < BulgeVertexCounter.Get(ShapeFilePartsReader.Get(shapeFile)); j += ResourceConstants.ReadInt32(100408))
                    {
                        Part part = ShapePartItemGetter.Get(ShapeFilePartsReader.Get(shapeFile), j);

                        // Each part covers vertex indexes from startPoint up to, but not
                        // including, endPoint.
                        int startPoint = ShapePartStartReader.Get(part);
                        int endPoint = ShapePartEndIndexGetter.Get(part);
                        // A part whose hole flag matches the constant becomes the outer ring. Each
                        // such part starts a new collection, so when several parts qualify, the
                        // last one read is the outer ring.
                        if ((ShapePartHoleChecker.Get(part) ? 1 : 0) == ResourceConstants.ReadInt32(100376))
                        {
                            temp_point3dCollection = new Point3dCollection();
                            for (int k = startPoint; k < endPoint; k += ResourceConstants.ReadInt32(100388))
                            {
                                Point3dCollectionAppender.Add(temp_point3dCollection, new Point3d(ShapeVertexXReader.Get(ShapeVerticeItemGetter.Get(ShapeFileVerticesReader.Get(shapeFile), k)), ShapeVertexYGetter.Get(ShapeVerticeItemGetter.Get(ShapeFileVerticesReader.Get(shapeFile), k)), ResourceConstants.ReadDouble(100380)));
                            }
                            ShpPolygonOuterRingSetter.Set(shpPolygon, temp_point3dCollection);
                        }
                        else
                        {
                            Point3dCollection temp_point3dCollection2 = new Point3dCollection();
                            for (int l = startPoint; l < endPoint; l += ResourceConstants.ReadInt32(100400))
                            {
                                Point3dCollectionAppender.Add(temp_point3dCollection2, new Point3d(ShapeVertexXReader.Get(ShapeVerticeItemGetter.Get(ShapeFileVerticesReader.Get(shapeFile), l)), ShapeVertexYGetter.Get(ShapeVerticeItemGetter.Get(ShapeFileVerticesReader.Get(shapeFile), l)), ResourceConstants.ReadDouble(100392)));
                            }
                            // Parts that fail the test above are appended to the hole list, in
                            // part order.
                            PolygonHoleListAdder.Add(ShpPolygonHoleGetter.Get(shpPolygon), temp_point3dCollection2);
                        }

                        // The label is set only while handling parts that match this constant, and
                        // a null field value gives an empty label.
                        if ((ShapePartHoleChecker.Get(part) ? 1 : 0) == ResourceConstants.ReadInt32(100404))
                        {
                            if (labelColumnName != "")
                            {
                                ShpPolygonLabelSetter.Set(shpPolygon, ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), labelColumnName)) == null ? "" : SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), labelColumnName))));
                            }
                        }
                    }

                    shpPolygon currentPolygon = shpPolygon;
                    // The label layer falls back to interned string 1827 when the view model's
                    // label layer is null or empty.
                    ShpPolygonLabelLayerSetter.Set(currentPolygon, ShpImportLabelLayerReader.Get(importVm) != null ? (StringDifferenceChecker.NotEquals(ShpImportLabelLayerReader.Get(importVm), "") ? ShpImportLabelLayerReader.Get(importVm) : StringTable.ReadInternedString(1827)) : StringTable.ReadInternedString(1827));

                    ShpPolygonLabelFlagSetter.Set(shpPolygon, ShpImportShowLabelsReader.Get(importVm));
                    ShpPolygonToBeHatchedSetter.Set(shpPolygon, ShpHatchAngleReader.Get(importVm));
                    ShapePolygonHatchNameSetter.Set(shpPolygon, SingletonHolder07114.Get(importVm));
                    ShapePolygonHatchFlagSetter.Set(shpPolygon, ShpImportHatchAngleReader.Get(importVm));
                    ShpPolygonHatchScaleSetter.Set(shpPolygon, SingletonHolder0825.Get(importVm));
                    ShapePolygonLabelHeightSetter.Set(shpPolygon, ShpImportLabelHeightReader.Get(importVm));

                    // The layer set here stays only when neither the fixed-layer nor the
                    // layer-from-column option applies below, because that later block overwrites
                    // it.
                    if (ShpImportFixedLayerReader.Get(importVm)) PolygonLayerSetter.Set(shpPolygon, ShpDxfDescriptionFieldReader.Get(importVm));
                    else PolygonLayerSetter.Set(shpPolygon, ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), ShapeImportLayerFieldGetter.Get(importVm))) == null ? "" : SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), ShapeImportLayerFieldGetter.Get(importVm)))));

                    // This step runs inside the multipart branch, and the step after both branches
                    // runs for the same record.
                    ProgressMeterStepper.Advance(progressMeter);
                    PendingUiEventsProcessor.Run();
                    WinFormsEventPump.Run();
                }
                else
                {
                    ShpPolygonMultipartSetter.Set(shpPolygon, ResourceConstants.ReadInt32(100412) != 0);
                    // Copies every vertex of the record in index order, with no regard to part
                    // boundaries.
                    for (int j = ResourceConstants.ReadInt32(100416); j < ShapeVertexCounter.Get(ShapeFileVerticesReader.Get(shapeFile)); j += ResourceConstants.ReadInt32(100428))
                    {
                        Point3dCollectionAppender.Add(temp_point3dCollection, new Point3d(ShapeVertexXReader.Get(ShapeVerticeItemGetter.Get(ShapeFileVerticesReader.Get(shapeFile), j)), ShapeVertexYGetter.Get(ShapeVerticeItemGetter.Get(ShapeFileVerticesReader.Get(shapeFile), j)), ResourceConstants.ReadDouble(100420)));
                    }

                    ShpPolygonOuterRingSetter.Set(shpPolygon, temp_point3dCollection);

                    if (StringDifferenceChecker.NotEquals(nameColumnName, ""))
                    {
                        // As above, TryParse leaves 0 in value for non-numeric text.
                        double value = ResourceConstants.ReadDouble(100432);
                        bool parsed = double.TryParse(SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), nameColumnName))), out value);
                        shpPolygon.DoubleName = value;
                    }
                }
                // After both branches, the fixed layer takes priority. Layer-from-column uses the
                // field value, or interned string 29131 when the value is null, and then passes it
                // through SanitizeInput. With neither option set, a single-part polygon gets no
                // layer here.
                if (ShpImportFixedLayerReader.Get(importVm)) PolygonLayerSetter.Set(shpPolygon, ShpDxfDescriptionFieldReader.Get(importVm));
                else if (ShpImportLayerFromColumnReader.Get(importVm))
                {
                    PolygonLayerSetter.Set(shpPolygon, ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), ShapeImportLayerFieldGetter.Get(importVm))) == null ? StringTable.ReadInternedString(29131) : SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), ShapeImportLayerFieldGetter.Get(importVm)))));
                    PolygonLayerSetter.Set(shpPolygon, SanitizeInput(ShpPolygonFeatureLayerReader.Get(shpPolygon)));
                }

                // The centroid is computed from the outer ring alone, so holes do not shift it.
                Point3d point3d = PointsCentroidCalculator.Get(ShpPolygonOuterRingReader.Get(shpPolygon));
                ShpPolygonCentroidSetter.Set(shpPolygon, point3d);
                // The hatch flag is true unless the import option equals interned string 106828;
                // the draw flag on the next line uses the same test against 106089.
                ShpPolygonHatchFlagSetter.Set(shpPolygon, StringDifferenceChecker.NotEquals(ImportOptions.Get(importVm), StringTable.ReadInternedString(106828)));
                ShpPolygonDrawFlagSetter.Set(shpPolygon, StringDifferenceChecker.NotEquals(ImportOptions.Get(importVm), StringTable.ReadInternedString(106089)));
                // These repeat the hatch settings from the multipart branch, so single-part
                // polygons receive them too.
                ShpPolygonToBeHatchedSetter.Set(shpPolygon, ShpHatchAngleReader.Get(importVm));
                ShapePolygonHatchNameSetter.Set(shpPolygon, SingletonHolder07114.Get(importVm));
                ShapePolygonHatchFlagSetter.Set(shpPolygon, ShpImportHatchAngleReader.Get(importVm));
                ShpPolygonHatchScaleSetter.Set(shpPolygon, SingletonHolder0825.Get(importVm));
                if (StringDifferenceChecker.NotEquals(labelColumnName, ""))
                {
                    ShpPolygonLabelSetter.Set(shpPolygon, ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), labelColumnName)) == null ? "" : SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), labelColumnName))));
                }

                shpPolygon finishedPolygon = shpPolygon;
                // Uses the same null-or-empty fallback to interned string 1827 as the multipart
                // branch.
                ShpPolygonLabelLayerSetter.Set(finishedPolygon, ShpImportLabelLayerReader.Get(importVm) != null ? (StringDifferenceChecker.NotEquals(ShpImportLabelLayerReader.Get(importVm), "") ? ShpImportLabelLayerReader.Get(importVm) : StringTable.ReadInternedString(1827)) : StringTable.ReadInternedString(1827));


                ShpPolygonLabelFlagSetter.Set(shpPolygon, ShpImportShowLabelsReader.Get(importVm));
                ShapePolygonLabelHeightSetter.Set(shpPolygon, ShpImportLabelHeightReader.Get(importVm));

                ProgressMeterStepper.Advance(progressMeter);
                PendingUiEventsProcessor.Run();
                WinFormsEventPump.Run();

                
                // One entry is added per visited record, whichever branch built it.
                lstPol.Add(shpPolygon);
            }
            // Stopped once, after all records, to pair with the Start call before the loop.
            ProgressMeterStopper.Finish(progressMeter);
            return lstPol;
        }

        /// <summary>
        /// Seeks each record and gathers the text of fieldName from it, returning the values in
        /// first-seen order.
        /// </summary>
        public static List<string> ReadFieldValues(ShapeFile shapeFile, string fieldName)
        {
            List<string> Field_Name_Col = SlotHolder074.CreateList();

            for (int index = ResourceConstants.ReadInt32(100444); index < ShapeRecordCounter.Get(shapeFile); index += ResourceConstants.ReadInt32(100452))
            {
                ShapeFileRecordSeeker.Set(shapeFile, index);
                // A null field value is stored as an empty string, so records without a value
                // still contribute "".
                string text = ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), fieldName)) != null ? SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Get(ShapeFieldByNameGetter.Get(ShapeFileFieldsGetter.Get(shapeFile), fieldName))) : "";
                // Text already in the list is added again only when the constant is nonzero; new
                // text is added when non-null. With a zero constant, the values A, B, A give the
                // list A, B.
                if (ListMembershipChecker.Contains(Field_Name_Col, text) ? ResourceConstants.ReadInt32(100448) != 0 : text != null)
                {
                    StringListAdder.AddItem(Field_Name_Col, text);
                }
            }
            return Field_Name_Col;
        }

        /// <summary>
        /// Returns a new list holding the single interned string 29071.
        /// </summary>
        public static List<string> ListDocumentNames()
        {
            Teigha.DatabaseServices.Database db = DocumentDatabaseGetter.GetDatabase(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
            List<string> Field_Name_Col = SlotHolder074.CreateList();
            List<string> shpPointNames = SlotHolder074.CreateList();
            StringListAdder.AddItem(shpPointNames, StringTable.ReadInternedString(29071));

            // The returned list is the one built on the lines just above, not the empty list
            // created before them.
            Field_Name_Col = shpPointNames;

            return Field_Name_Col;
        }
    }
}
