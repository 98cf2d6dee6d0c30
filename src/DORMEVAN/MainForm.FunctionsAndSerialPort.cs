/*
 * Serves the main form with spectrum-analyzer features and with a DB9 serial adapter link. Marker
 * and delta-marker readouts are built into separator-joined strings, and trace points are checked
 * against limit lines, which can raise an alarm sound and stop the sweep. Channel-power areas are
 * laid out on the chart and the dongle span is adjusted to fit them. Chart snapshots are recorded
 * to numbered .tee files by a background thread and replayed one at a time, and the last settings
 * can be saved as a preset. The serial port is read from and written to an adapter settings file
 * and opened at 115200 8N1; received bytes go into UartRxBuffer until a packet is complete, and
 * each sent command starts an acknowledge timer that resends up to two times.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.IO.Ports;
using System.IO;
using System.Diagnostics;
using System.Management;
using Common;
using Unit;
using DeviceManagement;
using DongleParameter;
using Protocol;
using DORMEVAN2012 = DongleParameter.DORMEVAN2012;
using PresetFiles;
using SpectrumAnalyzer;
using SpectrumAnalyzer.Marker;
using SpectrumAnalyzer.LimitLine;
using SpectrumAnalyzer.ChannelPower;
using SystemFolder;


namespace DORMEVAN
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        ///<summary>
        ///    Spectrum Analyzer adapter using serial port DB9 Rx/Tx communication
        ///</summary>

        #region Class Function

        #region Common Class Function

        #region Marker functions

        private string Get_Marks_Infomation_String()
        {
            // Builds one record per visible marker in the form Name#X: value unit#Y:
            // y#SeriesIndex, each ending with the separator. For example, two visible markers give
            // "M1#X: ...#Y: ...#0" and "M2#...#1" joined by the separator. Empty when no marker
            // qualifies.
            string MarksInfomationString = string.Empty;
            // Runs from the lower bound to Length, which covers every marker of a zero-based
            // array.
            for (int i=MarkFunction.MarkerOfSpectrumAnalyzer.GetLowerBound(0); i<MarkFunction.MarkerOfSpectrumAnalyzer.Length; i++)
            {
                // A marker is skipped when the series it is on has no points.
                int SourceSeriesIndex = Get_tchSpectralAnalysis_Series_Index(MarkFunction.MarkerOfSpectrumAnalyzer[i].SeriesIndex);
                if (!Is_Marks_Visible(i) || tchSpectralAnalysis.Series(SourceSeriesIndex).Count == 0) continue;
                double x = 0.0, y = 0.0;    // mark x, y
                string baseunitname;
                // The unit is picked from each marker's own x value, so two markers in one string
                // can show different frequency units.
                Get_Marks_Coordinate(i, ref x, ref y);
                baseunitname = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, x); // base on now frequency unit
                // Fields are joined with "#", and the X value has a space before its unit name; y
                // is rounded to at most two decimals.
                MarksInfomationString = MarksInfomationString + MarkFunction.MarkerOfSpectrumAnalyzer[i].Name + "#" + "X: " + UnitConversion.ReturnValueWithUnit(x, baseunitname) + " " + baseunitname + "#" +
                                            "Y: " + y.ToString("0.##") + "#" + MarkFunction.MarkerOfSpectrumAnalyzer[i].SeriesIndex + Common.Constant.SeparatorString;
            }
            // Drops the last trailing separator; this assumes Common.Constant.SeparatorString is one
            // character long.
            if (MarksInfomationString.Length !=0 ) return MarksInfomationString.Substring(0, MarksInfomationString.Length - 1);
            else return string.Empty;
        }

        /// <summary>
        /// Builds one "End - Start#X: dx unit#Y: dy#SeriesIndex" record per usable delta marker,
        /// joined and trimmed the same way as the marker string.
        /// </summary>
        private string Get_DeltaMarks_Infomation_String()
        {
            string DeltaMarksInfomationString = string.Empty;
            for (int i=MarkFunction.DeltaMarkerOfSpectrumAnalyzer.GetLowerBound(0); i<MarkFunction.DeltaMarkerOfSpectrumAnalyzer.Length; i++)
            {
                // Disabled delta markers produce nothing.
                if (!MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].Enable) continue;
                // Both ends must sit on the same series; a delta between two different traces is
                // skipped.
                if (MarkFunction.MarkerOfSpectrumAnalyzer[MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].StartMarkerIndex].SeriesIndex != MarkFunction.MarkerOfSpectrumAnalyzer[MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].EndMarkerIndex].SeriesIndex) continue;
                if (!Is_Marks_Visible(MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].StartMarkerIndex) || !Is_Marks_Visible(MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].EndMarkerIndex)) continue;
                // A delta marker whose start and end are the same marker would always read zero,
                // so it is skipped.
                if (MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].StartMarkerIndex == MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].EndMarkerIndex) continue;
                // Marker property check and skip

                int SourceSeriesIndex = Get_tchSpectralAnalysis_Series_Index(MarkFunction.MarkerOfSpectrumAnalyzer[MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].StartMarkerIndex].SeriesIndex);
                if (tchSpectralAnalysis.Series(SourceSeriesIndex).Count == 0) continue;

                double xEnd = 0.0, yEnd = 0.0, xStart = 0.0, yStart = 0.0;   // mark x, y
                double xDelta = 0.0;    // DeltaMarker x
                double yDelta = 0.0;
                string Sign = string.Empty;
                string baseunitname;

                Get_Marks_Coordinate(MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].EndMarkerIndex, ref xEnd, ref yEnd);  // second mark for height
                Get_Marks_Coordinate(MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].StartMarkerIndex, ref xStart, ref yStart); // first mark for bottom
                // X is kept as a non-negative magnitude and the direction is carried in Sign, so
                // the unit is chosen from a positive number. For example, start 300 and end 100
                // give xDelta 200 and Sign "-".
                if (xEnd >= xStart)
                {
                    xDelta = xEnd - xStart;
                }
                else
                {
                    xDelta = xStart - xEnd;
                    Sign = "-";
                }
                // Y keeps its natural sign: an end of -20 and a start of -50 give +30.
                yDelta = yEnd - yStart;
                baseunitname = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, xDelta); // base on now frequency unit
                // Unlike the marker string, there is no space between the X value and its unit
                // here; both values are limited to two decimals.
                DeltaMarksInfomationString = DeltaMarksInfomationString + MarkFunction.MarkerOfSpectrumAnalyzer[MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].EndMarkerIndex].Name + " - " + MarkFunction.MarkerOfSpectrumAnalyzer[MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].StartMarkerIndex].Name + "#" +
                                            "X: " + Sign + UnitConversion.ReturnValueWithUnit(xDelta,baseunitname).ToString("0.##") + baseunitname + "#" +
                                            "Y: " + yDelta.ToString("0.##") + "#" + MarkFunction.MarkerOfSpectrumAnalyzer[MarkFunction.DeltaMarkerOfSpectrumAnalyzer[i].StartMarkerIndex].SeriesIndex + Common.Constant.SeparatorString;
            }
            // The last trailing separator character is removed, as in Get_Marks_Infomation_String.
            if (DeltaMarksInfomationString.Length !=0 ) return DeltaMarksInfomationString.Substring(0, DeltaMarksInfomationString.Length - 1);
            else return string.Empty;
        }

        #endregion


        #region LimitLine Functions

        /// <summary>
        /// Replaces the limit-line settings with a fresh LimitLineInfo and clears the alarm flag,
        /// so a new alarm can start the sound again. The two limit series are then shown or hidden
        /// from the new object's enable flags.
        /// </summary>
        private void LimitLine_Initialize()
        {
            LimitLineFunction.LimitLines = new LimitLineInfo();
            bAlarmSoundRunning = false;

            Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max, LimitLineFunction.LimitLines.LimitLineUpperLimitEnable);
            Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min, LimitLineFunction.LimitLines.LimitLineLowerLimitEnable);
        }

        /// <summary>
        /// Lets the user pick a .txt file from the limit-line folder under the current dongle's
        /// subdirectory, and loads it into both arrays at the current sweep point count. Returns
        /// message text 1 when loaded, 2 when loading fails, and an empty string when the dialog is
        /// cancelled.
        /// </summary>
        private string Input_LimitLineArray(ref double[] _LimitLineSourceArray, ref double[] _LimitLineDestArray)
        {
            // Filename, Degree, LimitLineArray
            OpenFileDialog openfile = FoldersOperation.OpenFileDialog_Initialize(FoldersOperation.LimitLineFolderPath + FoldersOperation.Get_SubDirectory_Path(string.Empty, curDORMEVANDongle), "Text File|*.txt");
            if (openfile.ShowDialog() == DialogResult.OK)
            {
                // The point count comes from the VSA2017 settings and is replaced by
                // DORMEVAN2012Para.Points when the serial number maps to the DORMEVAN2012 product.
                uint Points = VSA2017.Get_Points(curDORMEVANDongle);
                if (Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.DORMEVAN2012])
                    Points = curDORMEVANDongle.DORMEVAN2012Para.Points;
                bool IsLoaded = LimitLineFunction.Make_LimitLine_Array_From_File(openfile.FileName, ref _LimitLineSourceArray, ref _LimitLineDestArray, Points);
                if (IsLoaded)
                {
                    return Constant.MessageText[1];
                }
                else
                {
                    return Constant.MessageText[2];
                }
            }
            else return string.Empty;
        }

        /// <summary>
        /// Checks one trace sample at _index against the destination limit arrays for the current
        /// detector mode. Returns an empty string when the sample is within limits, or when the
        /// mode is none of the three handled. Otherwise it returns the alarm text followed by the
        /// frequency and the value.
        /// </summary>
        private string Get_LimitLine_Result_String(double _data, int _index, LimitLineInfo _LimitLine)
        {
            bool Result = false;
            if (_LimitLine.DetectorMode == (int)LimitLineInfo.DetectMode.Lower)   // Lower bound
            {
                // The comparison is strict, so a sample exactly on the lower limit passes.
                if (_data < _LimitLine.LimitLineLowerLimitDestinationArray[_index])
                {
                    Result = true;
                }
            }
            else if (_LimitLine.DetectorMode == (int)LimitLineInfo.DetectMode.Upper)  // Upper bound
            {
                if (_data > _LimitLine.LimitLineUpperLimitDestinationArray[_index])
                {
                    Result = true;
                }
            }
            else if (_LimitLine.DetectorMode == (int)LimitLineInfo.DetectMode.Upper_and_Lower) // Upper and Lower
            {
                // In the combined mode, crossing either bound is enough for an alarm.
                if (_data > _LimitLine.LimitLineUpperLimitDestinationArray[_index] || 
                    _data < _LimitLine.LimitLineLowerLimitDestinationArray[_index])
                {
                    Result = true;
                }
            }

            string LimitLineAlarmString = string.Empty;
            if (Result)
            {
                LimitLineAlarmString = LimitLineFunction.LimitLineAlarmText;
                // The FrequencyArray entry is divided by VSA2017.FrequencyResolutionRatio before a
                // display unit is chosen for it.
                double frequency = System.Convert.ToDouble(FrequencyArray[_index]) / System.Convert.ToDouble(VSA2017.FrequencyResolutionRatio);
                string FrequencyUnit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, frequency);
                LimitLineAlarmString = LimitLineAlarmString + " " + UnitConversion.ReturnValueWithUnit(frequency, FrequencyUnit)
                                        + FrequencyUnit + "  " + _data.ToString("0.##");

                if (_LimitLine.AlarmSound)
                {
                    // The sound is started only when it is not already running. The flag comes
                    // from Play_Sound_File's result, so if the start fails the flag stays false
                    // and the next out-of-limit sample tries again.
                    if (!bAlarmSoundRunning)
                    {
                        bAlarmSoundRunning = System.Convert.ToBoolean(Function.Play_Sound_File(Environment.CurrentDirectory + "\\alarm.wav", false, true));
                    }
                }
                if (_LimitLine.AutoStop)
                {
                    Stop_DORMEVAN2015_Dongle(curDORMEVANDongle);
                    // Clears the top bit of ptlMode and keeps the lower 15 bits; for example,
                    // 0x8003 becomes 0x0003.
                    curDORMEVANDongle.VSA2017Para.ptlMode = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.ptlMode & 0x7FFF);
                }
            }

            return LimitLineAlarmString;
        }

        #endregion


        #region ChannelPower functions

        /// <summary>
        /// Replaces the channel-power settings with a fresh ChannelPowerInfo and then clears any
        /// channel areas on the spectrum chart.
        /// </summary>
        private void ChannelPower_Initialize()
        {
            ChannelPowerFunction.ChannelPower = new ChannelPowerInfo();
            ChannelPower_Function_Initialize(tchSpectralAnalysis);
        }

        /// <summary>
        /// Removes the mark areas from the chart before resetting the channel-power variables.
        /// Start_ChannelPower_Function calls this first, and Control_ChannelPower calls it on any
        /// failure.
        /// </summary>
        private void ChannelPower_Function_Initialize(AxTeeChart.AxTChart _TeeChart)
        {
            Delete_Marks_Areas(_TeeChart);
            ChannelPowerFunction.ChannelPower_Variable_Initialize(ChannelPowerFunction.ChannelPower);
        }

        /// <summary>
        /// Splits the bottom axis into 2N+1 equal channel slots, where N is AdjacentPairNumber.
        /// SignalStart is the offset of the signal inside a slot, and SignalEnd is the signal's
        /// width. Example: Maximum 401, N 1, bandwidth 100 and space 80 give a slot of 400/3 ≈
        /// 133.3, SignalStart 13 and a width of 107.
        /// </summary>
        private void Make_ChannelPower_Chart_Areas(AxTeeChart.AxTChart _TeeChart, ChannelPowerInfo _ChannelPower)
        {
            int SignalStart = System.Convert.ToInt32((_TeeChart.Axis.Bottom.Maximum - 1) / (_ChannelPower.AdjacentPairNumber * 2 + 1) * ((_ChannelPower.ChannelBandWidth - _ChannelPower.SignalSpace) / 2) / _ChannelPower.ChannelBandWidth);
            int SignalEnd = System.Convert.ToInt32((_TeeChart.Axis.Bottom.Maximum - 1) / (_ChannelPower.AdjacentPairNumber * 2 + 1) * _ChannelPower.SignalSpace / _ChannelPower.ChannelBandWidth);
            int[,] ChartStartEnd = new int[_ChannelPower.AdjacentPairNumber * 2 + 1, 2];
            double Height = 0.0;
            double SignalWidth = SignalStart * Constant.ArrowSeriesPara[(int)ArrowSeries.ArrowSeriesIndex.SpaceFromXAxisRatio];  // mark area mark size
            for (int i = ChartStartEnd.GetLowerBound(0); i< ChartStartEnd.GetLength(0); i++)
            {
                // With the numbers above, the slot origins are 0, 133.7 and 267.3, so the areas
                // are 13-120, 147-254 and 280-387. Convert.ToInt32 rounds to the nearest integer.
                ChartStartEnd[i, 0] = System.Convert.ToInt32(_TeeChart.Axis.Bottom.Maximum / (_ChannelPower.AdjacentPairNumber * 2 + 1) * i + SignalStart);
                ChartStartEnd[i, 1] = ChartStartEnd[i, 0] + SignalEnd;
                // Coordinates are appended as start and end pairs in channel order, after whatever
                // Coordinate already holds.
                ChannelPowerFunction.ChannelPower.Coordinate.Add(ChartStartEnd[i,0]);
                ChannelPowerFunction.ChannelPower.Coordinate.Add(ChartStartEnd[i,1]);
                // Every channel label sits at the same height: the top of the left axis minus a
                // fixed fraction of its range.
                Height = _TeeChart.Axis.Left.Maximum - (_TeeChart.Axis.Left.Maximum - _TeeChart.Axis.Left.Minimum) * Constant.ArrowSeriesPara[(int)ArrowSeries.ArrowSeriesIndex.SpaceFromYAxisRatio];
                // Labels run from CH-N to CHN; with N 1 they are CH-1, CH0 and CH1.
                Make_One_Mark_Area(_TeeChart, ChartStartEnd[i, 0], ChartStartEnd[i, 1], true, Height, SignalWidth, tchSpectralAnalysis.Series(1).Marks.Font, "CH" + (i - _ChannelPower.AdjacentPairNumber).ToString());
            }
        }

        /// <summary>
        /// Resets the channel-power state, works out the current span, and, only when that span is
        /// valid for the settings, computes rbwFactor and draws the channel areas.
        /// </summary>
        private void Start_ChannelPower_Function(AxTeeChart.AxTChart _TeeChart, DongleParameter.DORMEVANDongleInfo _DORMEVANDongle, ChannelPowerInfo _ChannelPower)
        {
            ChannelPower_Function_Initialize(_TeeChart);
            bool isDORMEVAN2012 = SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012];
            ulong SpanFrequency = curDORMEVANDongle.VSA2017Para.SpanFrequency;
            // The DORMEVAN2012 span is step × (points - 1); for example, a step of 250000 over 401
            // points gives 100000000.
            if (isDORMEVAN2012)
                SpanFrequency = System.Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.Step) * (_DORMEVANDongle.DORMEVAN2012Para.Points - 1);
            if (ChannelPowerFunction.IsChannelPowerValid(SpanFrequency, ChannelPowerFunction.ChannelPower))
            {
                if (isDORMEVAN2012)
                    ChannelPowerFunction.ChannelPower.rbwFactor = ChannelPowerFunction.Return_RBW_Factor(DORMEVAN2012.Return_RBW_Value(DORMEVAN2012.Return_RBW_Index(_DORMEVANDongle), true), _DORMEVANDongle.DORMEVAN2012Para.Step);
                else
                {
                    // The frequency per display point is the span divided by (points - 1). The
                    // point count is FFTDisplayPoints, or ptlTxPoints in PLL mode; for example, a
                    // span of 10000000 over 1001 points gives 10000 per point.
                    double PointsDivider = VSA2017.FFTDisplayPoints;

                    if (VSA2017.Get_Dongle_Working_Mode(_DORMEVANDongle) == VSA2017.DongleWorkingMode.PLL)
                    {
                        PointsDivider = _DORMEVANDongle.VSA2017Para.ptlTxPoints;
                    }

                    double AxisFrequency = System.Convert.ToDouble(_DORMEVANDongle.VSA2017Para.SpanFrequency) / (PointsDivider - 1);
                    ChannelPowerFunction.ChannelPower.rbwFactor = ChannelPowerFunction.Return_RBW_Factor(_DORMEVANDongle.VSA2017Para.RBW, AxisFrequency);
                }
                Make_ChannelPower_Chart_Areas(_TeeChart, _ChannelPower);
            }
        }

        /// <summary>
        /// When channel power is enabled, sets the dongle span to bandwidth × (2N+1) and returns
        /// true only if the dongle keeps that span and its centre. On failure it shows an error,
        /// clears the areas and returns false. When channel power is disabled, it only clears the
        /// areas and returns false, with no message. Example: a bandwidth of 200000 with N 2 gives
        /// a span of 1000000.
        /// </summary>
        private bool Control_ChannelPower(AxTeeChart.AxTChart _TeeChart, ref DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            if (ChannelPowerFunction.ChannelPower.Enable)
            {
                // The signal space must be smaller than the channel bandwidth; otherwise the code
                // falls through to the error message.
                if (ChannelPowerFunction.ChannelPower.ChannelBandWidth > ChannelPowerFunction.ChannelPower.SignalSpace)
                {
                    ulong SpanFrequency = System.Convert.ToUInt64(ChannelPowerFunction.ChannelPower.ChannelBandWidth * (ChannelPowerFunction.ChannelPower.AdjacentPairNumber * 2 + 1));
                    if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                    {
                        // The span is set as its Span Enter key sets it: the centre (start + step
                        // * (points - 1) / 2 for its odd point counts) stays and the step becomes
                        // span / (points - 1). It is kept only if the band holds that exact span
                        // around the same centre.
                        ulong startFrequency = System.Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
                        ulong stepFrequency = _DORMEVANDongle.DORMEVAN2012Para.Step;
                        uint points = _DORMEVANDongle.DORMEVAN2012Para.Points;
                        // Example: start 100000000, step 250000 and 401 points give a centre of
                        // 100000000 + 250000 × 400 / 2 = 150000000; the division is integer
                        // division.
                        ulong centerfrequency = startFrequency + stepFrequency * (points - 1) / 2;
                        ulong stopFrequency = 0, newCenterFrequency = 0, spanFrequency = SpanFrequency;
                        // All values are passed by ref, so any of them may come back changed; only
                        // start and step are written back to the dongle.
                        DORMEVAN2012.Calculate_Frequency(ref startFrequency, ref stopFrequency, ref newCenterFrequency, ref spanFrequency, ref stepFrequency, ref points, DORMEVAN2012.FrequencyBand);
                        if (centerfrequency == newCenterFrequency && SpanFrequency == spanFrequency)
                        {
                            _DORMEVANDongle.DORMEVAN2012Para.StartFrequency = System.Convert.ToUInt32(startFrequency / 10);
                            _DORMEVANDongle.DORMEVAN2012Para.Step = System.Convert.ToUInt32(stepFrequency);
                            // After the new frequencies are stored, the amplitude array is rebuilt
                            // and the amplitude index is adjusted to match them.
                            DORMEVAN2012.AmplitudeArray = DORMEVAN2012.Make_Amplitude_Array(_DORMEVANDongle);
                            DORMEVAN2012.Adjust_Amplitude_Index(ref _DORMEVANDongle);
                            return true;
                        }
                    }
                    else if (SpanFrequency != _DORMEVANDongle.VSA2017Para.SpanFrequency)
                    {
                        ulong centerfrequency = _DORMEVANDongle.VSA2017Para.CenterFrequency;
                        _DORMEVANDongle.VSA2017Para.SpanFrequency = SpanFrequency;
                        // The parameters are recomputed around the saved centre, and the change is
                        // accepted only if both centre and span survive unchanged.
                        VSA2017.Set_Parameter_from_Frequency(ref _DORMEVANDongle, VSA2017.UpdatedFrequencyType.CenterFreq);
                        if (centerfrequency == _DORMEVANDongle.VSA2017Para.CenterFrequency && SpanFrequency == _DORMEVANDongle.VSA2017Para.SpanFrequency)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                // Reached when the bandwidth is not larger than the signal space, or when the
                // dongle did not keep the requested span and centre.
                Display_Message("Channel power parameter error happened!");
            }
            ChannelPower_Function_Initialize(_TeeChart);
            return false;
        }

        #endregion


        #region Record functions

        /// <summary>
        /// Turns the record switch off, clears the record path and stops the record thread.
        /// </summary>
        private void Record_Initialize()
        {
            bRecordSwitch = false;
            RecordPath = string.Empty;
            Close_Record_Thread();
        }

        /// <summary>
        /// Each recording session gets a new, randomly named folder under the dongle's record
        /// subdirectory. The path ends in a backslash so that sequence file names can be appended
        /// directly.
        /// </summary>
        private void Create_Record_Directory()
        {
            RecordPath = FoldersOperation.RecordFolderPath + FoldersOperation.Get_SubDirectory_Path(string.Empty, curDORMEVANDongle)
                        + "\\" + Function.Random_File_Name() + "\\";
            DirectoryInfo Info = new DirectoryInfo(RecordPath);
            Info.Create();
        }

        /// <summary>
        /// Counts the files with the given extension, then fills _FileList with "1.tee", "2.tee"
        /// and so on in numeric order until that many have been found. For example, 1.tee, 2.tee
        /// and 4.tee give a count of 3 and the list 1, 2, 4. When no file has the extension, the
        /// list is left unchanged.
        /// </summary>
        private void Get_File_with_Same_Extension(string _DirectoryPath, string _ExtensionString, List<FileInfo> _FileList)
        {
            DirectoryInfo Info = new DirectoryInfo(_DirectoryPath);
            FileInfo[] FilesInfo = Info.GetFiles();
            int FileCount = 0;
            for (int i = 0; i < FilesInfo.Length; i++)
            {
                // The extension comparison is an exact, case-sensitive string match.
                if (FilesInfo[i].Extension == _ExtensionString)
                {
                    FileCount++;
                }
            }
            if (FileCount != 0)
            {
                int SequenceMax = 1;
                int SequenceCounter = 0;
                bool FindChart = false;
                _FileList.Clear();
                do
                {
                    FindChart = false;
                    for (int i = 0; i < FilesInfo.Length; i++)
                    {
                        // Names are matched exactly against the sequence number plus ".tee", which
                        // is the scheme Save_ChartInfo_to_File writes.
                        if (Convert.ToString(SequenceMax) + ".tee" == FilesInfo[i].Name)
                        {
                            _FileList.Add(FilesInfo[i]);
                            FindChart = true;
                            SequenceMax++;
                            SequenceCounter++;
                            break;
                        }
                    }
                    // A missing number is stepped over, so gaps in the sequence are tolerated.
                    if (!FindChart) SequenceMax++;
                    if (SequenceCounter == FileCount) break;
                } while (true);
            }
        }

        /// <summary>
        /// Saves the whole chart in TeeChart's native format as RecordPath plus the sequence number
        /// plus ".tee", then advances the number. Start_Record_Thread restarts it at 1.
        /// </summary>
        private void Save_ChartInfo_to_File()
        {
            tchSpectralAnalysis.Export.asNative.SaveToFile(RecordPath + RecordSequence.ToString() + ".tee", true);
            RecordSequence++;
        }

        /// <summary>
        /// Drops the first character and parses the rest as an integer; for example, "x4" gives 4,
        /// and Convert.ToInt32 throws on non-numeric text.
        /// </summary>
        private int Get_Speed_Value(string _SpeedDescriptionText)
        {
            return System.Convert.ToInt32(_SpeedDescriptionText.Substring(1));
        }

        /// <summary>
        /// Loads one recorded .tee file into the spectrum chart and rebuilds the view from the text
        /// stored in it. The reference level is parsed from the first SubHeader line and sets the
        /// left axis. Series visibility comes from the saved active flags, and the markers and
        /// bottom panel are restored from the two SubFooter lines.
        /// </summary>
        private void Load_TeeFile_to_Chart(int _FileIndex)
        {
            tchSpectralAnalysis.Header.Text.Clear();
            tchSpectralAnalysis.Import.LoadFromFile(PlayFileList[_FileIndex].FullName);
            Set_TeeChart_Panel_Font(tchSpectralAnalysis, System.Convert.ToInt32(curFontSize));
            Set_Spectral_Analysis_TeeChart_Series_Font((int)curFontSize);
            string ParameterInfo = tchSpectralAnalysis.SubHeader.Text[0].ToString();
            // The reference level is the text between the amplitude axis title and the left-axis
            // unit string, trimmed and parsed as a double.
            int start = ParameterInfo.IndexOf(Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Amplitude]) + Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Amplitude].Length;
            int length = ParameterInfo.IndexOf(SpectralAnalysisTeeChartFunction.AxisLeftUnitString, start) - start;
            double ReferenceLevel = System.Convert.ToDouble(ParameterInfo.Substring(start, length).Trim());
            // The left axis runs from the reference level minus AxisLeftTitlePara[0] up to the
            // reference level.
            tchSpectralAnalysis.Axis.Left.SetMinMax(ReferenceLevel - Constant.AxisLeftTitlePara[0], ReferenceLevel);
            // Flag indexes map one to one onto chart series indexes, so only the first Length
            // series are touched.
            for (int i = SpectralAnalysisNormalSeriesActiveFlag.GetLowerBound(0); i < SpectralAnalysisNormalSeriesActiveFlag.Length; i++)
            {
                tchSpectralAnalysis.Series(i).Active = SpectralAnalysisNormalSeriesActiveFlag[i];
            }
            MarkFunction.Set_Marker_from_Information_String(MarkFunction.MarkerOfSpectrumAnalyzer, Convert.ToString(tchSpectralAnalysis.SubFooter.Text[0]));
            Set_Bottom_Panel_from_Information_String(Convert.ToString(tchSpectralAnalysis.SubFooter.Text[1]));
            tchSpectralAnalysis.Visible = true;
            // The second-function panel is refreshed only when its Tag equals the tenth button
            // description.
            if (Convert.ToString(pnlSecondFunctionButtons.Tag) == CustomizeButtons.AllButtons.FunctionButtonsDescription[9])
            {
                Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
            }
        }

        /// <summary>
        /// Shows the file at PlayFileIndex, then moves the index by one, forward or, when bBackward
        /// is set, backward, within 0 to Count - 1.
        /// </summary>
        private void AutoPlay()
        {
            Load_TeeFile_to_Chart(PlayFileIndex);
            int Increase = 1;
            if (bBackward) Increase = -1;
            PlayFileIndex = Function.Variable_Increament_without_Loop(PlayFileIndex, 0, PlayFileList.Count - 1, Increase);
        }

        /// <summary>
        /// Before a replay, stops recording by clicking the first second-function button, and stops
        /// a running sweep by clicking the last system button when it is enabled. bPointsChanged is
        /// then set.
        /// </summary>
        private void Stop_for_Replay()
        {
            if (bRecordSwitch) btnSecondFunction[0].PerformClick();
            if (btnSystem[btnSystem.Length - 1].Enabled)
            {
                if (curDORMEVANDongle.DORMEVAN2012Para.Run) btnSystem[btnSystem.Length - 1].PerformClick();
            }
            bPointsChanged = true;
        }

        /// <summary>
        /// Resets the sequence to 1 on every call, but starts a new background thread only when
        /// none is alive, so repeated calls reuse the running thread.
        /// </summary>
        private void Start_Record_Thread()
        {
            bRecordWhileRunning = true;
            RecordSequence = 1;
            if (RecordThread == null || !RecordThread.IsAlive)
            {
                RecordThread = new Thread(new ThreadStart(Run_Record_Thread));
                RecordThread.IsBackground = true;
                RecordThread.Start();
            }
        }

        /// <summary>
        /// Polls bRecordReady while bRecordWhileRunning is set. Each time the flag is set, one save
        /// is queued on the UI thread through BeginInvoke, because the chart is a form control, and
        /// the flag is cleared.
        /// </summary>
        private void Run_Record_Thread()
        {
            do
            {
                if (bRecordReady)
                {
                    this.BeginInvoke(new RecInvoke(Save_ChartInfo_to_File));
                    bRecordReady = false;
                }
            } while (bRecordWhileRunning);
        }

        /// <summary>
        /// Clears the loop flag, aborts the thread unless it is already aborted, and then waits in
        /// 1 ms delays until it is no longer alive.
        /// </summary>
        private void Close_Record_Thread()
        {
            bRecordWhileRunning = false;
            if (RecordThread != null)
            {
                if (RecordThread.ThreadState != System.Threading.ThreadState.Aborted)
                {
                    RecordThread.Abort();
                    while (RecordThread.IsAlive)
                    {
                        Function.Delay(1);
                    }
                }
            }
        }

        #endregion


        #region Save Option

        /// <summary>
        /// Sets the all-option flag and the four save options together to the same value.
        /// </summary>
        private void Set_SaveOption(bool _enable)
        {
            bAllOption = _enable;
            SaveOption.ParameterOption = _enable;
            SaveOption.MarksOption = _enable;
            SaveOption.DeltaMarksOption = _enable;
            SaveOption.LimitLineOption = _enable;
        }

        #endregion


        #region Preset Function

        /// <summary>
        /// Saves the current dongle settings, markers, delta markers and limit lines to the
        /// LastSetting preset folder. This happens only when last-setting saving is on and the
        /// dongle info differs from a default-constructed USBDongleInfo.
        /// </summary>
        private void Save_LastSetting_File()
        {
            if (bLastSetting && !DeviceManagement.USBDongle.Is_USBDongle_Same(curDORMEVANDongle.USBDongleInfo, new USBDongleInfo()))
            {
                PresetFiles.SavePresetFiles.General.Save_Preset_Files(
                    new PresetFilesOption()
                    {
                        DORMEVANDongle = curDORMEVANDongle,
                        Marker = MarkFunction.MarkerOfSpectrumAnalyzer,
                        DeltaMarker = MarkFunction.DeltaMarkerOfSpectrumAnalyzer,
                        LimitLine = LimitLineFunction.LimitLines
                    },
                    FoldersOperation.SettingsFolderPath + FoldersOperation.PresetFolderPath + FoldersOperation.Get_SubDirectory_Path(string.Empty, curDORMEVANDongle) + FoldersOperation.PresetSubFolderPath[(int)FoldersOperation.PresetSubFolderPathIndex.LastSetting]);
            }
        }

        /// <summary>
        /// Brings the form in line with freshly loaded preset values: the fast-scan flag, the
        /// demodulation chart and series, and the visibility and drawing of the limit lines.
        /// </summary>
        private void Set_After_Preset()
        {
            // set for fast points
            bFastScan = DORMEVAN2012.IsFastScan(curDORMEVANDongle.DORMEVAN2012Para.Points);

            if (curDORMEVANDongle.VSA2017Para.DemodulationMode != (int)VSA2017.DemodulationMode.Null)
            {
                // When demodulation is active, the chart type is reset to IQ raw data and the
                // demodulation series are activated again.
                curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation = (int)Constant.DigitalDemodulationChartType.IQRawData;
                Set_Demodulation_Series_Active_Flag(1);
                Set_Demodulation_Series_Active();
            }

            // When limit lines are disabled as a whole, both sub-enables are forced off, so a
            // saved sub-flag cannot show a line.
            if (!LimitLineFunction.LimitLines.Enable)
            {
                LimitLineFunction.LimitLines.LimitLineUpperLimitEnable = false;
                LimitLineFunction.LimitLines.LimitLineLowerLimitEnable = false;
            }

            Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max, LimitLineFunction.LimitLines.LimitLineUpperLimitEnable);
            Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min, LimitLineFunction.LimitLines.LimitLineLowerLimitEnable);

            // Only the enabled limit lines are redrawn from the loaded settings.
            if (LimitLineFunction.LimitLines.LimitLineUpperLimitEnable)
            {
                LimitLineFunction.Redraw_LimitLine(tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max), LimitLineFunction.LimitLines, LimitLineFunction.LimitLineType.UpperLimit);
            }
            if (LimitLineFunction.LimitLines.LimitLineLowerLimitEnable)
            {
                LimitLineFunction.Redraw_LimitLine(tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min), LimitLineFunction.LimitLines, LimitLineFunction.LimitLineType.LowerLimit);
            }
        }

        #endregion


        #region SerialPort Function

        /// <summary>
        /// Validates the adapter settings file and rewrites the default when the check fails. The
        /// file must exist, and every line read must be non-empty and sit at the
        /// ADAPTER_SERIAL_PORT position. Reading stops at the end of the stream or at the first bad
        /// line, so an empty file or an extra line also fails.
        /// </summary>
        private void Check_Globe_Setting_File()
        {
            string sepath = FoldersOperation.AdapterFolderPath + "\\" + AdapterSettingsFileName;
            int counter = 0;
            bool bCorrect = true;
            if (File.Exists(sepath))
            {
                StreamReader sr = new StreamReader(sepath);
                do
                {
                    string reads = sr.ReadLine();
                    if (reads != null && reads != string.Empty)
                    {
                        if (counter != (int)FoldersOperation.AdapterSettingsFileLine.ADAPTER_SERIAL_PORT)
                        {
                            bCorrect = false;
                        }
                    }
                    else
                    {
                        bCorrect = false;
                    }
                    counter++;
                } while (sr.EndOfStream ? false : bCorrect);
                sr.Close();
            }
            else
            {
                bCorrect = false;
            }

            if (!bCorrect)
            {
                Write_Default_Globe_Setting_File();
            }
        }

        /// <summary>
        /// Overwrites the settings file with a single line: the PortName of a new SerialPort, which
        /// is "COM1" by default.
        /// </summary>
        private void Write_Default_Globe_Setting_File()
        {
            string sepath = FoldersOperation.AdapterFolderPath + "\\" + AdapterSettingsFileName;
            StreamWriter sw = new StreamWriter(sepath);
            sw.WriteLine((new SerialPort()).PortName);
            sw.Close();
        }

        /// <summary>
        /// Creates the port at 115200 baud, 8 data bits, no parity, one stop bit and no handshake;
        /// the port is not opened here.
        /// </summary>
        private void SerialPort_Initialize(string _SerialPortName)
        {
            serialPort = new SerialPort(_SerialPortName);
            serialPort.BaudRate = 115200;
            serialPort.Parity = System.IO.Ports.Parity.None;
            serialPort.DataBits = 8;
            serialPort.StopBits = System.IO.Ports.StopBits.One;
            serialPort.Handshake = System.IO.Ports.Handshake.None;
            // ReceivedBytesThreshold keeps its default of 1, which raises DataReceived for every
            // single byte, so the handler's byte loop sees data as soon as it comes in (Mono's
            // SerialPort throws NotImplementedException on setting it).
            serialPort.ReadTimeout = 1000;
            serialPort.WriteTimeout = 1000;
            
            // DataReceived is raised on a secondary thread, so the handler passes its results to
            // the form through BeginInvoke.
            serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
        }

        /// <summary>
        /// Opens or closes the port only when it is not already in the wanted state; any exception
        /// is shown as a message and not rethrown.
        /// </summary>
        private void Control_SerialPort(bool _bEnable)
        {
            try
            {
                if (_bEnable)
                {
                    if (!serialPort.IsOpen) serialPort.Open();
                }
                else
                {
                    if (serialPort.IsOpen) serialPort.Close();
                }
            }
            catch (System.Exception ex)
            {
                Display_Message(ex.Message);
            }
        }

        /// <summary>
        /// Returns the port's index in the system's current port list, or -1 when the name is not
        /// listed or no ports exist.
        /// </summary>
        private int Get_this_SerialPort_Name_Index(string _SerialPortName)
        {
            string[] PortNameArray = System.IO.Ports.SerialPort.GetPortNames();
            if (PortNameArray != null && PortNameArray.Length!=0)
            {
                for (int i = PortNameArray.GetLowerBound(0); i < PortNameArray.GetLength(0); i++)
                {
                    if (_SerialPortName == PortNameArray[i]) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Closes the current port only if its name is still listed, and creates a new port only if
        /// the requested name is listed. Otherwise the existing serialPort object stays assigned.
        /// </summary>
        private void Change_SerialPort(string _SerialPortName, bool _bEnable)
        {
            // If there is a serialport dongle now
            if (Get_this_SerialPort_Name_Index(serialPort.PortName) != -1)
            {
                Control_SerialPort(false);
            }
            if (Get_this_SerialPort_Name_Index(_SerialPortName) != -1)
            {
                SerialPort_Initialize(_SerialPortName);
                if (_bEnable) Control_SerialPort(true);
            }
        }

        /// <summary>
        /// Stops the capture thread, refreshes the serial-number combo box from the dongle list,
        /// and clicks Run.
        /// </summary>
        private void Reset_DORMEVANDongle()
        {
            Close_Dongle_Capture_Thread();
            Refresh_DORMEVAN_SerialNumber_ComboBox(DORMEVANDongle);
            btnSystem[(int)DORMEVANFunction.SystemButtonIndex.Run].PerformClick();
        }

        /// <summary>
        /// Shows message text 5 and returns false when the port is closed.
        /// </summary>
        private bool Is_SerialPort_Open(SerialPort _serialPort)
        {
            if (_serialPort.IsOpen) return true;
            else
            {
                Display_Message(Constant.MessageText[5]);
                return false;
            }
        }

        /// <summary>
        /// Makes sure the settings file is valid, rewriting the default if needed, and then returns
        /// its first line.
        /// </summary>
        private string Get_SerialPort_Name_From_File()
        {
            Check_Globe_Setting_File();
            StreamReader sr = new StreamReader(FoldersOperation.AdapterFolderPath + "\\" + AdapterSettingsFileName);
            string PortName = sr.ReadLine();
            sr.Close();
            return PortName;
        }

        /// <summary>
        /// Overwrites the whole settings file with the given name as its only line.
        /// </summary>
        private void Write_SerialPort_Name_to_File(string _SerialPortName)
        {
            string sepath = FoldersOperation.AdapterFolderPath + "\\" + AdapterSettingsFileName;
            StreamWriter sw = new StreamWriter(sepath);
            sw.WriteLine(_SerialPortName);
            sw.Close();
        }

        /// <summary>
        /// Copies the list into an array and writes all of it in one call; nothing is sent while
        /// the port is closed.
        /// </summary>
        private void Send_Packet_from_UART(List<byte> _OutputBuffer)
        {
            // RS232 Write bytes
            if (serialPort.IsOpen)
            {
                byte[] PacketArray = new byte[_OutputBuffer.Count];
                for (int i = PacketArray.GetLowerBound(0); i < PacketArray.Length; i++)
                {
                    PacketArray[i] = _OutputBuffer[i];
                }
                serialPort.Write(PacketArray, 0, PacketArray.Length);
            }
        }

        /// <summary>
        /// Reads every pending byte. Before each byte, Check_Overtime drops a partial packet after
        /// a gap. Each byte is passed to Capture_Receive_Packet; when that returns true, the buffer
        /// is analysed into an ACK string, command ID and content, Update_Form is queued on the UI
        /// thread, and the buffer is cleared for the next packet.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // RS232 Read bytes
                do
                {
                    Check_Overtime(UartRxBuffer, ref PreviousRxTime);
                    byte RxByte = System.Convert.ToByte(serialPort.ReadByte());
                    if (DORMEVAN2012Adapter.Capture_Receive_Packet(UartRxBuffer, RxByte))
                    {
                        int CommandID = 0;
                        object Content = null;
                        string ACKstring = Analyze_Packet(UartRxBuffer, UartTxBuffer, CommandString, ref CommandID, ref Content);
                        // Do anything else about this command
                        this.BeginInvoke(new UpdateFormInvoke(Update_Form), ACKstring, CommandID, Content);
                        UartRxBuffer.Clear();
                    }
                } while (serialPort.BytesToRead != 0);
            }
            catch (Exception ex)
            {
                // Any exception, such as a read timeout, ends this batch and is only written to
                // the console; UartRxBuffer keeps any partial packet.
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Starts the acknowledge timer, which also resets resendCount, before the packet is built
        /// and sent. The timer resends UartTxBuffer, so a resend repeats this packet only when the
        /// caller passed UartTxBuffer.
        /// </summary>
        private void Send_Uart_Packet_Command(List<byte> _TxBuffer, DORMEVAN2012Adapter.CommandID _CommandID, object[] _Object)
        {
            Control_Overtime_Timer(true);
            DORMEVAN2012Adapter.Make_Command_Packet(_TxBuffer, _CommandID, _Object);
            Send_Packet_from_UART(_TxBuffer);
        }

        /// <summary>
        /// Every call resets resendCount to 0 and stops the timer, so enabling it restarts the full
        /// interval.
        /// </summary>
        private void Control_Overtime_Timer(bool _bEnable)
        {
            resendCount = 0;
            tmrAckOvertime.Stop();
            if (_bEnable)
            {
                tmrAckOvertime.Start();
            }
        }

        private void tmrAckOvertime_Elapsed(object sender, EventArgs e)
        {
            // First and second time for resending
            // It will be stopped when the resend count reaches 3
            string Message = string.Empty;
            // Trace: the first and second elapses give counts 1 and 2, resend and show message
            // text 4; the third gives 3, stops the timer and shows message text 3. This means at
            // most two resends follow the original send.
            resendCount++;
            if (resendCount >= 3)
            {
                Control_Overtime_Timer(false);
                Message = Constant.MessageText[3];
            }
            else
            {
                Message = Constant.MessageText[4];
                Send_Packet_from_UART(UartTxBuffer);
            }
            // The message is queued on the UI thread with BeginInvoke.
            this.BeginInvoke(new DisplayMessagePanelInvoke(Display_Message), Message);
        }

        /// <summary>
        /// Clears the buffer when more than 500 ms have passed since the previous byte, so a packet
        /// broken by a gap is dropped. The time is updated on every byte, so the gap is measured
        /// between neighbouring bytes.
        /// </summary>
        private void Check_Overtime(List<byte> _Buffer, ref DateTime _PreviousRxTime)
        {
            if ((DateTime.Now - _PreviousRxTime).TotalMilliseconds > 500)
            {
                _Buffer.Clear();
            }
            _PreviousRxTime = System.DateTime.Now;
        }

        /// <summary>
        /// Takes bytes 5 to 14 of the received packet as a 10-character ASCII serial number; the
        /// buffer must hold at least 15 bytes, or indexing throws.
        /// </summary>
        private void Write_to_DORMEVANDongle(List<byte> _RxBuffer)
        {
            //read board serial number
            byte[] SerialByteArray = new byte[10];
            for (int i = SerialByteArray.GetLowerBound(0); i < SerialByteArray.GetLength(0); i++)
            {
                SerialByteArray[i] = _RxBuffer[5 + i];
            }
            string SerialNumberString = System.Text.Encoding.ASCII.GetString(SerialByteArray);
            Write_to_DORMEVANDongle(SerialNumberString);
        }

        /// <summary>
        /// Rebuilds the dongle list from a serial number; only a DORMEVAN2012 product name adds an
        /// entry, any other leaves the list empty.
        /// </summary>
        private void Write_to_DORMEVANDongle(string _serialNumber)
        {
            DORMEVANDongle.Clear();
            DORMEVANDongleInfo NewDORMEVANDongleInfo = new DORMEVANDongleInfo();
            if (Model.Return_Product_Name(_serialNumber) == Model.ProductName[(int)Model.AnalyzerName.DORMEVAN2012])
            {
                // Defaults are built for a USBDongleInfo with a zero handle and the General-mode
                // vendor and product IDs.
                DORMEVAN2012.Set_Default_Value(ref NewDORMEVANDongleInfo,
                new USBDongleInfo(IntPtr.Zero, _serialNumber, DeviceManagement.USBDongle.VendorID[(int)DeviceManagement.USBDongle.ModeIndex.General], DeviceManagement.USBDongle.ProductID[(int)DeviceManagement.USBDongle.ModeIndex.General]));
                DORMEVANDongle.Add(NewDORMEVANDongleInfo);
            }
        }
        #endregion


        #endregion

        #endregion
    }

}
