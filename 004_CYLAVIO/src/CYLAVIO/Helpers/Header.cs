/*
 * Holds descriptive settings for a terrain and stream data set: units, terrain model, layer names,
 * projection and datum, profile count and names, an X/Y bounding box and reach and cross-section
 * counts. The constructor fills defaults so no string property starts out null.
 */
namespace CYLAVIO.Helpers;
public class Header
{
    public string Units { get; set; }
    public string DtmType { get; set; }
    public string Dtm { get; set; }

    public string StreamLayer { get; set; }

    public string CrossSectionLayer { get; set; }
    public string MapProjection { get; set; }
    public string ProjectionZone { get; set; }
    public string Datum { get; set; }
    public string VerticalDatum { get; set; }
    public int NumberOfProfiles { get; set; }
    public string ProfileNames { get; set; }
    public double Xmin { get; set; }
    public double Ymin { get; set; }
    public double Xmax { get; set; }
    public double Ymax { get; set; }
    public int NumOfReaches { get; set; } = 0;
    public int NumOfCrossSections { get; set; } = 0;
    public Header()
    {
        Units = "";
        DtmType = "";
        Dtm = "";
        StreamLayer = "";
        CrossSectionLayer = "";
        MapProjection = "";
        ProjectionZone = "";
        Datum = "";
        VerticalDatum = "";
        // Starts at 99 rather than zero, unlike the reach and cross-section counts.
        NumberOfProfiles = 99;
        ProfileNames = "";
        Xmin = 0;
        Ymin = 0;
        Xmax = 0;
        Ymax = 0;
    }


}
