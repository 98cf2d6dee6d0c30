/*
 * Turns analyser settings held in a DORMEVANDongleInfo into the "ptl" fields that describe one
 * hardware sweep, and reads some of them back for display. Those settings are the centre or start
 * frequency, span, amplitude, detector, demodulation, trigger and IQ choices. The working mode,
 * derived from centre frequency and span by Get_Dongle_Working_Mode, steers almost every step.
 * Set_Parameter_from_Frequency runs, in order, the demodulation setup, span and start/centre
 * normalisation, the tuning frequency, the RBW/VBW tables and the FFT reverse flag. Each RBW
 * routine builds a mode word, copies the switch bit through Set_Dongle_Switch_Bit, and merges
 * detector, trigger and IQ bits in Return_Final_Mode before writing ptlMode. The static FFTRBW
 * array is overwritten by every FFT or low-band RBW update and is shared by all callers.
 */
using System;
using System.Linq;

using DeviceManagement;

namespace DongleParameter
{
    /// <summary>
    /// Every field and method is static, so the class keeps no per-instance state; apart from
    /// FFTRBW, all changing state lives in the settings object passed in.
    /// </summary>
    class VSA2017
    {
        #region 数据格式
        private enum DataFormat
        {
            IQ = 0x0000,
            AM = 0x0100
        }
        #endregion
        #region 描波器类型
        /// <summary>
        /// Detector values occupy bits 12 to 14 only, so code compares them after masking with
        /// 0x7000. Set_Detector_Type treats every value above Average as unusable outside PLL mode.
        /// </summary>
        public enum DetectorType
        {
            Null = 0x0000,
            Sample = 0x1000,
            Average = 0x2000,
            Max = 0x3000,
            Min = 0x4000,
            Normal = 0x5000
        }
        #endregion
        #region 解调模式
        /// <summary>
        /// Stored as a byte in VSA2017Para.DemodulationMode. Null (0) means no demodulation, and
        /// only then does Set_Parameter_from_Frequency recalculate RBW and VBW from the span. AM,
        /// FM and PM take the analog branch of Set_Digital_Demodulation_RBW; MSK through _8PSK take
        /// the symbol-rate branch.
        /// </summary>
        public enum DemodulationMode
        {
            Null,
            AM,
            FM,
            PM,
            MSK,
            GMSK,
            BPSK,
            QPSK,
            /// <summary>
            /// The leading underscore is only there to make the name a legal identifier;
            /// Return_Demodulation_Name strips it for display, giving "8PSK".
            /// </summary>
            _8PSK
        }
        #endregion
        #region IQ分析模式
        private enum IQAnalysisMode
        {
            FFT = 0,
            Demodulation = 1
        }
        #endregion
        #region IQ模式描述
        /// <summary>
        /// Index 0 is returned when ExternalIQ is false and index 1 when it is true.
        /// </summary>
        public static readonly string[] IQModeDescription = { "Internal IQ", "External IQ" };
        #endregion
        #region 硬件工作模式
        /// <summary>
        /// Each RBW routine stores one of these as an int in VSA2017Para.DongleWorkingMode, and
        /// Set_RBW compares that stored number with the freshly derived mode to detect a mode
        /// change.
        /// </summary>
        public enum DongleWorkingMode
        {
            /// <summary>
            /// Chosen when the centre frequency is above 1,000,000 and the span exceeds PLLSpan[0]
            /// (1,350,000).
            /// </summary>
            PLL = 0,
            /// <summary>
            /// Chosen when the centre is above 1,000,000 and the span is at most 1,350,000; the
            /// demodulation setup also records this mode whatever the span.
            /// </summary>
            FFT = 1,
            /// <summary>
            /// Chosen whenever the centre frequency is at or below 1,000,000, whatever the span.
            /// </summary>
            LowBand = 2,
        }
        #endregion
        #region 扫描中心频率的方式
        /// <summary>
        /// With CenterFreq the entered centre drives the start. With StartFreq,
        /// Update_Frequency_And_Span keeps the stored start and only clamps it.
        /// </summary>
        public enum UpdatedFrequencyType //扫描中心频率的方式
        {
            StartFreq = 0,      // 扫描起始频率
            CenterFreq = 1      // 扫描中心频率
        }
        #endregion
        #region 跳频点数及频宽分辨率
        /// <summary>
        /// 跳频点数
        /// </summary>
        public readonly static int HoppingAmount = 501;
        /// <summary>
        /// 频宽最小精度放大倍数
        /// </summary>
        public readonly static uint FrequencyResolutionRatio = 10;
        #endregion
        #region 校准表参数
        /// <summary>
        /// DAC校准表的列数
        /// </summary>
        public readonly static byte CalibrationTableColumnCount = 85;
        /// <summary>
        /// DAC校准表的行数
        /// </summary>
        public readonly static byte CalibrationTableRowCount = 6;
        /// <summary>
        /// DAC校准表每个数据的字节数
        /// </summary>
        public readonly static byte CalibrationParameterSize = 4;
        /// <summary>
        /// DAC校准表每个数据的最大值
        /// </summary>
        public readonly static ushort CalibrationDataMaxValue = 4095;
        #endregion
        #region FIR滤波器参数
        /// <summary>
        /// FIR滤波器表的行数
        /// </summary>
        public readonly static byte FirFilterTableRowCount = 20;
        /// <summary>
        /// FIR滤波器表的列数
        /// </summary>
        public readonly static byte FirFilterTableColumnCount = 31;
        #endregion

        #region 频率参数
        /// <summary>
        /// 边界中心频率 6GHz
        /// </summary>
        private readonly static UInt64 Frequency6GHzMaxValue = 6200000000;
        /// <summary>
        /// 最大频宽
        /// </summary>
        public static UInt64 FrequencyMaxValue = Frequency6GHzMaxValue;
        /// <summary>
        /// 最大步宽，4MHz
        /// </summary>
        private readonly static UInt64 StepFrequencyMaxValue = 4000000;
        /// <summary>
        /// 最小步宽
        /// </summary>
        private readonly static UInt64 StepFrequencyMinValue = 100;
        /// <summary>
        /// 最大点数
        /// </summary>
        public readonly static UInt16 PointsMaxValue = 1551;
        /// <summary>
        /// 最小点数
        /// </summary>
        private readonly static UInt16 PointsMinValue = 1;
        /// <summary>
        /// 最大主周期
        /// </summary>
        private readonly static UInt32 MainPeriodMaxValue = 4294967293;
        /// <summary>
        /// 发射点数最大值
        /// </summary>
        public readonly static UInt16 TxPointsMaxValue = PointsMaxValue;
        /// <summary>
        /// 发射点数最小值
        /// </summary>
        private readonly static UInt16 TxPointsMinValue = PointsMinValue;
        #endregion
        #region MAX2112滤波器相关参数
        /// <summary>
        /// MAX2112的滤波器最大值
        /// </summary>
        private readonly static byte Max2112LPFMaxValue = 137;
        /// <summary>
        /// MAX2112的滤波器最小值
        /// </summary>
        public readonly static byte Max2112LPFMinValue = 12;
        /// <summary>
        /// MAX2112的滤波器默认值，4.95MHz
        /// </summary>
        public readonly static byte Max2112LPFDefaultValue = 16;
        #endregion
        #region FFT运算相关参数
        /// <summary>
        /// FFT运算或显示点数
        /// </summary>
        public readonly static UInt16 FFTCaculationPoints = 1024;
        /// <summary>
        /// FFT显示点数
        /// </summary>
        public readonly static UInt16 FFTDisplayPoints = Convert.ToUInt16(Math.Round(FFTCaculationPoints / 2 * 0.9));
        /// <summary>
        /// FFT低频段切换阈值
        /// </summary>
        private static readonly UInt64 LowBandFrequencyThreshold = 1000000;
        /// <summary>
        /// 扫描最小值，2.4MHz/5, Span至少为全范围2.4MHz
        /// </summary>
        public static readonly UInt64 FullSpanFrequencyMinValue = 12000000;
        /// <summary>
        /// FFT需翻转坐标标志频率，3.1GHz
        /// </summary>
        private static readonly UInt64 FrequencyReverseValueOfFFT = 3100000000;
        /// <summary>
        /// 窗参数
        /// </summary>
        public readonly static double DefaultRBWWindowParameterOfFFT = 5d;
        /// <summary>
        /// Holds RBW values for window parameters 1 to 10 and is rebuilt by Get_RBW_Array_Of_FFT on
        /// every FFT or low-band RBW update. Its current length also sizes each replacement array,
        /// so it stays at ten entries. Example: span 1,000,000 gives a base of 10,000 and entries
        /// 2,000, 4,000, up to 20,000.
        /// </summary>
        public static double[] FFTRBW = new double[10];
        #endregion
        #region 各种模式的频宽
        /// <summary>
        /// PLL模式下的频宽
        /// </summary>
        private readonly static UInt64[] PLLSpan = { 1350000, 2000000, 3000000, 5000000, 10000000, 20000000, 35000000, 50000000, 100000000, 200000000, 2000000000, 6188000000 };
        /// <summary>
        /// DDS模式下的频宽
        /// </summary>
        private readonly static UInt32[] SpanOfDDS = { 100, 200, 300, 400 };
        /// <summary>
        /// FFT模式下的频宽
        /// </summary>
        private readonly static UInt32[] FFTSpan = { 100, 400, 25000, 105000, 500000, Convert.ToUInt32(PLLSpan[0]) };
        /// <summary>
        /// 低频段下的频宽
        /// </summary>
        private readonly static UInt32[] LowBandSpan = { 1000, 1000000, 2000000 };
        #endregion
        #region RBW表
        /// <summary>
        /// PLL模式下的RBW
        /// </summary>
        public readonly static UInt32[] PLLRBW = { 10000, 20000, 30000, 50000, 100000, 200000, 300000, 500000, 1000000, 10000000 };
        #endregion
        #region VBW表
        /// <summary>
        /// VBW表列标题头偏差值
        /// </summary>
        public readonly static byte VBWTableIndexOffset = 7;
        /// <summary>
        /// 自动选择VBW表列标题头
        /// </summary>
        private readonly static byte[] AutoVBWTableIndex = { VBWTableIndexOffset, VBWTableIndexOffset, VBWTableIndexOffset, VBWTableIndexOffset, VBWTableIndexOffset, VBWTableIndexOffset };
        /// <summary>
        /// VBW表
        /// </summary>
        public readonly static UInt32[,] VBW = { { 150000, 75000 }, { 75000, 37500 }, { 37500, 18750 }, { 18750, 9375 }, { 9375, 4678 }, { 4678, 2344 } };
        #endregion
        #region 采样速率
        /// <summary>
        /// 模拟解调模式下的采样速率
        /// </summary>
        public readonly static UInt32[] SampleRateOfAnalogDemodulation = { 5, 750 };
        #endregion
        #region 符号速率
        /// <summary>
        /// 数字解调规格模式下的采符号率
        /// </summary>
        private readonly static double[] SymbolRateOfDigitalDemodulation = { 1500000, 260000, 35000, 100 };
        #endregion
        #region 解调模式下的参数
        /// <summary>
        /// 默认的采样/符号参数，用于解调模式下的频宽修改
        /// </summary>
        public readonly static double DefaultSamplesDividedBySymbolOfAnalogDemodulation = 1000;
        /// <summary>
        /// 模拟解调模式下的默认采样速率，100MHz
        /// </summary>
        public readonly static UInt32 DefaultSampleRateOfAnalogDemodulation = 100;
        /// <summary>
        /// 默认的采样/符号参数，用于解调模式下的频宽修改
        /// </summary>
        public readonly static double DefaultSamplesDividedBySymbolOfDigitalDemodulation = 10;
        /// <summary>
        /// 数字解调模式下的默认采符号率
        /// </summary>
        public readonly static UInt32 DefaultSampleRateOfDigitalDemodulation = 101000;
        #endregion
        #region 当前模式幅度范围
        /// <summary>
        /// 当前模式幅度范围 数组下标0对应幅度-70,为最小值，下标6对应幅度30,为最大值，每次增加10,
        /// </summary>
        private readonly static double[] AmplitudeOfPLLOrFFT = { -70, -60, -50, -40, -30, 0, 30 };
        /// <summary>
        /// 当前模式幅度范围 数组下标0对应幅度-50,为最小值，下标2对应幅度30,为最大值，每次增加10
        /// </summary>
        private readonly static double[] AmplitudeOfLowBand = { -50, 0, 30 };
        #endregion
        #region 参考电平
        /// <summary>
        /// 参考电平
        /// </summary>
        private readonly static UInt16[] ReferenceValue = { 59, 83, 59, 107, 93, 89, 129, 87 };
        /// <summary>
        /// VGC表的偏差值
        /// </summary>
        private readonly static byte VGCTableOffset = 201;
        #endregion
        #region 晶振切换分频参数
        /// <summary>
        /// 晶振频率MHz
        /// </summary>
        private readonly static double XTALFrequencyMHz = 20;
        /// <summary>
        /// XTAL分频值
        /// </summary>
        public readonly static byte[] XTALDividerValue = { 1, 8 };
        /// <summary>
        /// 默认XTAL分频MAX2112寄存器值
        /// </summary>
        public readonly static byte DefaultXTALDividerRegister = 33;  //默认为32+1,20/8+25=4.5MHz
        #endregion
        #region 参数表添加的参数说明
        /// <summary>
        /// 参数表添加的参数说明
        /// </summary>
        public readonly static string[] ParameterTableDescription = { "CrystalDividerRegister",
                                                                      "LowpassFilterRegister",
                                                                      "ControlRegister ",
                                                                      "DetectorType",
                                                                      "AutoRBWOfPLL",
                                                                      "AutoRBWOfFFT",
                                                                      "AutoVBW",
                                                                      "RBWIndexOfPLL",
                                                                      "RBWWindowParameterOfFFT",
                                                                      "VBWIndex",
                                                                      "StartFrequency",
                                                                      "CenterFrequency",
                                                                      "SpanFrequency" ,
                                                                      "CenterFrequencyIsKey",
                                                                      "SetSpanWithCenterFrequency",
                                                                      "Amplitude" ,
                                                                      "AmplitudeUnitIndex", 
                                                                      "AntennaFactor", 
                                                                      "DemodulationMode",
                                                                      "SamplesDividedBySymbol",
                                                                      "SymbolRate",
                                                                      "FramePeriod",
                                                                      "AutoPhaseShift",
                                                                      "ShiftPhase",
                                                                      "SymbolDisplayNumberOfDigitalDemodulation",
                                                                      "TriggerIsOn",
                                                                      "EscapeFactorCoefficientIndexOfDensity",
                                                                      "FrequencyOffset",
                                                                      "AmplitudeOffset",
                                                                      "ExternalIQ" };
        /// <summary>
        /// Positions in ParameterTableDescription.
        /// </summary>
        public enum DORMEVANParameterList
        {
            /// <summary>
            /// Members follow the same order as ParameterTableDescription, thirty in each, so a
            /// member's numeric value is the index of its name there. Adding a member needs its
            /// string inserted at the same position.
            /// </summary>
            PLL_XTAL_DividerRegister, PLL_LowpassFilterRegister, PLL_ControlRegister,
            DetectorType, AutoRBW_PLL, AutoRBW_FFT, AutoVBW, RBWIndex_PLL, FFT_RBW_WindowParameter, FFT_VBWFilterLength,
            StartFrequency, CenterFrequency, SpanFrequency, CenterFrequencyIsKey, SetSpanWithCenterFrequency,
            Amplitude, AmplitudeUnit, AntennaFactor,
            DemodulationMode, SamplesDividedBySymbol, SymbolRate, FramePeriod, AutoPhaseShift, ShiftPhase, SymbolDisplayNum, TriggerIsOn,
            DensityEscapeFactorCoefficientIndex, FrequencyOffset, AmplitudeOffset, ExternalIQ
        }
        #endregion
        /// <summary>
        /// VSA综合参数设置
        /// </summary>
        /// <param name="_DORMEVANDongle">VSA结构体变量</param>
        /// <param name="_USBDongle">USB设备信息,用于soft设置</param>
        public static void Set_Default_Value(ref DORMEVANDongleInfo _DORMEVANDongle, USBDongleInfo _USBDongle)
        {
              // Uses the given USB description when there is one. Otherwise it builds one from a
              // zero handle, a fixed serial string and the entries at index 1 of USBDongle's
              // vendor and product ID tables.
              if (_USBDongle == null)
                  _DORMEVANDongle.USBDongleInfo = new USBDongleInfo(IntPtr.Zero, "CN63800001100", USBDongle.VendorID[1], USBDongle.ProductID[1]);
              else
                  _DORMEVANDongle.USBDongleInfo = _USBDongle; 
 
            // All fields are written before the first derived calculation because
            // Set_Parameter_from_Frequency and Set_Amplitude read them. With these defaults,
            // centre 1,000,000,000 and span 1,000,000 select FFT mode and the start becomes
            // 999,500,000. RBW then becomes 10,000 and the reverse flag is set. Amplitude 0 gives
            // VGC 201, attenuation 0 and the amplitude pin on.
            _DORMEVANDongle.VSA2017Para.CenterFrequencyIsKey = false;
            _DORMEVANDongle.VSA2017Para.AutoRBWOfPLL = true;
            _DORMEVANDongle.VSA2017Para.AutoRBWOfFFT = true;
            _DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT = DefaultRBWWindowParameterOfFFT;
            _DORMEVANDongle.VSA2017Para.AutoVBW = true;
            _DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex = 0;
            _DORMEVANDongle.VSA2017Para.Amplitude = 0;
            _DORMEVANDongle.VSA2017Para.AntennaFactor = 0;
            _DORMEVANDongle.VSA2017Para.ptlMax2112ControlRegister = 15;
            _DORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister = Max2112LPFDefaultValue;
            _DORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister = DefaultXTALDividerRegister;
            _DORMEVANDongle.VSA2017Para.DetectorType = Convert.ToUInt16(DetectorType.Average);
            _DORMEVANDongle.VSA2017Para.ptlPllDelayPeriod = 18000;
            _DORMEVANDongle.VSA2017Para.ptlADCTrgoPrescaler = 0;
            _DORMEVANDongle.VSA2017Para.ptlSampleIndex = 0;
            _DORMEVANDongle.VSA2017Para.CenterFrequency = 1000000000;
            _DORMEVANDongle.VSA2017Para.SpanFrequency = 1000000;
            // 501 is the PLL grid count, equal to HoppingAmount. In FFT and low band Set_Span
            // leaves ptlPoints untouched and ptlTxPoints becomes 1024 instead.
            _DORMEVANDongle.VSA2017Para.ptlPoints = 501;
            _DORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = true;
            _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 2;
            _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 2;
            _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 2;
            _DORMEVANDongle.VSA2017Para.ptlDDSIncrement = 1;
            _DORMEVANDongle.VSA2017Para.ptlDDSNumber = 1;
            // Bit 15 set here is what Set_Dongle_Switch_Bit copies into every mode word built
            // later, so sweeps configured from these defaults carry it.
            _DORMEVANDongle.VSA2017Para.ptlMode = 0x8000;
            // Null keeps Set_Parameter_from_Frequency on the span-driven RBW/VBW path instead of
            // Set_Digital_Demodulation_RBW.
            _DORMEVANDongle.VSA2017Para.DemodulationMode = Convert.ToByte(DemodulationMode.Null);
            _DORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation = 0;
            _DORMEVANDongle.VSA2017Para.AutoPhaseShift = true;
            _DORMEVANDongle.VSA2017Para.ShiftPhase = 0;
            // These symbol-rate defaults (101,000 and 10 samples per symbol) only matter once a
            // demodulation mode is chosen. They then fall in the 35,000 to 260,000 band and give a
            // span of 1,010,000.
            _DORMEVANDongle.VSA2017Para.SymbolRate = DefaultSampleRateOfDigitalDemodulation;
            _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DefaultSamplesDividedBySymbolOfDigitalDemodulation;
            // In every demodulation branch the main period is 1,800 times this value, so 4,000
            // gives 7,200,000.
            _DORMEVANDongle.VSA2017Para.FramePeriod = 4000;
            _DORMEVANDongle.VSA2017Para.SymbolDisplayNumberOfDigitalDemodulation = 40;
            _DORMEVANDongle.VSA2017Para.DensityEscapeFactorCoefficientIndex = 1;
            _DORMEVANDongle.VSA2017Para.FrequencyOffset = 0;
            _DORMEVANDongle.VSA2017Para.AmplitudeOffset = 0;
            _DORMEVANDongle.VSA2017Para.ExternalIQ = false;
            _DORMEVANDongle.VSA2017Para.ScanMode = 0;  // 0：连续扫描 ， 1：单次扫描

            //Span, StartFrequency, StopFrequency, CenterFrequency, ptlStepFrequency, ptlFrequency
            Set_Parameter_from_Frequency(ref _DORMEVANDongle, UpdatedFrequencyType.CenterFreq);
            // Runs after the frequency update because Set_Amplitude picks its ranges from the
            // working mode, which depends on the centre and span just normalised.
            Set_Amplitude(ref _DORMEVANDongle, 0);
            _DORMEVANDongle.VSA2017Para.AdditionalValueForUnit = Unit.UnitConversion.Amplitude_Unit_Conversion(_DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex, _DORMEVANDongle.VSA2017Para.AntennaFactor);
        }

        #region Dongle工作模式选择
        /// <summary>
        /// PLL、FFT、LowBand工作模式选择
        /// </summary>
        /// <returns></returns>
        public static DongleWorkingMode Get_Dongle_Working_Mode(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Decision order: a centre at or below 1,000,000 is always LowBand. Above that, a span
            // strictly greater than 1,350,000 is PLL and anything else is FFT. Example: centre
            // 2,400,000,000 with span 1,350,000 gives FFT, while span 1,350,001 gives PLL.
            if (_DORMEVANDongle.VSA2017Para.CenterFrequency > LowBandFrequencyThreshold)
            {
                if (_DORMEVANDongle.VSA2017Para.SpanFrequency > PLLSpan[0])
                    return DongleWorkingMode.PLL;
                else
                    return DongleWorkingMode.FFT;
            }
            else
                return DongleWorkingMode.LowBand;
        }

        /// <summary>
        /// 描波器类型获取
        /// </summary>
        /// <returns></returns>
        public static DetectorType Get_Detector_Type(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Only bits 12 to 14 are compared, so other bits stored in DetectorType don't affect
            // the result. The patterns 0, 0x6000 and 0x7000 all come back as Null.
            if ((_DORMEVANDongle.VSA2017Para.DetectorType & 0x7000) == Convert.ToUInt16(DetectorType.Average))
                return DetectorType.Average;
            else if ((_DORMEVANDongle.VSA2017Para.DetectorType & 0x7000) == Convert.ToUInt16(DetectorType.Sample))
                return DetectorType.Sample;
            else if ((_DORMEVANDongle.VSA2017Para.DetectorType & 0x7000) == Convert.ToUInt16(DetectorType.Max))
                return DetectorType.Max;
            else if ((_DORMEVANDongle.VSA2017Para.DetectorType & 0x7000) == Convert.ToUInt16(DetectorType.Min))
                return DetectorType.Min;
            else if ((_DORMEVANDongle.VSA2017Para.DetectorType & 0x7000) == Convert.ToUInt16(DetectorType.Normal))
                return DetectorType.Normal;
            else
                return DetectorType.Null;
        }

        /// <summary>
        /// IQ模式描述获取
        /// </summary>
        /// <returns></returns>
        public static string Get_IQ_Mode_Description(DORMEVANDongleInfo _DORMEVANDongle)
        {
            if (!_DORMEVANDongle.VSA2017Para.ExternalIQ)
                return IQModeDescription[0];
            else
                return IQModeDescription[1];
        }

        /// <summary>
        /// 描波器类型设置
        /// </summary>
        /// <param name="_mode"></param>
        /// <returns></returns>
        private static void Set_Detector_Type(UInt16 _mode, ref DORMEVANDongleInfo _DORMEVANDongle) 
        {
              // Acts only when the mode word being built has a bit among 12 to 14 set, and only
              // outside PLL mode. A stored detector of Max, Min, Normal or any higher pattern is
              // then replaced by Average, keeping every bit outside 12 to 14. This keeps FFT,
              // low-band and demodulation words within the choices CanModifyDetectorTypeOrNot
              // allows there.
              if ((_mode & 0x7000) != 0)
                     {
                            if (Get_Dongle_Working_Mode(_DORMEVANDongle) != DongleWorkingMode.PLL)
                             {
                                    if ((_DORMEVANDongle.VSA2017Para.DetectorType & 0x7000) > Convert.ToUInt16(DetectorType.Average))
                                           {
                                                  _DORMEVANDongle.VSA2017Para.DetectorType = Convert.ToUInt16((_DORMEVANDongle.VSA2017Para.DetectorType & 0x8FFF) | Convert.ToUInt16(DetectorType.Average));
                                           }
                             }
                     }
        }

        /// <summary>
        /// 判断是否可以进行描波器类型设置
        /// </summary>
        /// <param name="_DetectorType"></param>
        /// <returns></returns>
        public static bool CanModifyDetectorTypeOrNot(DORMEVANDongleInfo _DORMEVANDongle, DetectorType _DetectorType)
        {
            // A current mode word with bits 12 to 14 all clear blocks any detector change. In PLL
            // mode every detector is allowed; elsewhere only Null, Sample and Average are.
            if ((_DORMEVANDongle.VSA2017Para.ptlMode & 0x7000) == 0)
                return false;
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.PLL)
                return true;
            else
            {
                if (_DetectorType == DetectorType.Max || _DetectorType == DetectorType.Min || _DetectorType == DetectorType.Normal)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 判断是否可以进行频宽设置
        /// </summary>
        /// <returns></returns>
        public static bool CanModifySpanOrNot(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Only LowBand refuses span edits, because there Update_Frequency_And_Span derives the
            // span from the centre frequency (twice the centre).
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.LowBand)
                return false;
            else
                return true;
        }

        /// <summary>
        /// 判断是否可以进行主周期设置
        /// </summary>
        /// <returns></returns>
        public static bool CanModifyMainPeriodOrNot(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // When bit 4 (0x0010) of ptlMode is set, the main period can't be edited.
            if ((_DORMEVANDongle.VSA2017Para.ptlMode & 0x0010) != 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// 判断是否可以进行点数设置
        /// </summary>
        /// <returns></returns>
        private static bool CanModifyPointsOrNot(UInt64 _span)
        {
            // True only for spans above PLLSpan[10] (2,000,000,000). Set_Span then fixes the step
            // at 4,000,000 and lets the point count follow; otherwise it fixes 501 points and lets
            // the step follow.
            if (_span > PLLSpan[10])//2GHz/6.2GHz
                return true;
            else
                return false;
        }

        /// <summary>
        /// 判断是否可以进行VBW设置
        /// </summary>
        /// <returns></returns>
        public static bool CanModifyVBWOrNot(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // VBW tables apply only in PLL mode, and Set_VBW likewise changes nothing in other
            // modes.
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.PLL)
                return true;
            else
                return false;
        }
        #endregion

        #region Frequency 与 Span 的对应关系
        /// <summary>
        /// 判断扫描中心频率的方式
        /// </summary>
        public static UpdatedFrequencyType Return_Updated_Frequency_Type(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // True in SetSpanWithCenterFrequency keeps the entered centre during span changes;
            // false keeps the stored start.
            if (!_DORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency)
                return UpdatedFrequencyType.StartFreq;
            else
                return UpdatedFrequencyType.CenterFreq;
        }

        /// <summary>
        /// IQ模式设置
        /// </summary>
        public static void Set_IQ_Mode(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Bit 11 (0x0800) of ptlMode mirrors ExternalIQ. Return_Final_Mode applies the same
            // rule whenever an RBW routine rebuilds ptlMode.
            if (!_DORMEVANDongle.VSA2017Para.ExternalIQ)
                _DORMEVANDongle.VSA2017Para.ptlMode = Convert.ToUInt16(_DORMEVANDongle.VSA2017Para.ptlMode & 0xF7FF);
            else
                _DORMEVANDongle.VSA2017Para.ptlMode = Convert.ToUInt16(_DORMEVANDongle.VSA2017Para.ptlMode | 0x0800);
        }

        /// <summary>
        /// 捕获输入数据帧的最终值
        /// </summary>
        /// <param name="_inputMode">原始值</param>
        /// <returns></returns>
        public static UInt16 Return_Final_Mode(UInt16 _inputMode, UInt16 _DetectorType, UInt16 _IQSampleControl, bool _ExternalIQ) 
        {
              // Merges a mode word in a fixed order. Detector bits 12 to 14 are replaced only when
              // the input already has one set; bits 9 and 10 are cleared and replaced by
              // _IQSampleControl; bit 11 follows _ExternalIQ. _DetectorType is ORed whole, so any
              // bits it carries outside 12 to 14 also land in the result. Example: input 0x9000,
              // detector 0x2000, control 0x200 and internal IQ give 0xA000, then 0xA200, with bit
              // 11 left clear.
              if ((_inputMode & 0x7000) != 0)
                     {
                            _inputMode = Convert.ToUInt16((_inputMode & 0x8FFF) | _DetectorType);
                     }
              _inputMode = Convert.ToUInt16(_inputMode & 0xF9FF);
              _inputMode = Convert.ToUInt16(_inputMode | _IQSampleControl);
              if (!_ExternalIQ)
                     _inputMode = Convert.ToUInt16(_inputMode & 0xF7FF);
              else 
                     _inputMode = Convert.ToUInt16(_inputMode | 0x0800);
              return _inputMode;
        }

        /// <summary>
        /// 设置FFT翻页标志
        /// </summary>
        /// <returns></returns>
        private static void  Set_Reverse_Flag(ref DORMEVANDongleInfo _DORMEVANDongle) 
        {
              // In PLL mode the flag keeps its last value. Otherwise it is set when the tuning
              // frequency is below 3,100,000,000, measured after any offset Set_FFT_RBW has
              // already applied, since Set_Parameter_from_Frequency calls this after Set_RBW.
              if (Get_Dongle_Working_Mode(_DORMEVANDongle) != DongleWorkingMode.PLL)
              {
                     if (_DORMEVANDongle.VSA2017Para.ptlFrequency < FrequencyReverseValueOfFFT)
                     {
                            _DORMEVANDongle.VSA2017Para.ReverseFrequencyOfFFT = true;
                     }
                     else
                     {
                            _DORMEVANDongle.VSA2017Para.ReverseFrequencyOfFFT = false;
                     }
              }
        }

        /// <summary>
        /// 设置DDS模式下的频宽
        /// </summary>
        /// <returns></returns>
        private static void Set_DDS_Span(ref DORMEVANDongleInfo _DORMEVANDongle) 
        {
              // Spans below 400 are rounded down to the DDS grid of 100, 200 and 300: the loop
              // finds the first grid entry above the span and takes the one before it. Examples:
              // 250 gives 200, 399 gives 300, and 50 gives 100 because the first test already
              // succeeds. Spans of 400 or more pass unchanged.
              if (_DORMEVANDongle.VSA2017Para.SpanFrequency < SpanOfDDS[SpanOfDDS.Length - 1])
              {
                     for (int i = SpanOfDDS.GetLowerBound(0) + 1; i < SpanOfDDS.GetLength(0); i++)
                     {
                            if (_DORMEVANDongle.VSA2017Para.SpanFrequency < SpanOfDDS[i])
                            {
                                   _DORMEVANDongle.VSA2017Para.SpanFrequency = SpanOfDDS[i - 1];
                                   break;
                            }
                     }
              }
        }

        /// <summary>
        /// 设置频宽
        /// </summary>
        /// <returns></returns>
        private static void Set_Span(ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            // The PLL branch keeps span equal to step times (points minus 1) exactly. Up to
            // 2,000,000,000 it uses 501 points and a rounded step: a span of 10,000,123 gives step
            // 20,000 and span 10,000,000. Above that the step is 4,000,000 and the point count is
            // rounded: 6,188,000,000 gives 1,548 points and the same span.
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.PLL)
            {
                if (!CanModifyPointsOrNot(_DORMEVANDongle.VSA2017Para.SpanFrequency))
                {
                    _DORMEVANDongle.VSA2017Para.ptlPoints = 501;
                    // The step is the span over 500 intervals, rounded, so a span not divisible by
                    // 500 moves slightly once rebuilt from it. Example: 1,350,251 gives step 2,701
                    // and span 1,350,500.
                    _DORMEVANDongle.VSA2017Para.ptlStepFrequency = Convert.ToUInt64(Math.Round(Convert.ToDouble(_DORMEVANDongle.VSA2017Para.SpanFrequency) / Convert.ToDouble(_DORMEVANDongle.VSA2017Para.ptlPoints - 1)));
                }
                else
                {
                    _DORMEVANDongle.VSA2017Para.ptlStepFrequency = StepFrequencyMaxValue;
                    // Example: 2,001,000,000 divided by 4,000,000 plus 1 is 501.25, rounded to 501
                    // points, so the span drops to exactly 2,000,000,000. A later call takes the
                    // 501-point branch there and arrives at the same 4,000,000 step.
                    _DORMEVANDongle.VSA2017Para.ptlPoints = Convert.ToUInt16(Math.Round(Convert.ToDouble(_DORMEVANDongle.VSA2017Para.SpanFrequency) / Convert.ToDouble(_DORMEVANDongle.VSA2017Para.ptlStepFrequency) + 1));
                }
                _DORMEVANDongle.VSA2017Para.SpanFrequency = _DORMEVANDongle.VSA2017Para.ptlStepFrequency * Convert.ToUInt64(_DORMEVANDongle.VSA2017Para.ptlPoints - 1);
            }
            else
            {
                Set_DDS_Span(ref _DORMEVANDongle);
            }
            // In the PLL branch the step is at least 1,350,000 / 500 = 2,700. This floor of 100
            // therefore only affects a step left over from an earlier call when the DDS branch
            // ran.
            if (_DORMEVANDongle.VSA2017Para.ptlStepFrequency < StepFrequencyMinValue)
            {
                _DORMEVANDongle.VSA2017Para.ptlStepFrequency = StepFrequencyMinValue;
            }
        }

        /// <summary>
        /// 设置主机开关位
        /// </summary>
        /// <param name="_mode"></param>
        /// <returns></returns>
        private static UInt16 Set_Dongle_Switch_Bit(DORMEVANDongleInfo _DORMEVANDongle, UInt16 _mode)
        {
            // Copies bit 15 of the current ptlMode onto the new word and ignores the new word's
            // own bit 15, so rebuilding the mode for a new RBW never changes that switch bit.
            if ((_DORMEVANDongle.VSA2017Para.ptlMode & 0x8000) == 0)
                _mode = Convert.ToUInt16(_mode & 0x7FFF); // 开机
            else
                _mode = Convert.ToUInt16(_mode | 0x8000); // 关机
            return _mode;
        }

        /// <summary>
        /// 频率或频宽变更后的参数计算
        /// </summary>
        private static void Update_Frequency_And_Span(ref DORMEVANDongleInfo _DORMEVANDongle, UpdatedFrequencyType _UpdatedFrequencyType)
        {
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.LowBand)
            {
                // In low band the sweep starts at 0, so the span is twice the centre. Example:
                // centre 800000 gives span 1600000; because that lies inside (1 MHz, 2 MHz] it
                // becomes 2000000, and the centre becomes 1000000. A span below 1000 becomes 1000,
                // and the centre 500.
                _DORMEVANDongle.VSA2017Para.SpanFrequency = _DORMEVANDongle.VSA2017Para.CenterFrequency * 2;
                if (_DORMEVANDongle.VSA2017Para.SpanFrequency > LowBandSpan[1] && _DORMEVANDongle.VSA2017Para.SpanFrequency <= LowBandSpan[2])
                {
                    _DORMEVANDongle.VSA2017Para.SpanFrequency = LowBandSpan[2];
                    _DORMEVANDongle.VSA2017Para.CenterFrequency = _DORMEVANDongle.VSA2017Para.SpanFrequency / 2;
                }
                else if (_DORMEVANDongle.VSA2017Para.SpanFrequency < LowBandSpan[0])
                {
                    _DORMEVANDongle.VSA2017Para.SpanFrequency = LowBandSpan[0];
                    _DORMEVANDongle.VSA2017Para.CenterFrequency = _DORMEVANDongle.VSA2017Para.SpanFrequency / 2;
                }
                _DORMEVANDongle.VSA2017Para.StartFrequency = _DORMEVANDongle.VSA2017Para.CenterFrequency - _DORMEVANDongle.VSA2017Para.SpanFrequency / 2;
                // Makes Set_Parameter_from_Frequency tune to the centre rather than the start in
                // this mode.
                _DORMEVANDongle.VSA2017Para.CenterFrequencyIsKey = true;
            }
            else
            {
                // The span is normalised first so the start and centre arithmetic below uses the
                // final span. With CenterFreq, a centre smaller than half the span starts at 0
                // instead of wrapping the unsigned subtraction. The start is then clamped between
                // 1,000,000 and FrequencyMaxValue minus the span, which needs the span not to
                // exceed FrequencyMaxValue; Update_Span's clamp to 6,188,000,000 keeps that.
                Set_Span(ref _DORMEVANDongle);
                _DORMEVANDongle.VSA2017Para.CenterFrequencyIsKey = false;
                //如果是更改扫描频宽或改变频宽模式（起始第一次进入）,计算扫描起始频率
                if (_UpdatedFrequencyType == UpdatedFrequencyType.CenterFreq)
                {
                    //扫描的中心频率为输入中心频率
                    if (_DORMEVANDongle.VSA2017Para.CenterFrequency < _DORMEVANDongle.VSA2017Para.SpanFrequency / 2)
                    {
                        // The 1,000,000 floor applied below lifts this zero start again.
                        _DORMEVANDongle.VSA2017Para.StartFrequency = 0;
                    }
                    else
                    {
                        _DORMEVANDongle.VSA2017Para.StartFrequency = _DORMEVANDongle.VSA2017Para.CenterFrequency - _DORMEVANDongle.VSA2017Para.SpanFrequency / 2;
                    }
                }

                //判断起始频率和限定的最大频率的大小
                _DORMEVANDongle.VSA2017Para.StartFrequency = Math.Max(_DORMEVANDongle.VSA2017Para.StartFrequency, LowBandFrequencyThreshold);
                // Keeps the sweep end (start plus span) at or below FrequencyMaxValue, a public
                // static field that other code can change.
                _DORMEVANDongle.VSA2017Para.StartFrequency = Math.Min(_DORMEVANDongle.VSA2017Para.StartFrequency, FrequencyMaxValue - _DORMEVANDongle.VSA2017Para.SpanFrequency);

                //限制最小扫描，大于2GHz的频宽时，起始频率不小于扫描最小值
                if (_DORMEVANDongle.VSA2017Para.SpanFrequency > PLLSpan[10])
                {
                    _DORMEVANDongle.VSA2017Para.StartFrequency = Math.Max(_DORMEVANDongle.VSA2017Para.StartFrequency, FullSpanFrequencyMinValue);
                }

                //计算中心频率
                _DORMEVANDongle.VSA2017Para.CenterFrequency = _DORMEVANDongle.VSA2017Para.StartFrequency + _DORMEVANDongle.VSA2017Para.SpanFrequency / 2;
            }
        }

        /// <summary>
        /// FIB数据帧参数设定
        /// </summary>
        /// <param name="_DORMEVANDongle">VSA结构体变量</param>
        /// <param name="_UpdatedFrequencyType">更新方式标志</param>
        public static void Set_Parameter_from_Frequency(ref DORMEVANDongleInfo _DORMEVANDongle, UpdatedFrequencyType _UpdatedFrequencyType)
        {
            // Demodulation setup runs first because it can replace SpanFrequency with symbol rate
            // times samples per symbol, and the frequency update then works on that span. If the
            // result is above 1,350,000, Get_Dongle_Working_Mode reports PLL from then on and
            // Set_Span reshapes the span to the 501-point grid.
            if (_DORMEVANDongle.VSA2017Para.DemodulationMode != Convert.ToByte(DemodulationMode.Null))
            {
                Set_Digital_Demodulation_RBW(ref _DORMEVANDongle);
            }
            Update_Frequency_And_Span(ref _DORMEVANDongle, _UpdatedFrequencyType);
            //计算模式（PLL，FFT，LowBand三者中的一个）下的频宽、步进频率和点数

            //计算模式（PLL，FFT，LowBand三者中的一个）下的开始频率和中心频率

            if (_DORMEVANDongle.VSA2017Para.CenterFrequencyIsKey)
                _DORMEVANDongle.VSA2017Para.ptlFrequency = _DORMEVANDongle.VSA2017Para.CenterFrequency;
            else
                _DORMEVANDongle.VSA2017Para.ptlFrequency = _DORMEVANDongle.VSA2017Para.StartFrequency;

            //计算模式（PLL，FFT，LowBand三者中的一个）下的频率
            if (_DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.Null))
            {
                // RBW runs before VBW because Set_VBW picks its table row from the RBW value just
                // stored.
                Set_RBW(ref _DORMEVANDongle);
                Set_VBW(ref _DORMEVANDongle);
            }
            Set_Reverse_Flag(ref _DORMEVANDongle); // 非PLL模式下频率小于阈值（3.1GHz）时翻页
            _DORMEVANDongle.VSA2017Para.AdditionalValueForUnit = Unit.UnitConversion.Amplitude_Unit_Conversion(_DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex, _DORMEVANDongle.VSA2017Para.AntennaFactor);
        }

        /// <summary>
        /// 限定频宽范围并更新频宽
        /// </summary>
        public static void Update_Span(ref DORMEVANDongleInfo _DORMEVANDongle) 
        {
              // Low band ignores direct span changes. Otherwise the span is clamped between
              // FFTSpan[0] (100) and the last PLLSpan entry (6,188,000,000) and then gridded by
              // Set_Span. Start and centre are left as they were.
              if (Get_Dongle_Working_Mode(_DORMEVANDongle) != DongleWorkingMode.LowBand)
                     {
                            _DORMEVANDongle.VSA2017Para.SpanFrequency = Math.Max(_DORMEVANDongle.VSA2017Para.SpanFrequency, FFTSpan[0]);
                            _DORMEVANDongle.VSA2017Para.SpanFrequency = Math.Min(_DORMEVANDongle.VSA2017Para.SpanFrequency, PLLSpan[PLLSpan.Length - 1]);

                            Set_Span(ref _DORMEVANDongle);
                     }
        }
        #endregion

        #region PLL模式参数
        /// <summary>
        /// PLL模式SPAN未改变的情况下RBW发生了变化采用此函数
        /// </summary>
        public static void  Set_PLL_RBW(ref DORMEVANDongleInfo _DORMEVANDongle, int _index)
        {
            // Each case sets the fixed hardware values for one PLLRBW index, 0 to 9. An index
            // outside that range matches no case, so the mode word starts as 0 and RBW is read
            // from the previous RBWIndexOfPLL.
            UInt16 dongleMode = 0, downConversion = 0;
            switch (_index)
            {
                // Indices 9 (RBW 10,000,000) and 8 (1,000,000) use the shortest main period,
                // 47,700, and an 80-sample buffer. They leave the CIC counts and ptlRBWTableIndex
                // at whatever an earlier call set. Index 9 takes ReferenceValue[2] and index 8
                // ReferenceValue[0], while indices 0 to 7 share ReferenceValue[1].
                case 9:
                    {
                        dongleMode = 41346;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 47700;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 80;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 9;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[2];
                        break;
                    }
                case 8:
                    {
                        dongleMode = 41218;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 47700;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 80;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 8;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[0];
                        break;
                    }
                // As the index falls from 7 to 0, the CIC delay count and buffer size never shrink
                // (2/160 up to 32/2,560). The main period never decreases either (108,000 up to
                // 450,000), so Get_Sweep_Time grows for narrower RBWs.
                case 7:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 2;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 0;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 108000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 2;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 160;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 7;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
                case 6:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 108000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 4;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 320;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 6;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
                case 5:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 108000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 2;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 320;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 5;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
                case 4:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 8;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 8;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 180000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 2;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 640;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 4;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
                case 3:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 16;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 12;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 270000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 2;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 1280;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 3;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
                case 2:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 32;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 16;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 360000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 3;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 2560;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 2;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
                case 1:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 32;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 16;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 360000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 1;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 2560;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 1;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
                case 0:
                    {
                        dongleMode = 41314;
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 32;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 16;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 450000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 0;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 2560;
                        _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = 0;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[1];
                        break;
                    }
            }
            // 开关位设置
            dongleMode = Set_Dongle_Switch_Bit(_DORMEVANDongle, dongleMode);
            // 触发位和下变频设置
            if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                downConversion = 0x200;
            else
                downConversion = 0;
            // 各变量赋值
            _DORMEVANDongle.VSA2017Para.RBW = PLLRBW[_DORMEVANDongle.VSA2017Para.RBWIndexOfPLL]; // PLL分支 RBW 赋值
            // Recording PLL here is what lets Set_RBW later tell whether the mode has changed.
            _DORMEVANDongle.VSA2017Para.DongleWorkingMode = Convert.ToInt32(DongleWorkingMode.PLL);
            // In PLL the trigger option uses 0x200 in bits 9 and 10. The stored detector is merged
            // without passing through Set_Detector_Type, so Max, Min and Normal stay available.
            _DORMEVANDongle.VSA2017Para.ptlMode = Return_Final_Mode(dongleMode, _DORMEVANDongle.VSA2017Para.DetectorType, downConversion, _DORMEVANDongle.VSA2017Para.ExternalIQ);
            // The transmitted point count equals the grid count from Set_Span; Get_Sweep_Time
            // multiplies it by the per-point period.
            _DORMEVANDongle.VSA2017Para.ptlTxPoints = _DORMEVANDongle.VSA2017Para.ptlPoints;
        }

        /// <summary>
        /// PLL模式下根据频宽修改RBW相关参数
        /// </summary>
        public static void Set_PLL_RBW(ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Maps span to an RBW index by descending thresholds. 200,000,000 and above gives 9.
            // From 50,000,000 up to 200,000,000 gives 8, since the PLLSpan[8] and PLLSpan[7] tests
            // both choose 8. Then 35 MHz gives 7, 20 MHz 6, 10 MHz 5, 5 MHz 4, 3 MHz 3 and 2 MHz
            // 2. Above 1,350,000 gives 1, and anything else 0. Example: span 60,000,000 gives
            // index 8 and RBW 1,000,000.
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[9])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 9);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[8])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 8);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[7])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 8);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[6])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 7);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[5])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 6);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[4])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 5);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[3])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 4);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[2])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 3);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= PLLSpan[1])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 2);
                return;
            }
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency > PLLSpan[0])
            {
                Set_PLL_RBW(ref _DORMEVANDongle, 1);
                return;
            }
            Set_PLL_RBW(ref _DORMEVANDongle, 0);
        }
        #endregion

        #region FFT模式参数

        /// <summary>
        /// FFT模式下根据频宽修改RBW相关参数
        /// </summary>
        private static void Set_FFT_RBW(ref DORMEVANDongleInfo _DORMEVANDongle, int _index)
        {
            // One case per FFTSpan band. The smallest band (spans 100 to 400) derives the main
            // period and DDS count from the span. Example: span 200 gives main period 202,500,
            // ptlDDSNumber 7,500 and a tuning offset of +23,111; spans 100 and 300 get +23,333
            // instead.
            UInt16 dongleMode = 0, downConversion = 0;

            switch (_index)
            {
                case 0:
                    {
                        dongleMode = 41072;
                        if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                            downConversion = 0x200;
                        else
                            downConversion = 0;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = Convert.ToUInt32(20250000 * 2 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlDDSIncrement = 33554432;
                        _DORMEVANDongle.VSA2017Para.ptlDDSNumber = Convert.ToUInt16(1500000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 1;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 240;
                        // 频率移位
                        if (_DORMEVANDongle.VSA2017Para.SpanFrequency == 100 || _DORMEVANDongle.VSA2017Para.SpanFrequency == 300)
                        {
                            _DORMEVANDongle.VSA2017Para.ptlFrequency = _DORMEVANDongle.VSA2017Para.ptlFrequency + 23333;
                        }
                        else if (_DORMEVANDongle.VSA2017Para.SpanFrequency == 200 || _DORMEVANDongle.VSA2017Para.SpanFrequency == 400)
                        {
                            _DORMEVANDongle.VSA2017Para.ptlFrequency = _DORMEVANDongle.VSA2017Para.ptlFrequency + 23111;
                        }
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[6];

                        break;
                    }
                case 1:
                    {
                        // Bands 1 and 2 (spans above 400 and below 105,000) differ only in the ADC
                        // divisor constant. Both lower the tuning frequency by twice span times 10
                        // / 9 in integer arithmetic. Example: span 10,000 gives main period
                        // 20,250,000, ptlADCTrgoPeriod 2,025 and an offset of 22,222. The start in
                        // FFT mode is at least 1,000,000, larger than any offset here, so the
                        // unsigned subtraction stays positive.
                        dongleMode = 32888;
                        if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                            downConversion = 0x200;
                        else
                            downConversion = 0;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = Convert.ToUInt32(202500000000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(20250000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlDDSIncrement = 1073741824;
                        _DORMEVANDongle.VSA2017Para.ptlDDSNumber = 3000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 5;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 4200;
                        // 频率移位
                        _DORMEVANDongle.VSA2017Para.ptlFrequency = _DORMEVANDongle.VSA2017Para.ptlFrequency - _DORMEVANDongle.VSA2017Para.SpanFrequency * 10 / 9 * 2;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[5];

                        break;
                    }
                case 2:
                    {
                        dongleMode = 32888;
                        if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                            downConversion = 0x200;
                        else
                            downConversion = 0;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = Convert.ToUInt32(202500000000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(20200000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlDDSIncrement = 1073741824;
                        _DORMEVANDongle.VSA2017Para.ptlDDSNumber = 3000;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 5;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 4200;
                        // 频率移位
                        _DORMEVANDongle.VSA2017Para.ptlFrequency = _DORMEVANDongle.VSA2017Para.ptlFrequency - _DORMEVANDongle.VSA2017Para.SpanFrequency * 10 / 9 * 2;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[5];

                        break;
                    }
                case 3:
                    {
                        // Bands 3 and 4 (105,000 to 1,350,000) use 0x400 for the trigger option
                        // instead of 0x200 and apply no tuning offset. Example: span 200,000 gives
                        // main period 2,025,000 and ptlADCTrgoPeriod 202.
                        dongleMode = 33000;
                        if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                            downConversion = 0x400;
                        else
                            downConversion = 0;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = Convert.ToUInt32(405000000000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(40500000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 2;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 0;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 5;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 2200;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[4];

                        break;
                    }
                case 4:
                    {
                        // Band 4 sets no CIC, DDS or RBW-table values, so those keep earlier
                        // settings. Example: span 1,000,000 gives main period 405,000 and
                        // ptlADCTrgoPeriod 80.
                        dongleMode = 32904;
                        if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                            downConversion = 0x400;
                        else
                            downConversion = 0;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = Convert.ToUInt32(405000000000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(80500000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 1100;
                        _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[3];

                        break;
                    }
            }
            // 开关位设置
            dongleMode = Set_Dongle_Switch_Bit(_DORMEVANDongle, dongleMode);
            // After any case the word gets the stored switch bit and the working mode is recorded
            // as FFT. Set_Detector_Type may then downgrade the detector before Return_Final_Mode
            // merges it.
            _DORMEVANDongle.VSA2017Para.DongleWorkingMode = Convert.ToInt32(DongleWorkingMode.FFT);
            Set_Detector_Type(dongleMode, ref _DORMEVANDongle);
            _DORMEVANDongle.VSA2017Para.ptlMode = Return_Final_Mode(dongleMode, _DORMEVANDongle.VSA2017Para.DetectorType, downConversion, _DORMEVANDongle.VSA2017Para.ExternalIQ);
            // FFT and low band always transmit 1024 points whatever ptlPoints holds; Get_Points
            // shows only 461 of them in FFT mode.
            _DORMEVANDongle.VSA2017Para.ptlTxPoints = FFTCaculationPoints;
            // RBW is a base of span / 100 scaled by the window parameter. Example: span 50,000
            // gives 500 with window 5 and 1,000 with window 10.
            _DORMEVANDongle.VSA2017Para.RBW = Get_RBW_Of_FFT(Convert.ToUInt32(_DORMEVANDongle.VSA2017Para.SpanFrequency / 100), _DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT);
            FFTRBW = Get_RBW_Array_Of_FFT(Convert.ToUInt32(_DORMEVANDongle.VSA2017Para.SpanFrequency / 100));
        }

        /// <summary>
        /// FFT模式下根据频宽修改RBW相关参数
        /// </summary>
        private static void Set_FFT_RBW(ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            int index = 0;
            // At the shared edge of 500,000 the earlier test wins, giving band 3. A span outside
            // 100 to 1,350,000 keeps index 0.
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= FFTSpan[0] && _DORMEVANDongle.VSA2017Para.SpanFrequency <= FFTSpan[1])
            {
                index = 0;
            }
            else if (_DORMEVANDongle.VSA2017Para.SpanFrequency > FFTSpan[1] && _DORMEVANDongle.VSA2017Para.SpanFrequency < FFTSpan[2])
            {
                index = 1;
            }
            else if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= FFTSpan[2] && _DORMEVANDongle.VSA2017Para.SpanFrequency < FFTSpan[3])
            {
                index = 2;
            }
            else if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= FFTSpan[3] && _DORMEVANDongle.VSA2017Para.SpanFrequency <= FFTSpan[4])
            {
                index = 3;
            }
            else if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= FFTSpan[4] && _DORMEVANDongle.VSA2017Para.SpanFrequency <= FFTSpan[5])
            {
                index = 4;
            }
            Set_FFT_RBW(ref _DORMEVANDongle, index);
            // The case's reference value is lowered by (window minus 5): window 7 subtracts 2, and
            // the default of 5 subtracts nothing.
            _DORMEVANDongle.VSA2017Para.ReferenceValue -= _DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT - 5;
        }
        #endregion

        #region LowBand模式参数
        /// <summary>
        /// LowBand模式下根据频宽修改RBW相关参数
        /// </summary>
        private static void Set_LowBand_RBW(ref DORMEVANDongleInfo _DORMEVANDongle, int _index)
        {
            // Low band has two bands split at 1,000,000, and main period and ADC divisor scale
            // inversely with span. Example: span 2,000,000 (band 1) gives 1,458,000 and 60; span
            // 1,000 (band 0) gives 1,458,000,000 and 60,750.
            UInt16 dongleMode = 0, downConversion = 0;

            switch (_index)
            {
                case 0:
                    {
                        dongleMode = 33004;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = Convert.ToUInt32(1458000000000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(60750000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 5;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 2100;

                        break;
                    }
                case 1:
                    {
                        dongleMode = 32996;
                        _DORMEVANDongle.VSA2017Para.ptlMainPeriod = Convert.ToUInt32(2916000000000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(121500000 / _DORMEVANDongle.VSA2017Para.SpanFrequency);
                        _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 2;
                        _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                        _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 0;
                        _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 5;
                        _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 1100;

                        break;
                    }
            }
            // 开关位设置
            dongleMode = Set_Dongle_Switch_Bit(_DORMEVANDongle, dongleMode);
            // 触发位和下变频设置
            if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                downConversion = 0x400;
            else
                downConversion = 0;
            // Both bands use ReferenceValue[7] and 0x400 for the trigger option. The remaining
            // steps mirror the FFT tail but record LowBand as the working mode.
            _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[7];
            // 赋值
            _DORMEVANDongle.VSA2017Para.DongleWorkingMode = Convert.ToInt32(DongleWorkingMode.LowBand);
            Set_Detector_Type(dongleMode, ref _DORMEVANDongle);
            _DORMEVANDongle.VSA2017Para.ptlMode = Return_Final_Mode(dongleMode, _DORMEVANDongle.VSA2017Para.DetectorType, downConversion, _DORMEVANDongle.VSA2017Para.ExternalIQ);
            _DORMEVANDongle.VSA2017Para.ptlTxPoints = FFTCaculationPoints;
            _DORMEVANDongle.VSA2017Para.RBW = Get_RBW_Of_FFT(Convert.ToUInt32(_DORMEVANDongle.VSA2017Para.SpanFrequency / 100), _DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT);
            FFTRBW = Get_RBW_Array_Of_FFT(Convert.ToUInt32(_DORMEVANDongle.VSA2017Para.SpanFrequency / 100));
        }

        /// <summary>
        /// LowBand模式下根据频宽修改RBW相关参数
        /// </summary>
        private static void Set_LowBand_RBW(ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            int index = 0;
            // In this mode Update_Frequency_And_Span yields spans from 1,000 to 2,000,000. A span
            // of exactly 1,000,000 goes to band 0.
            if (_DORMEVANDongle.VSA2017Para.SpanFrequency >= LowBandSpan[0] && _DORMEVANDongle.VSA2017Para.SpanFrequency <= LowBandSpan[1])
            {
                index = 0;
            }
            else if (_DORMEVANDongle.VSA2017Para.SpanFrequency > LowBandSpan[1] && _DORMEVANDongle.VSA2017Para.SpanFrequency <= LowBandSpan[2])
            {
                index = 1;
            }
            Set_LowBand_RBW(ref _DORMEVANDongle, index);
            // Same window correction as in Set_FFT_RBW, applied to ReferenceValue[7].
            _DORMEVANDongle.VSA2017Para.ReferenceValue -= _DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT - 5;
        }
        #endregion

        #region RBW参数

        /// <summary>
        /// PLL、FFT、LowBand模式下相应模式的RBW相关参数设置
        /// </summary>
        public static void Set_RBW(ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            // PLL RBW is recomputed only when auto RBW is on or the stored mode differs from the
            // derived one, so a manual PLL index survives span changes within PLL. FFT and
            // low-band RBW follow the span every time.
            DongleWorkingMode mode = Get_Dongle_Working_Mode(_DORMEVANDongle);
            bool isModeChanging = false;
            // Compares against the int stored by the last RBW routine. Each branch stores the new
            // mode, so an immediate second call sees no change; Set_Default_Value doesn't write
            // this field.
            if (_DORMEVANDongle.VSA2017Para.DongleWorkingMode != Convert.ToInt32(mode))
                isModeChanging = true;

            if (mode == DongleWorkingMode.PLL)
            {
                if (_DORMEVANDongle.VSA2017Para.AutoRBWOfPLL || isModeChanging)
                    Set_PLL_RBW(ref _DORMEVANDongle);
            }
            else
            {
                if (mode == DongleWorkingMode.LowBand)
                {
                    Set_LowBand_RBW(ref _DORMEVANDongle);
                }
                else if (mode == DongleWorkingMode.FFT)
                {
                    Set_FFT_RBW(ref _DORMEVANDongle);
                }
            }
        }

        /// <summary>
        /// 数字解调下相应模式的RBW相关参数设置
        /// </summary>
        private static void Set_Digital_Demodulation_RBW(ref DORMEVANDongleInfo _DORMEVANDongle) //RBW, StepFrequency, Points
        {
            // Runs instead of Set_RBW when a demodulation mode is set. Digital modes pick a band
            // by SymbolRate from SymbolRateOfDigitalDemodulation, and rates above 1,500,000 or
            // below 100 match no branch, leaving mode word 0 and the span unchanged. Whatever the
            // branch, the working mode is recorded as FFT and RBW becomes span / 100 without
            // window scaling.
            UInt16 dongleMode = 0, downConversion = 0;

            if (_DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.BPSK) || _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.QPSK) || _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode._8PSK) ||
                _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.GMSK) || _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.MSK))
            {
                // Top band (above 260,000 up to 1,500,000): the ADC divisor is 180,000,000 / (rate
                // × samples per symbol). Example: rate 1,000,000 with 10 samples gives span
                // 10,000,000 and divisor 18. This band sets no CIC, DDS or RBW-table values,
                // keeping earlier ones.
                if (_DORMEVANDongle.VSA2017Para.SymbolRate <= SymbolRateOfDigitalDemodulation[0] && _DORMEVANDongle.VSA2017Para.SymbolRate > SymbolRateOfDigitalDemodulation[1])
                {
                    dongleMode = 32904;
                    if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                        downConversion = 0x400;
                    else
                        downConversion = 0;
                    _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 1800 * _DORMEVANDongle.VSA2017Para.FramePeriod;
                    _DORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);
                    _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(180000000 / (_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol));
                    _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 1100;
                    _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[4];

                }
                else if (_DORMEVANDongle.VSA2017Para.SymbolRate <= SymbolRateOfDigitalDemodulation[1] && _DORMEVANDongle.VSA2017Para.SymbolRate > SymbolRateOfDigitalDemodulation[2])
                {
                    // Example with the defaults (rate 101,000, 10 samples per symbol): span
                    // 1,010,000 and main period 7,200,000 for FramePeriod 4,000. ptlADCTrgoPeriod
                    // is 90,000,000 / 1,010,000, about 89.1, rounded by Convert to 89, and RBW is
                    // 10,100.
                    dongleMode = 33000;
                    if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                        downConversion = 0x400;
                    else
                        downConversion = 0;
                    _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 1800 * _DORMEVANDongle.VSA2017Para.FramePeriod;
                    _DORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);
                    _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(90000000 / (_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol));
                    _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 2;
                    _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 0;
                    _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 3;
                    _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 2200;
                    _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[4];
                }
                else if (_DORMEVANDongle.VSA2017Para.SymbolRate <= SymbolRateOfDigitalDemodulation[2] && _DORMEVANDongle.VSA2017Para.SymbolRate >= SymbolRateOfDigitalDemodulation[3])
                {
                    // In the lowest band (100 to 35,000 inclusive) the DDS increment grows with
                    // the symbol rate. Example: rate 10,000 adds 1,173,450 to 536,870,912.
                    dongleMode = 32888;
                    if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                        downConversion = 0x200;
                    else
                        downConversion = 0;
                    _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 1800 * _DORMEVANDongle.VSA2017Para.FramePeriod;
                    _DORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);
                    _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(45000000 / (_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol));
                    _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlDDSIncrement = 536870912 + Convert.ToUInt32(1173450 * (Convert.ToDouble(_DORMEVANDongle.VSA2017Para.SymbolRate) / 10000));
                    _DORMEVANDongle.VSA2017Para.ptlDDSNumber = 3000;
                    _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 3;
                    _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 4200;
                    _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[4];
                }
            }
            else if (_DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.AM) || _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.FM) || _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.PM))
            {
                // PM keeps the existing span and uses the settings of the middle digital band. AM
                // and FM set the span from rate × samples per symbol like the lowest digital band,
                // but with a 4,400-sample buffer and ReferenceValue[3]. Example: AM at rate 10,000
                // with 10 samples gives span 100,000 and ptlADCTrgoPeriod 450.
                if (_DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.PM))
                {
                    dongleMode = 33000;
                    _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 1800 * _DORMEVANDongle.VSA2017Para.FramePeriod;
                    _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(90000000 / (_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol));
                    _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 2;
                    _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 0;
                    _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 3;
                    _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 2200;
                    _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[4];
                }
                else if (_DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.AM) || _DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DemodulationMode.FM))
                {
                    dongleMode = 32888;
                    _DORMEVANDongle.VSA2017Para.ptlMainPeriod = 1800 * _DORMEVANDongle.VSA2017Para.FramePeriod;
                    _DORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);
                    _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(45000000 / (_DORMEVANDongle.VSA2017Para.SymbolRate * _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol));
                    _DORMEVANDongle.VSA2017Para.ptlCICDelayCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlCICLoopCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlCICShiftCount = 4;
                    _DORMEVANDongle.VSA2017Para.ptlDDSIncrement = 536870912 + Convert.ToUInt32(1173450 * (Convert.ToDouble(_DORMEVANDongle.VSA2017Para.SymbolRate) / 10000));
                    _DORMEVANDongle.VSA2017Para.ptlDDSNumber = 3000;
                    _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex = 3;
                    _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize = 4400;
                    _DORMEVANDongle.VSA2017Para.ReferenceValue = ReferenceValue[3];
                }
                // All three analog modes use 0x400 for the trigger option.
                if (_DORMEVANDongle.VSA2017Para.TriggerIsOn)
                    downConversion = 0x400;
                else
                    downConversion = 0;
            }
            //PLL、LowBand不支持解调，DDSFFT支持解调
            // 开关位设置
            dongleMode = Set_Dongle_Switch_Bit(_DORMEVANDongle, dongleMode);
            // Demodulation words also pass through Set_Detector_Type, which judges by the
            // span-derived mode rather than the FFT mode recorded here.
            _DORMEVANDongle.VSA2017Para.DongleWorkingMode = Convert.ToInt32(DongleWorkingMode.FFT);
            Set_Detector_Type(dongleMode, ref _DORMEVANDongle);
            _DORMEVANDongle.VSA2017Para.ptlMode = Return_Final_Mode(dongleMode, _DORMEVANDongle.VSA2017Para.DetectorType, downConversion, _DORMEVANDongle.VSA2017Para.ExternalIQ);
            _DORMEVANDongle.VSA2017Para.ptlTxPoints = FFTCaculationPoints;
            _DORMEVANDongle.VSA2017Para.RBW = Convert.ToUInt32(_DORMEVANDongle.VSA2017Para.SpanFrequency / 100);
        }

        /// <summary>
        /// 判断数字解调模式下的频率是否为中心频率
        /// </summary>
        /// <returns></returns>
        public static bool FrequencyOfDigitalDemodulationIsCenterFrequency(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // True for symbol rates from 100 to 35,000 inclusive, the same band whose branch in
            // Set_Digital_Demodulation_RBW sets a DDS increment.
            if (_DORMEVANDongle.VSA2017Para.SymbolRate <= SymbolRateOfDigitalDemodulation[2] && _DORMEVANDongle.VSA2017Para.SymbolRate >= SymbolRateOfDigitalDemodulation[3])
                return true;
            else
                return false;
        }
        #endregion

        #region 视频滤波器VBW

        /// <summary>
        /// 视频滤波器VBW相关参数计算
        /// </summary>
        /// <param name="_tableIndex">VBW表的列索引</param>
        public static void Set_VBW(ref DORMEVANDongleInfo _DORMEVANDongle, byte _tableIndex)
        {
            // The column is the table index minus 7, so only indices 7 and 8 address the two VBW
            // columns. The row comes from VBWIndex, which must already be 0 to 5. Example: row 2
            // with index 8 gives 18,750.
            _DORMEVANDongle.VSA2017Para.ptlVBWTableIndex = _tableIndex;
            _DORMEVANDongle.VSA2017Para.VBW = VBW[_DORMEVANDongle.VSA2017Para.VBWIndex, _DORMEVANDongle.VSA2017Para.ptlVBWTableIndex - VBWTableIndexOffset];
        }

        /// <summary>
        /// 视频滤波器VBW相关参数计算
        /// </summary>
        public static void Set_VBW(ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Outside PLL nothing changes. RBW 10,000,000 or 1,000,000 gives row 0, 500,000 row 1,
            // 300,000 or 200,000 row 2, 100,000 row 3 and 50,000 row 4; anything else gives row 5.
            // With auto VBW the table index is 7 for every row, so RBW 100,000 gives 18,750.
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.PLL)
            {
                if (_DORMEVANDongle.VSA2017Para.RBW == PLLRBW[9] || _DORMEVANDongle.VSA2017Para.RBW == PLLRBW[8])
                {
                    _DORMEVANDongle.VSA2017Para.VBWIndex = 0;
                }
                else if (_DORMEVANDongle.VSA2017Para.RBW == PLLRBW[7])
                {
                    _DORMEVANDongle.VSA2017Para.VBWIndex = 1;
                }
                else if (_DORMEVANDongle.VSA2017Para.RBW == PLLRBW[6] || _DORMEVANDongle.VSA2017Para.RBW == PLLRBW[5])
                {
                    _DORMEVANDongle.VSA2017Para.VBWIndex = 2;
                }
                else if (_DORMEVANDongle.VSA2017Para.RBW == PLLRBW[4])
                {
                    _DORMEVANDongle.VSA2017Para.VBWIndex = 3;
                }
                else if (_DORMEVANDongle.VSA2017Para.RBW == PLLRBW[3])
                {
                    _DORMEVANDongle.VSA2017Para.VBWIndex = 4;
                }
                else
                {
                    _DORMEVANDongle.VSA2017Para.VBWIndex = 5;
                }
                if (_DORMEVANDongle.VSA2017Para.AutoVBW)
                {
                    _DORMEVANDongle.VSA2017Para.ptlVBWTableIndex = AutoVBWTableIndex[_DORMEVANDongle.VSA2017Para.VBWIndex];
                }
                // With auto VBW off, the stored index (7 or 8) is reused, but the value still
                // follows the new RBW row.
                Set_VBW(ref _DORMEVANDongle, _DORMEVANDongle.VSA2017Para.ptlVBWTableIndex);
            }
        }

        /// <summary>
        /// 获取理论RBW
        /// </summary>
        /// <param name="_CenterRBWOfFFT"></param>
        /// <returns></returns>
        public static double Get_RBW_Of_FFT(UInt32 _CenterRBWOfFFT, double _RBWWindowParameterOfFFT)
        {
            // Scales linearly with the window parameter and equals the base at the default of 5.
            // Example: base 10,000 with window 2 gives 4,000.
            return Convert.ToDouble(_CenterRBWOfFFT) * _RBWWindowParameterOfFFT / DefaultRBWWindowParameterOfFFT;
        }

        /// <summary>
        /// 计算出开窗RBW宽度序列
        /// </summary>
        /// <param name="_CenterRBWOfFFT"></param>
        /// <returns></returns>
        private static double[] Get_RBW_Array_Of_FFT(UInt32 _CenterRBWOfFFT)
        {
            // Entry i uses window parameter i + 1, so the array covers parameters 1 to
            // FFTRBW.Length.
            double[] rbwArray = new double[FFTRBW.Length];
            for (int i = rbwArray.GetLowerBound(0); i < rbwArray.GetLength(0); i++)
                rbwArray[i] = Get_RBW_Of_FFT(_CenterRBWOfFFT, i + 1);
            return rbwArray;
        }

        #endregion

        #region 幅度设置
        /// <summary>
        /// 当前工作幅度设置
        /// </summary>
        /// <param name="_Amplitude">幅值</param>
        /// <returns></returns>
        public static void Set_Amplitude(ref DORMEVANDongleInfo _DORMEVANDongle, double _Amplitude)
        {
            // Outside low band the value is clamped to the range -70 to 30 and stored rounded to
            // 0.25 steps. The breakpoints then pick a VGC code and leave the remainder above the
            // breakpoint, in 0.25 units, as ptlAttn. Example: -45 falls between -50 and -40,
            // giving VGC 204, remainder 5 and ptlAttn 20. 12.3 reaches the top range, which sets
            // the pin, VGC 201 and ptlAttn 49.
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) != DongleWorkingMode.LowBand)
            {
                //当前模式下的幅度
                if (_Amplitude > AmplitudeOfPLLOrFFT[AmplitudeOfPLLOrFFT.Length - 1])
                    _Amplitude = AmplitudeOfPLLOrFFT[AmplitudeOfPLLOrFFT.Length - 1];
                else if (_Amplitude < AmplitudeOfPLLOrFFT[0])
                    _Amplitude = AmplitudeOfPLLOrFFT[0];

                _DORMEVANDongle.VSA2017Para.Amplitude = Math.Round(_Amplitude * 4) / 4; //int值*0.25=浮点值
                // The pin starts false here, and only the top segment (0 to 30) sets it.
                _DORMEVANDongle.VSA2017Para.ptlSetAmplitudePin = false;

                //Attn:0~30,VGC:0~10，Amplitude:-70~30
                if (_Amplitude < AmplitudeOfPLLOrFFT[1])
                {
                    // Each lower segment adds one to the VGC code: -70 to -60 gives 206, -60 to
                    // -50 205, -50 to -40 204, -40 to -30 203, and -30 to 0 202.
                    _Amplitude -= AmplitudeOfPLLOrFFT[0];
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = Convert.ToByte(VGCTableOffset + 5);
                }
                else if (_Amplitude < AmplitudeOfPLLOrFFT[2])
                {
                    _Amplitude -= AmplitudeOfPLLOrFFT[1];
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = Convert.ToByte(VGCTableOffset + 4);
                }
                else if (_Amplitude < AmplitudeOfPLLOrFFT[3])
                {
                    _Amplitude -= AmplitudeOfPLLOrFFT[2];
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = Convert.ToByte(VGCTableOffset + 3);
                }
                else if (_Amplitude < AmplitudeOfPLLOrFFT[4])
                {
                    _Amplitude -= AmplitudeOfPLLOrFFT[3];
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = Convert.ToByte(VGCTableOffset + 2);
                }
                else if (_Amplitude < AmplitudeOfPLLOrFFT[5])
                {
                    _Amplitude -= AmplitudeOfPLLOrFFT[4];
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = Convert.ToByte(VGCTableOffset + 1);
                }
                else
                {
                    _Amplitude -= AmplitudeOfPLLOrFFT[5];
                    _DORMEVANDongle.VSA2017Para.ptlSetAmplitudePin = true;
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = VGCTableOffset;
                }
                // ptlAttn comes from the clamped but unrounded input, rounded only here with
                // Math.Round's default half-to-even rule. The largest remainder, 30 in the top
                // segment, gives 120, which fits a byte.
                _Amplitude = Math.Round(_Amplitude * 4);
                _DORMEVANDongle.VSA2017Para.ptlAttn = Convert.ToByte(_Amplitude);
            }
            else
            {
                //Attn:0, VGC:0~100
                _DORMEVANDongle.VSA2017Para.ptlSetAmplitudePin = true;
                // In low band the value is clamped to -50 to 30 and the pin is always on. Below 0,
                // the distance under 0 in 0.25 steps goes to ptlVGCPara with no attenuation.
                // Otherwise the distance above 0 goes to ptlAttn with VGC 0. Example: -20 gives
                // VGC 80, and 30 gives ptlAttn 120.
                if (_Amplitude > AmplitudeOfLowBand[AmplitudeOfLowBand.Length - 1])
                    _Amplitude = AmplitudeOfLowBand[AmplitudeOfLowBand.Length - 1];
                else if (_Amplitude < AmplitudeOfLowBand[0])
                    _Amplitude = AmplitudeOfLowBand[0];
                _DORMEVANDongle.VSA2017Para.Amplitude = Math.Round(_Amplitude * 4) / 4; //int值*0.25=浮点值
                if (_Amplitude < AmplitudeOfLowBand[1])
                {
                    _Amplitude = Math.Round((AmplitudeOfLowBand[1] - _Amplitude) * 4);
                    _DORMEVANDongle.VSA2017Para.ptlAttn = 0;
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = Convert.ToByte(_Amplitude);
                }
                else
                {
                    _Amplitude = Math.Round((_Amplitude - AmplitudeOfLowBand[1]) * 4);
                    _DORMEVANDongle.VSA2017Para.ptlVGCPara = 0;
                    _DORMEVANDongle.VSA2017Para.ptlAttn = Convert.ToByte(_Amplitude);
                }
            }
        }

        /// <summary>
        /// Computes the antenna factor for the current centre frequency, so it depends on the
        /// centre at call time. Whatever value Calculate_Antenna_Parameter leaves in _AntennaFactor
        /// is stored and feeds the recomputed unit offset.
        /// </summary>
        public static void Set_AntennaFactor(ref double _AntennaFactor, ref double _AntennaGain, ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            Unit.UnitConversion.Calculate_Antenna_Parameter(ref _AntennaFactor, ref _AntennaGain, _DORMEVANDongle.VSA2017Para.CenterFrequency);
            _DORMEVANDongle.VSA2017Para.AntennaFactor = _AntennaFactor;
            _DORMEVANDongle.VSA2017Para.AdditionalValueForUnit = Unit.UnitConversion.Amplitude_Unit_Conversion(_DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex, _DORMEVANDongle.VSA2017Para.AntennaFactor);

        }
        #endregion

        #region 扫描时间和主周期
        /// <summary>
        /// 获取当前参数下的扫描时间
        /// </summary>
        /// <returns>扫描时间</returns>
        public static UInt64 Get_Sweep_Time(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // The per-point period is ptlMainPeriod / 90 in integer division, multiplied by the
            // transmitted points. Example: PLL RBW index 9 (period 47,700) with 501 points gives
            // 530 × 501 = 265,530. Outside PLL, when ptlMode has bits 12 to 14 all clear, a single
            // period / 90 is returned without the point factor.
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.PLL)
            {
                //点数要用发射数据点数计算扫描时间
                return Convert.ToUInt64(_DORMEVANDongle.VSA2017Para.ptlMainPeriod / 90) * _DORMEVANDongle.VSA2017Para.ptlTxPoints;
            }
            else
            {
                if ((_DORMEVANDongle.VSA2017Para.ptlMode & 0x7000) != 0)
                    //去除解调外
                    return Convert.ToUInt64(_DORMEVANDongle.VSA2017Para.ptlMainPeriod / 90) * _DORMEVANDongle.VSA2017Para.ptlTxPoints;
                else
                    //解调内
                    return _DORMEVANDongle.VSA2017Para.ptlMainPeriod / 90;
            }
        }

        /// <summary>
        /// 根据扫描时间设定主周期
        /// </summary>
        /// <param name="_SweepTime">扫描时间</param>
        /// <returns>主周期</returns>
        public static UInt32 Get_Main_Period(DORMEVANDongleInfo _DORMEVANDongle, double _SweepTime)
        {
            // Inverts Get_Sweep_Time's rules, rounds with Convert.ToUInt32 and caps at
            // MainPeriodMaxValue. Example: PLL, sweep time 1,000, 501 points gives 1,000 / 501 ×
            // 90, about 179.6, so 180. A result outside the UInt32 range makes the conversion
            // throw, as does zero points, where the division gives infinity or NaN; the catch then
            // returns the maximum.
            try
            {
                UInt32 mainPeriod = 0;
                if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.PLL)
                    mainPeriod = Convert.ToUInt32(_SweepTime / _DORMEVANDongle.VSA2017Para.ptlTxPoints * 90);
                else
                {
                    if ((_DORMEVANDongle.VSA2017Para.ptlMode & 0x7000) != 0)
                        mainPeriod = Convert.ToUInt32(_SweepTime / _DORMEVANDongle.VSA2017Para.ptlTxPoints * 90);
                    else
                        mainPeriod = Convert.ToUInt32(_SweepTime * 90);
                }
                if (mainPeriod > MainPeriodMaxValue)  //正常主周期不超过一个最大值
                    mainPeriod = MainPeriodMaxValue;
                return mainPeriod;
            }
            catch
            {
                return MainPeriodMaxValue;
            }
        }

        /// <summary>
        /// 获取当前模式下的扫描点数为了VSA显示
        /// </summary>
        /// <returns>显示点数</returns>
        public static UInt16 Get_Points(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // FFT mode shows 461 points (1024 / 2 × 0.9 = 460.8, rounded). Low band and PLL return
            // ptlTxPoints, that is 1024 or the grid count.
            UInt16 points = _DORMEVANDongle.VSA2017Para.ptlTxPoints;
            if (Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleWorkingMode.FFT)
            {
                points = FFTDisplayPoints; // 边上的点数开窗了，所以不再看
            }
            return points;
        }
        #endregion

        #region 晶振切换分频设置
        /// <summary>
        /// 获取晶振切换分频寄存器值
        /// </summary>
        /// <param name="_DividerValue">晶振切换分频值</param>
        /// <returns></returns>
        public static byte Get_XTAL_Divider_Register_Value(byte _DividerValue)
        {
            // Register = 1 | ((divider - 1) << 5): divider 1 gives 1, divider 2 gives 33 (the
            // default register) and divider 8 gives 225. The assignment inside changes only the
            // local parameter.
            return Convert.ToByte(0x1 | ((_DividerValue = Convert.ToByte(_DividerValue - 1)) << 5));
        }

        /// <summary>
        /// 获取晶振切换分频描述
        /// </summary>
        /// <param name="_dividerValue">晶振切换分频值</param>
        /// <returns></returns>
        public static string Get_XTAL_Divider_Setting_Description(byte _dividerValue)
        {
            // Example: divider 2 gives "10MHz" and divider 8 gives "2.5MHz". Divider 3 gives 6.67
            // with the current culture's decimal separator.
            return (XTALFrequencyMHz / _dividerValue).ToString("0.##") + "MHz";
        }

        /// <summary>
        /// 获取晶振切换分频描述
        /// </summary>
        /// <param name="_DORMEVANDongle">晶振切换分频控制于路由信息</param>
        /// <returns></returns>
        public static string Get_XTAL_Divider_Setting_Description(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Tries dividers 1 to 8 and returns the description of the first whose register value
            // matches, so the default 33 gives "10MHz". A register not of that form gives an empty
            // string.
            for (byte i = XTALDividerValue[0]; i <= XTALDividerValue[1]; i++)
            {
                if (Get_XTAL_Divider_Register_Value(i) == _DORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister)
                {
                    return Get_XTAL_Divider_Setting_Description(i);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取晶振切换分频Index
        /// </summary>
        /// <param name="_DORMEVANDongle">晶振切换分频控制于路由信息</param>
        /// <returns></returns>
        public static Int32 Get_XTAL_Divider_Setting_Index(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Same search, returning divider minus 1 (the default 33 gives 1), or -1 when no
            // divider matches.
            for (byte i = XTALDividerValue[0]; i <= XTALDividerValue[1]; i++)
            {
                if (Get_XTAL_Divider_Register_Value(i) == _DORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister)
                {
                    return (i - XTALDividerValue[0]);
                }
            }
            return -1;
        }
        #endregion

        #region 低通带宽设置
        /// <summary>
        /// 获取低通滤波器带宽
        /// </summary>
        /// <param name="_LowpassFilterValue">低通滤波器值</param>
        /// <returns></returns>
        public static string Get_Lowpass_Filter_Bandwidth(byte _LowpassFilterValue)
        {
            // Bandwidth is 4,000 kHz at code 12 plus 290 kHz per step, so the default code 16
            // gives 5,160 kHz. Codes below 12 go under 4,000 because the arithmetic is done in
            // int.
            return Convert.ToString(4000 + ((_LowpassFilterValue - Max2112LPFMinValue) * 290)) + "kHz";
        }

        /// <summary>
        /// 获取低通滤波器带宽数组
        /// </summary>
        /// <returns></returns>
        public static string[] Get_Lowpass_Filter_Bandwidth_Array()
        {
            // One entry per code from 12 to 137, giving 126 strings from 4,000 kHz to 40,250 kHz;
            // element i belongs to code 12 + i.
            string[] str = new string[Max2112LPFMaxValue - Max2112LPFMinValue + 1];
            int i = 0;
            for (byte j = Max2112LPFMinValue; j <= Max2112LPFMaxValue; j++)
            {
                str[i++] = Get_Lowpass_Filter_Bandwidth(j);
            }
            return str;
        }
        #endregion

        #region 调制文字转化
        /// <summary>
        /// Uses the enum member name and removes an underscore only at position 0, so _8PSK shows
        /// as "8PSK" and Null as "Null". An undefined numeric value converts to its digits.
        /// </summary>
        public static string Return_Demodulation_Name(DemodulationMode _DemodulationMode)
        {
            string str = Convert.ToString(_DemodulationMode);
            if (str.IndexOf('_') == 0)
                str = str.Substring(1);
            return str;
        }
        #endregion

        #region 符号率转化
        /// <summary>
        /// Computes 1,000,000 / (symbol rate × _Div); example: rate 100,000 with div 10 gives 1. A
        /// zero rate or div yields infinity, not an exception.
        /// </summary>
        public static double Get_MsDiv_Value(UInt64 _SymbolRate, UInt32 _Div)
        {
            return 1 / Convert.ToDouble(_SymbolRate) / _Div * 1000000;
        }

        /// <summary>
        /// Inverse of Get_MsDiv_Value, 1,000,000 / (_MsDiv × _Div), converted with rounding;
        /// example: 1 with div 10 returns 100,000. A zero input gives infinity, which
        /// Convert.ToUInt64 rejects with an OverflowException.
        /// </summary>
        public static UInt64 Get_SymbolRate_Value(double _MsDiv, UInt32 _Div)
        {
            return Convert.ToUInt64(1 / (_MsDiv / 1000000 * _Div));
        }
        #endregion
    }
}
