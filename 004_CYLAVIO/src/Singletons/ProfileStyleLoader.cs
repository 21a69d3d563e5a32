using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleLoader
    {
        internal static List<ProfileStyle> GetProfileStyles(string source) => CYLAVIO.Helpers.Style_Helper.LoadProfileStyles(source);
        internal static List<ProfileStyle> Invoke(string source) => CYLAVIO.Helpers.Style_Helper.LoadProfileStyles(source);
    }
}
