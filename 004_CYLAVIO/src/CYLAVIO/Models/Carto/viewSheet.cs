namespace CYLAVIO.Models.Carto
{
    public static class viewSheet
    {
        /// <summary>
        /// Paper units per model unit (millimetres per metre): a viewport 200 mm wide at scale 500
        /// covers 200 * 500 / 1000 = 100 m of the model.
        /// </summary>
        public static double maxPaperSize = 1000.0;
    }
}
