/*
 * Keeps one layout name, shared and writable by all code, that starts empty.
 */
namespace CYLAVIO.Settings
{
    public static class Layouts
    {
        public static string lastLayoutName = "";
    }
}
