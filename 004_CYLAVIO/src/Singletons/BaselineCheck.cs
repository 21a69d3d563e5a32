using Teigha.DatabaseServices;

namespace Singletons
{
    /// <summary>The baseline a profile is measured along.</summary>
    internal static class BaselineCheck
    {
        /// <summary>
        /// A closed baseline has no direction from its start to its end, so the chord the profile
        /// is measured on collapses; the user is told.
        /// </summary>
        internal static void CheckBaselineClosure(Polyline baseline)
        {
            if (baseline != null && (baseline.Closed || baseline.StartPoint.IsEqualTo(baseline.EndPoint)))
                LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nThe baseline is closed.");
        }
    }
}
