/*
 * Writes a collection of 3D points into the active drawing's model space, either as plain points
 * on one layer or, in the TIN variant, as points, elevation labels, both, or instances of an
 * attribute block that carries the elevation. Both methods lock the active document, open one
 * transaction, append each new entity to model space and register it with the transaction, then
 * commit once after the loop. Each builds an Extents3d from what it creates and returns it to the
 * caller. The TIN variant also runs a progress window that can cancel the run part way through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Draws each point in the style picked by index: 0 gives points, 1 elevation text, 2 both,
        /// and 3 an attribute block whose elevation tag gets Z. TH is the text height and also the
        /// x offset of the label in modes 2 and 3. Any other index creates nothing but still
        /// advances the progress bar and commits the empty transaction.
        /// </summary>
        public static Extents3d drawPointsTinInfo(Point3dCollection polys, int index, double TH)
        {
            var exts = new Extents3d();
            Database database = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            // The lock is taken first and released by the outermost finally, so the transaction
            // and the progress window are both disposed before the document is unlocked.
            LanlaZa.ApplicationServices.DocumentLock systemLock = document.LockDocument();
            try
            {
                ProgressWindowService ProgressService = ProgressWindowService.NewRegister();
                try
                {
                    Transaction trans = database.TransactionManager.StartTransaction();
                    try
                    {
                        ProgressService.SetMessage("正在创建离散点...");
                        // count is used only for the percentage, and an empty collection never
                        // enters the loop, so there is no division by zero.
                        int count = polys.Count;
                        int num = 0;
                        BlockTable bt = trans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                        foreach (Point3d point in polys)
                        {
                            // Cancelling returns before Commit, so the transaction is disposed
                            // uncommitted and the entities appended in earlier iterations are
                            // discarded. The partly built extents are still returned.
                            if (ProgressService.getCancelling())
                            {
                                ProgressService.CloseRegister();
                                return exts;
                            }
                            else
                            {
                                num += 1;
                                // Percent done is truncated: the 3rd of 8 points gives 3/8*100 =
                                // 37.5, which is sent as 37, and the last point gives 100.
                                int value = (int)((double)num / (double)count * 100.0);
                                ProgressService.updatePercent(value);

                                switch (index)
                                {
                                    #region //点
                                    case 0:
                                        DBPoint pointEntity = Drawing.DrawDBPoint(point);
                                        pointEntity.SetLayer(CYLAVIO.Settings.Layers.LYR_TINID_POINT);
                                        // The point's bounds widen the returned extents. Text-only
                                        // mode 1 never calls ZAdd, so in that mode the extents
                                        // stay as constructed.
                                        exts.ZAdd(pointEntity.Bounds.Value);
                                        ObjectId id = btr.AppendEntity(pointEntity);
                                        trans.AddNewlyCreatedDBObject(pointEntity, true);
                                        break;
                                    #endregion
                                    #region //文本
                                    case 1:
                                        DBText dbText = new DBText();
                                        double zz = point.Z;
                                        // The label is the Z value through the default ToString,
                                        // so 12.5 shows as "12.5" with no fixed decimals. It sits
                                        // at the point itself, Z included.
                                        dbText.TextString = zz.ToString();
                                        dbText.Height = TH;
                                        dbText.Position = point;
                                        dbText.Rotation = 0;
                                        dbText.SetLayer(CYLAVIO.Settings.Layers.LYR_TINID_TEXT);
                                        ObjectId id1 = btr.AppendEntity(dbText);
                                        trans.AddNewlyCreatedDBObject(dbText, true);
                                        break;
                                    #endregion
                                    #region //点和文本
                                    case 2:
                                        DBPoint pointEntity1 = Drawing.DrawDBPoint(point);
                                        pointEntity1.SetLayer(CYLAVIO.Settings.Layers.LYR_TINID_POINT);
                                        exts.ZAdd(pointEntity1.Bounds.Value);
                                        ObjectId id2 = btr.AppendEntity(pointEntity1);
                                        trans.AddNewlyCreatedDBObject(pointEntity1, true);
                                        DBText dbText1 = new DBText();
                                        double zz1 = point.Z;
                                        dbText1.TextString = zz1.ToString();
                                        dbText1.Height = TH;
                                        // Unlike mode 1, the label is shifted right by one text
                                        // height from the point, and its Z is set to 0.0 while the
                                        // point keeps its elevation.
                                        dbText1.Position = new Point3d(point.X + TH, point.Y, 0.0);
                                        dbText1.Rotation = 0;
                                        dbText1.SetLayer(CYLAVIO.Settings.Layers.LYR_TINID_TEXT);
                                        ObjectId id3 = btr.AppendEntity(dbText1);
                                        trans.AddNewlyCreatedDBObject(dbText1, true);
                                        break;
                                    #endregion
                                    #region //属性节点
                                    case 3:
                                        // The block definition named lyrElev is built only when
                                        // the block table lacks it. The first point in mode 3
                                        // creates it and later points reuse it, and a definition
                                        // that already exists under that name is used as it is.
                                        if (bt.Has(CYLAVIO.Settings.Layers.lyrElev) == false)
                                        {
                                            BlockTableRecord btrElev = new BlockTableRecord();
                                            try
                                            {
                                                btrElev.Name = CYLAVIO.Settings.Layers.lyrElev;
                                                btrElev.Origin = new Point3d();
                                                lyrM.updateLayer(database, CYLAVIO.Settings.Layers.lyrElev, false, 1);
                                                lyrM.updateLayer(database, CYLAVIO.Settings.Layers.lyrNode, false, 0);

                                                // The definition holds one attribute tagged lyrElev,
                                                // placed one text height right of the block origin,
                                                // plus a point at the origin, so each reference's
                                                // insertion point marks the surveyed point.
                                                AttributeDefinition attDef = Singletons.ShapeImporter.CreateAttributeDefinition(new Point3d(TH, 0, 0), CYLAVIO.Settings.Layers.lyrElev, CYLAVIO.Settings.Layers.lyrElev, 0, TH);
                                                attDef.SetLayer(CYLAVIO.Settings.Layers.lyrElev);
                                                ObjectId idDef = btrElev.AppendEntity(attDef);

                                                DBPoint dbpoint = new DBPoint(new Point3d());
                                                dbpoint.SetLayer(CYLAVIO.Settings.Layers.lyrNode);
                                                // Color index 256 is ByLayer, so the point takes
                                                // lyrNode's color.
                                                dbpoint.ColorIndex = 256;
                                                ObjectId idPoint = btrElev.AppendEntity(dbpoint);

                                                // The block table was opened for read above and must
                                                // be upgraded to write before a new record can be
                                                // added.
                                                bt.UpgradeOpen();
                                                ObjectId idBlock = bt.Add(btrElev);
                                                trans.AddNewlyCreatedDBObject(btrElev, true);
                                            }
                                            finally
                                            {
                                                if (btrElev != null) btrElev.Dispose();
                                            }
                                        }

                                        BlockTableRecord btrX = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                                        BlockTableRecord btr1 = trans.GetObject(bt[CYLAVIO.Settings.Layers.lyrElev], OpenMode.ForWrite) as BlockTableRecord;

                                        // In this mode only the insertion point widens the
                                        // extents, not the drawn bounds of the block.
                                        exts.ZAdd(point);
                                        BlockReference br = new BlockReference(point, btr1.ObjectId);
                                        try
                                        {
                                            br.ScaleFactors = new Scale3d(1.0);
                                            // The reference is added to model space and to the
                                            // transaction before any attributes are appended to
                                            // it.
                                            ObjectId blockRefId = btrX.AppendEntity(br);
                                            trans.AddNewlyCreatedDBObject(br, true);
                                            // Each attribute definition in the block yields one
                                            // attribute reference. SetAttributeFromBlock with the
                                            // reference's transform moves it from block space to
                                            // the insertion point. Only the lyrElev tag gets the Z
                                            // value, and other tags keep the definition's text.
                                            foreach (ObjectId objId in btr1)
                                            {
                                                DBObject obj = trans.GetObject(objId, OpenMode.ForWrite);
                                                AttributeDefinition attDef = obj as AttributeDefinition;
                                                if (attDef != null)
                                                {
                                                    AttributeReference attRef = new AttributeReference();
                                                    attRef.SetAttributeFromBlock(attDef, br.BlockTransform);
                                                    if (attRef.Tag.Equals(CYLAVIO.Settings.Layers.lyrElev))
                                                    {
                                                        attRef.TextString = point.Z.ToString();
                                                    }
                                                    ObjectId idAtt = br.AttributeCollection.AppendAttribute(attRef);
                                                    trans.AddNewlyCreatedDBObject(attRef, true);
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (br != null) br.Dispose();
                                        }
                                        break;
                                        #endregion
                                }
                            }
                        }
                        // The progress window is closed here or on the cancel path, and the
                        // finally below disposes it whichever way the loop ends.
                        ProgressService.CloseRegister();
                        trans.Commit();
                    }
                    finally
                    {
                        if (trans != null) trans.Dispose();
                    }
                }
                finally
                {
                    if (ProgressService != null) ProgressService.Dispose();
                }
            }
            finally
            {
                if (systemLock != null) systemLock.Dispose();
            }
            return exts;
        }

        /// <summary>
        /// 绘制离散点
        /// </summary>
        /// <param name="polys">离散点集合</param>
        /// <param name="layerName">图层名称</param>
        public static Extents3d drawPoints(Point3dCollection polys,string layerName="0")
        {

            Database database = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            var exts = new Extents3d();
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            // As in the TIN variant, the document is locked for the whole transaction and unlocked
            // only after the transaction is disposed.
            LanlaZa.ApplicationServices.DocumentLock systemLock = document.LockDocument();
            try
            {
                Transaction trans = database.TransactionManager.StartTransaction();
                try
                {
                    BlockTable bt = trans.GetObject(database.BlockTableId, OpenMode.ForWrite) as BlockTable;
                    BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    // All points go into model space within one transaction that is committed
                    // after the loop. An empty collection adds nothing and returns the extents as
                    // constructed.
                    foreach (Point3d point in polys)
                    {
                        DBPoint pointEntity = Drawing.DrawDBPoint(point);
                        exts.ZAdd(pointEntity.Bounds.Value);

                        // layerName defaults to "0". An empty string skips SetLayer, so the point
                        // keeps whatever layer DrawDBPoint gave it. A null name throws
                        // NullReferenceException, because Equals is called on it.
                        if (!layerName.Equals(""))
                            pointEntity.SetLayer(layerName);

                        ObjectId id = btr.AppendEntity(pointEntity);
                        trans.AddNewlyCreatedDBObject(pointEntity, true);
                    }

                    trans.Commit();
                }
                finally
                {
                    if (trans != null) trans.Dispose();
                }
            }
            finally
            {
                if (systemLock != null) systemLock.Dispose();
            }
            // This method has no progress window or cancel path, so when it returns, every point's
            // bounds have been added to the extents.
            return exts;
        }
    }
}
