/*
 * Tracks the cursor for a coordinate display: each point-monitor event yields a picked point,
 * which is moved through the inverse of the current user coordinate system and then transformed
 * from the source projection to the target projection, or onto the source when no target is set.
 */
using LanlaZa.EditorInput;
using Singletons;
using CYLAVIO.Models.Geodetic;
using System.Windows.Forms;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class TrackCoord_Form : UserControl
    {
        private void OnPointMonitor(object senderObj, PointMonitorEventArgs e)
        {
            var ed = senderObj as Editor;
            if (ed == null)
                return;

            // Events whose history equals this constant end here, before any transform work.
            if ((int)e.Context.History == ResourceConstants.GetConstant(36508))
                return;

            var mat = ed.CurrentUserCoordinateSystem;
            var xfrm = mat.Inverse();
            // When the masked history bits exceed the threshold, the object-snapped point is used;
            // otherwise the computed cursor point is used.
            var pickPoint = ((int)e.Context.History & ResourceConstants.GetConstant(36512)) > ResourceConstants.GetConstant(36516) ? e.Context.ObjectSnappedPoint : e.Context.ComputedPoint;
            var userPt = pickPoint.TransformBy(xfrm);
            try
            {
                if (sPrj == null) return;
                if (sPrj != null)
                {
                    var sProjPt = new projXY(userPt.X, userPt.Y);
                    var hasHgt = ResourceConstants.GetConstant(36520) != 0;
                    if (tPrj != null)
                    {
                        var hgtChk = tPrj != null ? true : false;
                        var (tProjPt, msg) = CYLAVIO.Base_Class.IncLib.CoordHandler.CoordTrans(sPrj, tPrj, sProjPt, SourceLannodex, TargetLannodex);
                        LabelApi(msg);
                        XYMark(hasHgt, hgtChk, Name, tName);
                    }
                    else
                    {
                        // With no target projection, the source is transformed onto itself, so a
                        // message still reaches the label.
                        var (tProjPt, msg) = CYLAVIO.Base_Class.IncLib.CoordHandler.CoordTrans(sPrj, sPrj, sProjPt, SourceLannodex, SourceLannodex);
                        LabelApi(msg);
                        HgtLabelApi(ResourceConstants.GetConstant(36524) != 0, StringTable.Lookup(33022));
                        XYMark(hasHgt, ResourceConstants.GetConstant(36528) != 0, Name, "");
                    }
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Only NotApplicable is swallowed; any other Teigha error is rethrown.
                if (ex.ErrorStatus != ErrorStatus.NotApplicable) throw;
            }
        }
    }
}
