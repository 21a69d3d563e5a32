/*
 * Holds one map server's settings as freely settable strings: its name, URL and URL format, logo
 * and watermark files, provider and a bounding box.
 */
namespace CYLAVIO.Models.Bing
{
    public class MapServer
    {
        #region Members

        public string Name { get; set; }
        public string LogoPath { get; set; }
        public string UrlFormat { get; set; }
        public string LogoFile { get; set; }
        public string watermark { get; set; }
        public string logoPrint { get; set; }
        public string Url { get; set; }
        public string Provider { get; set; }
        /// <summary>
        /// The four bounds stay text, so callers must parse them before doing any arithmetic.
        /// </summary>
        public string SouthLatitude { get; set; }
        public string WestLongitude { get; set; }
        public string NorthLatitude { get; set; }
        public string EastLongitude { get; set; }

        #endregion
    }   
}
