/*
 * Holds the six coefficients of a world file's affine georeference (pixel sizes, rotation terms
 * and origin) as public mutable doubles.
 */
namespace CYLAVIO.Models.Bing
{
    public struct WorldFile
    {
        /// <summary>
        /// The arguments put xOrigin third, before xRotation, so positional callers must follow
        /// this order.
        /// </summary>
        public WorldFile(double xPixelSize, double yRotation, double xOrigin, double xRotation, double yPixelSize, double yOrigin)
        {
            this.XPixelSize = xPixelSize;
            this.YRotation = yRotation;
            this.XOrigin = xOrigin;
            this.XRotation = xRotation;
            this.YPixelSize = yPixelSize;
            this.YOrigin = yOrigin;
        }

        public double XPixelSize, YRotation, XOrigin, XRotation, YPixelSize, YOrigin;
    }

}
