using System.Drawing;

namespace Singletons
{
    internal static class InstanceHolder1405
    {
        internal static void Save(Bitmap bitmap, string fileName) => bitmap.Save(fileName);
    }
}
