using System;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TinHelper
    {
        /// <summary>
        /// The TIN an entity belongs to, from its TIN xdata: the surface name and the two reals that
        /// follow it (zero where the record holds no real there).
        /// </summary>
        internal static (string, double, double) GetTinDataFromEntity(ObjectId id)
        {
            TypedValue[] values = id.getXdata(CYLAVIO.Settings.XdataApps.xDataTinApp)?.AsArray();
            if (values == null || values.Length < 2) return (null, 0, 0);
            double first = values.Length > 2 && values[2].Value is double a ? a : 0;
            double second = values.Length > 3 && values[3].Value is double b ? b : 0;
            return (Convert.ToString(values[1].Value), first, second);
        }
    }
}
