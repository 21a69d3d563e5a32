/*
 * Color index numbers used to draw road hatching, centerlines and text, several other drawn
 * elements, and table grid, header and data parts. They are mutable shorts, so every caller shares
 * one set.
 */
namespace CYLAVIO.Settings
{
    public static class SpColors
    {
        public static short RD_HATCH_COLOR = 200;
        public static short RD_CL_COLOR = 9;
        public static short RD_TEXT_COLOR = 7;
        public static short PRM_COLOR = 7;
        public static short RAMP_COLOR = 16;
        public static short ST_COLOR = 8;
        public static short WT_COLOR = 3;
        public static short LANDING_COLOR = 15;
        public static short COLUMN_COLOR = 83;
        public static short GRID_COLOR = 9;
        public static short HEADER_COLOR = 1;
        public static short DATA_COLOR = 150;
    }
}
