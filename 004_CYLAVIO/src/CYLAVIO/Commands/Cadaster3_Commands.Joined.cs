// The names the GML export reads as its own members, which no file of the project holds.
namespace CYLAVIO.Commands
{
    public partial class Cadaster3_Commands
    {
        // The GML export's messages (each caption is its own name), file names and where the
        // drawing keeps its coordinate system.
        private static readonly string ERR_LSCAL = EntryPoint.readLangValue(nameof(ERR_LSCAL));
        private static readonly string WRR_CPRI = EntryPoint.readLangValue(nameof(WRR_CPRI));
        private static readonly string MSG_NUSSD = EntryPoint.readLangValue(nameof(MSG_NUSSD));
        private static readonly string OCM_LNCA = EntryPoint.readLangValue(nameof(OCM_LNCA));
        private static readonly string MSG_PIO = EntryPoint.readLangValue(nameof(MSG_PIO));
        private static readonly string ERR_NDLF = EntryPoint.readLangValue(nameof(ERR_NDLF));
        private static readonly string GML_SAVE_TITLE = EntryPoint.readLangValue(nameof(GML_SAVE_TITLE));
        private const string GML_EXT = "gml";
        private const string GML_FILTER = "GML (*.gml)|*.gml";
        private const string LOTS_SHP_NAME = "lots.shp";
        private const string PROJ_DICT_NAME = Constants.Dictionary.Name;
        private const string PROJ_XREC_KEY = Constants.Dictionary.Key;
    }
}
