using System.Collections.Generic;

namespace Singletons
{
    internal static class BitmapEncoderFramesReader
    {
        internal static IList<System.Windows.Media.Imaging.BitmapFrame> GetFrames(System.Windows.Media.Imaging.BitmapEncoder encoder) => encoder.Frames;
    }
}
