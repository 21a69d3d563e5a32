namespace Singletons
{
    internal static class Holder1102
    {
        internal static System.Windows.Media.Imaging.BitmapFrameCollection GetFrames(System.Windows.Media.Imaging.BitmapEncoder encoder) => encoder.Frames;
    }
}
