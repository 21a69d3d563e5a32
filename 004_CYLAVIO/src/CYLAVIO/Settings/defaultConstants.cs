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
    }
}
