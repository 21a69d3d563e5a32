/*
 * Holds one block row: name, description, category and short description.
 */
namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class rowEntry
    {
        public string blockName { get; set; }
        public string blockDescription { get; set; }
        public string category { get; set; }
        public string shortDescription { get; set; }

        /// <summary>
        /// The three-argument form reuses the description as the short description; for example,
        /// ("A", "Long text", "C") gives shortDescription "Long text".
        /// </summary>
        public rowEntry(string name, string desc, string cat)
        {
            blockName = name;
            category = cat;
            blockDescription = desc;
            shortDescription = desc;
        }

        public rowEntry(string name, string desc, string cat, string sd)
        {
            blockName = name;
            category = cat;
            blockDescription = desc;
            shortDescription = sd;
        }
    }
}
