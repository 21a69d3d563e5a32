using System;

namespace CYLAVIO.Extensions
{
    internal static class Assert
    {
        public static void IsNotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }
}
