/*
 * Places spot-elevation blocks and numeric text labels in model space of the database that
 * Utils.acDB() returns, and groups entities. Each writing method locks that database's document,
 * starts a transaction, opens model space or the needed table, appends the new objects and
 * commits. getLabel only builds a text object in memory for the caller to add.
 * insertElevationBlock defines its block on first use: an attribute offset by the text height,
 * plus a point at the origin. It then inserts a reference and fills its attributes, writing the
 * rounded Z into the elevation one.
 */
using System;
using System.Linq;
using Teigha;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO
{
    public partial class Drawing
    {

        /// <summary>
        /// p is the spot location in world coordinates. TH sets both the attribute height and its X
        /// offset, but only when the block definition is first created here. Later calls reuse the
        /// existing definition, so a different TH does not change it.
        /// </summary>
        public static void insertElevationBlock(Point3d p, double TH)
        {
            Database acDB = CYLAVIO.Utils.acDB();
            string BlkEle = CYLAVIO.Settings.Blocks.TIN_ELEVATION_POINT;
            string acBlkRefName = CYLAVIO.Settings.Blocks.BlkSpotELEV;

            Extents3d GlobalExtnts = new Extents3d();
            LanlaZa.ApplicationServices.Document acDoc =
            LanlaZa.ApplicationServices.Application.DocumentManager.GetDocument(CYLAVIO.Utils.acDB());
            // The lock wraps the transaction, so the transaction is disposed first and every
            // database change happens while the document is locked.
            using (LanlaZa.ApplicationServices.DocumentLock acDocLock = acDoc.LockDocument())
            using (Transaction acTrans = acDB.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTblB;
                acBlkTblB = acTrans.GetObject(acDB.BlockTableId, OpenMode.ForRead) as BlockTable;

                // Layers and the block definition are created only when the block name is missing
                // from the drawing.
                if (acBlkTblB.Has(acBlkRefName) == false)
                {
                    using (BlockTableRecord NewBlockTableRecord = new BlockTableRecord())
                    {
                        NewBlockTableRecord.Name =acBlkRefName;
                        NewBlockTableRecord.Origin = new Point3d(0, 0, 0);
                        CYLAVIO.Utils.makeLayer(acDB, CYLAVIO.Settings.Layers.lyrElev, true, (short)1);
                        CYLAVIO.Utils.makeLayer(acDB, CYLAVIO.Settings.Layers.lyrNode, true, (short)8);
                        // The attribute is placed one text height right of the block origin, so
                        // with TH = 0.5 the label starts at (0.5, 0, 0).
                        AttributeDefinition acAttDef = CYLAVIO.Utils.AttDef(new Point3d(TH, 0, 0), BlkEle, BlkEle, (short)0, TH);
                        acAttDef.Layer = CYLAVIO.Settings.Layers.lyrElev;
                        ObjectId acAttDef_id = NewBlockTableRecord.AppendEntity(acAttDef);

                        Point3d InsertPoint = new Point3d(0, 0, 0);
                        InsertPoint = new Point3d(0, 0, 0);
                        // The point at the block origin marks the exact spot, and the label sits
                        // beside it.
                        DBPoint acPrimaryPoint = new DBPoint(InsertPoint);
                        acPrimaryPoint.Layer = CYLAVIO.Settings.Layers.LYR_TINID_POINT;
                        acPrimaryPoint.ColorIndex = 8;
                        ObjectId acBlk_id = NewBlockTableRecord.AppendEntity(acPrimaryPoint);

                        // Upgrade the BlockTable for write.
                        acBlkTblB.UpgradeOpen();
                        // Append this BlockTableRecord to the BlockTable.
                        acBlkTblB.Add(NewBlockTableRecord);
                        // The new record must be registered with the transaction, or it would not
                        // be managed with the rest of this transaction's changes.
                        acTrans.AddNewlyCreatedDBObject(NewBlockTableRecord, true);
                    }
                }// end created block table

                //Initialize the block reference variables

                // Open  the block table for read
                ObjectId bId = acBlkTblB[BlockTableRecord.ModelSpace];
                BlockTableRecord acBlkTblRec;
                // Model space is opened for write because the new reference is appended to it.
                acBlkTblRec = acTrans.GetObject(bId, OpenMode.ForWrite) as BlockTableRecord;

                // Get the symbol table record for the exported block from the block table or Open the block table record associated with our BlockRefName
                bId = acBlkTblB[acBlkRefName];

                // Open  the symbol table record associated with our BlockRefName
                BlockTableRecord BlockExpRec;
                BlockExpRec = acTrans.GetObject(bId, OpenMode.ForWrite) as BlockTableRecord;

     
                // Add our new block reference to the GlobalExtents
                GlobalExtnts.AddPoint(new Point3d(p.X, p.Y, p.Z));
                // Create a new block reference object and set its dynamic properties visibility
                // and position.
                using (BlockReference acBlkRef = new BlockReference(new Point3d(p.X, p.Y, p.Z), BlockExpRec.ObjectId))
                {
                    // A unit scale keeps the attribute offset equal to TH in drawing units.
                    acBlkRef.ScaleFactors = new Scale3d(1);

                    // Add our block reference to the block table record.
                    ObjectId acBlkRef_id = acBlkTblRec.AppendEntity(acBlkRef);

                    // Add our new block reference to the active transaction
                    acTrans.AddNewlyCreatedDBObject(acBlkRef, true);

                    // Open the block table record for reading to loop through the attributes.
                    using (BlockTableRecordEnumerator iter = BlockExpRec.GetEnumerator())
                    {
                        // The enumerator visits every entity of the definition, and the point
                        // entity is dropped by the null check below.
                        while (iter.MoveNext()) // Iterate thru the attributes
                        {
                            ObjectId objId = iter.Current;
                            DBObject obj = acTrans.GetObject(objId, OpenMode.ForRead);
                            AttributeDefinition acAtt = obj as AttributeDefinition;

                            // Add only our important attribute.
                            if (acAtt != null)
                            {
                                // Create, then set the attribute reference.
                                AttributeReference acAttRef = new AttributeReference();
                                // The block transform moves the attribute to the insertion point.
                                // For example, p = (100, 200, 5.25) with a definition made at TH =
                                // 0.5 puts the attribute at (100.5, 200, 5.25).
                                acAttRef.SetAttributeFromBlock(acAtt, acBlkRef.BlockTransform);
                                // The tag is the default text and is replaced only for the
                                // elevation attribute.
                                acAttRef.TextString = acAtt.Tag;

                                string lName;
                                // The match is made on the definition's default text, upper-cased,
                                // not on its tag.
                                lName = acAtt.TextString;
                                lName = lName.ToUpper();

                                if (lName == ((Settings.Blocks.TIN_ELEVATION_POINT)))
                                {
                                    // Z is rounded to three decimals and formatted with the
                                    // current culture, so 12.34567 gives "12.346" and 12.3 gives
                                    // "12.3".
                                    acAttRef.TextString = Math.Round(p.Z, 3).ToString();
                                }

                                // The reference is appended to the block reference first, then
                                // registered with the transaction.
                                ObjectId attId_2 = acBlkRef.AttributeCollection.AppendAttribute(acAttRef);
                                // Add the new attribute reference to the transaction.
                                acTrans.AddNewlyCreatedDBObject(acAttRef, true);
                            }
                        }
                    }
                }
                // Without the commit, the definition, reference and attributes are all discarded
                // when the transaction is disposed.
                acTrans.Commit();
            }
        }


        /// <summary>
        /// The value is written as text using the format from Utils.numericFormat(precision). p is
        /// used as given in world coordinates, unlike getLabel.
        /// </summary>
        public static void insertLabel(double text, double height, double angle, string layer, Point3d p, int precision, AttachmentPoint tAttpoint)
        {
            Database acDB = CYLAVIO.Utils.acDB();
            LanlaZa.ApplicationServices.Document acDoc =
            LanlaZa.ApplicationServices.Application.DocumentManager.GetDocument(CYLAVIO.Utils.acDB());
            using (LanlaZa.ApplicationServices.DocumentLock acDocLock = acDoc.LockDocument())
            using (Transaction acTrans = acDB.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl;
                acBlkTbl = acTrans.GetObject(acDB.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord acBlkTblRec;
                acBlkTblRec = (BlockTableRecord)acTrans.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(acDB), OpenMode.ForWrite);

                DBText tLabel = new DBText();
                tLabel.TextString = text.ToString(Utils.numericFormat(precision));
                // With a justification other than the default, the text is placed by
                // AlignmentPoint rather than Position.
                tLabel.Justify = tAttpoint;
                tLabel.Layer = layer;
                tLabel.Height = height;
                tLabel.Rotation = angle;
                tLabel.Justify = tAttpoint;
                tLabel.AlignmentPoint = p;
                // Colour index 256 means the text takes its colour from its layer.
                tLabel.ColorIndex = 256;
                ObjectId objId = acBlkTblRec.AppendEntity(tLabel);
                acTrans.AddNewlyCreatedDBObject(tLabel, true);
                acTrans.Commit();
            }
        }

        /// <summary>
        /// Returns a text object that is not yet in the database, so the caller must append it to a
        /// block table record and add it to a transaction. No lock or transaction is taken because
        /// nothing is written here.
        /// </summary>
        public static DBText getLabel(double text, double height, double angle, string layer, Point3d p, int precision, AttachmentPoint tAttpoint)
        {
            Database acDB = Utils.acDB();
            Matrix3d matrix = LanlaZa.ApplicationServices.Application.DocumentManager.GetDocument(Utils.acDB()).Editor.CurrentUserCoordinateSystem;

            DBText tLabel = new DBText();
            tLabel.TextString = text.ToString(Utils.numericFormat(precision));
            tLabel.Justify = tAttpoint;
            tLabel.Layer = layer;
            tLabel.Height = height;
            tLabel.Rotation = angle;
            tLabel.Justify = tAttpoint;
            // p is read as a point in the current user coordinate system and transformed into
            // world coordinates. When the UCS is the world system, p is unchanged.
            tLabel.AlignmentPoint = p.TransformBy(matrix);
            tLabel.ColorIndex = 256;
            return tLabel;
        }
        /// <summary>
        /// Without a justification, the text keeps its default left-baseline alignment, so Position
        /// is its insertion point. The colour keeps the text object's default.
        /// </summary>
        public static void insertLabel(double text, double height, double angle, string layer, Point3d p, int precision)
        {
            Database acDB = CYLAVIO.Utils.acDB();
            LanlaZa.ApplicationServices.Document acDoc =
            LanlaZa.ApplicationServices.Application.DocumentManager.GetDocument(CYLAVIO.Utils.acDB());
            using (LanlaZa.ApplicationServices.DocumentLock acDocLock = acDoc.LockDocument())
            using (Transaction acTrans = acDB.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl;
                acBlkTbl = acTrans.GetObject(acDB.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord acBlkTblRec;
                acBlkTblRec = (BlockTableRecord)acTrans.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(acDB), OpenMode.ForWrite);

                DBText tLabel = new DBText();
                tLabel.TextString = text.ToString(Utils.numericFormat(precision));
                tLabel.Layer = layer;
                tLabel.Height = height;
                tLabel.Rotation = angle;
                tLabel.Position = p;
                ObjectId objId = acBlkTblRec.AppendEntity(tLabel);
                acTrans.AddNewlyCreatedDBObject(tLabel, true);
                acTrans.Commit();
            }
        }

        /// <summary>
        /// Creates a selectable named group in the drawing's group dictionary and fills it with
        /// ids.
        /// </summary>
        public static void createGroup(string GroupName, ObjectIdCollection ids)
        {
            Database acDB = CYLAVIO.Utils.acDB();
            LanlaZa.ApplicationServices.Document acDoc =
            LanlaZa.ApplicationServices.Application.DocumentManager.GetDocument(CYLAVIO.Utils.acDB());
            using (LanlaZa.ApplicationServices.DocumentLock acDocLock = acDoc.LockDocument())
            using (Transaction acTrans = acDB.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl;
                acBlkTbl = acTrans.GetObject(acDB.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord acBlkTblRec;
                acBlkTblRec = (BlockTableRecord)acTrans.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(acDB), OpenMode.ForWrite);

                DBDictionary acGroupDict;
                acGroupDict = (DBDictionary)acTrans.GetObject(acDB.GroupDictionaryId, OpenMode.ForRead);

                // The name is checked before any object is created, so an invalid name throws an
                // exception before the dictionary is changed. Passing false means a vertical bar
                // is not allowed in the name.
                SymbolUtilityServices.ValidateSymbolName(GroupName, false);

                Group acGroup = new Group(GroupName, true);
                // The dictionary was opened for read and must be upgraded before SetAt can add the
                // group.
                acGroupDict.UpgradeOpen();
                ObjectId GrpId = acGroupDict.SetAt(GroupName, acGroup);
                acTrans.AddNewlyCreatedDBObject(acGroup, true);
                // The entity ids are inserted only after the group is in the dictionary and
                // registered with the transaction, so the group is already part of the database
                // when it receives its members.
                acGroup.InsertAt(0, ids);
                acTrans.Commit();
            }
        }
    }
}
