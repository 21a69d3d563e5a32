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
        /// Builds one shpPolygon per shapefile record, in record order. The result list always has
        /// exactly as many entries as the record count read from the shape file, including records
        /// taken through the single-outline branch below.
        /// </summary>
        public static List<shpPolygon> ReadPolygons(ShapeFile shapeFile, Import_SHP_VM importVm)
        {
            List<shpPolygon> lstPol = new List<shpPolygon>();
            string nameColumnName = "";
            // The name column is used only when the option is on; an empty string here switches
            // off the numeric parse for every record.
            if (InstanceHolder02614.Get(importVm)) { nameColumnName = TempoMarker.Get(importVm); }
            string labelColumnName = InstanceHolder02314.Get(importVm) ? StaticHolder1085.Get(importVm) : "";
            string idColumnName = SingletonHolder11612.Get(importVm);
            Teigha.Runtime.ProgressMeter progressMeter = new Teigha.Runtime.ProgressMeter();
            progressMeter.SetLimit(SingletonHolder09311.Get(shapeFile));
            progressMeter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(145454)));
            for (int i = ResourceConstants.ReadInt32(100352); i < SingletonHolder09311.Get(shapeFile); i += ResourceConstants.ReadInt32(100440))
            {
                // Moving the file's current record must come first, because every attribute and
                // vertex read in this iteration goes through that current-record state.
                Holder013.Set(shapeFile, i);

                shpPolygon shpPolygon = new shpPolygon();

                Point3dCollection temp_point3dCollection = new Point3dCollection();


                // Multi-part records are split into outline and holes; otherwise every vertex of
                // the record becomes a single outline.
                if (BulgeVertexCounter.Get(InstanceHolder842.Get(shapeFile)) > ResourceConstants.ReadInt32(100356))
                {
                    Nutmeg.Set(shpPolygon, ResourceConstants.ReadInt32(100360) != 0);
                    shpPolygon.DimensionType = InstanceHolder0666.Create();
                    if (nameColumnName != "")
                    {
                        // If the attribute text does not parse, TryParse sets value to zero, so
                        // DoubleName becomes 0 rather than keeping the preset starting value.
                        double value = ResourceConstants.ReadDouble(100364);
                        bool parsed = double.TryParse(SingletonHolder06815.FormatMessage(Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), nameColumnName))), out value);
                        shpPolygon.DoubleName = value;
                    }
                    for (int j = ResourceConstants.ReadInt32(100372); j < BulgeVertexCounter.Get(InstanceHolder842.Get(shapeFile)); j += ResourceConstants.ReadInt32(100408))
                    {
                        Part part = EmberVault.Get(InstanceHolder842.Get(shapeFile), j);

                        int startPoint = InstanceHolder0104.Get(part);
                        int endPoint = SingletonHolder03016.Get(part);
                        // Each part is routed by its flag: one kind replaces the outline, the
                        // other is appended to the hole list. If several parts carry the outline
                        // flag, the last one read wins.
                        if ((Sentinel0324.Get(part) ? 1 : 0) == ResourceConstants.ReadInt32(100376))
                        {
                            // A fresh collection is needed so that an earlier outline, already
                            // handed to the polygon, is not overwritten.
                            temp_point3dCollection = new Point3dCollection();
                            // The end index is exclusive. For example, a part with start 0 and end
                            // 5 yields vertices 0 to 4.
                            for (int k = startPoint; k < endPoint; k += ResourceConstants.ReadInt32(100388))
                            {
                                SharedHolder131.Add(temp_point3dCollection, new Point3d(InstanceHolder07514.Get(Sentinel304.Get(Heather.Get(shapeFile), k)), StateHolder49.Get(Sentinel304.Get(Heather.Get(shapeFile), k)), ResourceConstants.ReadDouble(100380)));
                            }
                            InstanceHolder313.Set(shpPolygon, temp_point3dCollection);
                        }
                        else
                        {
                            Point3dCollection temp_point3dCollection2 = new Point3dCollection();
                            for (int l = startPoint; l < endPoint; l += ResourceConstants.ReadInt32(100400))
                            {
                                SharedHolder131.Add(temp_point3dCollection2, new Point3d(InstanceHolder07514.Get(Sentinel304.Get(Heather.Get(shapeFile), l)), StateHolder49.Get(Sentinel304.Get(Heather.Get(shapeFile), l)), ResourceConstants.ReadDouble(100392)));
                            }
                            InstanceHolder00412.Add(SingletonHolder625.Get(shpPolygon), temp_point3dCollection2);
                        }

                        if ((Sentinel0324.Get(part) ? 1 : 0) == ResourceConstants.ReadInt32(100404))
                        {
                            // The label is read once per part of the chosen kind, but it comes
                            // from the same record, so repeats only write the same text again.
                            if (labelColumnName != "")
                            {
                                // A null attribute gives an empty label instead of passing null to
                                // the formatter.
                                StaticHolder0075.Set(shpPolygon, Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), labelColumnName)) == null ? "" : SingletonHolder06815.FormatMessage(Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), labelColumnName))));
                            }
                        }
                    }

                    shpPolygon currentPolygon = shpPolygon;
                    // An empty or null option value falls back to the fixed interned default.
                    InstanceHolder0105.Set(currentPolygon, InstanceHolder1004.Get(importVm) != null ? (SlotHolder045.NotEquals(InstanceHolder1004.Get(importVm), "") ? InstanceHolder1004.Get(importVm) : StringTable.ReadInternedString(1827)) : StringTable.ReadInternedString(1827));

                    StateHolder127.Set(shpPolygon, InstanceHolder02314.Get(importVm));
                    Holder0783.Set(shpPolygon, StaticHolder081.Get(importVm));
                    Singleton54.Set(shpPolygon, SingletonHolder07114.Get(importVm));
                    SharedHolder0372.Set(shpPolygon, InstanceHolder0411.Get(importVm));
                    Holder0423.Set(shpPolygon, SingletonHolder0825.Get(importVm));
                    Singleton17.Set(shpPolygon, InstanceHolder12515.Get(importVm));

                    // This layer assignment may be replaced by the common block after the branch,
                    // which runs for both record shapes.
                    if (Sentinel1135.Get(importVm)) PolygonLayerSetter.Set(shpPolygon, SingletonHolder11612.Get(importVm));
                    else PolygonLayerSetter.Set(shpPolygon, Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), SingletonHolder0342.Get(importVm))) == null ? "" : SingletonHolder06815.FormatMessage(Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), SingletonHolder0342.Get(importVm)))));

                    // The progress meter advances here and again after the branch, so multi-part
                    // records step it twice per record.
                    StaticHolder0486.Advance(progressMeter);
                    InstanceHolder10714.Run();
                    Holder0775.Run();
                }
                else
                {
                    Nutmeg.Set(shpPolygon, ResourceConstants.ReadInt32(100412) != 0);
                    for (int j = ResourceConstants.ReadInt32(100416); j < SingletonHolder0899.Get(Heather.Get(shapeFile)); j += ResourceConstants.ReadInt32(100428))
                    {
                        SharedHolder131.Add(temp_point3dCollection, new Point3d(InstanceHolder07514.Get(Sentinel304.Get(Heather.Get(shapeFile), j)), StateHolder49.Get(Sentinel304.Get(Heather.Get(shapeFile), j)), ResourceConstants.ReadDouble(100420)));
                    }

                    InstanceHolder313.Set(shpPolygon, temp_point3dCollection);

                    if (SlotHolder045.NotEquals(nameColumnName, ""))
                    {
                        double value = ResourceConstants.ReadDouble(100432);
                        bool parsed = double.TryParse(SingletonHolder06815.FormatMessage(Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), nameColumnName))), out value);
                        shpPolygon.DoubleName = value;
                    }
                }
                // When neither layer option holds, the layer already set above, if any, is kept.
                if (Sentinel1135.Get(importVm)) PolygonLayerSetter.Set(shpPolygon, SingletonHolder11612.Get(importVm));
                else if (InstanceHolder383.Get(importVm))
                {
                    PolygonLayerSetter.Set(shpPolygon, Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), SingletonHolder0342.Get(importVm))) == null ? StringTable.ReadInternedString(29131) : SingletonHolder06815.FormatMessage(Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), SingletonHolder0342.Get(importVm)))));
                    // Sanitising runs on the value just stored, so the fallback text is also
                    // passed through SanitizeInput.
                    PolygonLayerSetter.Set(shpPolygon, SanitizeInput(Cobalt3.Get(shpPolygon)));
                }

                // The point is derived from the polygon's outline, so it must follow the outline
                // assignment in both branches.
                Point3d point3d = SelfHolder052.Get(Sentinel0083.Get(shpPolygon));
                InstanceHolder10713.Set(shpPolygon, point3d);
                // These two flags are true unless the import option equals the matching interned
                // string.
                SingletonHolder1385.Set(shpPolygon, SlotHolder045.NotEquals(ImportOptions.Get(importVm), StringTable.ReadInternedString(106828)));
                Oasis.Set(shpPolygon, SlotHolder045.NotEquals(ImportOptions.Get(importVm), StringTable.ReadInternedString(106089)));
                // These setters repeat the multi-part branch values so that single-outline records
                // get the same display settings.
                Holder0783.Set(shpPolygon, StaticHolder081.Get(importVm));
                Singleton54.Set(shpPolygon, SingletonHolder07114.Get(importVm));
                SharedHolder0372.Set(shpPolygon, InstanceHolder0411.Get(importVm));
                Holder0423.Set(shpPolygon, SingletonHolder0825.Get(importVm));
                if (SlotHolder045.NotEquals(labelColumnName, ""))
                {
                    StaticHolder0075.Set(shpPolygon, Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), labelColumnName)) == null ? "" : SingletonHolder06815.FormatMessage(Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), labelColumnName))));
                }

                shpPolygon finishedPolygon = shpPolygon;
                InstanceHolder0105.Set(finishedPolygon, InstanceHolder1004.Get(importVm) != null ? (SlotHolder045.NotEquals(InstanceHolder1004.Get(importVm), "") ? InstanceHolder1004.Get(importVm) : StringTable.ReadInternedString(1827)) : StringTable.ReadInternedString(1827));


                StateHolder127.Set(shpPolygon, InstanceHolder02314.Get(importVm));
                Singleton17.Set(shpPolygon, InstanceHolder12515.Get(importVm));

                StaticHolder0486.Advance(progressMeter);
                InstanceHolder10714.Run();
                Holder0775.Run();

                
                lstPol.Add(shpPolygon);
            }
            InstanceHolder1045.Finish(progressMeter);
            return lstPol;
        }

        /// <summary>
        /// Collects the distinct text values of one column across all records, in first-seen order.
        /// Null attributes count as the empty string.
        /// </summary>
        public static List<string> ReadFieldValues(ShapeFile shapeFile, string fieldName)
        {
            List<string> Field_Name_Col = SlotHolder074.CreateList();

            for (int index = ResourceConstants.ReadInt32(100444); index < SingletonHolder09311.Get(shapeFile); index += ResourceConstants.ReadInt32(100452))
            {
                Holder013.Set(shapeFile, index);
                string text = Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), fieldName)) != null ? SingletonHolder06815.FormatMessage(Yonder4.Get(Sentinel1345.Get(Holder0214.Get(shapeFile), fieldName))) : "";
                // A value already in the list is skipped; a new value is added, since the text is
                // never null at this point.
                if (Sentinel0823.Contains(Field_Name_Col, text) ? ResourceConstants.ReadInt32(100448) != 0 : text != null)
                {
                    InstanceHolder0495.AddItem(Field_Name_Col, text);
                }
            }
            return Field_Name_Col;
        }

        /// <summary>
        /// Returns a one-item list of a fixed interned name. The database handle is fetched but not
        /// used in building the result.
        /// </summary>
        public static List<string> ListDocumentNames()
        {
            Teigha.DatabaseServices.Database db = XenonBeacon.GetDatabase(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
            List<string> Field_Name_Col = SlotHolder074.CreateList();
            List<string> shpPointNames = SlotHolder074.CreateList();
            InstanceHolder0495.AddItem(shpPointNames, StringTable.ReadInternedString(29071));

            Field_Name_Col = shpPointNames;

            return Field_Name_Col;
        }
    }
}
