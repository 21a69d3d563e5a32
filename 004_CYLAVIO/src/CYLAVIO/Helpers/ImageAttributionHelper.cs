/*
 * Stamps a logo onto images in the bottom-left corner and, in most overloads, a centered
 * watermark, using System.Drawing. One method draws onto a caller-owned Bitmap in memory. The
 * path-based overloads load the target from disk, draw on it, save it to a temp file beside the
 * original, and then replace the original with that file. The delete and move run only after the
 * using blocks end, because a Bitmap built from a file path keeps that file locked until it is
 * disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Stateless: every method works only on its arguments, so calls from separate threads share
    /// nothing here.
    /// </summary>
    public static class ImageAttributionHelper
    {
        // Keep from here on out to at least provide "Google" as attribution on images used, although more is better of course.

        public static void AddGoogleLogo(Bitmap target, string logoPath, int margin = 10)
        {
            // Both arguments are checked before anything is loaded, so a null fails with a named
            // parameter instead of deep inside GDI+.
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (logoPath == null) throw new ArgumentNullException(nameof(logoPath));

            // The using releases the logo file handle as soon as drawing is done.
            using (Image logo = Image.FromFile(logoPath)) // load the logo image from a file
            using (Graphics g = Graphics.FromImage(target)) // drawing surface on target image
            {
                int x = margin; // place logo using the given margin
                // Bottom-left placement: a 600 px tall target with a 40 px logo and margin 10
                // gives y = 550. A logo taller than the target gives a negative y, and the part
                // above the top edge is simply not drawn.
                int y = target.Height - logo.Height - margin;
                // Passing explicit width and height draws the logo at its pixel size, independent
                // of the DPI stored in either image.
                g.DrawImage(logo, x, y, logo.Width, logo.Height); // draw the logo at the chosen position
            }
        }

        public static void AddGoogleLogoInPlace(string targetImagePath, string logoPath, int margin = 10)
        {
            // Whitespace-only paths are rejected as well, before any file is opened.
            if (string.IsNullOrWhiteSpace(targetImagePath)) throw new ArgumentException("Sti til målbilledet mangler.", nameof(targetImagePath));
            if (string.IsNullOrWhiteSpace(logoPath)) throw new ArgumentException("Sti til logofilen mangler.", nameof(logoPath));

            string dir = System.IO.Path.GetDirectoryName(targetImagePath);
            // For C:\img\photo.jpg this yields C:\img\photo_with_logo_tmp.jpg in the same folder,
            // keeping the extension.
            string tempPath = System.IO.Path.Combine(dir, System.IO.Path.GetFileNameWithoutExtension(targetImagePath) + "_with_logo_tmp" + System.IO.Path.GetExtension(targetImagePath));

            // The original stays locked by this Bitmap until the block ends, which is why the
            // result goes to a different path first.
            using (Bitmap target = new Bitmap(targetImagePath))
            using (Image logo = Image.FromFile(logoPath))
            using (Graphics g = Graphics.FromImage(target))
            {
                int x = margin; // padding fra kanten
                int y = target.Height - logo.Height - margin; // placér nederst til venstre
                g.DrawImage(logo, x, y, logo.Width, logo.Height); // tegn logo i hjørnet
                // Saving must happen here, while the Bitmap is still alive.
                target.Save(tempPath); // gem i temp-fil
            }

            // Deletion waits until the Bitmap is disposed. Between these two calls only the temp
            // file holds the image.
            System.IO.File.Delete(targetImagePath); // slet original
            System.IO.File.Move(tempPath, targetImagePath); // omdøb tempfil til original navn
        }

        /// <summary>
        /// Same load-draw-save-replace flow as the two-path overload, plus a watermark drawn at its
        /// native size.
        /// </summary>
        public static void AddGoogleLogoInPlace(string targetImagePath, string logoPath, string watermarkPath, int margin = 10)
        {
            if (string.IsNullOrWhiteSpace(targetImagePath)) throw new ArgumentException("Sti til målbilledet mangler.", nameof(targetImagePath));
            if (string.IsNullOrWhiteSpace(logoPath)) throw new ArgumentException("Sti til logofilen mangler.", nameof(logoPath));
            if (string.IsNullOrWhiteSpace(watermarkPath)) throw new ArgumentException("Sti til watermark-filen mangler.", nameof(watermarkPath));

            string dir = System.IO.Path.GetDirectoryName(targetImagePath);
            string tempPath = System.IO.Path.Combine(dir, System.IO.Path.GetFileNameWithoutExtension(targetImagePath) + "_with_logo_tmp" + System.IO.Path.GetExtension(targetImagePath));

            using (Bitmap target = new Bitmap(targetImagePath))
            using (Image logo = Image.FromFile(logoPath))
            using (Image watermark = Image.FromFile(watermarkPath))
            using (Graphics g = Graphics.FromImage(target))
            {
                // Tegn Google-logo i nederste venstre hjørne
                int xLogo = margin;
                int yLogo = target.Height - logo.Height - margin;
                g.DrawImage(logo, xLogo, yLogo, logo.Width, logo.Height);

                // Tegn watermark på midten
                int xWatermark = (target.Width - watermark.Width) / 2;
                // Centering example: an 800x600 target and a 200x100 watermark give (300, 250). A
                // watermark larger than the target gets negative offsets and is cropped evenly on
                // both sides.
                int yWatermark = (target.Height - watermark.Height) / 2;

                g.DrawImage(watermark, xWatermark, yWatermark, watermark.Width, watermark.Height);
                // Saved with the same temp name scheme as the other overloads, then swapped in
                // below.
                target.Save(tempPath);
            }

            // Erstat original med temp-fil
            System.IO.File.Delete(targetImagePath);
            System.IO.File.Move(tempPath, targetImagePath);
        }

        /// <summary>
        /// Like the watermark overload, but the watermark is first scaled by a percentage of its
        /// own size. Any failure is logged and rethrown.
        /// </summary>
        public static void AddGoogleLogoInPlace(
            string targetImagePath,
            string logoPath,
            string watermarkPath,
            int margin = 10,
            int watermarkScalePercent = 100)   // kun størrelse, ingen tekst
        {
            if (string.IsNullOrWhiteSpace(targetImagePath)) throw new ArgumentException("Sti til målbilledet mangler.", nameof(targetImagePath));
            if (string.IsNullOrWhiteSpace(logoPath)) throw new ArgumentException("Sti til logofilen mangler.", nameof(logoPath));
            if (string.IsNullOrWhiteSpace(watermarkPath)) throw new ArgumentException("Sti til watermark-filen mangler.", nameof(watermarkPath));
            // Only 1–100 is accepted, so the watermark can be shrunk but never enlarged.
            if (watermarkScalePercent <= 0 || watermarkScalePercent > 100)
                throw new ArgumentOutOfRangeException(nameof(watermarkScalePercent), "Skaleringen skal være mellem 1 og 100 procent.");

            string dir = System.IO.Path.GetDirectoryName(targetImagePath);
            string tempPath = System.IO.Path.Combine(
                dir,
                System.IO.Path.GetFileNameWithoutExtension(targetImagePath) + "_with_logo_tmp" +
                System.IO.Path.GetExtension(targetImagePath)
            );

            try
            {
                using (Bitmap target = new Bitmap(targetImagePath))
                using (Image logo = Image.FromFile(logoPath))
                using (Image watermark = Image.FromFile(watermarkPath))
                using (Graphics g = Graphics.FromImage(target))
                {
                    // Tegn Google-logo i nederste venstre hjørne
                    int xLogo = margin;
                    int yLogo = target.Height - logo.Height - margin;
                    g.DrawImage(logo, xLogo, yLogo, logo.Width, logo.Height);

                    // Beregn watermark størrelse
                    int newWidth = watermark.Width * watermarkScalePercent / 100;
                    // Multiplying before dividing keeps precision in integer math. A 333 px side
                    // at 50 % becomes 166, with the remainder truncated.
                    int newHeight = watermark.Height * watermarkScalePercent / 100;

                    // Centrer watermark
                    int xWatermark = (target.Width - newWidth) / 2;
                    // Same centering as before, but using the scaled size.
                    int yWatermark = (target.Height - newHeight) / 2;

                    // Watermark uden filteret (rå RGB)
                    g.DrawImage(watermark, new Rectangle(xWatermark, yWatermark, newWidth, newHeight));
                    // Always encoded as PNG whatever the extension, so photo.jpg ends up holding
                    // PNG data under its old name.
                    target.Save(tempPath, ImageFormat.Png);
                }

                // Erstat original med temp-fil
                System.IO.File.Delete(targetImagePath);
                System.IO.File.Move(tempPath, targetImagePath);
            }
            catch (Exception ex)
            {
                // Debug.WriteLine is compiled only into DEBUG builds. The bare throw then rethrows
                // with the original stack trace intact.
                System.Diagnostics.Debug.WriteLine("Fejl i AddGoogleLogoInPlace: " + ex.Message);
                throw;
            }
        }



        /// <summary>
        /// Watermark size here is a percentage of the target's shorter side, not of the watermark
        /// itself, and the watermark can be rotated about the image center.
        /// </summary>
        public static void AddGoogleLogoInPlace(
            string targetImagePath,
            string logoPath,
            string watermarkPath,
            int margin = 10,
            int watermarkPercent = 30,
            float rotateAngleDegrees = 0f)
        {
            // File.Exists returns false for null or empty paths too, so those cases surface as
            // FileNotFoundException rather than ArgumentException.
            if (System.IO.File.Exists(targetImagePath) == false) throw new System.IO.FileNotFoundException(targetImagePath);
            if (System.IO.File.Exists(logoPath) == false) throw new System.IO.FileNotFoundException(logoPath);
            if (System.IO.File.Exists(watermarkPath) == false) throw new System.IO.FileNotFoundException(watermarkPath);
            if (watermarkPercent <= 0 || watermarkPercent > 100)
                throw new ArgumentOutOfRangeException(nameof(watermarkPercent), "1–100.");

            string dir = System.IO.Path.GetDirectoryName(targetImagePath);
            // This overload uses the shorter "_tmp" suffix, giving photo_tmp.jpg.
            string tempPath = System.IO.Path.Combine(dir,
                System.IO.Path.GetFileNameWithoutExtension(targetImagePath) + "_tmp" + System.IO.Path.GetExtension(targetImagePath)
            );



            using (Bitmap target = new Bitmap(targetImagePath))
            using (Image logo = Image.FromFile(logoPath))
            using (Image watermark = Image.FromFile(watermarkPath))
            using (Graphics g = Graphics.FromImage(target))
            {
                // These quality settings apply to every later DrawImage call on g, including the
                // unscaled logo. They matter most for the resized, rotated watermark.
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // Google logo (simpelt)
                int xLogo = margin;
                int yLogo = target.Height - logo.Height - margin;
                g.DrawImage(logo, xLogo, yLogo, logo.Width, logo.Height);



                // --- Watermark ---
                int maxWatermarkSize = Math.Min(target.Width, target.Height);
                // For a 1200x800 target at 30 %, the shorter side is 800, so percentSize is 240.
                int percentSize = maxWatermarkSize * watermarkPercent / 100;

                float ratio = (float)watermark.Height / (float)watermark.Width;
                int newWidth = percentSize;
                // Width is fixed to percentSize and height follows the aspect ratio. A 400x200
                // watermark becomes 240x120, while a tall 100x300 one becomes 240x720, which can
                // exceed the target's shorter side.
                int newHeight = (int)(percentSize * ratio);

                // Integer center of the target. Both the rotation pivot and the watermark
                // rectangle are built around it.
                int cx = target.Width / 2;
                int cy = target.Height / 2;

                if (rotateAngleDegrees != 0f)
                {
                    using (var m = new System.Drawing.Drawing2D.Matrix())
                    {
                        // The pivot is the target's center, so the centered watermark stays
                        // centered. Positive angles turn clockwise, because the y axis points
                        // down.
                        m.RotateAt(rotateAngleDegrees, new PointF(cx, cy));
                        g.Transform = m;
                        g.DrawImage(watermark, new Rectangle(cx - newWidth / 2, cy - newHeight / 2, newWidth, newHeight));
                        // Restores the identity transform so nothing drawn on g afterwards is
                        // rotated.
                        g.ResetTransform();
                    }
                }
                else
                {
                    // With no rotation, the watermark is drawn in the same centered rectangle as
                    // the rotated case.
                    g.DrawImage(watermark, new Rectangle(cx - newWidth / 2, cy - newHeight / 2, newWidth, newHeight));
                }

                // No format is given, so the encoder is chosen from the loaded image rather than
                // from the extension of tempPath.
                target.Save(tempPath);

            }

            // Done after disposal so the lock on the original is released, then the temp file
            // takes its name.
            System.IO.File.Delete(targetImagePath);
            System.IO.File.Move(tempPath, targetImagePath);

        }
    }
}
