/*
 * Builds the 101-entry colour palette. Create_Palette sweeps a hue from 160 down to 0 across the
 * indexes, and Convert_ESL_to_Uint32 turns each hue into a packed colour, with red in the low byte
 * and blue in the high byte; it does this only for saturation 240 and lightness 120.
 */
using System;

namespace SpectrumAnalyzer
{
    class ColorGrid
    {
        public const int PaletteSteps=101;  //一共分成101個顏色 0~0.01~0.02~...~0.99~1.0...e.g. Colour#='#005AC7'
        public const double MinimumStep=0.01; //Density上色之最小間隔

        public static uint[] Create_Palette(bool _continuousColor)
        {
            uint[] tmpPalette = new uint[PaletteSteps];
            tmpPalette[0] = 0;//黑色
            int firstIndex = 0;
            if (!_continuousColor)
            {
                firstIndex = 1;
            }
            for (int i = firstIndex; i < tmpPalette.Length; ++i)
            {
                // The hue falls linearly as i rises. For i = 90 it is 160 × 0.1 = 16, giving red
                // 255, green 6 × 16 = 96 and blue 0, packed as 96 × 256 + 255 = 24831. Index 0
                // keeps 0 only when _continuousColor is false; otherwise it gets hue 160, pure
                // blue.
                tmpPalette[i] = Convert_ESL_to_Uint32(Convert.ToByte(160 * (1 - Convert.ToDouble(i) / 100)), 240, 120);                
            }
            return tmpPalette;
        }
        static uint Convert_ESL_to_Uint32(byte E, byte S, byte L)
        {
            if (S == 240 && L == 120)
            {
                byte R = 0, G = 0, B = 0;
                // Round(4 × 255 / 160) = Round(6.375) = 6, so a ramp tops out at 6 × 40 = 240
                // rather than 255 at the edge of each 40-wide band.
                double PieceUnit = Math.Round(4 * Convert.ToDouble(256 - 1) / 160);
               
                if (E <= 40 && E >= 0)
                {
                    R = 255;
                    G = Convert.ToByte(PieceUnit * E);
                    B = 0;
                }
                else if (E > 40 && E <= 80)
                {
                    R = Convert.ToByte(PieceUnit * (80 - E));
                    G = 255;
                    B = 0;
                }
                else if (E > 80 && E <= 120)
                {
                    R = 0;
                    G = 255;
                    B = Convert.ToByte(PieceUnit * (E - 80));
                }
                else if (E > 120 && E <= 160)
                {
                    R = 0;
                    G = Convert.ToByte(PieceUnit * (160 - E));
                    B = 255;
                }              

                return Convert.ToUInt32(B * 256 * 256 + G * 256 + R);
            }
            else
                return 0;
        }
    }
}
