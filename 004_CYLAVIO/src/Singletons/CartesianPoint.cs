/*
 * Holds a mutable three-component point and maps it between frames with a seven-value set (three
 * shifts, three rotation angles, one scale) read from a TRF. Each Transform overload only reads
 * the input point and returns a new one. The three-argument overload with a flag either applies
 * rotation, scale and shift, or strips the shift and undoes the rotation and scale. The two-TRF
 * overload chains the two: it runs the forward step with the source set, then the backward step
 * with the target set.
 */
namespace Singletons
{
    /// <summary>
    /// A null point or TRF passed to any overload throws NullReferenceException on the first field
    /// read.
    /// </summary>
    internal class CartesianPoint
    {
        /// <summary>
        /// Public fields, not properties, so callers and the Transform methods set components
        /// directly.
        /// </summary>
        public double X;
        public double Y;
        public double Z;

        public CartesianPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Leaves X, Y and Z at 0.0; the Transform methods fill all three afterwards.
        /// </summary>
        public CartesianPoint() { }

        /// <summary>
        /// Uses the stored angles as they are, with no conversion factor, and a scale of a stored
        /// constant minus SC. Its rotation terms differ from the other overloads (for example, the
        /// y term of X is cos rx·sin rz − sin rx·sin ry·cos rz), so results are not
        /// interchangeable.
        /// </summary>
        public static CartesianPoint Transform(CartesianPoint point, CYLAVIO.Models.Geodetic.TRF trf)
        {
            var scale = ResourceConstants.ReadDouble(0x2BC24) - trf.SC;

            double rx = trf.RX;
            double ry = trf.RY;
            double rz = trf.RZ;

            double dx = trf.DX;
            double dy = trf.DY;
            double dz = trf.DZ;
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            CartesianPoint result = new CartesianPoint();
            // With all angles zero, each sine is 0 and each cosine is 1, so X reduces to scale·x +
            // dx; Y and Z reduce the same way.
            result.X = (scale) * (y * (System.Math.Cos(rx) * System.Math.Sin(rz) - System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Cos(rz)) + z * (System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Cos(rz) + System.Math.Sin(rx) * System.Math.Sin(rz)) + x * System.Math.Cos(ry) * System.Math.Cos(rz)) + dx;
            result.Y = (scale) * (y * (System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Sin(rz) + System.Math.Cos(rx) * System.Math.Cos(rz)) + z * (System.Math.Sin(rx) * System.Math.Cos(rz) - System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Sin(rz)) - x * System.Math.Cos(ry) * System.Math.Sin(rz)) + dy;
            result.Z = (scale) * (-y * System.Math.Sin(rx) * System.Math.Cos(ry) + z * System.Math.Cos(rx) * System.Math.Cos(ry) - x * System.Math.Sin(ry)) + dz;
            return result;
        }
        /// <summary>
        /// The angles are multiplied by a stored factor before any trigonometry. Forward multiplies
        /// the rotated point by a per-axis (scale + constant) and then adds the shift.
        /// </summary>
        public static CartesianPoint Transform(CartesianPoint point, CYLAVIO.Models.Geodetic.TRF trf, bool forward)
        {
            double rotationFactor = ResourceConstants.ReadDouble(0x2BC2C);
            double scale = (trf.SC) / ResourceConstants.ReadDouble(0x2BC34);

            double rx = trf.RX * rotationFactor;
            double ry = trf.RY * rotationFactor;
            double rz = trf.RZ * rotationFactor;

            double dx = trf.DX;
            double dy = trf.DY;
            double dz = trf.DZ;
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            CartesianPoint result = new CartesianPoint();
            if (forward)
            {
                // Forward replaces the scale from the line above with one using a different stored
                // divisor; the backward branch keeps the earlier value.
                scale = (trf.SC) / ResourceConstants.ReadDouble(0x2BC3C);
                result.X = (scale + ResourceConstants.ReadDouble(0x2BC44)) * (y * (System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Cos(rz) + System.Math.Cos(rx) * System.Math.Sin(rz)) + z * (System.Math.Sin(rx) * System.Math.Sin(rz) - System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Cos(rz)) + x * System.Math.Cos(ry) * System.Math.Cos(rz)) + dx;
                result.Y = (scale + ResourceConstants.ReadDouble(0x2BC4C)) * (y * (System.Math.Cos(rx) * System.Math.Cos(rz) - System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Sin(rz)) + z * (System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Sin(rz) + System.Math.Sin(rx) * System.Math.Cos(rz)) - x * System.Math.Cos(ry) * System.Math.Sin(rz)) + dy;
                // At zero angles and shift, a point (x, y, z) becomes ((scale + c1)·x, (scale +
                // c2)·y, (scale + c3)·z), where c1, c2 and c3 are the three stored constants.
                result.Z = (scale + ResourceConstants.ReadDouble(0x2BC54)) * (-y * System.Math.Sin(rx) * System.Math.Cos(ry) + z * System.Math.Cos(rx) * System.Math.Cos(ry) + x * System.Math.Sin(ry)) + dz;
            }
            else
            {
                // The shift has to come off before the rotation is undone, because forward added
                // it after rotating.
                double shiftedX = point.X - dx;
                double shiftedY = point.Y - dy;
                double shiftedZ = point.Z - dz;

                // These three rows are the columns of the forward matrix, that is, its transpose,
                // which inverts a rotation. Each result is divided by (constant + scale), where
                // forward multiplied.
                result.X = (shiftedX * System.Math.Cos(ry) * System.Math.Cos(rz) - shiftedY * System.Math.Cos(ry) * System.Math.Sin(rz) + shiftedZ * System.Math.Sin(ry)) / (ResourceConstants.ReadDouble(0x2BC5C) + scale);

                result.Y = (shiftedX * (System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Cos(rz) + System.Math.Cos(rx) * System.Math.Sin(rz)) + shiftedY * (System.Math.Cos(rx) * System.Math.Cos(rz) - System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Sin(rz)) - shiftedZ * System.Math.Sin(rx) * System.Math.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BC64) + scale);

                result.Z = (shiftedX * (System.Math.Sin(rx) * System.Math.Sin(rz) - System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Cos(rz)) + shiftedY * (System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Sin(rz) + System.Math.Sin(rx) * System.Math.Cos(rz)) + shiftedZ * System.Math.Cos(rx) * System.Math.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BC6C) + scale);
            }
            return result;
        }
        /// <summary>
        /// Goes from the source frame into the intermediate frame, then back out into the target
        /// frame. Both halves use the same angle factor.
        /// </summary>
        public static CartesianPoint Transform(CartesianPoint point, CYLAVIO.Models.Geodetic.TRF sourceTrf, CYLAVIO.Models.Geodetic.TRF targetTrf)
        {
            double rotationFactor = ResourceConstants.ReadDouble(0x2BC74);
            double scale = sourceTrf.SC / ResourceConstants.ReadDouble(0x2BC7C);

            double rx = sourceTrf.RX * rotationFactor;
            double ry = sourceTrf.RY * rotationFactor;
            double rz = sourceTrf.RZ * rotationFactor;

            double dx = sourceTrf.DX;
            double dy = sourceTrf.DY;
            double dz = sourceTrf.DZ;
            double x = point.X;
            double y = point.Y;
            double z = point.Z;

            CartesianPoint result = new CartesianPoint();
            // This scale is the one the forward half uses.
            scale = sourceTrf.SC / ResourceConstants.ReadDouble(0x2BC84);
            result.X = (scale + ResourceConstants.ReadDouble(0x2BC8C)) * (y * (System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Cos(rz) + System.Math.Cos(rx) * System.Math.Sin(rz)) + z * (System.Math.Sin(rx) * System.Math.Sin(rz) - System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Cos(rz)) + x * System.Math.Cos(ry) * System.Math.Cos(rz)) + dx;
            result.Y = (scale + ResourceConstants.ReadDouble(0x2BC94)) * (y * (System.Math.Cos(rx) * System.Math.Cos(rz) - System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Sin(rz)) + z * (System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Sin(rz) + System.Math.Sin(rx) * System.Math.Cos(rz)) - x * System.Math.Cos(ry) * System.Math.Sin(rz)) + dy;
            result.Z = (scale + ResourceConstants.ReadDouble(0x2BC9C)) * (-y * System.Math.Sin(rx) * System.Math.Cos(ry) + z * System.Math.Cos(rx) * System.Math.Cos(ry) + x * System.Math.Sin(ry)) + dz;

            // Copies the intermediate point into locals so that the backward half works on the
            // forward output, while result's fields are overwritten.
            x = result.X;
            y = result.Y;
            z = result.Z;
            // From here every parameter comes from targetTrf, so the source values no longer
            // affect the arithmetic.
            scale = targetTrf.SC / ResourceConstants.ReadDouble(0x2BCA4);

            rx = (targetTrf.RX * rotationFactor);
            ry = (targetTrf.RY * rotationFactor);
            rz = (targetTrf.RZ * rotationFactor);

            dx = targetTrf.DX;
            dy = targetTrf.DY;
            dz = targetTrf.DZ;
            double shiftedX = x - dx;
            double shiftedY = y - dy;
            double shiftedZ = z - dz;

            // Same transposed-rotation and divide pattern as the backward branch above. With equal
            // source and target sets, zero angles and matching per-axis constants, the point comes
            // back unchanged.
            result.X = ((shiftedX * System.Math.Cos(ry) * System.Math.Cos(rz) - shiftedY * System.Math.Cos(ry) * System.Math.Sin(rz) + shiftedZ * System.Math.Sin(ry)) / (ResourceConstants.ReadDouble(0x2BCAC) + scale));
            result.Y = ((shiftedX * (System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Cos(rz) + System.Math.Cos(rx) * System.Math.Sin(rz)) + shiftedY * (System.Math.Cos(rx) * System.Math.Cos(rz) - System.Math.Sin(rx) * System.Math.Sin(ry) * System.Math.Sin(rz)) - shiftedZ * System.Math.Sin(rx) * System.Math.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BCB4) + scale));
            result.Z = ((shiftedX * (System.Math.Sin(rx) * System.Math.Sin(rz) - System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Cos(rz)) + shiftedY * (System.Math.Cos(rx) * System.Math.Sin(ry) * System.Math.Sin(rz) + System.Math.Sin(rx) * System.Math.Cos(rz)) + shiftedZ * System.Math.Cos(rx) * System.Math.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BCBC) + scale));

            return result;
        }
    }
}
