// The common helpers the parallel-area command (Cadaster_Commands.ParallelArea) calls under another
// version's names, written from its calls.
using System;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Geometry;
using Singletons;

namespace CYLAVIO.Commands.Tools.Common
{
    /// <summary>The products the plug-in is sold as.</summary>
    internal enum Product { CYLAVIO, DWGMax }

    internal static class I18N
    {
        internal enum Category { ERROR, INFORMATION, QUESTION }

        /// <summary>The message of the id (a hidden string), filled with the values.</summary>
        internal static string GetString(Category category, int id, params object[] values) =>
            values.Length == 0 ? StringTable.ReadInternedString(id) : string.Format(StringTable.ReadInternedString(id), values);
    }

    internal static class Common
    {
        internal const double DOUBLE_ZERO = 0.0;
        internal const double DOUBLE_ONE = 1.0;
        internal const double DOUBLE_NEGATIVE_ONE = -1.0;

        /// <summary>The host's tolerance for equal points.</summary>
        internal static double TINY => Teigha.Geometry.Tolerance.Global.EqualPoint;

        /// <summary>The working drawing's scale (its linetype scale).</summary>
        internal static double dwgScale => HostApplicationServices.WorkingDatabase.Ltscale;

        internal static Product GetCurrentProduct() => (Product)Enum.Parse(typeof(Product), EntryPoint.prodID);

        internal static void ShowMessage(string message) => Application.ShowAlertDialog(message);

        internal static void UpdateView() => Application.UpdateScreen();

        /// <summary>Takes the segment highlights off the screen.</summary>
        internal static void ClearTransient_LineHighlight() =>
            TransientManager.CurrentTransientManager.EraseTransients(TransientDrawingMode.Highlight, 0, new IntegerCollection());

        /// <summary>Takes the previewed split lines off the screen.</summary>
        internal static void ClearTransient_BreakLines() =>
            TransientManager.CurrentTransientManager.EraseTransients(TransientDrawingMode.DirectShortTerm, 0, new IntegerCollection());

        /// <summary>The marker the parcel's extended data carries after the lot application name.</summary>
        internal static string PARCEL_PLOT_XDATA() => nameof(PARCEL_PLOT_XDATA);
    }
}

namespace CYLAVIO.Settings
{
    internal static class CYLAVIO_Settings
    {
        /// <summary>Whether the key is a confirmed licence.</summary>
        internal static bool AppLicenseKey(CYLAVIO.BRIVOBEX.SCLKEY key) => SingletonHolder07814.CheckLicense(key);
    }
}
