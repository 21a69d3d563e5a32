// Stand-in for the CAD host's API (Teigha.Runtime): overrules, objects that change how the host
// treats the entities of a class. The stand-in host keeps the registrations; with no screen there
// is no drawing or highlighting for them to change.
using System.Collections.Generic;

namespace Teigha.Runtime
{
    public abstract class Overrule : RXObject
    {
        private static readonly List<KeyValuePair<RXClass, Overrule>> registered = new List<KeyValuePair<RXClass, Overrule>>();

        /// <summary>Whether the registered overrules are in force.</summary>
        public static bool Overruling { get; set; }

        public static void AddOverrule(RXClass targetClass, Overrule overrule, bool addAtLast)
        {
            var entry = new KeyValuePair<RXClass, Overrule>(targetClass, overrule);
            if (addAtLast) registered.Add(entry); else registered.Insert(0, entry);
        }

        public static void RemoveOverrule(RXClass targetClass, Overrule overrule) =>
            registered.RemoveAll(e => e.Key == targetClass && e.Value == overrule);
    }
}
