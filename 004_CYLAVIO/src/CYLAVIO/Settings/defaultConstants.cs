namespace CYLAVIO.Settings
{
    public static class defaultConstants
    {
        /// <summary>
        /// A ratio, so 0.05 means 5 percent.
        /// </summary>
        public static double maxZ_CoverageRatio = 0.05;
        public static double distInBetweenXsecs = 20.0;
        public static double txtHeight = 2.0;
        public static double ShrinkWrapValue = 1.0;

        /// <summary>
        /// The turn below which a triangle's corners are taken as clockwise and reordered; at zero
        /// the sign of the turn alone decides.
        /// </summary>
        public static double FuzzDistance = 0.0;

        /// <summary>Height taken off a triangle's corners when they are adjusted; none is set.</summary>
        public static double ZAdj = 0.0;
    }
}
