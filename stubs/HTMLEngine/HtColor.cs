// Stands in for HTMLEngine's colour value, read from "#RRGGBB" or "#RRGGBBAA".
using System;
using System.Globalization;

namespace HTMLEngine
{
    public struct HtColor
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public static HtColor Parse(string text)
        {
            string hex = text.TrimStart('#');
            uint v = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length <= 6)
            {
                v = (v << 8) | 0xFF;
            }
            return new HtColor { R = (byte)(v >> 24), G = (byte)(v >> 16), B = (byte)(v >> 8), A = (byte)v };
        }
    }
}
