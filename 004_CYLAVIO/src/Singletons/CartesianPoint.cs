namespace Singletons
{
    /// <summary>
    /// Mutable point with public fields. The Transform overloads never modify their input point and
    /// always return a new instance.
    /// </summary>
    internal class CartesianPoint
    {
        public double X;
        public double Y;
        public double Z;

        public CartesianPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public CartesianPoint() { }

        /// <summary>
        /// Applies the rotation, the scale and then the shift in a single pass. The angles from trf
        /// go straight into the Sin and Cos calls with no conversion factor, unlike in the other
        /// overloads. So the caller must supply them in whatever unit those calls expect.
        /// </summary>
        public static CartesianPoint Transform(CartesianPoint point, CYLAVIO.Models.Geodetic.TRF trf)
        {
            // Here the scale comes from subtracting trf.SC from a stored constant. The other
            // overloads divide SC by a constant instead, so trf values tuned for one overload do
            // not carry over to another.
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
            result.X = (scale) * (y * (CosineCalculator.Cos(rx) * SineCalculator.Sin(rz) - SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz)) + z * (CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz) + SineCalculator.Sin(rx) * SineCalculator.Sin(rz)) + x * CosineCalculator.Cos(ry) * CosineCalculator.Cos(rz)) + dx;
            result.Y = (scale) * (y * (SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz) + CosineCalculator.Cos(rx) * CosineCalculator.Cos(rz)) + z * (SineCalculator.Sin(rx) * CosineCalculator.Cos(rz) - CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz)) - x * CosineCalculator.Cos(ry) * SineCalculator.Sin(rz)) + dy;
            result.Z = (scale) * (-y * SineCalculator.Sin(rx) * CosineCalculator.Cos(ry) + z * CosineCalculator.Cos(rx) * CosineCalculator.Cos(ry) - x * SineCalculator.Sin(ry)) + dz;
            return result;
        }
        /// <summary>
        /// With forward set, the point is rotated, scaled and then shifted. Otherwise the same
        /// steps are undone in reverse order: shift, then rotation and scale.
        /// </summary>
        public static CartesianPoint Transform(CartesianPoint point, CYLAVIO.Models.Geodetic.TRF trf, bool forward)
        {
            // Every rotation angle is multiplied by this factor before any trigonometry is
            // applied.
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
            // The scale reassigned below applies only in this branch. The inverse branch keeps the
            // value computed from the earlier constant.
            if (forward)
            {
                // Each axis adds its own stored constant to this scale, so the three axes may be
                // scaled differently.
                scale = (trf.SC) / ResourceConstants.ReadDouble(0x2BC3C);
                result.X = (scale + ResourceConstants.ReadDouble(0x2BC44)) * (y * (SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz) + CosineCalculator.Cos(rx) * SineCalculator.Sin(rz)) + z * (SineCalculator.Sin(rx) * SineCalculator.Sin(rz) - CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz)) + x * CosineCalculator.Cos(ry) * CosineCalculator.Cos(rz)) + dx;
                result.Y = (scale + ResourceConstants.ReadDouble(0x2BC4C)) * (y * (CosineCalculator.Cos(rx) * CosineCalculator.Cos(rz) - SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz)) + z * (CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz) + SineCalculator.Sin(rx) * CosineCalculator.Cos(rz)) - x * CosineCalculator.Cos(ry) * SineCalculator.Sin(rz)) + dy;
                result.Z = (scale + ResourceConstants.ReadDouble(0x2BC54)) * (-y * SineCalculator.Sin(rx) * CosineCalculator.Cos(ry) + z * CosineCalculator.Cos(rx) * CosineCalculator.Cos(ry) + x * SineCalculator.Sin(ry)) + dz;
            }
            else
            {
                // The shift has to be removed before un-rotating. The forward path adds the shift
                // last, so the inverse must take it off first.
                double shiftedX = point.X - dx;
                double shiftedY = point.Y - dy;
                double shiftedZ = point.Z - dz;

                // Each inverse coefficient row is a column of the forward matrix, which means the
                // matrix is transposed. The transpose only undoes the rotation while that matrix
                // stays orthogonal, so if you edit the forward terms, you must edit these in step.
                // Each axis also divides by its own constant plus scale. If that sum is zero,
                // double arithmetic yields infinity or NaN rather than throwing an exception.
                result.X = (shiftedX * CosineCalculator.Cos(ry) * CosineCalculator.Cos(rz) - shiftedY * CosineCalculator.Cos(ry) * SineCalculator.Sin(rz) + shiftedZ * SineCalculator.Sin(ry)) / (ResourceConstants.ReadDouble(0x2BC5C) + scale);

                result.Y = (shiftedX * (SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz) + CosineCalculator.Cos(rx) * SineCalculator.Sin(rz)) + shiftedY * (CosineCalculator.Cos(rx) * CosineCalculator.Cos(rz) - SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz)) - shiftedZ * SineCalculator.Sin(rx) * CosineCalculator.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BC64) + scale);

                result.Z = (shiftedX * (SineCalculator.Sin(rx) * SineCalculator.Sin(rz) - CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz)) + shiftedY * (CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz) + SineCalculator.Sin(rx) * CosineCalculator.Cos(rz)) + shiftedZ * CosineCalculator.Cos(rx) * CosineCalculator.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BC6C) + scale);
            }
            return result;
        }
        /// <summary>
        /// Moves a point forward through sourceTrf and then back out through targetTrf. Both stages
        /// use the same formulas as the two branches of the bool overload.
        /// </summary>
        public static CartesianPoint Transform(CartesianPoint point, CYLAVIO.Models.Geodetic.TRF sourceTrf, CYLAVIO.Models.Geodetic.TRF targetTrf)
        {
            // The same rotation factor is reused for the target angles further down.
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
            // This replaces the scale from the line above before it is ever read. It is the same
            // pattern as the forward branch of the bool overload.
            scale = sourceTrf.SC / ResourceConstants.ReadDouble(0x2BC84);
            result.X = (scale + ResourceConstants.ReadDouble(0x2BC8C)) * (y * (SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz) + CosineCalculator.Cos(rx) * SineCalculator.Sin(rz)) + z * (SineCalculator.Sin(rx) * SineCalculator.Sin(rz) - CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz)) + x * CosineCalculator.Cos(ry) * CosineCalculator.Cos(rz)) + dx;
            result.Y = (scale + ResourceConstants.ReadDouble(0x2BC94)) * (y * (CosineCalculator.Cos(rx) * CosineCalculator.Cos(rz) - SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz)) + z * (CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz) + SineCalculator.Sin(rx) * CosineCalculator.Cos(rz)) - x * CosineCalculator.Cos(ry) * SineCalculator.Sin(rz)) + dy;
            result.Z = (scale + ResourceConstants.ReadDouble(0x2BC9C)) * (-y * SineCalculator.Sin(rx) * CosineCalculator.Cos(ry) + z * CosineCalculator.Cos(rx) * CosineCalculator.Cos(ry) + x * SineCalculator.Sin(ry)) + dz;

            // The forward result must be copied into x, y and z before the fields of result are
            // overwritten below. Otherwise the inverse stage would read values it has half
            // replaced.
            x = result.X;
            y = result.Y;
            z = result.Z;
            // From here on, every variable is rebound to targetTrf. No source parameter is used in
            // the second stage.
            scale = targetTrf.SC / ResourceConstants.ReadDouble(0x2BCA4);

            rx = (targetTrf.RX * rotationFactor);
            ry = (targetTrf.RY * rotationFactor);
            rz = (targetTrf.RZ * rotationFactor);

            dx = targetTrf.DX;
            dy = targetTrf.DY;
            dz = targetTrf.DZ;
            // As in the single inverse, the shift is removed first and then the transposed
            // rotation and the per-axis scale are applied.
            double shiftedX = x - dx;
            double shiftedY = y - dy;
            double shiftedZ = z - dz;

            result.X = ((shiftedX * CosineCalculator.Cos(ry) * CosineCalculator.Cos(rz) - shiftedY * CosineCalculator.Cos(ry) * SineCalculator.Sin(rz) + shiftedZ * SineCalculator.Sin(ry)) / (ResourceConstants.ReadDouble(0x2BCAC) + scale));
            result.Y = ((shiftedX * (SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz) + CosineCalculator.Cos(rx) * SineCalculator.Sin(rz)) + shiftedY * (CosineCalculator.Cos(rx) * CosineCalculator.Cos(rz) - SineCalculator.Sin(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz)) - shiftedZ * SineCalculator.Sin(rx) * CosineCalculator.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BCB4) + scale));
            result.Z = ((shiftedX * (SineCalculator.Sin(rx) * SineCalculator.Sin(rz) - CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * CosineCalculator.Cos(rz)) + shiftedY * (CosineCalculator.Cos(rx) * SineCalculator.Sin(ry) * SineCalculator.Sin(rz) + SineCalculator.Sin(rx) * CosineCalculator.Cos(rz)) + shiftedZ * CosineCalculator.Cos(rx) * CosineCalculator.Cos(ry)) / (ResourceConstants.ReadDouble(0x2BCBC) + scale));

            return result;
        }
    }
}
