using System;
using System.Runtime.InteropServices;
using Gssoft.Gscad.Runtime;
using Gssoft.Gscad.DatabaseServices;
using Gssoft.Gscad.Geometry;
using Gssoft.Gscad.GraphicsInterface;
using System.Drawing;
using CYLAVIO;
using Gssoft.Gscad.Colors;
using CYLAVIO.Models.Base;
using Gssoft.Gscad.Internal;

namespace CYLAVIO.Models.Bing
{
    public class MyTransient : Drawable
    {
        #region Variables
        Point3d _center;
        Bitmap _bmp;
        double _xScale;
        double _yScale;
        IntPtr _imagePtr;
        #endregion Variables
        #region Defining the custom image object
        public ImageBGRA32 _img { get; set; }
        #endregion Defining the custom image object
        #region constructor method
        public MyTransient(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
            
        }
        #endregion constructor method
        #region UPdate method
        public void Update()
        {
            
        }
        #endregion UPdate method
        #region Convert Bitmap to 32-bit Image
        private ImageBGRA32 myGetBGRAImageFromFile(string filePath)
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
            // Copies Stride * Height bytes, so any row padding in the locked data comes along; the
            // loop below skips it.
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
                    // Destination offset uses a packed row of Width * 4 bytes with no padding,
                    // e.g. pixel (row 2, col 3) of a 10-wide image lands at 2*40 + 12 = 92.
                    stride = row * inputBmp.Width * 4 + col * 4;

                    // Copy the Blue, Green and Red bytes
                    sourceArgbPixels[stride] = inputPixels[y];
                    // Bytes in a locked 32bppArgb buffer are in B, G, R, A order, so copying them
                    // unchanged keeps the BGRA order ImageBGRA32 expects.
                    sourceArgbPixels[stride + 1] = inputPixels[y + 1];
                    sourceArgbPixels[stride + 2] = inputPixels[y + 2];

                    // Set the alpha channel to fully opaque
                    sourceArgbPixels[stride + 3] = (byte)255;
                }
            }

            // Create a new ImageBGRA32 and Bgra32 instance
            IntPtr imagePtr = Marshal.AllocHGlobal(sourceArgbPixels.Length);
            Marshal.Copy(sourceArgbPixels, 0, imagePtr, sourceArgbPixels.Length);

            // Width and height become uint here; the pixel buffer must hold exactly Width * Height
            // * 4 bytes.
            var img = ImageBGRA32.CreateImage(
            (uint)inputBmp.Width,
            (uint)inputBmp.Height,
            imagePtr);

            return img;
        }
        #endregion Convert Bitmap to 32-bit Image
        #region simulating a transient
        /// <summary>
        /// Returning 0 sets no extra traits, so the image draws with the current defaults.
        /// </summary>
        protected override int SubSetAttributes(DrawableTraits traits)
        {
            return 0;
        }

        /// <summary>
        /// Returning true with nothing drawn ends drawing for this pass, so SubViewportDraw adds
        /// nothing per viewport.
        /// </summary>
        protected override bool SubWorldDraw(WorldDraw wd)
        {
            // Check if image
            if (_img == null || _center == null)
                return true;

            // Draw the image
            return wd.Geometry.Image(_img, _center, Vector3d.XAxis * _xScale, Vector3d.YAxis * _yScale);
        }

        protected override void SubViewportDraw(ViewportDraw vd)
        {
        }

        /// <summary>
        /// Returning 0 asks for no extra viewport-dependent drawing.
        /// </summary>
        protected override int SubViewportDrawLogicalFlags(ViewportDraw vd)
        {
            return 0;
        }
        #endregion simulating a transient
    }
}
