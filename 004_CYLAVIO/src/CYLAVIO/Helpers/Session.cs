using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LanlaZa.ApplicationServices;

namespace CYLAVIO
{
    /// <summary>
    /// The working session: the active drawing and the profile type set, an XML file of named
    /// values (one element a value under the root) that the profile styles read.
    /// </summary>
    public static class Session
    {
        private static XDocument typeSet;

        public static Document CurrentDocument => Application.DocumentManager.MdiActiveDocument;

        /// <summary>Where the type set file is kept: the program's folder in the user's application data.</summary>
        public static string Get_TYPESET_LOC()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CYLAVIO");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "TypeSet.xml");
        }

        /// <summary>Loads the type set into the session from the file named (the type set file when none is named).</summary>
        public static void Write_TypeSetFromFile(string path)
        {
            typeSet = XDocument.Load(string.IsNullOrEmpty(path) ? Get_TYPESET_LOC() : path);
        }

        /// <summary>The value stored under the name; the file is loaded on first use.</summary>
        public static string Read_TypeSet(string name)
        {
            if (typeSet == null) Write_TypeSetFromFile(null);
            return typeSet.Root.Elements().First(e => e.Name.LocalName == name).Value;
        }
    }
}
