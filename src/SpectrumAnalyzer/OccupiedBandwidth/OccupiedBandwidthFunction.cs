/*
 * Finds the narrowest run of points around the spectrum's power midpoint that holds a chosen
 * percentage of total power. OccupiedBandwidth_Initialize must run first: it sets Points from the
 * attached model, resets the window to the full trace and, for VSA2017, stores the static
 * rbwFactor. Calculate_OccupiedBandwidth then converts each dB sample to linear power after
 * subtracting rbwFactor. It locates the cumulative half-power index and widens a window one index
 * per side until the requested share is reached. The result is left in the Coordinate pair of the
 * info object passed in.
 */
using System;
using System.Windows.Forms;
using SpectrumAnalyzer.OccupiedBandwidth;
using DongleParameter;

namespace SpectrumAnalyzer.OccupiedBandwidth
{
    /// <summary>
    /// Settings and result of one occupied bandwidth measurement; Ratio is a percentage and
    /// Coordinate holds the inclusive left and right indices of the window.
    /// </summary>
    public class OccupiedBandwidthInfo
    {
        public bool Enable;
        public int SeriesIndex; //"Current","Average","Max"
        public double Ratio;
        /// <summary>
        /// The Points means the length of the segment that belongs to occupiedBandwidth, rather than the total length..
        /// </summary>
        public int Points;
        public int[] Coordinate = new int[2];

        //Function
        public OccupiedBandwidthInfo()
        {
            Enable = false;
            SeriesIndex = 0; //Option:"Current","Average","Max","Reference"
            Ratio = 70; //Option: 20%-99%
            Points = 0;
            Coordinate[0] = 0; Coordinate[1] = 0;
        }
    }

    public class OccupiedBandwidthFunction
    {
        /// <summary>
        /// Shared by all callers and set only in the VSA2017 branch, so a DORMEVAN2012 measurement
        /// reuses whatever value was stored before, 0.0 at start.
        /// </summary>
        private static double rbwFactor = 0.0;
        /// <summary>
        /// Shared default instance that callers can pass to both methods.
        /// </summary>
        public static OccupiedBandwidthInfo OccupiedBandwidth = new OccupiedBandwidthInfo();
        /// <summary>
        /// Initialize the Points of OccupiedBandwidth and the coodinate data of OccupiedBandwidth.
        /// </summary>
        /// <param name="_OccupiedBandwidth"></param>
        /// <param name="_DORMEVANDongle"></param>
        public static void OccupiedBandwidth_Initialize(OccupiedBandwidthInfo _OccupiedBandwidth, DORMEVANDongleInfo _DORMEVANDongle)
        {
            // A disabled measurement is left untouched, including its Points and Coordinate.
            if (_OccupiedBandwidth.Enable)
            {
                if (Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.DORMEVAN2012])
                {
                    _OccupiedBandwidth.Points = Convert.ToInt32(_DORMEVANDongle.DORMEVAN2012Para.Points);
                }
                else if (Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.VSA2017])
                {
                    _OccupiedBandwidth.Points = DongleParameter.VSA2017.Get_Points(_DORMEVANDongle);
                    rbwFactor = SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.Return_RBW_Factor(_DORMEVANDongle.VSA2017Para.RBW, Convert.ToDouble(_DORMEVANDongle.VSA2017Para.SpanFrequency) / (_OccupiedBandwidth.Points - 1));
                }
                // Starts with the window covering all points, from 0 to Points - 1.
                _OccupiedBandwidth.Coordinate[0] = 0;
                _OccupiedBandwidth.Coordinate[1] = _OccupiedBandwidth.Points - 1;
            }
        }
        /// <summary>
        /// Calculates the coodinate data of OccupiedBandwidth.
        /// </summary>
        /// <param name="_OccupiedBandwidth"></param>
        /// <param name="_rawData"></param>
        public static void Calculate_OccupiedBandwidth(OccupiedBandwidthInfo _OccupiedBandwidth, double[] _rawData)
        {
            double TotalPower = 0.0, SumPower = 0.0;//not use PowerRatio, because SumPower is depend on data interval.
            // _rawData must hold at least Points dB values.
            for (int index = 0; index < _OccupiedBandwidth.Points; index++)
            {
                TotalPower += Math.Pow(10.0, (_rawData[index] - rbwFactor) / 10.0);
            }
            //Calculate the Central Region of _rawData
            int RoughCenter = 0;
            // Walks the cumulative power until it first exceeds half of the total; with five equal
            // samples the running sums are 1, 2, 3, so the center is index 2.
            for (int index = 0; index < _OccupiedBandwidth.Points; index++)
            {
                SumPower += Math.Pow(10.0, (_rawData[index] - rbwFactor) / 10.0);
                if (SumPower > TotalPower / 2)
                {
                    RoughCenter = index;
                    break;
                }
            }
            ////Find the Center:
            if (RoughCenter > 0)
            {
                RoughCenter--;//This function maybe will have one index error.
            }
                bool CalculatingNow = true;
                // With Ratio 70 and a total of 5, the target is 3.5.
                double TargetToExceed = TotalPower * _OccupiedBandwidth.Ratio / 100.0;
                double ActualSum = Math.Pow(10.0, (_rawData[RoughCenter] - rbwFactor) / 10.0);
                _OccupiedBandwidth.Coordinate[0] = RoughCenter; _OccupiedBandwidth.Coordinate[1] = RoughCenter;
                // Worked trace for the five equal samples: the center moves back to 1 with a sum
                // of 1. The window widens to [0,2] for a sum of 3, then the left side stays
                // clamped while the right reaches 3 for a sum of 4. Since 4 is at least 3.5, the
                // loop stops at [0,3].
                do
                {
                    // The loop always ends, because the window grows each pass until it covers the
                    // whole trace.
                    if (ActualSum >= TargetToExceed || (_OccupiedBandwidth.Coordinate[1] == _OccupiedBandwidth.Points - 1 && _OccupiedBandwidth.Coordinate[0] == 0))
                    {
                        CalculatingNow = false;
                    }
                    else
                    {
                        _OccupiedBandwidth.Coordinate[0]--; _OccupiedBandwidth.Coordinate[1]++;
                        // Once an edge is clamped it is not added again, so only the other side
                        // keeps contributing.
                        if (_OccupiedBandwidth.Coordinate[0] < 0)
                        {
                            _OccupiedBandwidth.Coordinate[0] = 0;
                        }
                        else
                        {
                            ActualSum += Math.Pow(10, (_rawData[_OccupiedBandwidth.Coordinate[0]] - rbwFactor) / 10);
                        }
                        if (_OccupiedBandwidth.Coordinate[1] >= _OccupiedBandwidth.Points)
                        {
                            _OccupiedBandwidth.Coordinate[1] = _OccupiedBandwidth.Points - 1;
                        }
                        else
                        {
                            ActualSum += Math.Pow(10, (_rawData[_OccupiedBandwidth.Coordinate[1]] - rbwFactor) / 10);
                        }
                    }
                } while (CalculatingNow);
        }
    }
}
