/*
 * Builds the default mapper set, which is a single block-reference mapper holding a table from
 * name keys to suite command names. The mapper takes the part of a block's name after its first
 * '_' and before any '(' as the key, so a block named "X_FIRELINE(2)" opens
 * CYLAVIO_SUITE_OPEN_FIRELINES. Names that give no matching key fall back to the mapper's xdata
 * test.
 */
using System.Collections.Generic;

namespace CYLAVIO.DoubleClickHandler
{
    public class CustomCommandsFactory
    {
        /// <summary>
        /// Method for setting all default CustomCommandMappers
        /// </summary>
        public static CustomCommandMappers CreateDefaultCustomCommandMappers()
        {
            CustomCommandMappers result = new CustomCommandMappers();
            ICustomCommandMapper blockCCM;
            // Keys must be unique because Add throws on a duplicate, so a new entry needs a key
            // not already listed, while several keys may share one command.
            Dictionary<string, string> blkEditCommands = new Dictionary<string, string>();

            blkEditCommands.Add("LINECOLOR", "CYLAVIO_SUITE_OPEN_LINECOLORS");
            blkEditCommands.Add("FIRELINE", "CYLAVIO_SUITE_OPEN_FIRELINES");

            blkEditCommands.Add("RIGHTCLICK", "CYLAVIO_SUITE_OPEN_LAUNCH_STAMP");

            blkEditCommands.Add("VERTICEL_STARTS_WITH_CENS", "CYLAVIO_SUITE_OPEN_RUTA_PROP");  // Ruta
            blkEditCommands.Add("VERTICEL_STARTS_WITH_PERM", "CYLAVIO_SUITE_OPEN_RUTA_PROP");  // Ruta
            blkEditCommands.Add("VERTICEL_STARTS_WITH_ANCIENS", "CYLAVIO_SUITE_OPEN_RUTA_PROP");  // Ruta
            blkEditCommands.Add("VERTICEL_STARTS_WITH_OTHERS", "CYLAVIO_SUITE_OPEN_RUTA_PROP");  // Ruta
            blkEditCommands.Add("VERTICEL_STARTS_WITH_CONST", "CYLAVIO_SUITE_OPEN_RUTA_PROP");  // Ruta

            blkEditCommands.Add("HIDROLOGIA_STARTS_WITH_HIDRO_ZONE", "CYLAVIO_SUITE_OPEN_HIDROLOGIA_ZONA");  // Zona Hidro
            blkEditCommands.Add("HIDROLOGIA_STARTS_WITH_IND_ZONE", "CYLAVIO_SUITE_OPEN_HIDROLOGIA_ZONA");  // Zona Hidro
            blkEditCommands.Add("HIDROLOGIA_STARTS_WITH_ALL_ZONE", "CYLAVIO_SUITE_OPEN_HIDROLOGIA_ZONA");  // Zona Hidro
            blkEditCommands.Add("HIDROLOGIA_STARTS_WITH_SUP_HIDRO_ZONE", "CYLAVIO_SUITE_OPEN_HIDROLOGIA_ZONA");  // Zona Hidro

            // All eight symbology keys open the same inspection command.
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_A", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_GA", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_GH", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_GHT", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_H", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_HT", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_M", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");
            blkEditCommands.Add("SIMBOLOGIA_STARTS_WITH_T", "CYLAVIO_SUITE_OPEN_INSPECT_SIMBOLOGY");

            blockCCM = new BlockCustomCommandMapper(blkEditCommands);
            // The mapper is registered under BlockReference, the same type it checks entities
            // against. The collection keeps one mapper per type, so a second Add with this key
            // would throw.
            result.Add(typeof(Teigha.DatabaseServices.BlockReference), blockCCM);

            return result;
        }



    }

}
