using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class SectionContourViewFactory
    {
        internal static XSEC_Cont_View CreateContourView(List<Alignment> alignments, bool lines3D) => new XSEC_Cont_View(alignments, lines3D);
    }
}
