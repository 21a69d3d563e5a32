using System;

namespace CYLAVIO.Extensions
{
    public static class StringExtensions
    {
        /// <summary>The enum member of that name; throws when there is none.</summary>
        public static T ToEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
