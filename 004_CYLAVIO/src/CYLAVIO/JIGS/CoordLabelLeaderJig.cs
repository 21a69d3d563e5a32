using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.JIGS
{
    /// <summary>
    /// The multileader jig for coordinate labels: the callout jig with the label's text height.
    /// </summary>
    internal class CoordLabelLeaderJig : MLeaderJig
    {
        public CoordLabelLeaderJig(string text, double textHeight) : base(text)
        {
            MLeader leader = (MLeader)Entity;
            MText mtext = leader.MText;
            mtext.TextHeight = textHeight;
            leader.MText = mtext;
        }
    }
}
