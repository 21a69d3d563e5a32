namespace Singletons
{
    internal static class LasPointBufferReader
    {
        internal static int GetCoordinates(laszip.net.laszip_dll reader, double[] coordinates) => reader.laszip_get_coordinates(coordinates);
    }
}
