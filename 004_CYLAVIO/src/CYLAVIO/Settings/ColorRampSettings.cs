/*
 * Builds five integer ramps of ten entries each, once, when the class is first used, by reading
 * consecutive values from ResourceConstants. After that every caller shares the same lists, so a
 * change made to one is seen by all.
 */
using System.Collections.Generic;
using Singletons;

namespace CYLAVIO.Settings
{
    public static class ColorRampSettings
    {
        /// <summary>
        /// Offsets run from 43208 in steps of four, and each ramp takes the next ten, so ramp n
        /// (counting from 0) starts at 43208 + 40n. The fifth ramp therefore begins at 43368 and
        /// ends at 43404, and TimeSettings.timer reads the following slot, 43408.
        /// </summary>
        public static List<List<int>> ColorRamps = new List<List<int>>
        {
            new List<int>
            {
                // Any exception thrown by ReadInt32 here escapes the static initializer. The first
                // access to ColorRampSettings then fails with a TypeInitializationException
                // instead of giving a partly filled list.
                ResourceConstants.ReadInt32(43208), ResourceConstants.ReadInt32(43212), ResourceConstants.ReadInt32(43216), ResourceConstants.ReadInt32(43220), ResourceConstants.ReadInt32(43224),
                ResourceConstants.ReadInt32(43228), ResourceConstants.ReadInt32(43232), ResourceConstants.ReadInt32(43236), ResourceConstants.ReadInt32(43240), ResourceConstants.ReadInt32(43244)
            },
            new List<int>
            {
                ResourceConstants.ReadInt32(43248), ResourceConstants.ReadInt32(43252), ResourceConstants.ReadInt32(43256), ResourceConstants.ReadInt32(43260), ResourceConstants.ReadInt32(43264),
                ResourceConstants.ReadInt32(43268), ResourceConstants.ReadInt32(43272), ResourceConstants.ReadInt32(43276), ResourceConstants.ReadInt32(43280), ResourceConstants.ReadInt32(43284)
            },
            new List<int>
            {
                ResourceConstants.ReadInt32(43288), ResourceConstants.ReadInt32(43292), ResourceConstants.ReadInt32(43296), ResourceConstants.ReadInt32(43300), ResourceConstants.ReadInt32(43304),
                ResourceConstants.ReadInt32(43308), ResourceConstants.ReadInt32(43312), ResourceConstants.ReadInt32(43316), ResourceConstants.ReadInt32(43320), ResourceConstants.ReadInt32(43324)
            },
            new List<int>
            {
                ResourceConstants.ReadInt32(43328), ResourceConstants.ReadInt32(43332), ResourceConstants.ReadInt32(43336), ResourceConstants.ReadInt32(43340), ResourceConstants.ReadInt32(43344),
                ResourceConstants.ReadInt32(43348), ResourceConstants.ReadInt32(43352), ResourceConstants.ReadInt32(43356), ResourceConstants.ReadInt32(43360), ResourceConstants.ReadInt32(43364)
            },
            new List<int>
            {
                ResourceConstants.ReadInt32(43368), ResourceConstants.ReadInt32(43372), ResourceConstants.ReadInt32(43376), ResourceConstants.ReadInt32(43380), ResourceConstants.ReadInt32(43384),
                ResourceConstants.ReadInt32(43388), ResourceConstants.ReadInt32(43392), ResourceConstants.ReadInt32(43396), ResourceConstants.ReadInt32(43400), ResourceConstants.ReadInt32(43404)
            }
        };
    }
}
