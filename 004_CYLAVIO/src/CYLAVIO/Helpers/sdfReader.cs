/*
 * Keeps a file path, a header and a list of reaches, and sets properties on an object by name from
 * text through reflection. The constructor only stores the path and starts an empty reach list.
 * SetPropertyValue finds the named public property on the given type and parses the text to double
 * or int when the property has that type. Any other property type receives the raw string. A
 * missing property or text that does not parse throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CYLAVIO.Helpers
{
    public class SdfReader
    {
        public Header Header = new Header();

        public SdfReader(string filePath)
        {
            FilePath = filePath;
            Reaches = new List<Reach>();
        }

        public string FilePath { get; set; }
        public List<Reach> Reaches { get; set; }

        private void SetPropertyValue(Type reachType, object reach, string propertyName, string stringValue)
        {
            // Type.GetProperty matches public properties by exact, case-sensitive name.
            var property = reachType.GetProperty(propertyName);
            double number = 0;

            int numberWhole = 0;

            if (property != null)
            {
                if (property.PropertyType == typeof(double))
                {
                    // TryParse reads with the current culture.
                    if (double.TryParse(stringValue, out number))
                        property.SetValue(reach, number);
                    else
                        throw new Exception($"Property Value: {stringValue} was not convertable to double.");
                }
                else if (property.PropertyType == typeof(int))
                {
                    if (Int32.TryParse(stringValue, out numberWhole))
                        property.SetValue(reach, numberWhole);
                    else
                        throw new Exception($"Property Value: {stringValue} was not convertable to double.");
                }
                else
                {
                    property.SetValue(reach, stringValue);
                }
            }
            else
            {
                throw new Exception($"Property With Name: {propertyName} not found on Type: Reach");
            }
        }

        private bool containsUpperCaseCharacter(string firstWord)
        {
            // Gives true if any character is upper case. An empty string gives false.
            return firstWord.Any(char.IsUpper);
        }
    }
}
