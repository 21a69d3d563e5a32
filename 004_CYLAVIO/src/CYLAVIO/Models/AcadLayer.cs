/*
 * Captures a drawing layer's name, linetype and display colour from the active document's layer
 * table so a WPF view can show it. The name constructor opens a read transaction and reads the
 * layer's record. It turns the record's colour into three RGB bytes, then builds a SolidColorBrush
 * from those bytes after the transaction block ends. The parameterless constructor gives a black
 * placeholder named "Layer". GetClrIndInt reads any named layer's colour index on its own, without
 * using this instance's state.
 */
using System;
using System.Windows.Media;
using Teigha.DatabaseServices;
using acadApp = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Models
{
    public class AcadLayer
    {
        /// <summary>
        /// Layer name that is displayed and used to identify Layers
        /// </summary>
        public string LayerName { get; set; }

        /// <summary>
        /// Database ID of the layer's linetype
        /// </summary>
        public ObjectId LineTypeId { get; set; }

        /// <summary>
        /// SolidColorBrush to Allow Color to be Exposed 
        /// </summary>
        public SolidColorBrush LayerColorBrush { get; set; }
        /// <summary>
        /// Colour channels set by either constructor; getLayerColor rebuilds a Color from them, but
        /// LayerColorBrush is only built by the name constructor.
        /// </summary>
        public byte Red {  get; set; }
        public byte Green {  get; set; }
        public byte Blue {  get; set; }
        /// <summary>
        /// Create the Layer Data needed using a string
        /// </summary>
        /// <param name="layerName"></param>
        public AcadLayer(string layerName)
        {
            // The name must be a key in the active drawing's layer table, because it is used
            // directly as the lookup key below.
            LayerName = layerName;

            //Context of Current Document
            var acDoc = acadApp.DocumentManager.MdiActiveDocument;
            var acEditor = acDoc.Editor;

            //prepare the document for new Changes
            Database acCurDb = acDoc.Database;
            Teigha.DatabaseServices.TransactionManager tm = acCurDb.TransactionManager;

            using (Transaction acTran = tm.StartTransaction())
            {
                var acLyrTbl = acTran.GetObject(acCurDb.LayerTableId,
                                            OpenMode.ForRead) as LayerTable;

                var acLyrTblRec = acTran.GetObject(acLyrTbl[LayerName],
                                            OpenMode.ForRead) as LayerTableRecord;

                LineTypeId = acLyrTblRec.LinetypeObjectId;


                var FrozenByDefault = acLyrTblRec.IsFrozen;
                var LayerOn = acLyrTblRec.IsUsed;
                var Off = acLyrTblRec.IsOff == false;

                var lyrColor = acLyrTblRec.Color;

                // Starts at white; the ByBlock branch keeps white, and every other branch
                // overwrites all three channels.
                byte bRed = 255;
                byte bBlue = 255;
                byte bGreen = 255;

                // For colours that are not indexed, ByBlock gives white, ByLayer gives black, and
                // any other colour copies its own RGB values.
                if (lyrColor.IsByAci == false)
                {
                    if (lyrColor.IsByBlock)
                    {
                        bRed = 255;
                        bBlue = 255;
                        bGreen = 255;
                    }
                    else if (lyrColor.IsByLayer)
                    {
                        bRed = byte.Parse("0");
                        bBlue = byte.Parse("0");
                        bGreen = byte.Parse("0");
                    }
                    else
                    {
                        bRed = byte.Parse(lyrColor.Red.ToString());
                        bBlue = byte.Parse(lyrColor.Blue.ToString());
                        bGreen = byte.Parse(lyrColor.Green.ToString());
                    }
                }
                else
                {
                    short acadcolor = lyrColor.ColorIndex;
                    byte colorId = System.BitConverter.GetBytes(acadcolor)[0];
                    var intColor = Convert.ToInt32(colorId);

                    long Blue = lyrColor.Blue;
                    long Green = lyrColor.Green;
                    long Red = lyrColor.Red;

                    // Index 7 is a special case: if it reports RGB 255,255,255 the channels become
                    // 0,0,0, so the layer displays black. Any other index keeps its reported RGB,
                    // so an index whose RGB is 255,0,0 stays 255,0,0.
                    if (acadcolor == 7)
                    {
                        if (Red == 255 && Green == 255 && Blue == 255)
                        {
                            bRed = byte.Parse((0).ToString());
                            bBlue = byte.Parse((0).ToString());
                            bGreen = byte.Parse((0).ToString());
                        }
                        else
                        {
                            bRed = byte.Parse(Red.ToString());
                            bBlue = byte.Parse(Blue.ToString());
                            bGreen = byte.Parse(Green.ToString());
                        }
                    }
                    else
                    {
                        bRed = (byte)Red;
                        bGreen = (byte)Green;
                        bBlue = (byte)Blue;
                    }
                }

                // The chosen bytes only move into Red, Green and Blue after Commit, so the brush
                // built below reflects whichever branch ran.
                acTran.Commit();

                Red = bRed;
                Green = bGreen;
                Blue = bBlue;
            }

            // For objects made by this constructor, the brush and the Red, Green and Blue
            // properties always hold the same colour.
            LayerColorBrush = new SolidColorBrush(Color.FromRgb(Red, Green, Blue));

        }

        /// <summary>
        /// Black default for a placeholder layer. LayerColorBrush and LineTypeId are left unset
        /// here.
        /// </summary>
        /// <summary>The layer's display colour.</summary>
        public Color getLayerColor() => Color.FromRgb(Red, Green, Blue);

        /// <summary>
        /// Returns null for an object made with the parameterless constructor, which never sets the
        /// brush.
        /// </summary>
        public SolidColorBrush GetLayerBrush() => LayerColorBrush;

        /// <summary>The colour index of the named layer in the active drawing.</summary>
        public int GetClrIndInt(string layerName)
        {
            // Reads the given name from the active drawing in its own transaction and returns the
            // raw index, not the RGB mapping the constructor applies.
            Database db = acadApp.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var table = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                var record = (LayerTableRecord)tr.GetObject(table[layerName], OpenMode.ForRead);
                tr.Commit();
                return record.Color.ColorIndex;
            }
        }

        /// <summary>
        /// Only the name and the three channels are set, so getLayerColor gives black while
        /// GetLayerBrush returns null.
        /// </summary>
        public AcadLayer()
        {

            LayerName = "Layer";
            Red =(byte.Parse("0"));
            Green = (byte.Parse("0"));
            Blue = (byte.Parse("0"));

        }

    }
}
