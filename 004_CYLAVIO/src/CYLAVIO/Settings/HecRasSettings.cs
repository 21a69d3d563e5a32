/*
 * Names the layers and text style used for HEC-RAS output, and assureSettings prepares the active
 * drawing for them. It ensures three layers exist, registers the HecRas application name and
 * creates the text style, storing its id. HECRAS_TSid holds a usable id only after assureSettings
 * has run.
 */
using CYLAVIO.Settings;
using Teigha.DatabaseServices;

namespace CYLAVIO.Settings;

public static class HecRasSettings
{
    public static string ReachLayer = Singletons.StringTable.ReadInternedString(72107);

    public static string CrossSectionLayer = Singletons.StringTable.ReadInternedString(72132);

    public static string TextLayer = Singletons.StringTable.ReadInternedString(72167);

    public static string HECRAS_TS = Singletons.StringTable.ReadInternedString(72192);

    /// <summary>
    /// Starts as the id made by Singletons.NullObjectIdFactory and is replaced on each
    /// assureSettings call.
    /// </summary>
    public static ObjectId HECRAS_TSid = Singletons.NullObjectIdFactory.CreateObjectId();

    public static void assureSettings()
    {
        Singletons.DrawingLayerCreator.EnsureLayer(ReachLayer, Singletons.ResourceConstants.ReadInt32(43160) != 0, (short)Singletons.ResourceConstants.ReadInt32(43164));
        Singletons.DrawingLayerCreator.EnsureLayer(CrossSectionLayer, Singletons.ResourceConstants.ReadInt32(43168) != 0, (short)Singletons.ResourceConstants.ReadInt32(43172));
        Singletons.DrawingLayerCreator.EnsureLayer(TextLayer, Singletons.ResourceConstants.ReadInt32(43176) != 0, (short)Singletons.ResourceConstants.ReadInt32(43180));
        // The application name must be registered in the drawing before extended data under that
        // name can be attached to entities.
        Singletons.RegAppEnsurer.RegisterApplication(XdataApps.HecRasApp);
        HECRAS_TSid = Singletons.ObjectIdResolver.GetObjectId(Singletons.TextStyleDataFactory.CreateTextStyleData(HECRAS_TS, Singletons.StringTable.ReadInternedString(72096), Singletons.ResourceConstants.ReadInt32(43184) != 0, Singletons.ResourceConstants.ReadInt32(43188) != 0, Singletons.ResourceConstants.ReadDouble(43192), Singletons.ResourceConstants.ReadDouble(43200)));
    }
}
