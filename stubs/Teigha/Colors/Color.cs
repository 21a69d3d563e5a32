// Stand-in for the CAD host's API (Teigha.Colors): entity colours, by index of the host's 256-colour
// palette (ACI), by true colour, by layer or by block.
using System;

namespace Teigha.Colors
{
    public enum ColorMethod : byte
    {
        ByLayer = 0xC0,
        ByBlock = 0xC1,
        ByColor = 0xC2,
        ByAci = 0xC3
    }

    public sealed class Color
    {
        /// <summary>A colour by layer.</summary>
        public Color() : this(ColorMethod.ByLayer, 256, 255, 255, 255) { }

        private Color(ColorMethod method, short index, byte red, byte green, byte blue)
        {
            ColorMethod = method;
            this.index = index;
            Red = red;
            Green = green;
            Blue = blue;
        }

        private readonly short index;

        public ColorMethod ColorMethod { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }

        /// <summary>The palette index: 0 by block, 256 by layer, the nearest palette entry for a true colour.</summary>
        public short ColorIndex =>
            ColorMethod == ColorMethod.ByBlock ? (short)0 :
            ColorMethod == ColorMethod.ByLayer ? (short)256 :
            ColorMethod == ColorMethod.ByColor ? EntityColor.LookUpAci(Red, Green, Blue) : index;

        /// <summary>The colour's RGB parts packed as 0xRRGGBB.</summary>
        public int Rgb => (Red << 16) | (Green << 8) | Blue;

        public System.Drawing.Color ColorValue => System.Drawing.Color.FromArgb(Red, Green, Blue);

        public bool IsByAci => ColorMethod == ColorMethod.ByAci;
        public bool IsByColor => ColorMethod == ColorMethod.ByColor;
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer || (ColorMethod == ColorMethod.ByAci && index == 256);
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock || (ColorMethod == ColorMethod.ByAci && index == 0);
        /// <summary>The by-block colour (palette index 0).</summary>
        public bool IsByBlockColor => IsByBlock;
        /// <summary>The by-layer colour (palette index 256).</summary>
        public bool IsLayerZeroColor => IsByLayer;

        public static Color FromRgb(byte red, byte green, byte blue) => new Color(ColorMethod.ByColor, 0, red, green, blue);

        public static Color FromColor(System.Drawing.Color color) => FromRgb(color.R, color.G, color.B);

        /// <summary>A colour by index (ByAci), by layer or by block; the RGB parts come from the palette.</summary>
        public static Color FromColorIndex(ColorMethod method, short colorIndex)
        {
            if (method == ColorMethod.ByLayer) colorIndex = 256;
            if (method == ColorMethod.ByBlock) colorIndex = 0;
            int rgb = colorIndex > 0 && colorIndex < 256 ? EntityColor.LookUpRgb((byte)colorIndex) : 0xFFFFFF;
            return new Color(method, colorIndex, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        /// <summary>The palette colour of the index packed as 0x00BBGGRR (red in the low byte).</summary>
        public static int ColorIndexToColor(short colorIndex)
        {
            int rgb = EntityColor.LookUpRgb((byte)colorIndex);
            return ((rgb & 0xFF) << 16) | (rgb & 0xFF00) | ((rgb >> 16) & 0xFF);
        }

        public override bool Equals(object obj) =>
            obj is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.Red == Red && c.Green == Green && c.Blue == Blue;
        public override int GetHashCode() => ((int)ColorMethod << 24) ^ (Red << 16) ^ (Green << 8) ^ Blue ^ ColorIndex;

        public override string ToString() =>
            IsByLayer ? "BYLAYER" : IsByBlock ? "BYBLOCK" : IsByColor ? Red + "," + Green + "," + Blue : ColorIndex.ToString();
    }

    public struct EntityColor
    {
        /// <summary>
        /// The palette colour of an index, packed as 0xRRGGBB. 1-9 are the named colours (red, yellow,
        /// green, cyan, blue, magenta, white, dark and light grey); 10-249 run round the colour wheel in
        /// 24 hues of 15 degrees, ten shades each (five brightnesses, full and half saturation);
        /// 250-255 are greys from dark to white.
        /// </summary>
        public static int LookUpRgb(byte colorIndex)
        {
            switch (colorIndex)
            {
                case 0: return 0x000000;
                case 1: return 0xFF0000;
                case 2: return 0xFFFF00;
                case 3: return 0x00FF00;
                case 4: return 0x00FFFF;
                case 5: return 0x0000FF;
                case 6: return 0xFF00FF;
                case 7: return 0xFFFFFF;
                case 8: return 0x808080;
                case 9: return 0xC0C0C0;
            }
            if (colorIndex >= 250)
            {
                int g = (int)Math.Round(51 + (colorIndex - 250) * 40.8);
                return (g << 16) | (g << 8) | g;
            }
            double hue = (colorIndex / 10 - 1) * 15.0;
            int shade = colorIndex % 10;
            double value = new[] { 1.0, 0.8, 0.6, 0.5, 0.3 }[shade / 2];
            double saturation = shade % 2 == 0 ? 1.0 : 0.5;
            return HsvToRgb(hue, saturation, value);
        }

        private static int HsvToRgb(double hue, double saturation, double value)
        {
            double c = value * saturation, h = hue / 60.0;
            double x = c * (1 - Math.Abs(h % 2 - 1)), m = value - c;
            double r, g, b;
            if (h < 1) { r = c; g = x; b = 0; }
            else if (h < 2) { r = x; g = c; b = 0; }
            else if (h < 3) { r = 0; g = c; b = x; }
            else if (h < 4) { r = 0; g = x; b = c; }
            else if (h < 5) { r = x; g = 0; b = c; }
            else { r = c; g = 0; b = x; }
            int R = (int)Math.Round((r + m) * 255), G = (int)Math.Round((g + m) * 255), B = (int)Math.Round((b + m) * 255);
            return (R << 16) | (G << 8) | B;
        }

        /// <summary>The palette index (1-255) nearest to the colour.</summary>
        public static byte LookUpAci(byte red, byte green, byte blue)
        {
            byte best = 7;
            int bestD = int.MaxValue;
            for (int i = 1; i < 256; i++)
            {
                int rgb = LookUpRgb((byte)i);
                int dr = ((rgb >> 16) & 0xFF) - red, dg = ((rgb >> 8) & 0xFF) - green, db = (rgb & 0xFF) - blue;
                int d = dr * dr + dg * dg + db * db;
                if (d < bestD) { bestD = d; best = (byte)i; }
            }
            return best;
        }
    }
}
