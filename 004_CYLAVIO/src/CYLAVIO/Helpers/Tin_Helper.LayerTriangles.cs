/*
 * Reads every 3DFACE entity in model space on a background thread and keeps those whose layer data
 * base name equals the requested name. Each kept face becomes a TriFace whose index and neighbor
 * numbers come from its XData. A second method filters point groups by their layer name. All
 * database reads happen inside one transaction, which is committed before the list is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYLAVIO.CadApp;
using CYLAVIO.Commands;
using CYLAVIO.GeometriesPlus;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    public partial class Tin_Helper
    {
        /// <summary>
        /// Retrieves triangle faces from a TIN surface on a specified layer on a background thread.
        /// </summary>
        /// <param name="layerName">The name of the layer containing the TIN surface.</param>
        /// <returns>A list of <see cref="TriFace"/> objects representing the triangulated surface.</returns>
        public static async Task<List<TriFace>> Get_TinTriangle_FromLayer(string layerName)
        {
            // Run the CPU-bound and DB logic on a background thread
            return await Task.Run(() =>
            {
                // Filled only with matching faces, so an unknown layer name yields an empty list
                // rather than an error.
                var tinFaces = new List<TriFace>();
                var db = AcadConnect.GetDatabase();

                using (var trans = db.TransactionManager.StartTransaction())
                {
                    var blockTable = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    var modelSpace = (BlockTableRecord)trans.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);

                    // Filter only 3D faces
                    var layerObjectIds = modelSpace.Cast<ObjectId>()
                        .Where(id => id.ObjectClass.DxfName == "3DFACE")
                        .ToList();

                    // Read CustomData from XData
                    foreach (var ObjectId_ in layerObjectIds)
                    {
                        // Objects are opened only after the DXF-name filter, so non-face entities
                        // are never read from the database.
                        var ent = (Entity)trans.GetObject(ObjectId_, OpenMode.ForRead);

                        // Anything that is not a Face is skipped here, even though it passed the
                        // DXF-name filter.
                        if (!(ent is Face f))
                            continue;

                        using (f)
                        {
                            var (Basename, chainage, offset) = TIN_Helper.layerdata(ObjectId_, trans);

                            // This is an exact, case-sensitive match, so a face whose base name
                            // differs only in case is excluded.
                            if (Basename == layerName)
                            {
                                var t = TIN_Helper.Update_TriFace(f);
                                FaceData d = new FaceData(f);
                                t.FaceData = d;

                                var triFace = f.GetXDataForApplication(XdataApps.xDataTinApp);
                                TypedValue[] tinFaceArray = triFace.AsArray();

                                // The first XData entry is the registered application name, so the
                                // payload string is at index 1.
                                if (tinFaceArray.Length > 1)
                                {
                                    // The payload is underscore-separated, for example
                                    // "12_7_15_16_17" gives Index 12 and Neighbors 15, 16, 17, and
                                    // the second field is ignored. A non-numeric field makes
                                    // Convert.ToInt32 throw, which faults the returned task.
                                    string str = tinFaceArray[1].Value.ToString();

                                    // Split data 
                                    string[] values = str.Split(new[] { '_' });

                                    // With fewer than five parts the face is still added, keeping
                                    // its default Index and neighbors.
                                    if (values.Length > 4)
                                    {
                                        t.Index = Convert.ToInt32(values[0]);
                                        t.Neighbors.AddRange(new[]
                                        {
                                            Convert.ToInt32(values[2]),
                                            Convert.ToInt32(values[3]),
                                            Convert.ToInt32(values[4])
                                        });
                                    }
                                }

                                tinFaces.Add(t);
                            }
                        }
                    }

                    trans.Commit();
                }

                return tinFaces;
            });
        }
        public static List<CYLAVIO.Models.PointGroup.PointGroup> Create_SelectableItems_FromLayer(string groupName, List<CYLAVIO.Models.PointGroup.PointGroup> selectableItems)
        {
            // string.Equals compares ordinally and is case-sensitive. A new list is returned, so
            // the input list is left unchanged.
            return selectableItems.Where(group => string.Equals(group.Point_Layer_name, groupName)).ToList();
        }
    }
}
