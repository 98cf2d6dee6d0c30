/*
 * Keeps a smoothed hit map of trace values for the density display. Density_Parameter_Initialize
 * sizes the map as 80 rows by the column count and publishes the row and column coordinate arrays.
 * Make_yDensity blends one sample per call into the column at its point index, and
 * Assign_to_yDensityObject publishes a snapshot. The column count used at initialisation must
 * match the _points that later calls pass in.
 */
using System;

namespace SpectrumAnalyzer.Density
{
    public class DensityFunction
    {
        private const int DensityDepth = 80;
        private const double DensityMinPixel = 1;

        public static double[] EscapeFactorCoefficient = { 1.5, 3, 6 };
        public static readonly string[] DensityDescription = { "Low", "Normal", "High" };
        public static object xDensityObject = null;
        public static object yDensityObject = null;
        public static object zDensityObject = null;
        static System.Collections.Generic.List<double> yDensity = new System.Collections.Generic.List<double>();
        private static double EscapeFactor = 0.01;
        
        private static byte[] Get_Color_Bit(double _rawData)
        {
            byte[] drawArray = new byte[DensityDepth];
                        
            // The row is the rounded negated raw value, clamped to 0 through 79: -23.4 gives row
            // 23, 5 gives 0 and -100 gives 79.
            int colorIndex = Convert.ToInt32(Math.Round( 0 - _rawData));
            if (colorIndex >= DensityDepth)
            {
                colorIndex = DensityDepth - 1;
            }
            if (colorIndex < 0)
            {
                colorIndex = 0;
            }

            drawArray[colorIndex] = 1;
            
            return drawArray;
        }

        public static void Density_Parameter_Initialize( double _bottomAxisMaximum, double _leftAxisMaximum)
        {
            // For 3 columns this gives 3 × 80 + 1 = 241 points. The last one stays at 0 in both
            // coordinate arrays and in yDensity.
            int resultPoints = Convert.ToInt32(_bottomAxisMaximum * DensityDepth + DensityMinPixel);
            double[] x = new double[resultPoints];
            double[] z = new double[resultPoints];

            yDensity.Clear();

            int index = 0;
            double yValue = _leftAxisMaximum - DensityMinPixel;
            for (int m = 0; m < DensityDepth; ++m)
            {
                for (int n = 0; n < _bottomAxisMaximum; ++n)
                {
                    x[index] = yValue;
                    z[index] = n;
                    yDensity.Add(0);
                    ++index;//寫新位置
                }
                --yValue;
            }
            // Density[index] 指向最後一個資料
            yDensity.Add(0);
            zDensityObject = x;
            xDensityObject = z;//目前z，x兩軸資料相同 相反而已

        }

        public static void Make_yDensity( double _rawData, int _pointIndex, int _points, DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            byte[] changeToColor = Get_Color_Bit(_rawData);
            
            for (int n = 0; n < DensityDepth; ++n)
            {
                int densityPosition = n * _points + _pointIndex;
                // Each cell decays by 1% per call and gains 0.01 × coefficient when hit. With
                // coefficient 3, a first hit gives 0.03 and a miss then gives 0.0297; under
                // constant hits the cell tends towards 3. The coefficient index must be 0, 1 or 2.
                yDensity[densityPosition] = yDensity[densityPosition] * (1 - EscapeFactor) + changeToColor[n] * EscapeFactor * EscapeFactorCoefficient[_DORMEVANDongle.VSA2017Para.DensityEscapeFactorCoefficientIndex];
                if (yDensity[densityPosition] < ColorGrid.MinimumStep)
                {
                    yDensity[densityPosition] = 0;
                }

            }
        }

        public static void Assign_to_yDensityObject()
        {
            // ToArray copies the list, so later Make_yDensity calls do not change the published
            // array until this runs again.
            yDensityObject = yDensity.ToArray();
        }
    }
}
