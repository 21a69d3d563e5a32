/*
 * Converts between non-negative integers and lowercase base-36 strings using the digits 0-9 then
 * a-z. Each character's position in the table is its digit value.
 */
using System;
using System.Linq;
using System.Text;

namespace CYLAVIO.Models
{
    public class BASE36
    {
        private static readonly char[] values = "0123456789abcdefghijklmnopqrstuvwxyz".ToCharArray();

        public static long Decode(string input)
        {
            long result = 0;
            
            double i = 0;
            // Reads digits right to left with weight 36^i, so "1z" gives 35*1 + 1*36 = 71. Any
            // character outside the table, including uppercase, makes the whole result 0.
            for (int pos = input.Length - 1; pos >= 0; pos--)
            {
                var digit = input[pos];
                var index = Array.IndexOf(values, digit);
                if (index >= 0)
                    result = result + index * (long)Math.Pow(values.Length, i);
                else
                    return 0;
                i = i + 1;
            }

            return result;
        }


        /// <summary>
        /// Encode a number into base36 format
        /// </summary>
        /// <param name="input">decimal number</param>
        /// <returns>a string representation in base 36</returns>
        public static string Encode(ulong input)
        {
            StringBuilder result = new StringBuilder();
            // Emits the lowest digit first, so 0 encodes as "0" and 71 builds "z1" before Reverse
            // turns it into "1z".
            do
            {
                result.Append(values[input % (ulong)values.Length]);
                input /= (ulong)values.Length;
            }
            while (input > 0);
            return Reverse(result.ToString());
        }

        private static string Reverse(string org)
        {
            char[] arr = org.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }
    }
}
