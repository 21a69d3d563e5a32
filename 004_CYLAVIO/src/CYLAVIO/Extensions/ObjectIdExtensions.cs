/*
 * Extension methods on ObjectId that each open the referenced drawing object in a short
 * transaction, read or change it, and return plain values such as flags, colors, point lists,
 * lengths, areas, layer names and xdata fields. Most methods take the database from the active
 * document, while a few use the host's working database or the id's own database, so the id must
 * belong to the database that method opens. Parcels carry xdata made of an app-name item followed
 * by plot id, area and units strings, while symbol and TIN records pack several fields into one
 * string separated by character 31. The parcel removal methods search for label text inside the
 * boundary and erase labels whose xdata points back at the parcel's id. The xdata readers and
 * writers, the highlight methods and the parcel removers lock the document before starting their
 * transaction, and many helpers cast directly, so an id of another type throws.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using System;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    // Extension methods for ObjectIds
    public static class ObjectIdExtensions
    {
        /// <summary>
        /// Returns true only when the id opens as a RasterImage; any other object type gives false.
        /// The transaction only reads, so committing it changes nothing in the drawing.
        /// </summary>
        public static bool isImageObject(this ObjectId id)
        {
            // Check if the object is a raster image object
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;

            bool result = false;
                   
            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Object entity = txn.GetObject(id, OpenMode.ForRead);
                            
                if(entity is RasterImage)
                {
                    result = true;
                }
               
                txn.Commit();
            }
            return result;                
        }
        ////extension method to get entity from id
        public static Entity getEntity(this ObjectId id)
        {
            // Uses the host's working database rather than the active document's, which can differ
            // when another database has been made the working one.
            Database dBase = HostApplicationServices.WorkingDatabase;

            Entity retVal = null;


            using (Transaction txn = dBase.TransactionManager.StartTransaction()) 
            {
                // A non-entity id makes the 'as' cast yield null, so the Clone call then throws
                // NullReferenceException. A clone is returned because the opened object is tied to
                // this transaction, which ends with the using block; the copy is not part of the
                // database.
                Entity entityInstance = txn.GetObject(id, OpenMode.ForRead) as Entity;
                retVal = entityInstance.Clone() as Entity;
                txn.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Returns the color of the entity's layer, read from its LayerTableRecord, not the
        /// entity's own color. An entity set to ByLayer is drawn in this color, while an entity
        /// with an explicit color is not.
        /// </summary>
        public static Color getEntityLayerColor(this ObjectId id)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;

            Color retVal = new Color();

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                // A non-entity id leaves entityInstance null, so reading LayerId throws before the
                // layer is opened.
                Entity entityInstance = txn.GetObject(id, OpenMode.ForRead) as Entity;
                LayerTableRecord ltr = txn.GetObject(entityInstance.LayerId, OpenMode.ForRead) as LayerTableRecord;
                retVal = ltr.Color;
                txn.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Returns the entity's own Color property, which may be a ByLayer or ByBlock color rather
        /// than a concrete one; getEntityLayerColor gives the layer's color instead.
        /// </summary>
        public static Color getEntityColor(this ObjectId id)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;

            Color retVal = new Color();

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Entity entityInstance = txn.GetObject(id, OpenMode.ForRead) as Entity;

                retVal = entityInstance.Color;
                txn.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Direct cast: an id of anything other than a lightweight Polyline throws
        /// InvalidCastException, so callers must know the type first.
        /// </summary>
        public static bool isClosedPolyline(this ObjectId id)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;

            
            bool result = false;

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);
                result = pline.Closed;
                                              
                txn.Commit();
            }
            return result;
        }

        /// <summary>
        /// Samples points along a Polyline every interval drawing units, starting with the start
        /// point and ending with the end point. The number of inner samples is floor(Length /
        /// interval): for Length 10 and interval 3 it is 3, giving the start point, points at
        /// distances 3, 6 and 9, and the end point, five points in all. When Length is an exact
        /// multiple, for example 9 with interval 3, the sample at distance 9 and the end point
        /// coincide, so the last point appears twice. interval must be positive for the count to
        /// mean anything.
        /// </summary>
        public static Point3dCollection getPoint3dCollectionAtInterval(this ObjectId id, double interval)
        {
            #region Set Globals
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;
            Point3dCollection retVal = new Point3dCollection();
            #endregion

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);

                // Math.Floor drops the partial last interval; the end point added after the loop
                // covers that remainder.
                int intervalCount= (int)Math.Floor(pline.Length / interval);

                // The start point goes in first so the collection runs in order along the curve
                // from start to end.
                int ww = retVal.Add(pline.StartPoint);

                for (int i = 1; i <= intervalCount; i = i + 1)
                {
                    Point3d Pt = pline.GetPointAtDist(interval * i);
                    int ql = retVal.Add(Pt);

                }

                retVal.Add(pline.EndPoint);
                txn.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Same sampling as getPoint3dCollectionAtInterval, but each point keeps only X and Y and
        /// drops Z. The duplicated end point also appears here when Length is an exact multiple of
        /// interval.
        /// </summary>
        public static Point2dCollection getPoint2dCollectionAtInterval(this ObjectId id, double interval)
        {
            #region Set Globals
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;
            Point2dCollection retVal = new Point2dCollection();
            
            #endregion

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);

                int intervalCount = (int)Math.Floor(pline.Length / interval);

                

                // res and later res2 refer to the same collection as retVal, so every Add lands in
                // the one list that is returned.
                Point2dCollection res = retVal;
                Point3d startPtX = pline.StartPoint;
                double X1 = startPtX.X;
                Point3d startPtY = pline.StartPoint;
                double Y1 = startPtY.Y;
                int ww = res.Add(new Point2d(X1, Y1));

                for (int i = 1; i <= intervalCount; i = i + 1)
                {
                    Point3d ptAtDist = pline.GetPointAtDist(interval * i);
                    Point2d pt2d = new Point2d();
                    pt2d=new Point2d(ptAtDist.X, ptAtDist.Y);
                    int ql = retVal.Add(pt2d);

                }

                Point2dCollection res2 = retVal;
                Point3d endPtX = pline.EndPoint;
                double X2 = endPtX.X;
                Point3d endPtY = pline.EndPoint;
                double Y2 = endPtY.Y;
                int ww2 = res2.Add(new Point2d(X2, Y2));
                txn.Commit();
            }

            return retVal;
        }





        /// <summary>
        /// Collects the vertex positions of a lightweight Polyline or a Polyline3d in vertex order.
        /// Any other entity type yields an empty collection, and a non-entity id throws on the
        /// Entity cast. Reads from the host's working database.
        /// </summary>
        public static Point3dCollection getPoint3dCollection(this ObjectId id)
        {
            //creates Polyline Node collection of the selected object
            #region Set Globals
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = HostApplicationServices.WorkingDatabase;
            #endregion

            Point3dCollection ptColl = new Point3dCollection();

            using (Transaction _myT = dBase.TransactionManager.StartTransaction())
            {

                Entity entityInstance = (Entity)_myT.GetObject(id, OpenMode.ForRead);
                Polyline pline;
                Polyline3d pline3d;
                PolylineVertex3d Verts;
                if (entityInstance is Polyline)
                {
                    pline = (Polyline)_myT.GetObject(id, OpenMode.ForRead);
                    // NumberOfVertices counts each stored vertex once, so a closed polyline's
                    // first vertex is not repeated at the end of the list.
                    for (int i = 0; i < pline.NumberOfVertices; i += 1)
                    {
                        int ww = ptColl.Add(pline.GetPoint3dAt(i));
                    }
                }
                else if (entityInstance is Polyline3d)
                {
                    pline3d = (Polyline3d)_myT.GetObject(id, OpenMode.ForRead);

                    // Enumerating a Polyline3d yields the ObjectIds of its vertices; each one is
                    // opened on its own to read Position.
                    foreach (ObjectId vertexid in pline3d)
                    {
                        Verts = _myT.GetObject(vertexid, OpenMode.ForRead) as PolylineVertex3d;
                        int ww = ptColl.Add(Verts.Position);
                    }
                }
                _myT.Commit();
                
            }
            return ptColl;
        }

        /// <summary>
        /// Returns the vertices of a Polyline as 2D points without elevation. Unlike
        /// getPoint3dCollection, only lightweight polylines are accepted, and any other type throws
        /// on the cast.
        /// </summary>
        public static Point2dCollection getPoint2dCollection(this ObjectId id)
        {
            #region Set Globals
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;
            Point2dCollection retVal = new Point2dCollection();

            #endregion

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);

                

                for (int i = 0; i < pline.NumberOfVertices; i = i + 1)
                {
                    int ql = retVal.Add(pline.GetPoint2dAt(i));
                }

                
                txn.Commit();
            }
            return retVal;
        }


        /// <summary>
        /// Returns Polyline.Length; any other object type throws InvalidCastException on the cast.
        /// </summary>
        public static double getLengthOfPolyline(this ObjectId id)
        {
            #region Set Globals
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;
            double len = 0.0;
            #endregion

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);

                len = pline.Length;
                txn.Commit();
            }
            return len;
        }

        /// <summary>
        /// Returns Polyline.Area with the same direct cast as getLengthOfPolyline, so a
        /// non-polyline id throws.
        /// </summary>
        public static double getArea(this ObjectId id)
        {
            #region Set Globals
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;
            double area = 0.0;
            #endregion

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);
                area = pline.Area;
                txn.Commit();
            }
            return area;
        }

        /// <summary>
        /// Erases the entity the id refers to, opened from the host's working database, and
        /// commits. A non-entity id leaves ent null, and the UpgradeOpen call then throws.
        /// </summary>
        public static void eraseEntity(this ObjectId id)
        {

            Point3d InserstionPt = new Point3d();
            Database dBase = HostApplicationServices.WorkingDatabase;
            
            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
               
                Entity ent = txn.GetObject(id, OpenMode.ForWrite) as Entity;

                if(ent is BlockReference)
                {
                    BlockReference b = ent as Teigha.DatabaseServices.BlockReference;
                    InserstionPt = b.Position;
                    
                }
                ent.UpgradeOpen();
                ent.Erase();
                txn.Commit();

            }

            return;
            
        }
        /// <summary>
        /// Erases the entity and returns its position when it is a BlockReference. For any other
        /// entity the returned point is the default Point3d at the origin.
        /// </summary>
        public static Point3d eraseAndReturnInstPt(this ObjectId id)
        {

            Point3d InserstionPt = new Point3d();
            Database dBase = HostApplicationServices.WorkingDatabase;

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {

                Entity ent = txn.GetObject(id, OpenMode.ForWrite) as Entity;

                if (ent is BlockReference)
                {
                    BlockReference b = ent as Teigha.DatabaseServices.BlockReference;
                    InserstionPt = b.Position;

                }
                ent.UpgradeOpen();
                ent.Erase();
                txn.Commit();

            }

            return InserstionPt;

        }


        //Extension method to get the symbol from custom xData
        public static PointSymbol GetSymbol(this ObjectId entId)
        {
            // Reads the first value of the block reference's symbol xdata, splits it on character
            // 31 and takes field 0 as the symbol name. A block reference without that xdata falls
            // back to the symbol name in the local user settings. The id's own database is used,
            // and a non-block id throws on the cast.
            string carProperties = "";
            Database dBase = entId.Database;
            using (Transaction _myT = dBase.TransactionManager.StartTransaction())
            {
                BlockReference bRef = (BlockReference)_myT.GetObject(entId, OpenMode.ForRead);

                ResultBuffer carResultBuffer = bRef.GetXDataForApplication(XdataApps.carto_SYM_XDataAppName);
                if (carResultBuffer != null)
                {
                    TypedValue[] carValues = carResultBuffer.AsArray();

                    string xComp = carValues[0].Value.ToString();
                    // Character 31 is the field separator inside the packed string; a string with
                    // no separator comes back whole as field 0.
                    string[] decomp = xComp.Split(new char[] { (char)31 });
                    carProperties = decomp[0];

                }
                else
                {
                    carProperties = Settings.brivobex_userSettings.local.SymbolName;
                }
                _myT.Commit();
            }

            // The symbol is named by the stored text.
            return new PointSymbol(carProperties, null, null);
        }

        //Extension method to get the symbol properties from custom xData

        public static SymbolProp GetSymbolProp(this ObjectId entId)
        {
            string carProperties = "";
            SymbolProp retVal = new SymbolProp();
            Database dBase = entId.Database;
            using (Transaction _myT = dBase.TransactionManager.StartTransaction())
            {
                BlockReference bRef = (BlockReference)_myT.GetObject(entId, OpenMode.ForRead);

                ResultBuffer carResultBuffer = bRef.GetXDataForApplication(XdataApps.carto_SYM_XDataAppName);
                if (carResultBuffer != null)
                {
                    TypedValue[] carValues = carResultBuffer.AsArray();

                    string xComp = carValues[0].Value.ToString();
                    string[] decomp = xComp.Split(new char[] { (char)31 });
                    carProperties = decomp[0];
                    retVal.name = decomp[1];
                    retVal.scale = Convert.ToDouble(decomp[2]);
                    retVal.rotation = Convert.ToDouble(decomp[3]);

                }
                
                _myT.Commit();
            }

            return retVal;
        }

        //Extension method to get the insertion point of a block reference 
        public static Point3d getInsertionPointOfBlock(this ObjectId blockID)
        {
            // Returns BlockReference.Position, and a non-block id throws on the cast. The
            // transaction is disposed without Commit, which aborts it; nothing was changed inside
            // it.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Point3d Pt = new Point3d();

            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                BlockReference bRef = (BlockReference)txn.GetObject(blockID, OpenMode.ForRead);
                Pt = bRef.Position;
            }

            return Pt;
        }

        /// <summary>
        /// Reads the TIN xdata through getXdata and returns items 1 and 2 as the minimum X and Y;
        /// item 0 is not used. Both values stay 0 when the entity has no TIN xdata or the buffer
        /// holds a single item.
        /// </summary>
        public static (double xmin, double ymin) getTinMinMax(this ObjectId Id)
        {
            double xMin = 0;
            double yMin = 0;

            ResultBuffer minMaxResultBuffer = Id.getXdata(XdataApps.xDataTinApp);

            if (minMaxResultBuffer != null)
            {
                TypedValue[] arrMinMax = minMaxResultBuffer.AsArray();

                if (arrMinMax.Length > 1)
                {
                    xMin = Convert.ToDouble(arrMinMax[1].Value);
                    yMin = Convert.ToDouble(arrMinMax[2].Value);
                }

            }
            return (xMin, yMin);
        }

        /// <summary>
        /// Returns the TIN classifier from item 3 of the TIN xdata, defaulting to 1 when the xdata
        /// is missing or has no item 3. If item 3 holds a packed string, the field after the first
        /// character-31 separator is parsed; otherwise the whole item is parsed. For example,
        /// fields 'A' and '4' give 4, and a plain '4' also gives 4. A non-numeric value throws
        /// FormatException.
        /// </summary>
        public static int getTinClassifier(this ObjectId Id)
        {
            int retVal = 1;

            ResultBuffer minMaxResultBuffer = Id.getXdata(XdataApps.xDataTinApp);

            if (minMaxResultBuffer != null)
            {
                TypedValue[] arrMinMax = minMaxResultBuffer.AsArray();
                if (arrMinMax.Length > 3)
                {
                    string xComp = arrMinMax[3].Value.ToString();
                    char[] delimit = { (char)31 };
                    string[] decomp = xComp.Split(delimit);
                    if (decomp.Length > 1)
                        retVal = Convert.ToInt32(decomp[1]);
                    else
                        retVal = Convert.ToInt32(arrMinMax[3].Value.ToString());
                }
                else
                {
                    retVal = 1;
                }
            }
            return retVal;
        }

        /// <summary>
        /// A null id throws ArgumentException before any database access. Otherwise Entity.Visible
        /// is read from the current document, and a non-entity id leaves ent null, so the property
        /// read throws.
        /// </summary>
        public static bool isVisible(this ObjectId objectId)
        {
            if (objectId.IsNull)
            {
                throw new ArgumentException(Msg.InvokeObjectIdIsNULL, Msg.Param_ObjectId);
            }
            bool retVal = true;
            Document doc = Application.DocumentManager.CurrentDocument;
            using (Transaction txn = doc.TransactionManager.StartTransaction())
            {
                Entity ent = txn.GetObject(objectId, OpenMode.ForRead) as Entity;
                retVal = ent.Visible;
                
            }

            return retVal;
        }


        public static string GetLayerName(this ObjectId objectId)
        {
            if (objectId.IsNull)
            {
                throw new ArgumentException(Msg.InvokeObjectIdIsNULL, Msg.Param_ObjectId);
            }

            Document doc = Application.DocumentManager.CurrentDocument;
            using (Transaction txn = doc.TransactionManager.StartTransaction())
            {
                // The 'is' pattern checks the type and binds ent in one step; a non-entity object
                // raises ArgumentException instead. Returning from inside the using block disposes
                // the transaction without Commit.
                if (txn.GetObject(objectId, OpenMode.ForRead) is Entity ent) //make sure the treated id is a valid entity
                {
                    return ent.Layer;
                }
                throw new ArgumentException(Msg.NotEntity);
            }
        }

        /// <summary>
        /// Erases a BlockReference, and a non-block id throws on the cast before the try. Teigha
        /// exceptions from Erase are caught and discarded, and the transaction is still committed,
        /// so a failed erase gives the caller no signal.
        /// </summary>
        public static void deleteBlock(this ObjectId blockID)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;


            using (Transaction txn = dBase.TransactionManager.StartTransaction())
            {
                
                BlockReference bRef = (BlockReference)txn.GetObject(blockID, OpenMode.ForWrite);
                bRef.UpgradeOpen();
                
                try
                {
                    bRef.Erase();
                }
                catch(Teigha.Runtime.Exception ex)
                {
                }
                txn.Commit();
            }

        }

        /// <summary>
        /// Returns the entity's xdata for appName, or null when the active document has no
        /// database, when the entity has no xdata for that application, or when a Teigha exception
        /// occurs while reading. getTinMinMax and getTinClassifier rely on that null to fall back
        /// to their defaults.
        /// </summary>
        public static ResultBuffer getXdata(this ObjectId id, string appName)
        {
            ResultBuffer retVal = new ResultBuffer();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;
            if (dBase == null) return null;

            using (DocumentLock acLckDoc = doc.LockDocument())
            {
                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {
                    // A non-entity id throws InvalidCastException here, outside the try, so it
                    // reaches the caller.
                    Entity ent = (Entity)txn.GetObject(id, OpenMode.ForRead);                    
                    try
                    {
                        retVal = ent.GetXDataForApplication(appName);
                    }
                    catch (Teigha.Runtime.Exception ex)
                    {
                        retVal = null;
                    }
                    txn.Commit();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes parcel xdata as the parcel app name (xdata application name item) followed by
        /// three xdata string items: PlotID, area and units. Assigning XData replaces the entity's xdata for the application
        /// named in the first item.
        /// </summary>
        public static void setXdataForParcel(this ObjectId id,  string units,string PlotID = "NoLabel")
        {
            ResultBuffer resbuf_tmp = new ResultBuffer();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;

            using (DocumentLock acLckDoc = doc.LockDocument())
            {
                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {
                    // A Teigha exception returns before Commit, so disposing the transaction
                    // aborts it and no xdata is written. An InvalidCastException from a
                    // non-polyline id is not caught and propagates.
                    try 
                    {
                        Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);
                        // The area is written with ToString under the current culture, so its
                        // decimal separator follows the machine's settings.
                        ResultBuffer resbuf_t = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.LOT_SD_XDataAppName),
                                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, PlotID),
                                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, pline.Area.ToString()), new TypedValue((int)DxfCode.ExtendedDataAsciiString, units));

                        pline.UpgradeOpen();
                        pline.XData = resbuf_t;
                    }
                    catch(Teigha.Runtime.Exception ex)
                    {
                        return;
                    }
                        
                    txn.Commit();
                }
            }
        }

        /// <summary>
        /// Sets the entity's color to red, commits, sets RxSystemVariables.LastEntitySelected, then
        /// restores the saved color in a second transaction and commits again. After a normal run
        /// the database holds the original color, and red exists only between the two commits.
        /// Exceptions are written to the command line instead of propagating, and an id that is not
        /// an entity changes nothing.
        /// </summary>
        public static void HighlightEntity(this ObjectId id)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = acDoc.Database;
            Editor acEd = acDoc.Editor;

            using (DocumentLock acLckDoc = acDoc.LockDocument())
            { 

                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Entity ent = txn.GetObject(id, OpenMode.ForWrite) as Entity;

                        if (ent != null)
                        {
                            // Saved before recoloring so the second transaction can put it back.
                            Color c = ent.Color;
                            ent.Color = Teigha.Colors.Color.FromRgb(255, 0, 0);

                            txn.Commit();
                            RxSystemVariables.LastEntitySelected = true;

                            // The outer transaction is already committed at this point, so the
                            // restore needs its own transaction; the outer using block still
                            // disposes the committed one afterwards.
                            using (Transaction __myT = dBase.TransactionManager.StartTransaction())
                            {
                                Entity zz = __myT.GetObject(id, OpenMode.ForWrite) as Entity;
                                if (zz != null) zz.Color = c;
                                __myT.Commit();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        acEd.WriteMessage(Msg.PromptLabelError + ex.Message);
                    }
                } 
            }

        }

        /// <summary>
        /// Clears the display highlight with Entity.Unhighlight; it does not touch the color that
        /// HighlightEntity changes. A non-entity id throws on the cast.
        /// </summary>
        public static void UnHighlightEntity(this ObjectId id)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = acDoc.Database;
            Editor acEd = acDoc.Editor;

            using (DocumentLock acLckDoc = acDoc.LockDocument())
            {
                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {
                    Entity ent = (Entity)txn.GetObject(id, OpenMode.ForWrite);

                    ent.Unhighlight();

                    txn.Commit();
                }
            }
        }

        
        /// <summary>
        /// Rewrites the parcel xdata with a new plot id, the polyline's current area and the units,
        /// in the same item layout as setXdataForParcel. A null id returns before any object is
        /// opened, and unlike setXdataForParcel, exceptions propagate to the caller.
        /// </summary>
        public static void UpdateXdataForParcel(this ObjectId id, string newID, string units)
        {
            ResultBuffer resbuf_tmp = new ResultBuffer();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;

            using (DocumentLock acLckDoc = doc.LockDocument())
            {
                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {
                    if (id.IsNull) return;
                    Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);
                    ResultBuffer resbuf_t = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.LOT_SD_XDataAppName),
                                new TypedValue((int)DxfCode.ExtendedDataAsciiString, newID),
                                 new TypedValue((int)DxfCode.ExtendedDataAsciiString, pline.Area.ToString()), new TypedValue((int)DxfCode.ExtendedDataAsciiString, units));
                    pline.UpgradeOpen();
                    pline.XData = resbuf_t;


                    txn.Commit();
                }
            }
        }


        /// <summary>
        /// Assigning a buffer that holds only the application name clears that application's xdata
        /// and leaves the xdata of other applications in place. Any entity type is accepted. A
        /// Teigha exception returns before Commit, so the transaction is aborted and nothing
        /// changes.
        /// </summary>
        public static void RemoveXdataForApplication(this ObjectId id, string AppName)
        {
            ResultBuffer resbuf_tmp = new ResultBuffer();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;

            using (DocumentLock acLckDoc = doc.LockDocument())
            {
                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Entity pline = (Entity)txn.GetObject(id, OpenMode.ForRead);
                        pline.UpgradeOpen();
                        Entity xdataOwner = pline;
                        TypedValue[] temp1 = { new TypedValue((int)DxfCode.ExtendedDataRegAppName, AppName) };
                        xdataOwner.XData = new ResultBuffer(temp1);
                        pline.DowngradeOpen();
                    }
                    catch (Teigha.Runtime.Exception ex)
                    {
                        return;
                    }

                    txn.Commit();
                }
            }
        }


        /// <summary>
        /// Removes the parcel's label texts and then its parcel xdata, and leaves the polyline
        /// itself. Labels are found by a crossing-polygon selection over the boundary vertices,
        /// filtered on the label marker text. A hit is erased only when its parcel xdata has
        /// exactly one item whose string equals the polyline's ObjectId string.
        /// </summary>
        public static void RemoveXdataForParcel(this ObjectId id)
        {
            ResultBuffer resbuf_tmp = new ResultBuffer();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;


            using (DocumentLock acLckDoc = doc.LockDocument())
            {
                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {
                    Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForRead);

                    Point3dCollection ptCollection = pline.getPoint3dCollection();
                    TypedValue[] typedVal = new TypedValue[1];
                    // Group code 1 (DxfCode.Text) holds an object's text string, so the filter
                    // keeps only objects whose text equals the marker.
                    typedVal.SetValue(new TypedValue((int)DxfCode.Text, "BAU_LabelObj"), 0);


                    SelectionFilter selFilter = new SelectionFilter(typedVal);


                    // A status other than OK, for example when nothing is selected, skips label
                    // removal, but the polyline's xdata is still cleared below.
                    PromptSelectionResult selResult = edtr.SelectCrossingPolygon(ptCollection, selFilter);

                    if (selResult.Status == PromptStatus.OK)
                    {
                        foreach (SelectedObject obj in selResult.Value)
                        {
                            DBText txt = (DBText)txn.GetObject(obj.ObjectId, OpenMode.ForWrite);

                            ResultBuffer txtResBuff = txt.GetXDataForApplication(XdataApps.LOT_SD_XDataAppName);

                            if (txtResBuff != null)
                            {
                                TypedValue[] txtValues = txtResBuff.AsArray();

                                if (txtValues.Length == 1)
                                {
                                    // The label stores its parcel's ObjectId as a string, so
                                    // comparing the ToString results ties each label to this
                                    // polyline.
                                    if (txtValues[0].Value.ToString() == pline.Id.ToString())
                                    {

                                        txt.UpgradeOpen();
                                        txt.Erase();
                                    }
                                }
                            }
                        }
                    }

                    pline.UpgradeOpen();
                    Entity xdataOwner = pline;
                    // An app-name-only buffer clears the parcel xdata from the polyline.
                    TypedValue[] temp2 = { new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.LOT_SD_XDataAppName) };
                    xdataOwner.XData = new ResultBuffer(temp2);
                    pline.DowngradeOpen();
                    txn.Commit();
                }
            }

        }

        /// <summary>
        /// Erases the parcel's matching labels, using the same selection and id match as
        /// RemoveXdataForParcel, then erases the polyline itself. The display is regenerated after
        /// the transaction and the document lock are released.
        /// </summary>
        public static void deleteParcel(this ObjectId id)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dBase = doc.Database;
            Editor edtr = doc.Editor;
            
            
            using (DocumentLock acLckDoc = doc.LockDocument())
            {
                using (Transaction txn = dBase.TransactionManager.StartTransaction())
                {                    
                    Polyline pline = (Polyline)txn.GetObject(id, OpenMode.ForWrite);
                    

                    Point3dCollection ptCollection = pline.getPoint3dCollection();
                    TypedValue[] typedVal = new TypedValue[1];
                    typedVal.SetValue(new TypedValue((int)DxfCode.Text, "BAU_LabelObj"), 0);


                    SelectionFilter selFilter = new SelectionFilter(typedVal);


                    PromptSelectionResult selResult = edtr.SelectCrossingPolygon(ptCollection, selFilter);

                    

                    if (selResult.Status == PromptStatus.OK)
                    {
                        foreach (SelectedObject obj in selResult.Value)
                        {                           
                            DBText txt = (DBText)txn.GetObject(obj.ObjectId, OpenMode.ForWrite);

                            ResultBuffer txtResBuff = txt.GetXDataForApplication(XdataApps.LOT_SD_XDataAppName);

                            if (txtResBuff != null)
                            {
                                TypedValue[] txtValues = txtResBuff.AsArray();

                                if (txtValues.Length == 1)
                                {
                                    if (txtValues[0].Value.ToString() == pline.Id.ToString())
                                    {
                                        
                                        txt.UpgradeOpen();
                                        txt.Erase();
                                    }
                                }
                            }
                        }
                    }
                    
                    pline.UpgradeOpen();
                    pline.Erase();

                    txn.Commit();
                }
            }
            // Regen redraws the drawing, so the erased labels and the erased boundary no longer
            // show.
            edtr.Regen();
        }
        
    }
}
