using System;
using System.Linq;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.EditorInput;
using Teigha.Colors;
using CYLAVIO.Models;
using LanlaZa.Internal;
using NetTopologySuite.Geometries;
using LanlaZa.Windows;
using CYLAVIO;
using System.Runtime.InteropServices;
using System.Data.OleDb;
using System.Windows.Media;
using CYLAVIO.Models.Topography;
using Teigha.GraphicsInterface;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.Http;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;

namespace CYLAVIO.Commands
{
    public class NewCommands
    {
        #region Variables
        public NewCommands()
        {
        }

        DBObjectCollection _transient = null;
        #endregion

        #region DrawTransientImage
        /// <summary>
        /// Runs as a command from the command line under the name RRRR.
        /// </summary>
        [CommandMethod("RRRR")]
        public static void drawTransientImage()
        {
            // constant variabales, TRANSIENT IMAGE 
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            string filePath = @"C:\apps\LorvoDor\SellaLix\PondPlans\Zalririx.jpg";
            // The image is built from a fixed path on the local disk; the Bitmap constructor
            // throws if that file is missing or cannot be read.
            ImageBGRA32 img = NewCommands.getBGRAImage(filePath);


            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
            }


        }
        #endregion

        #region     Draw BGR image for gcad for TRANSIENTS
        /// <summary>
        /// Convert bitmap file to a 32-bit BGRA image
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static ImageBGRA32 getBGRAImage(string filePath)
        {
            // Load the input png image
            Bitmap inputBmp = new Bitmap(filePath);

            // Lock the whole bitmap image to access the Scan0 
            System.Drawing.Imaging.BitmapData inputBmpData = inputBmp.LockBits(
              new Rectangle(0, 0, inputBmp.Width, inputBmp.Height),
              System.Drawing.Imaging.ImageLockMode.ReadWrite,
              System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Calculate the size (stride * height) of the bitmap in bytes, stride is the width of a 
            // single row of pixels (a scan line), can be negative.
            int inputSizeInBytes = inputBmpData.Stride * inputBmpData.Height;

            // Copy the image to the managed byte array
            byte[] inputPixels = new byte[inputSizeInBytes];
            // The copy length is Stride * Height, so row padding from the locked buffer is
            // included.
            System.Runtime.InteropServices.Marshal.Copy(inputBmpData.Scan0, inputPixels, 0, inputSizeInBytes);

            // Unlock the bitmap
            if (inputBmpData != null) inputBmp.UnlockBits(inputBmpData);

            // The source byte array of ARGB pixels (size: width * height * 4)
            byte[] sourceArgbPixels = new byte[inputBmp.Width * inputBmp.Height * 4];

            // Iterate rows
            int y;
            int stride;
            for (int row = 0; row < inputBmp.Height; row++)
            {
                // Iterate columns
                for (int col = 0; col < inputBmp.Width; col++)
                {
                    // Calculate the offset for the inputPixels and sourceArgbPixels
                    y = row * inputBmpData.Stride + col * 4;
                    // Each destination row is exactly Width * 4 bytes, while the source row is
                    // Stride bytes, which can be longer, e.g. 4 px wide gives 16 here.
                    stride = row * inputBmp.Width * 4 + col * 4;

                    // Copy the Blue, Green and Red bytes
                    sourceArgbPixels[stride] = inputPixels[y];
                    sourceArgbPixels[stride + 1] = inputPixels[y + 1];
                    sourceArgbPixels[stride + 2] = inputPixels[y + 2];

                    // Set the alpha channel to fully opaque
                    sourceArgbPixels[stride + 3] = (byte)255;
                }
            }

            // Create a new ImageBGRA32 and Bgra32 instance
            IntPtr imagePtr = Marshal.AllocHGlobal(sourceArgbPixels.Length);
            Marshal.Copy(sourceArgbPixels, 0, imagePtr, sourceArgbPixels.Length);

            var img = ImageBGRA32.CreateImage(
            (uint)inputBmp.Width,
            (uint)inputBmp.Height,
            imagePtr);

            return img;
        }
        #endregion


        #region Erasing the GCAD Transient

        // Erases the stored transients from display
        void SetAttributes()
        {
            // Erasing targets the current transient manager, so the transients must have been
            // added through that same manager.
            TransientManager transMgr = TransientManager.CurTransientManager;
            // An empty viewport collection is passed to EraseTransient.
            IntegerCollection intCol = new IntegerCollection();

            // Remove the Transient from display
            if (_transient != null)
                foreach (DBObject dbo in _transient)
                {
                    // Each object is disposed right after it is erased, so the collection must not
                    // be used again to draw or erase.
                    bool erased = transMgr.EraseTransient(dbo, intCol);
                    dbo.Dispose();
                }
        }
        #endregion
    }
}
