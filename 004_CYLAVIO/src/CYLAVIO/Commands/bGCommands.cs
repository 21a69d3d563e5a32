/*
 * Shows an image file as a transient raster image over the drawing, and removes it again.
 * ShowTransientRasterImage first clears any earlier image. It then stores a new RasterImageDef
 * under a unique key in the database's image dictionary, builds a RasterImage on it and hands that
 * image to the TransientManager. The static fields keep the image, the def's ObjectId and its key
 * between calls, so that TRANSIMG_CLEAR or the next show can erase the image and delete the def.
 * Helpers also collect viewport numbers and fill a checkerboard pixel buffer.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using LanlaZa.ApplicationServices;
using Exception = System.Exception;
using System.IO;
using LanlaZa.EditorInput;
using Teigha.Runtime;
using Teigha.GraphicsInterface;
using Core = LanlaZa.ApplicationServices.Core;
using Viewport = Teigha.DatabaseServices.Viewport;



namespace CYLAVIO.Commands
{
    public partial class BGCommands
    {

        #region 1000. Bitmap

        /// <summary>
        /// Static, so it is shared by every BGCommands instance; null whenever no transient image
        /// is on screen.
        /// </summary>
        private static RasterImage _tempRasterImage = null;
        /// <summary>
        /// ObjectId.Null means there is no def to delete, and DeleteTemporaryRasterImageDef returns
        /// early in that case.
        /// </summary>
        private static ObjectId _tempRasterImageDefId = ObjectId.Null;
        private static string _tempRasterImageDefId_Dic = null;


        public BGCommands() { }


        /// <summary>
        /// 이미지 파일을 임시 RasterImage로 화면에 표시한다.
        /// </summary>
        public void ShowTransientRasterImage()
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            String imgPath = GetImageFilePath();
            Point3d imgPosition = new Point3d();
            double imgWidth;
            double imgHeight;
            double rotationDeg;
            double rotation;
            Vector3d u = new Vector3d(), v = new Vector3d();
            // An empty path or a missing file only writes a message, and whatever is already on
            // screen stays as it is.
            if (String.IsNullOrEmpty(imgPath))
            {
                ed.WriteMessage("Select a file");
            }
            else if (File.Exists(imgPath) == false)
            {
                ed.WriteMessage("File doesn't exist");
            }
            else
            {   
                // rasterImage 위치와 크기
                imgPosition = new Point3d(0, 0, 0);
                // Fixed placement: the image sits at the origin, unrotated, 2000 by 2000 drawing
                // units.
                imgWidth = 2000;
                imgHeight = 2000;
                rotationDeg = 0;

                // This must run before the new key is made, because DeleteTemporaryRasterImageDef
                // resets both static fields; running it afterwards would wipe the new key and id.
                ClearTransientRasterImage(ed);
                DeleteTemporaryRasterImageDef(db);

                // 임시 RasterImageDef 사전 항목 이름
                string defNamePrefix = "TEMP_RASTER_";
                Guid guid = Guid.NewGuid();
                // The "N" format gives 32 hex digits with no hyphens, so each call gets a fresh
                // dictionary key that cannot clash with an earlier entry.
                _tempRasterImageDefId_Dic = defNamePrefix + guid.ToString("N");

                using (Transaction trx = db.TransactionManager.StartTransaction())
                {
                    ObjectId rastDictId = RasterImageDef.GetImageDictionary(db);
                    // A drawing without an image dictionary gets one here.
                    if (rastDictId.IsNull) rastDictId = RasterImageDef.CreateImageDictionary(db);
                    DBDictionary rastDict = (DBDictionary)trx.GetObject(rastDictId, OpenMode.ForWrite);
                    RasterImageDef rasterDef = new RasterImageDef();
                    rasterDef.SourceFileName = imgPath;
                    // SetAt adds the def to the dictionary and returns its ObjectId, which is kept
                    // so that the def can be erased later.
                    _tempRasterImageDefId = rastDict.SetAt(_tempRasterImageDefId_Dic, rasterDef);
                    // Loading reads the image file, so the image has pixel data to draw.
                    rasterDef.Load();
                    trx.AddNewlyCreatedDBObject(rasterDef, true);
                    // Only the def is committed to the database; the RasterImage is never appended
                    // to a block table record, so it exists only as transient graphics.
                    trx.Commit();
                }

                // 새로 레스터 항목 추가
                _tempRasterImage = new RasterImage();

                // image 정의를 새 RasterImage에 지정
                _tempRasterImage.ImageDefId = _tempRasterImageDefId;
                _tempRasterImage.ImageTransparency = true;

                // Degrees are converted to radians; with rotationDeg 0 the rotation is 0, so u =
                // (2000,0,0) and v = (0,2000,0).
                rotation = rotationDeg * Math.PI / 180.0;
                // u and v are the width and height edges turned about the Z axis; at 90 degrees u
                // = (0,2000,0) and v = (-2000,0,0).
                u = new Vector3d(imgWidth * Math.Cos(rotation), imgWidth * Math.Sin(rotation), 0);
                v = new Vector3d(-imgHeight * Math.Sin(rotation), imgHeight * Math.Cos(rotation), 0);

                // The lengths of u and v set the displayed size of the image, measured from
                // imgPosition.
                _tempRasterImage.Orientation = new CoordinateSystem3d(imgPosition, u, v);

                TransientManager tm = TransientManager.CurrentTransientManager;
                IntegerCollection intCol = new IntegerCollection();
                bool sts = false;
                try
                {
                    tm.AddTransient(_tempRasterImage, TransientDrawingMode.DirectTopmost, 128, intCol);
                    sts = true;
                }
                finally
                {
                }
                // On failure the image is disposed and the field cleared, so a later clear does
                // not try to erase it.
                if (sts == false)
                {
                    if (_tempRasterImage != null) _tempRasterImage.Dispose();
                    _tempRasterImage = null;
                    ed.WriteMessage("Failed to show the image");
                }
                else
                {
                    // Both refreshes are needed so the new transient shows at once instead of at
                    // the next redraw.
                    Core.Application.UpdateScreen();
                    ed.UpdateScreen();
                }
            }
        }

        /// <summary>

        /// 모든 임시로 표시한 도면을 화면에서 제거합니다.
        /// </summary>

        [CommandMethod("TRANSIMG_CLEAR")]
        public void ClearTransient()
        {
            // Also harmless when nothing is shown, because both helpers first check their static
            // fields.
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            // 지우기
            ClearTransientRasterImage(ed);
            DeleteTemporaryRasterImageDef(doc.Database);
        }



        /// <summary>
        /// Any exception is swallowed; if EraseTransient throws, _tempRasterImage keeps its value.
        /// </summary>
        private static void ClearTransientRasterImage(Editor ed)
        {
            try
            {
                if (_tempRasterImage != null)
                {
                    TransientManager tm = TransientManager.CurrentTransientManager;
                    tm.EraseTransient(_tempRasterImage, new IntegerCollection());
                    _tempRasterImage.Dispose();
                    _tempRasterImage = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// The def is erased through its stored ObjectId, whatever the dictionary lookup finds.
        /// </summary>
        private static void DeleteTemporaryRasterImageDef(Database db)
        {
            // With no def recorded, only the key is reset and no transaction is started.
            if (_tempRasterImageDefId.IsNull)
            {
                _tempRasterImageDefId_Dic = null;
                return;
            }

            try
            {
                using (Transaction trx = db.TransactionManager.StartTransaction())
                {
                    ObjectId rastDictId = RasterImageDef.GetImageDictionary(db);
                    if (!rastDictId.IsNull && !String.IsNullOrEmpty(_tempRasterImageDefId_Dic))
                    {
                        DBDictionary rastDict = (DBDictionary)trx.GetObject(rastDictId, OpenMode.ForRead);
                        if (rastDict.Contains(_tempRasterImageDefId_Dic))
                        {
                            ObjectId tempRastDefId = rastDict.GetAt(_tempRasterImageDefId_Dic);
                        }
                    }
                    // The third argument allows an already-erased object to be opened, and the
                    // IsErased check then skips a second erase.
                    RasterImageDef rasterDef = trx.GetObject(_tempRasterImageDefId, OpenMode.ForWrite, true) as RasterImageDef;
                    if (rasterDef != null && !rasterDef.IsErased)
                    {
                        rasterDef.Erase(true);
                    }
                    trx.Commit();
                }
            }
            catch (Exception) { }
            finally
            {
                // Both fields are reset even when the erase fails, so a failed delete is not tried
                // again.
                _tempRasterImageDefId = ObjectId.Null;
                _tempRasterImageDefId_Dic = null;
            }
        }




        // 활성화된 뷰포트 범위에 따른 bounds 생성하기1
        private static IntegerCollection BoundsFromDrawingArea()
        {
            // In model space this returns four zeros; in paper space it returns the Number of each
            // non-erased Viewport in the paper space block, or {1} when none is found.
            Database db = Core.Application.DocumentManager.MdiActiveDocument.Database;
            if (db.TileMode)
            {
                int[] bounds = new int[4];
                bounds[0] = 0;
                return new IntegerCollection(bounds);
            }
            else
            {
                // The finally disposes the transaction even when the return inside the try leaves
                // early or an exception escapes.
                Transaction trx = db.TransactionManager.StartTransaction();
                try
                {

                    IntegerCollection intCol = new IntegerCollection();
                    BlockTableRecord btr = (BlockTableRecord)trx.GetObject(SymbolUtilityServices.GetBlockPaperSpaceId(db), OpenMode.ForRead);
                    BlockTableRecordEnumerator etr = btr.GetEnumerator();
                    try
                    {
                        while (etr.MoveNext())
                        {
                            ObjectId objId = etr.Current;
                            Viewport vpt = trx.GetObject(objId, OpenMode.ForRead) as Viewport;
                            if (vpt != null && !vpt.IsErased)
                            {
                                intCol.Add(vpt.Number);
                            }

                        }
                    }
                    finally
                    {
                        etr.Dispose();
                    }
                    trx.Commit();
                    // The fallback keeps the collection from ever being empty in paper space.
                    if (intCol.Count == 0) intCol.Add(1);
                    return intCol;
                }
                finally
                {
                    trx.Dispose();
                }
            }
        }

        /// <summary>
        /// Like BoundsFromDrawingArea, except that model space gives {1} and paper space has no
        /// fallback, so an empty layout yields an empty collection.
        /// </summary>
        private static IntegerCollection GetBounds()
        {
            IntegerCollection bounds = new IntegerCollection();
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Transaction trx = db.TransactionManager.StartTransaction();
            try
            {
                if (db.TileMode)
                {
                    bounds.Add(1);
                }
                else
                {
                    // The paper space block is opened ForWrite even though it is only enumerated.
                    BlockTableRecord layout = (BlockTableRecord)trx.GetObject(SymbolUtilityServices.GetBlockPaperSpaceId(db), OpenMode.ForWrite);
                    BlockTableRecordEnumerator tr = layout.GetEnumerator();
                    try
                    {
                        while (tr.MoveNext())
                        {
                            ObjectId objId = tr.Current;
                            Viewport vpt = trx.GetObject(objId, OpenMode.ForRead) as Viewport;

                            if (vpt != null && !vpt.IsErased)
                            {
                                bounds.Add(vpt.Number);
                            }
                        }
                    }
                    finally
                    {
                        tr.Dispose();
                    }
                }

                trx.Commit();
            }
            finally
            {
                trx.Dispose();
            }
            return bounds;
        }

        /// <summary>
        /// Fills an imgWidth by imgHeight buffer, 4 bytes per pixel and row by row with no padding,
        /// as a checkerboard of stride-sized squares.
        /// </summary>
        private static byte[] BitmapToByteData(int imgWidth, int imgHeight, int stride)
        {
            byte[] dibData = new byte[imgWidth * imgHeight * 4];
            int d;
            int alpha;
            byte cc;
            byte color;
            for (int y = 0; y < imgHeight; y += 1)
            {
                for (int x = 0; x < imgWidth; x += 1)
                {
                    // Integer division makes d flip every stride pixels in x and in y; with stride
                    // 8, pixel (10,3) gives 1+0, so d is 1 (dark), and pixel (10,9) gives 1+1, so
                    // d is 0 (light). A stride of 0 throws DivideByZeroException.
                    d = (((x / stride) + (y / stride)) & 1);
                    // For example, with imgWidth 100, pixel (2,1) starts at (1*100+2)*4 = 408.
                    int baseIndex = (((y * imgWidth) + x) * 4);

                    alpha = 0xFF;
                    // Dark squares get bytes 0x44,0x55,0x44 and light squares get 0xDD,0xEE,0xDD;
                    // the fourth byte is always 0xFF.
                    color = (d == 1) ? (byte)0x44 : (byte)0xDD;
                    cc = (d == 1) ? (byte)0x55 : (byte)0xEE;

                    dibData[baseIndex + 0] = color;
                    dibData[baseIndex + 1] = cc;
                    dibData[baseIndex + 2] = color;
                    dibData[baseIndex + 3] = (byte)alpha;
                }
            }
            return dibData;
        }

        #endregion
    }
}
