/*
 * Holds one command mapper per entity type and asks them in turn which command a double-clicked
 * entity should run.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CYLAVIO.DoubleClickHandler
{
    public class CustomCommandMappers : Dictionary<Type, ICustomCommandMapper>
    {
        public CustomCommandMappers() : base() { }



        // Get the command associated to the click object
        public string getclass(ObjectId entId)
        {
            string cmd = null;
            foreach (var pair in this)
            {
                ICustomCommandMapper ccm = pair.Value;
                // The first non-null answer wins; null means no mapper matched.
                if ((cmd = ccm.GetMappedCustomCommand(entId)) != null)
                    break;
            }
            return cmd;
        }
    }
}
