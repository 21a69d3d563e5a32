using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace CYLAVIO.DoubleClickHandler
{

    public class BlockCustomCommandMapper : ICustomCommandMapper
    {
        /// <summary>
        /// The type of Entity that this mapper applies for.
        /// </summary>
        Type cEntityType;
        RXClass cEntityClass;

        Dictionary<string, string> cBlkEditCommands;

        public BlockCustomCommandMapper(Dictionary<string, string> blkEditCommands)
        {
            cEntityType = typeof(BlockReference);
            cEntityClass = RXClass.GetClass(cEntityType);
            cBlkEditCommands = blkEditCommands;
        }

        public Type EntityType
        {
            get
            {
                return cEntityType;
            }
        }

        /// <summary>
        /// This method verfies if it the DWG block object that matches with any registered command
        /// it resturnes null if there is no match (and the double-click should do nothing)
        /// </summary>
        public string GetMappedCustomCommand(ObjectId entId)
        {

            // Only entities whose runtime class is exactly BlockReference are mapped; subclasses
            // fail this equality test.
            if (entId.ObjectClass != cEntityClass)
                return null;

            var entName = ReadEffectiveName(entId);
            // The name is split at the first '_' and the rest, up to any '(', is the key, e.g.
            // "X_FIRELINE(2)" gives "FIRELINE" and "A_B_C" gives "B_C".
            var nameParts = entName.Split(new[] { '_' }, 2);
            // A name with no '_' has no key and goes straight to the xdata test.
            var keyNameWithoutPrefix = nameParts.Length > 1 ? nameParts[1].Split('(')[0] : null;  // remove the prefix  xxx_ZNCC, take out the key, or xxx_ZNCC(ZZZZ) ----> take out the (ZZZZ)

            //serch if the key...
            if (keyNameWithoutPrefix != null && cBlkEditCommands.ContainsKey(keyNameWithoutPrefix))
            {
                return cBlkEditCommands[keyNameWithoutPrefix];
            }

            // When the name gives no match, the xdata-derived value is tested for marker
            // substrings instead.
            entName = ReadFromXdataEntityPropertie(entId);
            if (entName.Contains(CYLAVIO.Settings.SpSettings.CYLAVIO_BLOCK_PREFIX_FOR_RIGHT_CLICK))
            {
                // The fireline marker is tested before the line-colour fallback, so a value
                // holding both markers opens the fireline command.
                if (entName.Contains(CYLAVIO.Settings.SpSettings.CYLAVIO_BLOCK_PREFIX_FOR_FIRELINE))
                {
                    // These indexers throw KeyNotFoundException if the table lacks the settings
                    // keys.
                    return cBlkEditCommands[CYLAVIO.Settings.SpSettings.CYLAVIO_BLOCK_PREFIX_FOR_FIRELINE];
                }
                else
                {
                    return cBlkEditCommands[CYLAVIO.Settings.SpSettings.CYLAVIO_BLOCK_PREFIX_FOR_LINECOLOR];
                }
            }

            //return null if there is no match
            return null;
        }

        /// <summary>
        /// Get the return "code" for dbBlockRef
        /// </summary>
        private string ReadEffectiveName(ObjectId entId)
        {
            string entName = "";

            using (Transaction acTrans = (entId.Database.TransactionManager.StartTransaction()))
            {
                // The object is only read, so it is opened ForRead.
                BlockReference dbBlockRef = acTrans.GetObject(entId, OpenMode.ForRead) as BlockReference;
                if (dbBlockRef.IsDynamicBlock)
                {
                    // Only the stamp block is named after its dynamic block definition; other
                    // dynamic blocks keep their reference name.
                    if (dbBlockRef.Name == CYLAVIO.Settings.SpSettings.CYLAVIO_STAMP_BLOCK_NAME)
                    {
                        var btr = acTrans.GetObject(dbBlockRef.DynamicBlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                        entName = btr.Name;
                    }
                    else
                    {
                        entName = dbBlockRef.Name;
                    }
                }
                else
                {
                    entName = dbBlockRef.Name;
                }
                acTrans.Commit();
            }



            return entName;
        }

        private string ReadFromXdataEntityPropertie(ObjectId entId)
        {
            string entName = "";

            using (Transaction acTrans = (entId.Database.TransactionManager.StartTransaction()))
            {
                BlockReference dbBlockRef = acTrans.GetObject(entId, OpenMode.ForRead) as BlockReference;
                if (dbBlockRef.IsDynamicBlock)
                {
                    if (dbBlockRef.Name == CYLAVIO.Settings.SpSettings.CYLAVIO_STAMP_BLOCK_NAME)
                    {
                        var btr = acTrans.GetObject(dbBlockRef.DynamicBlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                        entName = btr.Name;
                    }
                    else
                    {
                        entName = dbBlockRef.Name;
                    }
                }
                else
                {
                    // Symbol xdata takes precedence; without it, the presence of the other
                    // application's xdata alone marks the block as a fireline.
                    var rb = dbBlockRef.GetXDataForApplication(CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName);

                    if (rb == null)
                    {
                        rb = dbBlockRef.GetXDataForApplication(CYLAVIO.Settings.XdataApps.carto_NA_XDataAppName);
                        if (rb == null)
                        {
                            entName = string.Empty;
                        }
                        else
                        {
                            entName = CYLAVIO.Settings.SpSettings.CYLAVIO_BLOCK_PREFIX_FOR_FIRELINE;
                        }
                    }
                    else
                    {
                        TypedValue[] xDataTv = rb.AsArray();
                        // The value is the first comma-separated field of the eighth xdata item,
                        // so shorter xdata throws IndexOutOfRangeException.
                        string[] xDataObjectValue = xDataTv[7].Value.ToString().Split(',');
                        entName = xDataObjectValue[0];
                    }
                }

                acTrans.Commit();
            }

            return entName;
        }


        /// <summary>
        /// Group names never map to a command.
        /// </summary>
        public string GetMappedCustomCommand(string groupName)
        {
            return null;
        }
    }
}
