/*
 * Draws a topographic profile as a cross-section block in the active drawing. DrawProfile works
 * out a vertical span and a horizontal extent from the profile and passes them, with the corner
 * point, to BuildCrossSection to get the entities. It applies text styles, then in one transaction
 * creates a new block definition holding those entities and inserts a reference to it at the
 * corner point in model space. Extended data on that reference records the profile name, label
 * position, horizontal factor and start chainage.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Newtonsoft.Json;
using CYLAVIO.Models.Topography;
using System;
using System.Xml.Linq;
using Application = LanlaZa.ApplicationServices.Application;


namespace Singletons
{
    partial class CrossSectionBuilder2
    {
        public static void DrawProfile(CYLAVIO.Models.Topography.Profile profile,
                                            Teigha.Geometry.Point3d cornerPoint,
                                            bool isClipping, int drawnHorMultFac,
                                            bool isDrApHlines_onProfileClipping = true, double appCorridorOffset = 1.0)
        {

            #region drawing

            var doc = Application.DocumentManager.MdiActiveDocument; var db = doc.Database;
            var edt = doc.Editor;

            // Label Heights and Horizontal Space Allowance //
            double HorizontalSpaceAllowanceMult = CYLAVIO.Settings.defaultConstants.maxZ_CoverageRatio;
            
            // Elevation span of the profile, maximum minus minimum; for example 120 and 100 give
            // 20.
            double labels_allowance_Xposer = ProfileMaxElevationReader.Get(profile) - ProfileMinElevationGetter.Get(profile);
            // The span is scaled by the coverage ratio; a ratio of 3 turns a span of 20 into 60.
            var HorizontalMaximum = labels_allowance_Xposer * HorizontalSpaceAllowanceMult;
            var HorizontalMinimum = ProfileLengthReader.Get(profile);

            // The width beyond the span (60 - 20 = 40 in the example) is divided by a stored
            // constant, subtracted from the minimum elevation and floored, giving a whole-number
            // label position.
            var TextRightmostX = Math.Floor(ProfileMinElevationGetter.Get(profile) - (HorizontalMaximum - labels_allowance_Xposer) / ResourceConstants.ReadDouble(109556));

            var entitiesToBeDrawn = BuildCrossSection(
                                        profile,
                                        HorizontalMaximum, HorizontalMinimum,
                                        cornerPoint,
                                        TextRightmostX,
                                        isClipping,
                                        drawnHorMultFac,
                                        isDrApHlines_onProfileClipping,
                                        appCorridorOffset);


            // Runs after the entities are built and before any of them is added to the database.
            ApplyTextStyles();


            var connectionPoint = new Point3d(
                    cornerPoint.X,
                    cornerPoint.Y,
                    ResourceConstants.ReadDouble(109564));

            using (var tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, (OpenMode)ResourceConstants.ReadInt32(109572)) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], (OpenMode)ResourceConstants.ReadInt32(109576)) as BlockTableRecord;
                // Despite its name, this record becomes a new block definition, not a layer.
                var newLayer = new BlockTableRecord();
                var profileName = ProfileNameGetter.Get(profile);
                var now = DateTime.Now;
                // The timestamp keeps repeated drawings of the same profile from sharing a block
                // name.
                var stamp = DateTimeMillisecondReader.Invoke(ref now);
                var newBlockName = "Profile_" + profileName + "_" + stamp.ToString();
                newLayer.Name = newBlockName;

                // Adding a record needs the block table open for writing, so it is upgraded here.
                bt.UpgradeOpen();
                var ObjectIdd = bt.Add(newLayer);
                tr.AddNewlyCreatedDBObject(newLayer, ResourceConstants.ReadInt32(109580) != 0);

                foreach (var ent in entitiesToBeDrawn)
                {
                    // Shifts each entity by the negative of the corner point so the corner becomes
                    // the block origin. A corner at (500,200) moves an entity at (510,205) to
                    // (10,5), and the reference inserted at the corner puts it back.
                    ent.TransformBy(Matrix3d.Displacement(Point3d.Origin - cornerPoint));
                    newLayer.AppendEntity(ent);
                    tr.AddNewlyCreatedDBObject(ent, ResourceConstants.ReadInt32(109584) != 0);
                }
                // The reference points to the new definition through the id returned by Add.
                var blockRef = new BlockReference(cornerPoint, ObjectIdd);

                var resBuff = new ResultBuffer();
                // The registered application name is the first xdata entry, ahead of the values.
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109588), CYLAVIO.Settings.XdataApps.xdataXLSECapp));

                string prf_pts_x = "", prf_pts_y = "";

                int pndprfpts_spacer = ResourceConstants.ReadInt32(109592);
                foreach (var point in profile.prfpoints)
                {
                    if (pndprfpts_spacer != 0)
                        prf_pts_x = prf_pts_x + StringTable.ReadInternedString(29358) + point.X.ToString();
                    else
                        prf_pts_x = prf_pts_x + point.X.ToString();

                    if (pndprfpts_spacer != 0)
                        prf_pts_y = prf_pts_y + StringTable.ReadInternedString(29358) + point.Y.ToString();
                    else
                        prf_pts_y = prf_pts_y + point.Y.ToString();

                    pndprfpts_spacer += ResourceConstants.ReadInt32(109596);
                }

                // The profile data follows the application name in this fixed order, each value
                // stored as a string.
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109600), ProfileNameGetter.Get(profile)));
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109604), StringTable.ReadInternedString(29082)));
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109608), TextRightmostX.ToString()));
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109612), drawnHorMultFac.ToString()));
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109616), StringTable.ReadInternedString(29082)));
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109620), StringTable.ReadInternedString(29082)));
                resBuff.Add(new TypedValue(ResourceConstants.ReadInt32(109624), ProfileStartChainageReader.Get(profile).ToString()));


                // The reference goes into model space first and then receives its xdata.
                btr.AppendEntity(blockRef);
                blockRef.XData = resBuff;

                tr.AddNewlyCreatedDBObject(blockRef, ResourceConstants.ReadInt32(109628) != 0);

                // Without the commit, the block, its entities and the reference are all discarded
                // when the transaction is disposed.
                tr.Commit();

            }







            #endregion

        }
    }
}
