/*
 * Holds one shared web address, named for purchasing, as a mutable string.
 */
namespace CYLAVIO.Settings
{
    public static class URLs
    {
        public static string buyURL = "https://www.cadshop.example/#buynow";
    }
}
