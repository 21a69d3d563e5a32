namespace CYLAVIO.Models.Bing
{
    /// <summary>
    /// Describes one online background-map source. Every property is a plain settable string with
    /// no validation.
    /// </summary>
    public class MapServer
    {
        #region Members

        public string Name { get; set; }
        public string LogoPath { get; set; }
        public string UrlFormat { get; set; }
        public string LogoFile { get; set; }
        public string watermark { get; set; }
        public string logoPrint { get; set; }

        #endregion
    }   
}
