/*
 * Holds an attribute's full name, its value, and a short name cut to at most five characters.
 */
namespace CYLAVIO.Models
{
    public class AttrInfo
    {
        public string shortName { get; set; }
        public string fullName { get; set; }
        public string Value { get; set; }

        public AttrInfo(string name)
        {
            fullName = name;
            shortName = fullName.Length > 5 ? fullName.Substring(0, 5).ToString() : fullName;

        }

    }

}
