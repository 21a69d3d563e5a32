/*
 * Reads and sets entity colours in the active drawing and turns colour indexes into hex strings
 * and WPF brushes. Each method that reads the database starts and disposes its own transaction on
 * the active document, so a caller needs an open document but no transaction of its own. An index
 * of 256 (ByLayer), or one a byte can't hold, is resolved through the layer table record. Indexes
 * are turned into red, green and blue by masking and shifting the index value.
 */
using System;
using System.Windows.Media;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using Teigha.RasterWrapper;
using LanlaZa.DatabaseServices;
using Teigha.Core;
using Teigha.Colors;

namespace CYLAVIO.Models
{
    public class SPColor
    {
        public SPColor()
        {

        }
        /// <summary>
        /// Sets the colour on the entity with this id through a write transaction on the active
        /// document.
        /// </summary>
        public static void updateColor(ObjectId id, Teigha.Colors.Color clr)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            Transaction trans = db.TransactionManager.StartTransaction();
            try 
            {
                Entity ent = (Entity)trans.GetObject(id, OpenMode.ForWrite);
                ent.Draw();
                ent.Color = clr;
                // The new colour is kept only once the transaction commits; if GetObject or the
                // cast throws, the finally block disposes the transaction without committing, so
                // nothing changes.
                trans.Commit();
            }
            finally
            {
                if (trans != null)
                {
                    trans.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns the entity's own colour index, or its layer's index when the entity is ByLayer.
        /// </summary>
        public static int getColorIndex(Entity ent)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // 256 is the ByLayer index, so this default is returned only if the layer lookup also
            // yields 256.
            int returnInt = 256;
            Transaction trans = db.TransactionManager.StartTransaction();
            try
            {

                // For ByLayer the index comes from the layer record, which is why a transaction is
                // needed at all; for example, an entity on a layer with index 3 returns 3.
                if (ent.ColorIndex == 256)
                {
                    LayerTableRecord ltr = (LayerTableRecord)trans.GetObject(ent.LayerId, OpenMode.ForRead);
                    returnInt = (int)ltr.Color.ColorIndex;
                }
                else
                {
                    returnInt = ent.ColorIndex;
                }
                trans.Commit();
            }
            finally
            {
                if (trans != null) trans.Dispose();
            }
            return returnInt;
        }
        /// <summary>
        /// Returns a hex string for the entity's colour index, reading the layer colour when the
        /// index won't fit in a byte.
        /// </summary>
        public static string getColorString(Entity ent)
        {
            short dxf = ent.Color.ColorIndex;
            byte indexCode;
            // TryParse fails for indexes below 0 or above 255, so 256 (ByLayer) takes the layer
            // branch.
            bool isSuccess = byte.TryParse(dxf.ToString(), out indexCode);
            string returnString1 = ent.Layer;
            string fullstring = ":";
            string returnString2 = ent.ColorIndex.ToString();
            // This layer:index text is replaced by the hex string before the method returns.
            string returnString = returnString1 + fullstring + returnString2;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            String rgb = "";
            Transaction trans = db.TransactionManager.StartTransaction();
            try
            {
                // For an index from 0 to 255 only the low byte is set, so green and blue come out
                // 0; index 5 gives "5", "0" and "0", joined as "500".
                if (isSuccess)
                {
                    int nColor = (int)indexCode;
                    long lngRed = (nColor & 0xFF);
                    long lngGreen = (nColor & 0xFF00) >> 8;
                    long lngBlue = nColor >> 0x10;
                    rgb = (Convert.ToString(lngRed, 16) + Convert.ToString(lngGreen, 16) + Convert.ToString(lngBlue, 16));
                }
                else
                {
                    LayerTableRecord ltr = (LayerTableRecord)trans.GetObject(ent.LayerId, OpenMode.ForRead);
                    dxf = ltr.Color.ColorIndex;
                    isSuccess = byte.TryParse(dxf.ToString(), out indexCode);
                    int nColor = (int)indexCode;
                    long lngRed = (nColor & 0xFF);
                    long lngGreen = (nColor & 0xFF00) >> 8;
                    long lngBlue = nColor >> 0x10;
                    // Only this branch adds a leading "#", and each part is written without zero
                    // padding, so the layer index 12 gives "#c00".
                    rgb = ("#" + Convert.ToString(lngRed, 16) + Convert.ToString(lngGreen, 16) + Convert.ToString(lngBlue, 16));
                } 
                trans.Commit();
            }
            finally
            {
                if (trans != null) trans.Dispose();
            }
            returnString = rgb;
            return returnString;
        }
        /// <summary>
        /// Same conversion as the Entity overload, but it takes the index, layer name and layer id
        /// from a KMLText.
        /// </summary>
        public static string getColorString(Models.KML.KMLText kt)
        {
            // The cast to short keeps only the low 16 bits of colorIndex, and the result is then
            // tested for byte range like the Entity overload.
            short dxf = (short)kt.colorIndex;
            byte indexCode;
            bool isSuccess = byte.TryParse(dxf.ToString(), out indexCode);
            string returnString1 = kt.layer;
            string fullstring = ":";
            string returnString2 = dxf.ToString();
            string returnString = returnString1 + fullstring + returnString2;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            String rgb = "";
            Transaction trans = db.TransactionManager.StartTransaction();
            try
            {
                if (isSuccess)
                {
                    int nColor = (int)indexCode;
                    long lngRed = (nColor & 0xFF);
                    long lngGreen = (nColor & 0xFF00) >> 8;
                    long lngBlue = nColor >> 0x10;
                    rgb = (Convert.ToString(lngRed, 16) + Convert.ToString(lngGreen, 16) + Convert.ToString(lngBlue, 16));
                }
                else
                {
                    // The layer record is opened with kt.layerId, so that id must belong to the
                    // active document's database.
                    LayerTableRecord ltr = (LayerTableRecord)trans.GetObject(kt.layerId, OpenMode.ForRead);
                    dxf = ltr.Color.ColorIndex;
                    isSuccess = byte.TryParse(dxf.ToString(), out indexCode);
                    int nColor = (int)indexCode;
                    long lngRed = (nColor & 0xFF);
                    long lngGreen = (nColor & 0xFF00) >> 8;
                    long lngBlue = nColor >> 0x10;
                    rgb = ("#" + Convert.ToString(lngRed, 16) + Convert.ToString(lngGreen, 16) + Convert.ToString(lngBlue, 16));
                }
                trans.Commit();
            }
            finally
            {
                if (trans != null) trans.Dispose();
            }
            returnString = rgb;
            return returnString;
        }
        /// <summary>
        /// Builds a WPF brush from a drawing colour, using white for ByLayer and ByBlock.
        /// </summary>
        public static SolidColorBrush getColorBrush(Teigha.Colors.Color clr)
        {
            byte r;
            byte g;
            byte b;
            // Index colours (method code 0xc3) and true colours use their RGB components, and
            // ByLayer and ByBlock give white.
            if (Convert.ToInt16(clr.ColorMethod) == 0xc3 || clr.IsByColor || clr.IsByLayer || clr.IsByBlock)
            {
                if (clr.IsByLayer)
                {
                    r = 0xFF;
                    g = 0xFF;
                    b = 0xFF;
                }
                else if (clr.IsByBlock)
                {
                    r = 0xFF;
                    g = 0xFF;
                    b = 0xFF;
                }
                else
                {
                    r = clr.Red;
                    g = clr.Green;
                    b = clr.Blue;
                }
            }
            else
            {
                short col = clr.ColorIndex;
                // Convert.ToByte throws OverflowException for an index below 0 or above 255.
                byte dxf = Convert.ToByte(col);
                int nColor = (int)dxf;
                long lngRed = (nColor & 0xFF);
                long lngGreen = (nColor & 0xFF00) >> 8;
                long lngBlue = nColor >> 0x10;
                // For index 255 the derived blue is 0, so the grey test fails and the brush is
                // black.
                if (col == 0xFF)
                {
                    if ((((lngBlue > 210) && (lngGreen < 50)) && ((lngRed > 210))))
                    {
                        r = 0xD3; g = 0xD3; b = 0xD3;
                    }
                    else
                    {
                        r = 0x00; g = 0x00; b = 0x00;
                    }
                }
                else
                {
                    // Red and blue are swapped here, so index 5 gives RGB(0, 0, 5).
                    r = (byte)lngBlue;
                    g = (byte)lngGreen;
                    b = (byte)lngRed;
                }
            }
            // FromRgb gives an opaque colour, so the brush always has full alpha.
            SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(r, g, b));
            return brush;
        }
    }
}
