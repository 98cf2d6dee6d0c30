/*
 * Configures and refreshes the form's TeeChart displays: demodulation chart axes, the text boxes
 * that show marker, delta-marker, channel-power and occupied-bandwidth readouts, paired marks
 * areas with arrows, mouse-driven marker placement, and peak lists for automatic marker tracking.
 * DORMEVAN2012_Refresh_Form pushes the raw, average and max arrays into chart series 2, 3 and 4,
 * then rebuilds the text boxes, header and subfooter. Marker series numbers 0 to 3 are translated
 * three ways: to chart series 2, 3, 4 and 7, to the fields dblRawData, dblAverageData, dblMaxData
 * and RefLine.DataArray, and to the four peak-list fields. These three mappings must stay aligned
 * when a trace is added. Peak lists are shared fields refilled by Calculate_Peak.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using CustomizeButtons;
using Unit;

using TeeChart;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
		/// <summary>
		/// Lays out both demodulation chart families for the VSA2017 product. Analog modes (AM, PM,
		/// FM) get a fixed 11-tick time axis labelled in ms/Div. Digital modes (BPSK, QPSK, 8PSK,
		/// GMSK, MSK) delegate to Set_Digital_Demodulation_Diagram_Axis for five charts. The mode
		/// group is tested on the parameter, while the AM/FM/PM branch and the ms/Div lookups read
		/// curDORMEVANDongle.
		/// </summary>
		private void Create_Demodulation_TeeChart_Axis(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Demodulation axes are configured only for the VSA2017 product. For
            // any other product the charts are left unchanged.
            if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
            {
                // Cleared for every VSA2017 mode, so only the FM branch below ends up with a unit
                // caption.
                tchAnalogDemodulationData.Axis.Left.Title.Caption = string.Empty;
                if (_DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.AM) ||
                    _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.PM) ||
                    _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.FM))
                {
                    if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.AM))
                    {
                        tchIQRawData.Axis.Left.SetMinMax(0, 20000);
                        tchIQRawData.Axis.Left.Increment = 2500;

                        tchAnalogDemodulationData.Axis.Left.SetMinMax(0, 20000);
                        tchAnalogDemodulationData.Axis.Left.Increment = 2500;
                    }
                    else if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.FM))
                    {
                        tchIQRawData.Axis.Left.SetMinMax(-10000, 10000);
                        tchIQRawData.Axis.Left.Increment = 2500;

                        // The FM axis spans ±FMRange, where FMRange is 10,000,000 divided by the
                        // ms/Div value for the current symbol rate. For example, a ms/Div value of
                        // 1000 gives ±10000 with an increment of 2500. The same value is written
                        // to DSP.VSA2017.CoefficientOfFMDemodulation, so the axis range and that
                        // coefficient change together.
                        UInt32 FMRange = Convert.ToUInt32(10000000 / DongleParameter.VSA2017.Get_MsDiv_Value(curDORMEVANDongle.VSA2017Para.SymbolRate, 10));
                        tchAnalogDemodulationData.Axis.Left.SetMinMax(-FMRange, FMRange);
                        tchAnalogDemodulationData.Axis.Left.Increment = FMRange / 4;
                        DSP.VSA2017.CoefficientOfFMDemodulation = Convert.ToDouble(FMRange);
                        tchAnalogDemodulationData.Axis.Left.Title.Caption = "Hz";
                    }
                    else if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.PM))
                    {
                        tchIQRawData.Axis.Left.SetMinMax(-200, 200);
                        tchIQRawData.Axis.Left.Increment = 50;

                        tchAnalogDemodulationData.Axis.Left.SetMinMax(-200, 200);
                        tchAnalogDemodulationData.Axis.Left.Increment = 50;
                    }

                    // talText makes the bottom axis draw the text labels carried by the points
                    // added below, instead of numeric axis values.
                    tchIQRawData.Footer.Text.Clear();
                    tchIQRawData.Footer.Text.Add("ms/Div");
                    tchIQRawData.Axis.Bottom.Labels.Style = EAxisLabelStyle.talText;

                    tchAnalogDemodulationData.Footer.Text.Clear();
                    tchAnalogDemodulationData.Footer.Text.Add("ms/Div");

                    // Both bottom axes span 0 to 1000 in steps of 100. That yields exactly 11
                    // ticks (0, 100, …, 1000), matching the 11 entries of XAxisMarks. Changing the
                    // minimum, maximum or increment without resizing the array would overrun
                    // XAxisMarks in the loops below.
                    tchIQRawData.Axis.Bottom.SetMinMax(0, 1000);
                    tchIQRawData.Axis.Bottom.Increment = 100;

                    tchAnalogDemodulationData.Axis.Bottom.SetMinMax(0, 1000);
                    tchAnalogDemodulationData.Axis.Bottom.Increment = 100;

                    // Tick i is labelled resolution × i, rounded to two decimals. For example, a
                    // resolution of 0.25 gives "0", "0.25", … "2.5".
                    double resolution = DongleParameter.VSA2017.Get_MsDiv_Value(curDORMEVANDongle.VSA2017Para.SymbolRate, 10) / 1000;
                    string[] XAxisMarks = new string[11];
                    for (int i = 0; i < 11; i++)
                    {
                        XAxisMarks[i] = Convert.ToString(Math.Round(resolution * i, 2));
                    }

                    // AddNullXY places an invisible point at each tick position whose only job is
                    // to carry that tick's label text. Series 2 of the IQ chart and series 1 of
                    // the analog chart are cleared first so labels do not pile up across calls.
                    int Cnt = 0;
                    tchIQRawData.Series(2).Clear();
                    for (int i = Convert.ToInt32(tchIQRawData.Axis.Bottom.Minimum); i <= Convert.ToInt32(tchIQRawData.Axis.Bottom.Maximum); i += Convert.ToInt32(tchIQRawData.Axis.Bottom.Increment))
                        tchIQRawData.Series(2).AddNullXY(i, 0, XAxisMarks[Cnt++]);

                    Cnt = 0;
                    tchAnalogDemodulationData.Series(1).Clear();
                    for (int i = Convert.ToInt32(tchAnalogDemodulationData.Axis.Bottom.Minimum); i <= Convert.ToInt32(tchAnalogDemodulationData.Axis.Bottom.Maximum); i += Convert.ToInt32(tchAnalogDemodulationData.Axis.Bottom.Increment))
                        tchAnalogDemodulationData.Series(1).AddNullXY(i, 0, XAxisMarks[Cnt++]);

                    tchAnalogDemodulationData.Parent.BringToFront();
                }
                else if (
                        _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.BPSK) ||
                        _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.QPSK) ||
                        _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode._8PSK) ||
                        _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.GMSK) ||
                        _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.MSK)
                       )
                {
                    tchIQRawData.Footer.Text.Clear();

                    tchIQRawData.Axis.Bottom.Labels.Style = EAxisLabelStyle.talValue;

                    Set_Digital_Demodulation_Diagram_Axis(tchIQRawData, 0);
                    Set_Digital_Demodulation_Diagram_Axis(tchIQPhaseShift, 1);
                    Set_Digital_Demodulation_Diagram_Axis(tchEVM, 2);

                    // The eye chart (slot 3) gets its bottom-axis start, step and grid count set
                    // here before it is configured. The grid count is (displayed symbols − 0) /
                    // 10; for example, 100 displayed symbols give 10 grid lines.
                    BottomAxisMinValueOfDigitalDemodulation[3] = 0;
                    BottomAxisIncrementOfDigitalDemodulation[3] = 10;
                    BottomAxisGridPenCountOfDigitalDemodulation[3] = (_DORMEVANDongle.VSA2017Para.SymbolDisplayNumberOfDigitalDemodulation - BottomAxisMinValueOfDigitalDemodulation[3]) / BottomAxisIncrementOfDigitalDemodulation[3];
                    Set_Digital_Demodulation_Diagram_Axis(tchEye, 3);

                    Set_Digital_Demodulation_Diagram_Axis(tchConstellation, 4);

                    // Clears every eye-diagram trace, from 0 up to
                    // Constant.EyeChartSeriesMaxValue, so traces from a previous mode or symbol
                    // count do not remain.
                    for (int i = 0; i < Constant.EyeChartSeriesMaxValue; i++)
                        tchEye.Series(i).Clear();

                    tchEVM.Parent.BringToFront();
                }
            }
        }

        #region Spectral Analysis TeeChart Display Area
        /// <summary>
        /// Rebuilds the frequency array, then the axes, then resets the display areas, in that
        /// sequence, for the given chart and mode.
        /// </summary>
        private void Update_Spectral_Analysis_TeeChart_Structure(AxTeeChart.AxTChart _TeeChart, Constant.SpectralAnalysisMode _TeeChartMode, DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            Create_Frequency_Array(_DORMEVANDongle);
            Create_Spectral_Analysis_TeeChart_Axis(_TeeChart, _TeeChartMode, _DORMEVANDongle);
            Spectral_Analysis_TeeChart_DisplayArea_Initialize(_TeeChart);
        }

        #region 說明: Channel Power 在 Display Area 中的 Offset
        //參數說明: 
        //_seq: Channel Power 的編號 (例如: Channel -2, Channel -1, Channel 0, Channel 1, Channel 2)
        //_amount: Channel Power 總數
        private int Get_ChannelPower_DisplayArea_Offset(int _seq, int _amount)
        {
            // Converts a zero-based channel number into a displacement from the centre channel.
            // For 5 channels, _seq 0..4 becomes −2..2. The displacement is then mapped to a slot:
            // centre is 0, positive channels take 1, 2, 3, and negative channels take the next
            // slots. With 7 channels, slot 4 is never used. Any amount other than 3, 5 or 7, or a
            // displacement outside the range, yields 9.
            int Displace = _seq - (_amount - 1) / 2;
            if (_amount == 7)
            {
                if (Displace == 0)
                    return 0;
                else if (Displace == -1)
                    return 5;
                else if (Displace == 1)
                    return 1;
                else if (Displace == -2)
                    return 6;
                else if (Displace == 2)
                    return 2;
                else if (Displace == -3)
                    return 7;
                else if (Displace == 3)
                    return 3;
            }
            else if (_amount == 5)
            {
                if (Displace == 0)
                    return 0;
                else if (Displace == -1)
                    return 2;
                else if (Displace == 1)
                    return 1;
                else if (Displace == -2)
                    return 4;
                else if (Displace == 2)
                    return 3;
            }
            else if (_amount == 3)
            {
                if (Displace == 0)
                    return 0;
                else if (Displace == -1)
                    return 2;
                else if (Displace == 1)
                    return 1;
            }
            return 9;
        }
        #endregion

        /// <summary>
        /// Rewrites the text boxes on tchSpectralAnalysis, which are shape series addressed by
        /// index. Marker lines start at series 9 and delta-marker lines at series 14. Channel power
        /// or OBW use series 9 when no marker text was written, otherwise series 19. WindowLength
        /// keeps the widest line, in characters, for each of the four boxes. Nothing is written
        /// while series 1's active flag is set.
        /// </summary>
        private void Update_Spectral_Analysis_TeeChart_Display_Area()
        {
            Spectral_Analysis_TeeChart_DisplayArea_Initialize(tchSpectralAnalysis);

            if (!SpectralAnalysisNormalSeriesActiveFlag[1])
            {
                int[] WindowLength = new int[4];
                int LegendLength = 9;

                string tmp = Get_Marks_Infomation_String();
                if (tmp != string.Empty)
                {
                    // Entries are split on the first character of SeparatorString. Each entry is
                    // '#'-separated: three display lines, then the marker's series number in S[3].
                    // An entry with fewer than four fields throws IndexOutOfRangeException.
                    string[] Mark = tmp.Split(Common.Constant.SeparatorString.ToCharArray()[0]);

                    for (int i = Mark.GetLowerBound(0); i < Mark.GetLength(0); i++)
                    {
                        string[] S = Mark[i].Split('#');

                        tchSpectralAnalysis.Series(LegendLength).asShape.Text.Add(S[0]);
                        tchSpectralAnalysis.Series(LegendLength).asShape.Text.Add(S[1]);
                        tchSpectralAnalysis.Series(LegendLength).asShape.Text.Add(S[2]);
                        WindowLength[0] = Math.Max(WindowLength[0], Math.Max(Math.Max(S[0].Length, S[1].Length), S[2].Length));

                        int seriesIndex = Get_tchSpectralAnalysis_Series_Index(Convert.ToInt32(S[3]));
                        // The text colour is taken from the chart trace the marker sits on, found
                        // through the 0→2, 1→3, 2→4, 3→7 mapping.
                        tchSpectralAnalysis.Series(LegendLength).asShape.Font.Color = tchSpectralAnalysis.Series(seriesIndex).Color;

                        LegendLength++;
                    }
                    // The next block always starts at series 14, however many marker entries were
                    // written. Later code relies on LegendLength no longer being 9 to tell that
                    // marker text exists.
                    LegendLength = 14;
                }

                tmp = Get_DeltaMarks_Infomation_String();
                if (tmp != string.Empty)
                {
                    string[] Mark = tmp.Split(Common.Constant.SeparatorString.ToCharArray()[0]);

                    for (int i = Mark.GetLowerBound(0); i < Mark.GetLength(0); i++)
                    {
                        string[] S = Mark[i].Split('#');

                        tchSpectralAnalysis.Series(LegendLength).asShape.Text.Add(S[0]);
                        tchSpectralAnalysis.Series(LegendLength).asShape.Text.Add(S[1]);
                        tchSpectralAnalysis.Series(LegendLength).asShape.Text.Add(S[2]);
                        WindowLength[1] = Math.Max(WindowLength[1], Math.Max(Math.Max(S[0].Length, S[1].Length), S[2].Length));

                        int seriesIndex = Get_tchSpectralAnalysis_Series_Index(Convert.ToInt32(S[3]));
                        tchSpectralAnalysis.Series(LegendLength).asShape.Font.Color = tchSpectralAnalysis.Series(seriesIndex).Color;

                        LegendLength++;
                    }
                    // Reset to 14 rather than advanced, so a later block still sees "not 9" and
                    // moves to series 19.
                    LegendLength = 14;
                }

                if (SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Value.Count != 0)
                {
                    // LegendLength is still 9 only when neither marker block wrote anything. In
                    // that case channel power takes series 9; otherwise it moves to series 19.
                    if (LegendLength != 9)
                        LegendLength = 19;

                    int indexStr = 0;
                    String S = string.Empty;

                    //Channel Power
                    for (int i = 0; i < SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Value.Count; i++)
                    {
                        // For example, with 5 channels at base 9, channel −2 (i = 0) has
                        // displacement −2, slot 4, and therefore series 13.
                        int index = LegendLength + Get_ChannelPower_DisplayArea_Offset(i, SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Value.Count);

                        // The label uses the same centred displacement as the slot lookup. For
                        // example, i = 0 of 5 channels gives "Channel-2".
                        S = "Channel" + (i - (SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Value.Count - 1) / 2).ToString();
                        tchSpectralAnalysis.Series(index).asShape.Text.Add(S);
                        indexStr = Math.Max(indexStr, S.Length);

                        S = "V: " + SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Value[i].ToString("0.00");
                        tchSpectralAnalysis.Series(index).asShape.Text.Add(S);
                        indexStr = Math.Max(indexStr, S.Length);

                        tchSpectralAnalysis.Series(index).asShape.Font.Color = tchSpectralAnalysis.Series(1).Color;
                    }

                    // Both widths of whichever box pair was used are set to the widest
                    // channel-power line: entries 2 and 3 at base 19, entries 0 and 1 at base 9.
                    if (LegendLength != 9)
                    {
                        WindowLength[2] = indexStr;
                        WindowLength[3] = indexStr;
                    }
                    else
                    {
                        WindowLength[0] = indexStr;
                        WindowLength[1] = indexStr;
                    }

                    // Advances from 9 to 19 or from 19 to 29. The OBW block then resets any value
                    // other than 9 back to 19.
                    LegendLength += 10;
                }

                if (OccupiedBandwidthIsEnable())
                {
                    string Str = string.Empty;
                    int indexStr = 0;

                    if (LegendLength != 9)
                        LegendLength = 19;

                    // The OBW span is the difference of FrequencyArray at the two stored
                    // coordinates. It is divided by FrequencyResolutionRatio before a unit is
                    // chosen and the value is formatted with that unit.
                    UInt64 Span = FrequencyArray[SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Coordinate[1]] - FrequencyArray[SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Coordinate[0]];

                    string Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, Convert.ToDouble(Span) / DongleParameter.VSA2017.FrequencyResolutionRatio);
                    Str = "OBW: " + UnitConversion.ReturnValueWithUnit(Convert.ToDouble(Span) / DongleParameter.VSA2017.FrequencyResolutionRatio, Unit) + Unit;

                    tchSpectralAnalysis.Series(LegendLength).asShape.Text.Add(Str);
                    indexStr = Str.Length;
                    tchSpectralAnalysis.Series(LegendLength).asShape.Font.Color = tchSpectralAnalysis.Series(Get_tchSpectralAnalysis_Series_Index(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.SeriesIndex)).Color;

                    if (LegendLength != 9)
                    {
                        WindowLength[2] = indexStr;
                        WindowLength[3] = indexStr;
                    }
                    else
                    {
                        WindowLength[0] = indexStr;
                        WindowLength[1] = indexStr;
                    }
                }

                // Each box's width is its character count × the bottom-axis increment / 10, and
                // its height is one left-axis increment. For example, an increment of 100 and 20
                // characters give a width of 200 axis units.
                Size[] SS = new Size[WindowLength.Length];
                for (int i = SS.GetLowerBound(0); i < SS.Length; i++)
                    SS[i] = new Size(Convert.ToInt32(tchSpectralAnalysis.Axis.Bottom.Increment * WindowLength[i] / 10), Convert.ToInt32(tchSpectralAnalysis.Axis.Left.Increment));

                Locate_TeeChart_DisplayArea(tchSpectralAnalysis, SS);
            }
        }
        #endregion Spectral Analysis TeeChart Display Area

        #region tchSpectralAnalysis 標題及下標
        /// <summary>
        /// Shows the limit-line failure text as the chart title only when there is some. Otherwise
        /// the header stays empty after the clear.
        /// </summary>
        private void Update_Header_Text()
        {
            tchSpectralAnalysis.Header.Text.Clear();
            if (LimitLineFailInfoString != string.Empty)
                tchSpectralAnalysis.Header.Text.Add(LimitLineFailInfoString);
        }

        /// <summary>
        /// The subfooter holds two lines: the marker summary first, then the dongle information
        /// string.
        /// </summary>
        private void Update_SubFooter_Text()
        {
            tchSpectralAnalysis.SubFooter.Text.Clear();
            tchSpectralAnalysis.SubFooter.Text.Add(SpectrumAnalyzer.Marker.MarkFunction.Return_Marker_Information_String(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer));
            tchSpectralAnalysis.SubFooter.Text.Add(Get_Dongle_Information_Panel_String());
        }
        #endregion tchSpectralAnalysis 標題及下標

        #region TeeChart Refresh (DORMEVAN2012)
        /// <summary>
        /// Handles one refresh of the DORMEVAN2012 spectrum in Normal mode. Series 2, 3 and 4
        /// receive the raw, average and max arrays; this is the same order as the marker series
        /// mapping 0, 1, 2. It then redraws the readouts and OBW lines. _ID is compared against the
        /// actual point count to decide on sweep-time updates and record readiness.
        /// </summary>
        private void DORMEVAN2012_Refresh_Form(int _ID)
        {
            if (CurrentSpectralAnalysisMode == Constant.SpectralAnalysisMode.Normal)
            {
                tchSpectralAnalysis.Series(2).AddArray(DataArrayMaxLength, dblRawData);
                tchSpectralAnalysis.Series(3).AddArray(DataArrayMaxLength, dblAverageData);
                tchSpectralAnalysis.Series(4).AddArray(DataArrayMaxLength, dblMaxData);

                Update_Spectral_Analysis_TeeChart_Display_Area();
                Update_Header_Text();
                Update_SubFooter_Text();

                Locate_OccupiedBandwidth_Lines();

                // While stopped, the last system button's text is rebuilt from its Tag and the
                // switch text indexed by Run (0 for false).
                if (!curDORMEVANDongle.DORMEVAN2012Para.Run)
                    btnSystem[btnSystem.Length - 1].Text = AllButtons.Return_Button_Text(Convert.ToString(btnSystem[btnSystem.Length - 1].Tag), AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.DORMEVAN2012Para.Run)], string.Empty);
                
                UInt32 Points = Protocol.DORMEVAN2012.Get_Actual_Points(curDORMEVANDongle.DORMEVAN2012Para.Points);
                // Points is unsigned and _ID is an int, so the subtraction is done as a signed
                // long and cannot wrap. For example, 1001 points and _ID 950 give 51, which
                // triggers the sweep-time update.
                if ((Points - _ID) <= 61)
                    Update_Sweep_Time();

                // Recording becomes ready when a full-length frame arrives with _ID 0, or as soon
                // as the sweep is stopped. This method only ever sets the flag; it never clears
                // it.
                if ((((UInt32)DataArrayMaxLength == Points) && (_ID == 0)) || !curDORMEVANDongle.DORMEVAN2012Para.Run)
                {
                    bRecordReady = true;
                }
            }
        }
        #endregion TeeChart Refresh (DORMEVAN2012)

        #region TeeChart Marks Area
        /// <summary>
        /// Draws one marks area: two vertical line shapes at _X1 and _X2, plus, when requested, an
        /// arrow series and a circle-style shape holding _MarksText. Every step addresses the
        /// newest series as SeriesCount − 1. It therefore depends on
        /// Add_Series_to_SpectralAnalysis_TeeChart appending at the end. Delete_Marks_Areas removes
        /// these series by their type and style.
        /// </summary>
        private void Make_One_Mark_Area(AxTeeChart.AxTChart _TeeChart, double _X1, double _X2, bool _bArrowExist, double _ArrowYValue, double _ArrowLength, ITeeFont _Font, string _MarksText)
        {
            Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scShape, EShapeStyle.chasVertLine);
            _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X0 = _X1;
            _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X1 = _X1;

            Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scShape, EShapeStyle.chasVertLine);
            _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X0 = _X2;
            _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X1 = _X2;

            if (_bArrowExist)
            {
                bool XOK = false;

                Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scArrow, null);

                // The gap is compared with the arrow-head size converted to bottom-axis units.
                // That conversion is ArrowHeight × (axis maximum / maximum scanning points) ×
                // ArrowSeriesPara[1]. If the gap is narrower, the arrows are drawn outside the
                // lines, each _ArrowLength long and pointing inward. Otherwise two arrows run
                // between the lines in opposite directions.
                if (Math.Abs(_X2 - _X1) < _TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.ArrowHeight * (_TeeChart.Axis.Bottom.Maximum / Common.Function.Return_Max_Value(DongleParameter.DORMEVAN2012.ScanningPoints)) * Constant.ArrowSeriesPara[1])
                {
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.AddArrow(Math.Min(_X1, _X2) - _ArrowLength, _ArrowYValue, Math.Min(_X1, _X2), _ArrowYValue, string.Empty, _TeeChart.Series(_TeeChart.SeriesCount - 1).Color);
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.AddArrow(Math.Max(_X1, _X2) + _ArrowLength, _ArrowYValue, Math.Max(_X1, _X2), _ArrowYValue, string.Empty, _TeeChart.Series(_TeeChart.SeriesCount - 1).Color);
                    XOK = false;
                }
                else
                {
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.AddArrow(_X2, _ArrowYValue, _X1, _ArrowYValue, string.Empty, _TeeChart.Series(_TeeChart.SeriesCount - 1).Color);
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.AddArrow(_X1, _ArrowYValue, _X2, _ArrowYValue, string.Empty, _TeeChart.Series(_TeeChart.SeriesCount - 1).Color);
                    XOK = true;
                }

                Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scShape, EShapeStyle.chasCircle);

                // With inner arrows, the label sits midway between the lines. With outer arrows,
                // it sits at _X2 + _ArrowLength, beside the arrow drawn from the larger X when _X2
                // is the larger value.
                if (XOK)
                {
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X0 = _X1 + (_X2 - _X1) / 2;
                }
                else
                {
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X0 = _X2 + _ArrowLength;
                }

                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X1 = _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.X0;
                
                // The label is placed one Y unit above the arrow line, with Y0 equal to Y1, so the
                // shape is anchored at a single point.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Y1 = _ArrowYValue + 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Y0 = _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Y1;

                // Font attributes are copied one by one from _Font. The colour is the exception:
                // it follows the new series' own colour so the text matches its marks area.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Font.Bold = _Font.Bold;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Font.Color = _TeeChart.Series(_TeeChart.SeriesCount - 1).Color;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Font.Italic = _Font.Italic;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Font.Name = _Font.Name;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Font.Size = _Font.Size;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Font.Strikethrough = _Font.Strikethrough;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Font.Underline = _Font.Underline;

                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Text.Clear();
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Text.Add(_MarksText);
            }
        }

        /// <summary>
        /// Removes every arrow series and every vertical-line or circle shape series, including any
        /// not created by Make_One_Mark_Area. After each removal the scan restarts from index 0,
        /// because removing a series shifts the indices of the ones after it. The loop ends after a
        /// full pass finds nothing to remove.
        /// </summary>
        private void Delete_Marks_Areas(AxTeeChart.AxTChart _TeeChart)
        {
            bool bLoop = false;

            do
            {
                bLoop = false;
                for (int i = 0; i < _TeeChart.SeriesCount; i++)
                {
                    if ((_TeeChart.Series(i).SeriesType == ESeriesClass.scArrow) ||
                        ((_TeeChart.Series(i).SeriesType == ESeriesClass.scShape) && (_TeeChart.Series(i).asShape.Style == EShapeStyle.chasVertLine)) ||
                        ((_TeeChart.Series(i).SeriesType == ESeriesClass.scShape) && (_TeeChart.Series(i).asShape.Style == EShapeStyle.chasCircle)))
                    {
                        _TeeChart.RemoveSeries(i);
                        bLoop = true;
                        break;
                    }
                }
            } while (bLoop);
        }

        /// <summary>
        /// Builds a name of the form _seriesName_NNNN with a random suffix from 1000 to 9999,
        /// retrying until no existing series has that name. Here bLoop is true when the candidate
        /// is unique.
        /// </summary>
        private string Get_Series_Name(AxTeeChart.AxTChart _TeeChart, string _seriesName)
        {
            bool bLoop = true;
            string strName = string.Empty;

            do
            {
                bLoop = true;
                strName = _seriesName + "_" + new Random().Next(1000, 10000).ToString();

                for (int i = 0; i < _TeeChart.SeriesCount; i++)
                {
                    if (strName == _TeeChart.Series(i).Name)
                        bLoop = false;
                }
            } while (!bLoop);

            return strName;
        }
        #endregion TeeChart Marks Area        

        #region Drag TeeChart Shape
        /// <summary>
        /// Repositions the text boxes after the chart scrolls; null is passed for the sizes.
        /// </summary>
        private void tchSpectralAnalysis_OnScroll(object sender, EventArgs e)
        {
            Locate_TeeChart_DisplayArea(tchSpectralAnalysis, null);
        }

        /// <summary>
        /// Both the EVM and constellation scroll handlers re-place their demodulation display area
        /// with an empty size and index 2.
        /// </summary>
        private void tchEVM_OnScroll(object sender, EventArgs e)
        {
            Locate_Demod_DisplayArea(tchEVM, new Size(0, 0), 2);
        }

        private void tchConstellation_OnScroll(object sender, EventArgs e)
        {
            Locate_Demod_DisplayArea(tchConstellation, new Size(0, 0), 2);
        }
        #endregion Drag TeeChart Shape

        #region Reference Line
        /// <summary>
        /// The reference line is sized to the largest scanning point count. Its chart trace is
        /// series 7, matching marker series number 3. The trace is emptied, and its visibility
        /// follows RefLine.Enable.
        /// </summary>
        private void ReferenceLine_Initialize()
        {
            RefLine = new SpectrumAnalyzer.ReferenceLine.ReferenceLineInfo(Common.Function.Return_Max_Value(DongleParameter.DORMEVAN2012.ScanningPoints));

            tchSpectralAnalysis.Series(7).Clear();
            Set_Series_Active_And_Flag(7, RefLine.Enable);
        }
        #endregion

        #region Marker
        /// <summary>
        /// Mark labels come from the marker table, looked up by the trace's Name and the point
        /// index. They are blanked while series 1's active flag is set, the same condition that
        /// suppresses the text boxes.
        /// </summary>
        private void tchSpectralAnalysis_OnGetSeriesMark(object sender, AxTeeChart.ITChartEvents_OnGetSeriesMarkEvent e)
        {
            if (!SpectralAnalysisNormalSeriesActiveFlag[1])
                e.markText = SpectrumAnalyzer.Marker.MarkFunction.Return_Marker_Name(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer, ((AxTeeChart.AxTChart)sender).Series(e.seriesIndex).Name, e.valueIndex);
            else
                e.markText = string.Empty;
        }

        /// <summary>
        /// Maps a marker's series number to its chart series: 0 → 2 (raw), 1 → 3 (average), 2 → 4
        /// (max), 3 → 7 (reference). Any other value yields 0.
        /// </summary>
        private int Get_tchSpectralAnalysis_Series_Index(int _MarkSeriesIndex)
        {
            if (_MarkSeriesIndex == 0)
                return 2;
            else if (_MarkSeriesIndex == 1)
                return 3;
            else if (_MarkSeriesIndex == 2)
                return 4;
            else if (_MarkSeriesIndex == 3)
                return 7;
            else
                return 0;
        }

        /// <summary>
        /// Clicking moves the current marker only when it is visible, on manual tracking
        /// (AutomaticTrackingFunctionIndex 0), and its trace has points. The marker goes to the
        /// first point whose pixel X lies right of the click, or to the last point when none does.
        /// For example, a click between points 10 and 11 selects 11.
        /// </summary>
        private void tchSpectralAnalysis_OnMouseDown(object sender, AxTeeChart.ITChartEvents_OnMouseDownEvent e)
        {
            int seriesIndex = Get_tchSpectralAnalysis_Series_Index(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex);

            if (Is_Marks_Visible(CurrentMarksIndex))
            {
                if (SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].AutomaticTrackingFunctionIndex == 0)
                {
                    if (((AxTeeChart.AxTChart)sender).Series(seriesIndex).Count != 0)
                    {
                        SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex = ((AxTeeChart.AxTChart)sender).Series(seriesIndex).Count - 1;
                        for (int i = 0; i < ((AxTeeChart.AxTChart)sender).Series(seriesIndex).Count; i++)
                        {
                            if (e.x < (((AxTeeChart.AxTChart)sender).Series(seriesIndex).CalcXPos(i)))
                            {
                                SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex = i;
                                break;
                            }
                        }
                        Update_Spectral_Analysis_TeeChart_Display_Area();
                    }
                }
            }
        }

        /// <summary>
        /// X is the frequency at the marker's point divided by FrequencyResolutionRatio. Its
        /// rounded UInt64 is stored back as the marker's Value. Y is read from the marker's data
        /// array at the same index. For a series number outside 0..3, the freshly allocated
        /// all-zero array is kept, so Y is 0.
        /// </summary>
        private void Get_Marks_Coordinate(int _marksIndex, ref double _x, ref double _y)
        {
            _x = Convert.ToDouble(FrequencyArray[SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[_marksIndex].ValueIndex]) / Convert.ToDouble(DongleParameter.VSA2017.FrequencyResolutionRatio);
            SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[_marksIndex].Value = Convert.ToUInt64(_x);

            double[] DataArray = new double[Common.Function.Return_Max_Value(DongleParameter.DORMEVAN2012.ScanningPoints)];
            Get_DataArray(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[_marksIndex].SeriesIndex, ref DataArray);

            _y = DataArray[SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[_marksIndex].ValueIndex];
        }

        /// <summary>
        /// Points the caller's variable at one of the live data fields rather than copying it, so
        /// later writes through it change that field. An unmatched series number leaves the
        /// caller's array untouched.
        /// </summary>
        private void Get_DataArray(int _seriesIndex, ref double[] DataArray)
        {
            if (_seriesIndex == 0)
                DataArray = dblRawData;
            else if (_seriesIndex == 1)
                DataArray = dblAverageData;
            else if (_seriesIndex == 2)
                DataArray = dblMaxData;
            else if (_seriesIndex == 3)
                DataArray = RefLine.DataArray;
        }
        #endregion Marker

        #region Peak Of Marker
        /// <summary>
        /// Returns the peak list for series 0 to 3 in the same order as Get_DataArray, or null for
        /// any other number. The null is passed on unchanged by both Get_Peak_Index overloads.
        /// </summary>
        private List<Tuple<int, double>> Get_Peak_List(int _seriesIndex)
        {
            if (_seriesIndex == 0)
                return PeakOfCurrent;
            else if (_seriesIndex == 1)
                return PeakOfAverage;
            else if (_seriesIndex == 2)
                return PeakOfMax;
            else if (_seriesIndex == 3)
                return PeakOfRef;
            else
                return null;
        }

        /// <summary>
        /// Stores a newly built peak list in the field for that series. For a number outside 0..3
        /// the list is discarded.
        /// </summary>
        private void Input_Peak_List(int _seriesIndex, List<Tuple<int, double>> _peak)
        {
            if (_seriesIndex == 0)
                PeakOfCurrent = _peak;
            else if (_seriesIndex == 1)
                PeakOfAverage = _peak;
            else if (_seriesIndex == 2)
                PeakOfMax = _peak;
            else if (_seriesIndex == 3)
                PeakOfRef = _peak;
        }

        /// <summary>
        /// Looks up a peak by its position _seq in the series' peak list, through
        /// MarkFunction.Get_Peak_Item1.
        /// </summary>
        private int Get_Peak_Index(int _seriesIndex, int _seq)
        {
            List<Tuple<int, double>> Curve = Get_Peak_List(_seriesIndex);
            return SpectrumAnalyzer.Marker.MarkFunction.Get_Peak_Item1(Curve, _seq);
        }

        /// <summary>
        /// Looks up a peak relative to _currentIndex and the _left flag, through the other
        /// Get_Peak_Item1 overload, using the series' peak list.
        /// </summary>
        private int Get_Peak_Index(int _seriesIndex, bool _left, int _currentIndex)
        {
            List<Tuple<int, double>> Curve = Get_Peak_List(_seriesIndex);
            return SpectrumAnalyzer.Marker.MarkFunction.Get_Peak_Item1(Curve, _left, _currentIndex);
        }

        /// <summary>
        /// The point count comes from the VSA2017 settings, except for DORMEVAN2012, which uses
        /// DataArrayMaxLength. The allocated array is replaced by the live field array, so
        /// Make_Peak_List receives that field plus the separately computed count and PeakCoff.
        /// </summary>
        private void Calculate_Peak(int _seriesIndex)
        {
            int Points = DongleParameter.VSA2017.Get_Points(curDORMEVANDongle);
            if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                Points = DataArrayMaxLength;
            double[] Curve = new double[Points];

            Get_DataArray(_seriesIndex, ref Curve);

            List<Tuple<int, double>> _peak = SpectrumAnalyzer.Marker.MarkFunction.Make_Peak_List(Curve, Points, PeakCoff);
            Input_Peak_List(_seriesIndex, _peak);
        }

        /// <summary>
        /// Writes one "index,value" line per peak. The file is created or overwritten, and it is
        /// closed only after every line is written.
        /// </summary>
        private void Write_Peak_to_File(string _FilePath, List<Tuple<int, double>> _Peak)
        {
            StreamWriter sw = new StreamWriter(_FilePath);

            foreach (Tuple<int, double> v in _Peak)
            {
                sw.WriteLine(v.Item1 + "," + v.Item2);
            }

            sw.Close();
        }

        /// <summary>
        /// For each visible marker on automatic tracking, recomputes the peak list of its series,
        /// at most once per series per call. PeakSeriesList records which series are done, and
        /// bRepeat is true for a series not yet seen. Each marker then jumps to peak number
        /// AutomaticTrackingFunctionIndex − 1; for example, a tracking index of 1 selects the first
        /// peak.
        /// </summary>
        private void Marks_Automatic_Tracking()
        {
            List<int> PeakSeriesList = new List<int>();

            for (int i = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.GetLowerBound(0); i < SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.Length; i++)
            {
                if (Is_Marks_Visible(i))
                {
                    if (SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[i].AutomaticTrackingFunctionIndex != 0)
                    {
                        bool bRepeat = true;

                        for (int j = 0; j < PeakSeriesList.Count; j++)
                        {
                            if (SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[i].SeriesIndex == PeakSeriesList[j])
                            {
                                bRepeat = false;
                                break;
                            }
                        }
                        if (bRepeat)
                        {
                            PeakSeriesList.Add(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[i].SeriesIndex);
                            Calculate_Peak(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[i].SeriesIndex);
                        }

                        SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[i].ValueIndex = Get_Peak_Index(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[i].SeriesIndex, SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[i].AutomaticTrackingFunctionIndex - 1);
                    }
                }
            }
        }

        /// <summary>
        /// A marker counts as visible only if it is enabled and the chart series its series number
        /// maps to is flagged active. An unknown series number falls back to series 0's flag.
        /// </summary>
        private bool Is_Marks_Visible(int _marksIndex)
        {
            int seriesIndex = Get_tchSpectralAnalysis_Series_Index(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[_marksIndex].SeriesIndex);
            if (SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[_marksIndex].Enable && SpectralAnalysisNormalSeriesActiveFlag[seriesIndex])
                return true;
            else
                return false;
        }
        #endregion Peak Of Marker
    }
}
