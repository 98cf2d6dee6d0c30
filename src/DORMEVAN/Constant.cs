/*
 * Display constants for the spectrum analyzer screens: series names with matching color arrays,
 * label and message texts, and the enums that index them. Several arrays are built at type
 * initialization from other classes' static arrays, so those arrays must exist and be long enough
 * when this class is first used.
 */
namespace DORMEVAN
{
    using System;
    using SpectrumAnalyzer.Marker;

    public class SaveConfigInfo
    {
        public bool ParameterOption;

        public bool MarksOption;

        public bool DeltaMarksOption;

        public bool LimitLineOption;
    }

    class Constant
    {
        public const int SpectralAnalysisNormalSeriesAmount = 9;

        public const int SpectralAnalysisDisplayAreaSeriesAmount = 20;

        public const int SpectralAnalysisMarksSeriesTypeAmount = 4;

        public const int MaxDecimalNumbers = -1;

        public const int MaxLabelLength = 7;

        public const int RecordTimerMaxInterval = 1200;

        public const int SignalInfoLabelAmount = 8;

        public const int AverageArrayLength = 16;

        public static readonly string[] DORMEVAN2015_CalibrationFileName = { "TA25_", "_Cal", ".txt" };

        public static readonly string[] SpectralAnalysisAxisTitle = { "Ref  ", "Frequency" };

        /// <summary>
        /// Positions in SpectralAnalysisAxisTitle.
        /// </summary>
        public enum SpectralAnalysisAxisTitleIndex { Amplitude, Frequency }

        /// <summary>
        /// [0] is the height of the spectrum's left axis: 8 divisions of 10 dB.
        /// </summary>
        public static readonly double[] AxisLeftTitlePara = { 80 };

        /// <summary>
        /// Thirteen names, paired by position with the thirteen colors of
        /// SpectralAnalysisSeriesColor, so adding or moving a name needs the same change there.
        /// Four entries come from MarkFunction.SeriesNameWhereMarkerCanLive, which must hold at
        /// least four names.
        /// </summary>
        public static readonly string[] SpectralAnalysisSeriesName = { "BottomLabel", "Density", MarkFunction.SeriesNameWhereMarkerCanLive[0], MarkFunction.SeriesNameWhereMarkerCanLive[1], MarkFunction.SeriesNameWhereMarkerCanLive[2], 
                                                                     "UpLimit", "LowLimit", MarkFunction.SeriesNameWhereMarkerCanLive[3], "Waterfall", "Display", "Circle", "Arrow",
                                                                     "VertLine"};
        public static readonly uint[] SpectralAnalysisSeriesColor = { 0xFFFFFF, 0xFFFFFF, 0xFFFF, 0xFF00, 0x9768ED, 0xCC, 0xCC, 0xFF6C00, 
                                                                    0xFFFFFF, 0xFFFF, 0xFFFF00, 0xFFFF00, 0xFFFF00 };

        /// <summary>
        /// Paired by position with IQChartSeriesColor, three entries each.
        /// </summary>
        public static readonly string[] IQChartSeriesName = { "I_Data", "Q_Data", "Label" };
        public static readonly uint[] IQChartSeriesColor = { 0xFFFF, 0xFF00, 0 };

        public static readonly uint EyeChartSeriesMaxValue = 256; // 32 Symbol x 8 Sample
        public static readonly uint[] EyeChartSeriesColor = { 0xFFFF, 0xFF00 };

        public static readonly string[] EVMChartSeriesName = { "EVM", "EVM_AVE" };
        public static readonly uint[] EVMChartSeriesColor = { 0xFFFF, 0xFF00 };

        public static readonly string[] AnalogDemodulationChartSeriesName = { "AnalogDemodulationData", "LabelX" };
        public static readonly uint ConstellationChartSeriesColor = 0xFFFF;

        public static readonly double[] ArrowSeriesPara = { 10, 2, 0.5, 0.78 };

        public static readonly string[] RecordSpeedDescriptionText = { "x1", "x2", "x4" };

        public static readonly string[] DORMEVAN2012ParameterDescriptionText = { "StartFrequence", "Step", "Points", "Amplitude", "RBW", "SweepTime", "AmplitudeUnit", "AntennaFactor", "ExternalAttenuator", "Power" };

        /// <summary>
        /// Both texts are copied from entries 13 and 17 of
        /// CustomizeButtons.AllButtons.FunctionButtonsDescription when this class initializes, so
        /// that array needs at least 18 entries by then.
        /// </summary>
        public static readonly string DeltaMarksDescriptionText = CustomizeButtons.AllButtons.FunctionButtonsDescription[13];

        public static readonly string LimitLineDescriptionText = CustomizeButtons.AllButtons.FunctionButtonsDescription[17];

        public static readonly string[] SuffixPresetFileName = { "Para", "Marks", "DeltaMarks", "LimitLine", "UpLimitLine", "LowLimitLine" };

        /// <summary>
        /// Eight texts, one for each of the SignalInfoLabelAmount labels.
        /// </summary>
        public static readonly string[] SignalDescriptionText = { "Mode", "Start", "Stop", "Center", "Span", "Res BW", "Amp", "Sweep" };


        public static readonly string[] DongleMode = { "PLL Scan", "FFT Scan", "Demod Mode" };

        /// <summary>
        /// Static fields initialize in text order, so DongleMode must stay declared above this
        /// line; otherwise DongleMode[0] would index a null array and type initialization would
        /// fail.
        /// </summary>
        public static readonly string[] SignalContentTestText = { DongleMode[0], "10000.000000 MHz", "-1507.34dBmW/m2", "1000.0 s" };

        public static readonly string[] DeviceStatusPanelLabelDescriptionText = { "Device", "S/N", "USB" };

        public static readonly string DeviceSerialNumberComboBoxItemsTestString = "CN61800001▼";

        public static readonly string EmptyString = "-";

        /// <summary>
        /// Six messages, chosen by their position in the array.
        /// </summary>
        public static readonly string[] MessageText = { "Saved successfully!", "Loaded successfully!", "File error happened!", "Command fail", " Resend command", "Please open the port!" };

        public enum SpectralAnalysisMode
        {
            Normal,
            Waterfall
        };

        public enum SpectralAnalysisChartType
        {
            SA
        };

        /// <summary>
        /// Spectrum chart series: the bottom labels, the Current trace that the limit lines test,
        /// and the waterfall.
        /// </summary>
        public enum SpectralAnalysisNormalSeriesTitleIndex
        {
            /// <summary>
            /// Positions in SpectralAnalysisSeriesName: 0 is "BottomLabel", 2 the first marker
            /// series name and 8 "Waterfall".
            /// </summary>
            SpectralAnalysis = 0,
            TestResult = 2,
            WaterfallSpectralAnalysis = 8
        };

        public enum DigitalDemodulationChartType
        {
            IQRawData,
            IQPhaseShift,
            EVM,
            EyeDiagram,
            Constellation
        };

        public enum AnalogDemodulationChartType
        {
            IQRawData,
            DemodData
        };
    }
}
