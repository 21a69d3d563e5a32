namespace CYLAVIO.Models
{
    /// <summary>Colour indices of the CAD colour table the OSM layers are given.</summary>
    public static class Colors
    {
        public const int Red = 1;
        public const int Yellow = 2;
        public const int Green = 3;
        public const int Cyan = 4;
        public const int Blue = 5;
        public const int Magenta = 6;
        public const int White = 7;
        public const int Orange = 30;
    }

    /// <summary>Names of the layers the OSM features are drawn on.</summary>
    public static class Layer
    {
        public const string Highways = "OSM_HIGHWAYS";
        public const string Roads = "OSM_ROADS";
        public const string Water = "OSM_WATER";
        public const string Buildings = "OSM_BUILDINGS";
        public const string Landuse = "OSM_LANDUSE";
        public const string Railways = "OSM_RAILWAYS";
        public const string Forest = "OSM_FOREST";
        public const string Aeroway = "OSM_AEROWAY";
        public const string Natural = "OSM_NATURAL";
        public const string Parks = "OSM_PARKS";
        public const string Places = "OSM_PLACES";
        public const string Annotations = "OSM_ANNOTATIONS";
    }
}
