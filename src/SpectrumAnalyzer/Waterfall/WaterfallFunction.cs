/*
 * Builds the data arrays for an 80-row scrolling waterfall chart. Waterfall_Parameter_Initialize
 * creates the x columns, a zeroed y buffer and a pinned byte buffer of 80 precomputed z frames,
 * then enters a calibration pass. During the first sweep Make_yWaterfall only records the lowest
 * sample, and Update_CurrentWaterfallIndex ends calibration and sets the cut-off 80 above that
 * minimum. Later sweeps write normalized values into the row CurrentWaterfallIndex and advance it
 * cyclically. Assign_to_WaterfallObject publishes y together with the z frame for the current
 * index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DongleParameter;
using Unit;

namespace SpectrumAnalyzer.Waterfall
{
    public class WaterfallFunction
    {
        public static object xWaterfallObject = null;
        public static object yWaterfallObject = null;
        public static object zWaterfallObject = null;
        private static List<double> yWaterfall = new List<double>();
        /// <summary>
        /// WaterfallArrayLength is the length of one z frame, which is also the length of x and y.
        /// </summary>
        private static int CurrentWaterfallIndex = 0, WaterfallArrayLength = 0;
        private static IntPtr pZWaterfallObject = IntPtr.Zero;
        public const int WaterfallDepth = 80;
        private static double CutOffLevel = 0.0;
        private static bool CalculatingCutOffLevel = false;
        /// <summary>
        /// Pins the z frames so that pZWaterfallObject stays valid for the pointer offsets used in
        /// Assign_to_WaterfallObject.
        /// </summary>
        private static GCHandle hZWaterfallObject;
        private static byte Get_zWaterfall_Initial_Value(byte _index)
        {
            // Index 0 gives 0, index 1 gives 79 and index 2 gives 78.
            return Convert.ToByte((WaterfallFunction.WaterfallDepth - _index) % WaterfallFunction.WaterfallDepth);
        }
        public static void Waterfall_Parameter_Initialize(double _bottomAxisMaximum)
        {
            // Each frame holds 80 rows of _bottomAxisMaximum columns plus one trailing entry.
            WaterfallArrayLength = Convert.ToInt32(_bottomAxisMaximum * WaterfallDepth + 1);

            // This local shadows the static field and is stored into it further down.
            double[] xWaterfallObject = new double[WaterfallArrayLength];
            List<byte> zWaterfall = new List<byte>();
            yWaterfall.Clear();

            int xIndex = 0;
            for (byte index = 0; index < WaterfallDepth; index++)
            {
                for (int i = 0; i < _bottomAxisMaximum; i++)
                {
                    xWaterfallObject[xIndex] = i;
                    yWaterfall.Add(0.0);
                    xIndex++;
                }
            }
            yWaterfall.Add(0.0);
            // Builds 80 frames, each shifted by one row. Frame k starts its rows at (80-k) mod 80
            // and wraps at 80, so showing frame CurrentWaterfallIndex scrolls the picture without
            // moving the y data.
            for (byte index = 0; index < WaterfallDepth; index++)
            {
                byte rollingCounter = WaterfallFunction.Get_zWaterfall_Initial_Value(index);
                for (byte counter = 0; counter < WaterfallDepth; counter++)
                {
                    for (int i = 0; i < _bottomAxisMaximum; i++)
                    {
                        zWaterfall.Add(rollingCounter);
                    }
                    rollingCounter++;
                    if (rollingCounter >= WaterfallDepth)
                    {
                        rollingCounter = 0;
                    }
                }
                // The trailing entry of every frame is 80.
                zWaterfall.Add(Convert.ToByte(WaterfallDepth));
            }

            WaterfallFunction.xWaterfallObject = xWaterfallObject;
            // Frees the previous pin before replacing it, so repeated initialization does not keep
            // old buffers pinned.
            if (hZWaterfallObject.IsAllocated)
            {
                hZWaterfallObject.Free();
            }
            hZWaterfallObject = GCHandle.Alloc(zWaterfall.ToArray(), GCHandleType.Pinned);
            pZWaterfallObject = hZWaterfallObject.AddrOfPinnedObject();
            CurrentWaterfallIndex = 0;

            CutOffLevel = 0.0;
            CalculatingCutOffLevel = true;
            // The cut-off starts at double.MaxValue, so the first calibration sample always
            // replaces it.
            CutOffLevel = double.MaxValue;
        }

        /// <summary>
        /// The row offset CurrentWaterfallIndex * _points only lines up with the x data when
        /// _points equals the column count used at initialization.
        /// </summary>
        public static void Make_yWaterfall(double _rawData, int _pointIndex, int _points)
        {
            if (!CalculatingCutOffLevel)
            {
                // For example, a minimum of -100 gives a cut-off of -20. A sample of -50 then maps
                // to 1 - 30/80 = 0.625, -20 maps to 1, and -100 maps to 0, which is floored to
                // 0.01.
                double temporary = 1.0 - (-_rawData + CutOffLevel) / WaterfallFunction.WaterfallDepth;
                if (temporary < 0.01)
                {
                    temporary = 0.01;
                }
                yWaterfall[CurrentWaterfallIndex * _points + _pointIndex] = temporary;
            }
            else
            {
                if (_rawData < CutOffLevel)
                {
                    CutOffLevel = _rawData;
                }
            }
        }

        public static void Update_CurrentWaterfallIndex()
        {
            if (!CalculatingCutOffLevel)
            {
                CurrentWaterfallIndex++;
                if (CurrentWaterfallIndex >= WaterfallFunction.WaterfallDepth)
                {
                    CurrentWaterfallIndex = 0;
                }
            }
            else
            {
                // The first call after initialization only ends calibration and does not advance
                // the row.
                CalculatingCutOffLevel = false;
                CutOffLevel += WaterfallDepth;
            }
        }

        public static void Assign_to_WaterfallObject()
        {
            byte[] zWaterfall = new byte[WaterfallArrayLength];
            // The offset is counted in bytes, so the frame for index k begins k *
            // WaterfallArrayLength bytes into the pinned buffer.
            System.Runtime.InteropServices.Marshal.Copy(pZWaterfallObject + CurrentWaterfallIndex * WaterfallArrayLength, zWaterfall, 0, WaterfallArrayLength);

            // ToArray takes a snapshot, so later writes to yWaterfall do not change the published
            // array.
            yWaterfallObject = yWaterfall.ToArray();
            WaterfallFunction.zWaterfallObject = zWaterfall;
        }

        /// <summary>
        /// Make the leftAxisLabels display the value of elapsed time perferly.
        /// </summary>
        /// <param name="_DORMEVANDongle"></param>
        /// <param name="_leftAxisLabels"></param>
        /// <param name="_unit"></param>
        public static void Make_Left_Axis_Labels(DORMEVANDongleInfo _DORMEVANDongle, ref string[] _leftAxisLabels, ref string _unit)
        {
            ulong SweepTime = VSA2017.Get_Sweep_Time(_DORMEVANDongle);
            // The total time shown is one sweep for each of the 80 rows.
            ulong SweepTimeMulitipliedByWaterfallDepth = SweepTime * WaterfallDepth;

            _unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Time, SweepTimeMulitipliedByWaterfallDepth);
            // The labels need at least two entries; the span is split into Length - 1 equal steps
            // using integer division.
            double unitValue = UnitConversion.ReturnValueWithUnit(SweepTimeMulitipliedByWaterfallDepth / Convert.ToUInt64(_leftAxisLabels.Length - 1), _unit);
            for (int index = 0; index < _leftAxisLabels.Length; index++)
            {
                // Labels run from the full span at index 0 down to 0 at the last index; for
                // example, with 5 labels and a span of 800 in raw units, the values before unit
                // scaling are 800, 600, 400, 200 and 0.
                _leftAxisLabels[index] = (unitValue * (_leftAxisLabels.Length - index - 1)).ToString("0.###");
            }
        }
    }
}
