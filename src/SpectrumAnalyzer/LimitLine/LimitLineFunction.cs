/*
 * Manages limit lines for the spectrum chart. A shared LimitLineInfo holds flags, the detector
 * mode, and, for the upper and lower limits, both the values read from a file and a copy resampled
 * to the display length. Make_LimitLine_Array_From_File validates and reads a file, then resamples
 * it. Update_LimitLine resamples both stored sources to a new length and redraws them on chart
 * series. IsLimitLineValid checks that the arrays the selected mode needs are present.
 */
using System;
using Common;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace SpectrumAnalyzer.LimitLine
{
    /// <summary>
    /// The constructor leaves all four arrays null, so IsLimitLineValid returns false until values
    /// are loaded.
    /// </summary>
    public class LimitLineInfo
    {
        /// <summary>
        /// Values of DetectorMode, in the order of LimitLineFunction.LimitLineDetectorMode.
        /// </summary>
        public enum DetectMode { Lower, Upper, Upper_and_Lower }

        public bool Enable;
        public bool AlarmSound;
        public bool AutoStop;
        public int DetectorMode;
        public bool LimitLineUpperLimitEnable;
        /// <summary>
        /// Source arrays hold the values as read from a file; destination arrays hold them
        /// resampled and are what gets checked and drawn.
        /// </summary>
        public double[] LimitLineUpperLimitSourceArray;
        public double[] LimitLineUpperLimitDestinationArray;
        public bool LimitLineLowerLimitEnable;
        public double[] LimitLineLowerLimitSourceArray;
        public double[] LimitLineLowerLimitDestinationArray;

        public LimitLineInfo()
        {
            this.Enable = false;
            this.DetectorMode = 0;
            this.AlarmSound = false;
            this.AutoStop = false;
            this.LimitLineUpperLimitEnable = false;
            this.LimitLineLowerLimitEnable = false;
        }
    }

    public class LimitLineFunction
    {
        public enum LimitLineType
        {
            UpperLimit,
            LowerLimit
        }

        /// <summary>
        /// Single shared instance that callers read and change directly.
        /// </summary>
        public static LimitLineInfo LimitLines = new LimitLineInfo();
        public static readonly string[] LimitLineDetectorMode = { ">low limit", "< up limit", "up and low" };
        public static readonly string LimitLineAlarmText = "Limit Line: Fail!!!";

        /// <summary>
        /// Expects one value per line, each ending in a comma, e.g. "12.5,". A first pass checks
        /// and counts every line. Only if all lines pass does a second pass parse them, so
        /// _LimitLineArray is left untouched for a rejected file. An empty line anywhere, or an
        /// empty file, makes the file invalid.
        /// </summary>
        private static bool Read_LimitLineArray_From_File(string _FilePath, ref double[] _LimitLineArray)
        {
            bool isValidFile = true;

            //Check the file is valid or not, and count length of the array
            string readLine;
            int dataLength = 0;
            StreamReader streamReader = new StreamReader(_FilePath);
            do
            {
                readLine = streamReader.ReadLine();
                dataLength++;
                if (readLine != null && readLine != string.Empty)
                {
                    if (readLine.Substring(readLine.Length - 1, 1) == ",")
                    {
                        string str = readLine.Substring(0, readLine.Length - 1);
                        // Commas inside the value are turned into dots before the check, so a
                        // comma decimal separator is checked in the same form as a dot.
                        str = str.Replace(",", ".");
                        if (!Function.IsNumber(str))
                        {
                            isValidFile = false;
                        }
                    }
                    else
                    {
                        isValidFile = false;
                    }
                }
                else
                {
                    isValidFile = false;
                }
            }
            while (streamReader.EndOfStream == false);
            streamReader.Close();

            //Copy data from file to array
            if (isValidFile)
            {
                _LimitLineArray = new double[dataLength];
                dataLength = 0;
                streamReader = new StreamReader(_FilePath);
                do
                {
                    readLine = streamReader.ReadLine();
                    string str = readLine.Substring(0, readLine.Length - 1);
                    if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                    {
                        str = str.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    }
                    else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                    {
                        str = str.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    }
                    _LimitLineArray[dataLength] = Convert.ToDouble(str);
                    dataLength++;
                } while (streamReader.EndOfStream == false);
                streamReader.Close();
            }
            return isValidFile;
        }

        /// <summary>
        /// Resamples the source onto _DestinationArrayLength points by linear interpolation,
        /// pinning the ends to the first and last source values. A null source leaves the
        /// destination untouched, and a one-value source fills every point with that value.
        /// </summary>
        private static void Convert_LimitLine_Array(double[] _LimitLineSourceArray, ref double[] _LimitLineDestinationArray, uint _DestinationArrayLength)
        {
            if (_LimitLineSourceArray != null)
            {
                _LimitLineDestinationArray = new double[_DestinationArrayLength];

                if (_LimitLineSourceArray.Length == 1)
                {
                    for (int destinationtIndex = _LimitLineDestinationArray.GetLowerBound(0); destinationtIndex < _LimitLineDestinationArray.GetLength(0); destinationtIndex++)
                    {
                        _LimitLineDestinationArray[destinationtIndex] = _LimitLineSourceArray[0];
                    }
                }
                else
                {
                    for (int destinationtIndex = _LimitLineDestinationArray.GetLowerBound(0); destinationtIndex < _LimitLineDestinationArray.GetLength(0) - 1; destinationtIndex++)
                    {
                        // Example: source 0, 10, 20 onto 5 points gives scale 0.5 and values 0, 5,
                        // 10, 15, 20. Each point takes the source value at floor(scale·index) plus
                        // the fraction of the step to the next value.
                        double scale = ((double)(_LimitLineSourceArray.Length - 1) / (double)(_LimitLineDestinationArray.Length - 1));
                        int sourceIndex = Convert.ToInt32(Math.Floor(Convert.ToDecimal(scale * destinationtIndex)));
                        _LimitLineDestinationArray[destinationtIndex] = _LimitLineSourceArray[sourceIndex] + (_LimitLineSourceArray[sourceIndex + 1] - _LimitLineSourceArray[sourceIndex]) * (scale * destinationtIndex - sourceIndex);
                    }
                    // Set outside the loop because here sourceIndex would be the last source
                    // index, and sourceIndex + 1 would be out of range. A one-point destination
                    // skips the loop and gets only this value.
                    _LimitLineDestinationArray[_LimitLineDestinationArray.Length - 1] = _LimitLineSourceArray[_LimitLineSourceArray.Length - 1];
                }
            }
        }

        /// <summary>
        /// Returns false and leaves both arrays unchanged when validation fails; otherwise it
        /// replaces the source and resamples it.
        /// </summary>
        public static bool Make_LimitLine_Array_From_File(string _FilePath, ref double[] _LimitLineSourceArray, ref double[] _LimitLineDestinationArray, uint _DestinationArrayLength)
        {
            if (Read_LimitLineArray_From_File(_FilePath, ref _LimitLineSourceArray))
            {
                Convert_LimitLine_Array(_LimitLineSourceArray, ref _LimitLineDestinationArray, _DestinationArrayLength);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the line is enabled and every limit its mode uses is enabled and has a
        /// resampled array. A DetectorMode outside the three DetectMode values gives false.
        /// </summary>
        public static bool IsLimitLineValid(LimitLineInfo _LimitLine)
        {
            if (_LimitLine.Enable)
            {
                if (_LimitLine.DetectorMode == (int)LimitLineInfo.DetectMode.Lower)
                {
                    if (_LimitLine.LimitLineLowerLimitEnable && _LimitLine.LimitLineLowerLimitDestinationArray != null)
                    {
                        return true;
                    }
                }
                else if (_LimitLine.DetectorMode == (int)LimitLineInfo.DetectMode.Upper)
                {
                    if (_LimitLine.LimitLineUpperLimitEnable && _LimitLine.LimitLineUpperLimitDestinationArray != null)
                    {
                        return true;
                    }
                }
                else if (_LimitLine.DetectorMode == (int)LimitLineInfo.DetectMode.Upper_and_Lower)
                {
                    if (_LimitLine.LimitLineUpperLimitEnable && _LimitLine.LimitLineUpperLimitDestinationArray != null &&
                        _LimitLine.LimitLineLowerLimitEnable && _LimitLine.LimitLineLowerLimitDestinationArray != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the chosen limit's resampled array to the series, with Missing.Value for the
        /// optional argument. A null array leaves the series as it is.
        /// </summary>
        public static void Redraw_LimitLine(TeeChart.ISeries _Series, LimitLineInfo _LimitLine, LimitLineFunction.LimitLineType _LimitLineType)
        {
            if (_LimitLineType == LimitLineFunction.LimitLineType.UpperLimit)
            {
                if (_LimitLine.LimitLineUpperLimitDestinationArray != null)
                {
                    _Series.AddArray(_LimitLine.LimitLineUpperLimitDestinationArray.Length, _LimitLine.LimitLineUpperLimitDestinationArray, Missing.Value);
                }
            }
            else if (_LimitLineType == LimitLineFunction.LimitLineType.LowerLimit)
            {
                if (_LimitLine.LimitLineLowerLimitDestinationArray != null)
                {
                    _Series.AddArray(_LimitLine.LimitLineLowerLimitDestinationArray.Length, _LimitLine.LimitLineLowerLimitDestinationArray, Missing.Value);
                }
            }
        }

        /// <summary>
        /// Resamples before redrawing so that the series get arrays of the new length. A limit with
        /// no source keeps its previous destination array, and that array is what gets redrawn.
        /// </summary>
        public static void Update_LimitLine(LimitLineInfo _LimitLine, uint _DestinationArrayLength, TeeChart.ISeries _UpperLimitSeries, TeeChart.ISeries _LowerLimitSeries)
        {
            Convert_LimitLine_Array(_LimitLine.LimitLineUpperLimitSourceArray, ref _LimitLine.LimitLineUpperLimitDestinationArray, _DestinationArrayLength);
            Convert_LimitLine_Array(_LimitLine.LimitLineLowerLimitSourceArray, ref _LimitLine.LimitLineLowerLimitDestinationArray, _DestinationArrayLength);
            Redraw_LimitLine(_UpperLimitSeries, _LimitLine, LimitLineFunction.LimitLineType.UpperLimit);
            Redraw_LimitLine(_LowerLimitSeries, _LimitLine, LimitLineFunction.LimitLineType.LowerLimit);
        }
    }
}
