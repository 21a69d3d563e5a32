/*
 * Inserts a scale bar into the active drawing as a named block and converts drawing colors into
 * WPF brushes. InsertScaleBar gets an insertion point from the view model or by prompting, builds
 * the bar's entities through CreateScaleBarEntities, and moves them into a new block definition
 * placed relative to the origin. It then inserts a block reference at the insertion point and tags
 * it with extended data that records the bar's settings. The remaining helpers draw a straight
 * segment, convert between linetype names and ids in the working database, and map a drawing color
 * to a SolidColorBrush.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using System;
using System.Windows.Media;
using Teigha.Core;
using Teigha.Core.Utility;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.LayerManager;
using Teigha.Colors;
using System.Windows;
using System.Collections.Generic;
using CYLAVIO.ViewModels.Cartography_VMs;
using Polyline = Teigha.DatabaseServices.Polyline;
using Color = Teigha.Colors.Color;
using CYLAVIO.Settings;



namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>
        /// On success, entities holds the created entities, which by then are owned by the new
        /// block definition and shifted to be relative to the origin. If the point prompt is
        /// cancelled, it stays an empty list and nothing is written.
        /// </summary>
        public static void InsertScaleBar(ScaleBarVM scaleBar, out List<Entity> entities)
        {
            entities = new List<Entity>();

            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            Point3d insertionPoint;

            string scaleText = scaleBar.ScaleText;

            if (!scaleBar.HasInsertionPoint)
            {
                PromptPointOptions options = new PromptPointOptions(new Loc("cartography", "PlaceScaleBar") + ":");
                PromptPointResult result = ed.GetPoint(options);
                if (result.Status != PromptStatus.OK) return;
                insertionPoint = result.Value;
            }
            else
            {
                insertionPoint = scaleBar.InsertionCoordinates;
                // Helpers here that read HostApplicationServices.WorkingDatabase, such as
                // GetLinetypeId, then target this document's database.
                HostApplicationServices.WorkingDatabase = db;
            }
          
                // The application name must be registered before the extended data below can be
                // attached to the block reference.
                RegAppEnsurer.Register(XdataApps.carto_SB_XDataAppName);
                entities = CreateScaleBarEntities(insertionPoint, scaleBar, true);
            
            Transaction transaction = db.TransactionManager.StartTransaction();
            try
            {
                BlockTable bt = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);

                BlockTableRecord newRecord = new BlockTableRecord();
                bool searching = true;
                string blockName = "";


                string blockPrefix = "ScaleBar" + Math.Round(Convert.ToDouble(scaleText), 0, MidpointRounding.AwayFromZero);
        
                // The loop keeps building a name from the current millisecond until the block
                // table lacks it. A millisecond of 123 gives the suffix "12300", so a full name is
                // "ScaleBar1000_12300".
                while (searching){
                    string dictName = blockPrefix + "_" + (DateTime.Now.Millisecond * 100).ToString();

                    blockName = dictName;

                    if (bt.Has(blockName) == false )
                    {
                        searching = false;
                    }
                    
                }
                
                newRecord.Name = blockName;
                
                // The block table was opened for read, so it must be upgraded before a record can
                // be added.
                bt.UpgradeOpen();

                ObjectId objId = bt.Add(newRecord);

                transaction.AddNewlyCreatedDBObject(newRecord, true);

                foreach (var entity in entities)
                {
                    // Each entity is shifted by the negative of the insertion point, so the block
                    // definition is laid out around the origin. The reference placed at
                    // insertionPoint then puts the geometry back where it was drawn.
                    entity.TransformBy(Matrix3d.Displacement(Point3d.Origin - insertionPoint));
                    ObjectId newObjId = newRecord.AppendEntity(entity);
                    transaction.AddNewlyCreatedDBObject(entity, true);
                    entity.Layer = Layers.ScaleBarLayer;
                    // An ACI color index of 256 means ByLayer, so each entity takes the scale bar
                    // layer's color.
                    entity.ColorIndex = 256;

                }
                

                BlockReference blockRef = new BlockReference(insertionPoint, objId);

                // Code that reads this extended data must use the same order: the application
                // name, followed by eight strings (scale text, factor, unit length, segment count,
                // text style, line style, bar height and text height).
                ResultBuffer rb = new ResultBuffer();
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.carto_SB_XDataAppName));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleText));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleBar.ScaleFactor.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleBar.UnitLength.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleBar.SegmentCount.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleBar.TextStyle.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleBar.LineStyle.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleBar.BarHeight.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, scaleBar.TextHeight.ToString()));
                
                blockRef.XData = rb;

                ObjectId brid = btr.AppendEntity(blockRef);
                transaction.AddNewlyCreatedDBObject(blockRef, true);
                
                transaction.Commit();
            }
            finally
            {
                // If an exception occurs before Commit, disposing the transaction discards the new
                // block and reference.
                transaction?.Dispose();
            }
        }


        /// <summary>
        /// Builds the scale bar entities at basePoint but does not add them to any database.
        /// </summary>
        public static void BuildScaleBarEntities(ScaleBarVM scaleBar, out List<Entity> entities, Point3d basePoint, double rotation)
        {
            entities = new List<Entity>();
            
                entities = CreateScaleBarEntities(basePoint, scaleBar, true);

        }

        

        /// <summary>
        /// Makes a two-vertex polyline with no bulge and the same width at both ends. The Z values
        /// of the input points are dropped.
        /// </summary>
        public static Polyline CreateSegmentPolyline(Point3d startPoint, Point3d endPoint, double width)
        {
            Polyline polyline = new Polyline();

            polyline.AddVertexAt(0, new Point2d(startPoint.X, startPoint.Y), 0, width, width);
            polyline.AddVertexAt(1, new Point2d(endPoint.X, endPoint.Y), 0, width, width);

            return polyline;
        }

        /// <summary>
        /// Looks up the linetype by name in the working database, which InsertScaleBar may set
        /// beforehand.
        /// </summary>
        public static ObjectId GetLinetypeId(string linetypeName)
        {
            var result = new ObjectId();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LinetypeTable linettbl = (LinetypeTable)trans.GetObject(db.LinetypeTableId, OpenMode.ForRead, false);
                result = linettbl[linetypeName];
                trans.Commit();

            }
            return result;
        }

        /// <summary>
        /// Opens the record from the working database's transaction and returns its name.
        /// </summary>
        public static string GetLinetypeName(ObjectId linetypeId)
        {
            var result = "";
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LinetypeTable linettbl = (LinetypeTable)trans.GetObject(db.LinetypeTableId, OpenMode.ForRead, false);
                LinetypeTableRecord ltrecord = (LinetypeTableRecord)trans.GetObject(linetypeId, OpenMode.ForRead, false);
                result = ltrecord.Name;

            }
            return result;
        }

        public static SolidColorBrush ToBrush(Color color)
        {
            byte red;
            byte green;
            byte blue;
            // ByBlock and ByLayer colors have no RGB of their own, so each is shown with a fixed
            // system color.
            if (color.IsByAci == false)
            {
                if (color.IsByBlock)
                {
                    red = System.Drawing.SystemColors.ActiveBorder.R;
                    green = System.Drawing.SystemColors.ActiveBorder.G;
                    blue = System.Drawing.SystemColors.ActiveBorder.B;
                }
                else if (color.IsByLayer)
                {
                    red = System.Drawing.SystemColors.ButtonHighlight.R;
                    green = System.Drawing.SystemColors.ButtonHighlight.G;
                    blue = System.Drawing.SystemColors.ButtonHighlight.B;
                }
                else
                {
                    red = color.Red;
                    green = color.Green;
                    blue = color.Blue;
                }
            }
            else
            {
                // Convert.ToByte throws for an index outside 0 to 255.
                short colorIndex = color.ColorIndex;
                byte colorByte = Convert.ToByte(colorIndex);
                int colorInt = Convert.ToInt32(EntityColor.LookUpRgb(colorByte));
                // The low byte of the looked-up value is assigned to blue, and the byte at bit 16
                // to red. For example, 0x0000FF yields red 0, green 0, blue 255.
                long red2 = colorInt & 0x0000FF;
                long green2 = (colorInt & 0x00FF00) >> 8;
                long blue2 = colorInt >> 16;
                // Index 0 takes the swapped channels too, except when the looked-up channels match
                // the specific values checked below. In that case it falls back to the
                // ButtonHighlight system color.
                if (colorIndex == 0)
                {
                    if (blue2 != 37 || green2 != 47 || (red2 != 47 && red2 != 2))
                    {
                        red = Convert.ToByte(blue2);
                        green = Convert.ToByte(green2);
                        blue = Convert.ToByte(red2);
                    }
                    else
                    {
                        red = System.Drawing.SystemColors.ButtonHighlight.R;
                        green = System.Drawing.SystemColors.ButtonHighlight.G;
                        blue = System.Drawing.SystemColors.ButtonHighlight.B;
                    }
                }
                else
                {
                    red = Convert.ToByte(blue2);
                    green = Convert.ToByte(green2);
                    blue = Convert.ToByte(red2);
                }
            }
            return new SolidColorBrush(System.Windows.Media.Color.FromRgb(red, green, blue));
        }

    }


}
