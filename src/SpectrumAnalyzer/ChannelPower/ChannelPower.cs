/*
 * Computes channel power from a trace. ChannelPowerInfo holds the settings and two lists:
 * Coordinate, a flat list of start and end sample indexes taken in pairs, and Value, one result
 * per pair. IsChannelPowerValid accepts a span only when it exactly covers the centre channel plus
 * its adjacent pairs. Return_RBW_Factor gives the dB correction that Calculate_ChannelPower
 * subtracts from each sample before summing.
 */
using System;

namespace SpectrumAnalyzer.ChannelPower
{
    public class ChannelPowerInfo
    {
        public bool Enable;                 //Channel Power的功能反白與開關
        public uint ChannelBandWidth;       //正中間要計算Channel Power的頻率寬
        public uint SignalSpace;            //旁邊的訊號間隔
        public int AdjacentPairNumber;      //Channel左右各幾個
        public double rbwFactor;            //Channel Power處理後須補上之修正值
        public System.Collections.Generic.List<int> Coordinate; //Channel Power的座標陣列
        public System.Collections.Generic.List<double> Value;   //Channel Power的數值

        /// <summary>
        /// Defaults are a bandwidth of 1,000,000 and a spacing of 600,000, so with one adjacent
        /// pair the matching span is 3,000,000.
        /// </summary>
        public ChannelPowerInfo()
        {
            Enable = false;
            ChannelBandWidth = 1000000;
            SignalSpace = 600000;
            AdjacentPairNumber = ChannelPowerFunction.AdjacentPairMinimum;

            rbwFactor = 0;
            Coordinate = new System.Collections.Generic.List<int>();
            Value = new System.Collections.Generic.List<double>();
        }
    }

    public class ChannelPowerFunction
    {
        public static ChannelPowerInfo ChannelPower = new ChannelPowerInfo();
        public static readonly int AdjacentPairMinimum = 1;
        public static readonly int AdjacentPairMaximum = 3;

        public static void ChannelPower_Variable_Initialize(ChannelPowerInfo _ChannelPower)
        {
            _ChannelPower.Coordinate.Clear();
            _ChannelPower.Value.Clear();
        }

        /// <summary>
        /// 判斷目前訊號設定是否符合Channel Power計算範圍
        /// </summary>
        /// <param name="_span">真實Span資料</param>
        public static bool IsChannelPowerValid(ulong _span, ChannelPowerInfo _channelPower)
        {
            if (_channelPower.Enable)
            {
                if(_channelPower.ChannelBandWidth > _channelPower.SignalSpace)
                {
                    // uint times int is computed as a long, e.g. 1,000,000 × (1 × 2 + 1) =
                    // 3,000,000, and the span must equal it exactly.
                    if(Convert.ToUInt64(_channelPower.ChannelBandWidth * (_channelPower.AdjacentPairNumber * 2 + 1)) == _span)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// rbwFactor = 10 * LOG( rbw / step )
        /// </summary>
        /// <param name="_rbw">rbw</param>
        /// <param name="_step">f[m] - f[m - 1]</param>
        /// <returns>rbwFactor</returns>
        public static double Return_RBW_Factor(double _rbw, double _step)
        {
            // For example, rbw 30,000 with step 3,000 gives 10 × log10(10) = 10 dB.
            return 10 * Math.Log10(_rbw / _step);
        }

        /// <summary>
        /// Results are overwritten in place and the Value list only grows, so clear both lists with
        /// ChannelPower_Variable_Initialize whenever the coordinates are rebuilt with fewer pairs.
        /// </summary>
        public static void Calculate_ChannelPower(ChannelPowerInfo _ChannelPower, double[] _rawData)
        {
            if (_ChannelPower.Coordinate.Count != 0)
            {
                int[] priod = new int[2];

                for (int m = 0; m < _ChannelPower.Coordinate.Count / 2; ++m)
                {
                    priod[0] = _ChannelPower.Coordinate[m * 2];//初始
                    priod[1] = _ChannelPower.Coordinate[m * 2 + 1];//結束
                    if (_ChannelPower.Value.Count <= m)
                    {
                        _ChannelPower.Value.Add(0);
                    }
                    _ChannelPower.Value[m] = 0;
                    for (int n = priod[0]; n <= priod[1]; ++n)
                    {
                        // Each sample is turned from dB into linear power and summed over the
                        // inclusive index range. For example, two samples of -10 with rbwFactor 0
                        // give 0.1 + 0.1 = 0.2, and the line below turns that into about -6.99.
                        _ChannelPower.Value[m] += Math.Pow(10, (_rawData[n] - _ChannelPower.rbwFactor) / 10);
                    }
                    _ChannelPower.Value[m] = Math.Log10(_ChannelPower.Value[m]) * 10;
                }
            }
        }
    }
}
