using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    /// <summary>
    /// The chainage ruler's options as CrossSectionDrawer and its proxies read them: the alignment
    /// to mark (by name, among Alignments), the start chainage, the major interval, tick length,
    /// label height, offset and format, and whether minor ticks are drawn.
    /// </summary>
    internal class RulerOptions
    {
        public List<Alignment> Alignments { get; set; } = new List<Alignment>();
        public string AlignmentName { get; set; }
        public double StartChainage { get; set; }
        public double Interval { get; set; }
        public double TickLength { get; set; }
        public double TextHeight { get; set; }
        public double TextOffset { get; set; }
        public string Format { get; set; }
        public bool ShowMinorTicks { get; set; }
    }
}
