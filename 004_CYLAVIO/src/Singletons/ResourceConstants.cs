// Stand-in for the project's hidden table of numbers, which is not in the project: every id gives
// the empty value of its type (0, 0.0). Nothing is decoded and no number stands in place of the table.
namespace Singletons
{
    public static class ResourceConstants
    {
        public static int ReadInt32(int id) => 0;

        public static double ReadDouble(int id) => 0.0;

        public static float ReadSingle(int id) => 0f;

        public static int GetConstant(int id) => 0;

        public static double DoubleLiteral(int id) => 0.0;
    }
}
