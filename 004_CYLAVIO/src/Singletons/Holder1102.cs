using System.Collections.Generic;

namespace Singletons
{
    internal static class Holder1102
    {
        internal static IList<System.Windows.Media.Imaging.BitmapFrame> GetFrames(System.Windows.Media.Imaging.BitmapEncoder encoder) => encoder.Frames;
    }
}
