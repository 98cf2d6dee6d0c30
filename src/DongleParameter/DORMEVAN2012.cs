/*
 * Holds the fixed tables and static helpers for one spectrum-analyzer dongle family. It picks a
 * list of frequency-band boundaries from the serial number and derives start, stop, centre, span
 * and step from whichever of them the caller supplies. It then shifts the sweep window so it does
 * not straddle a band boundary, and builds the allowed amplitude levels and RBW values. The static
 * lists FrequencyBand and AmplitudeArray are shared state read by the amplitude helpers, but the
 * methods that build such lists return new ones instead of filling them, so a caller must assign
 * the statics first. Stored start frequencies are in tens of hertz, while band tables and steps
 * are in hertz, and IsParameterValid reruns the frequency and amplitude calculations to check
 * stored settings.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace DongleParameter
{
    /// <summary>
    /// Tiger Spectrum Analyzer
    /// </summary>
    class DORMEVAN2012
    {
        #region 常數(Constant)
        /// <summary>
        /// Index 0 is the normal point count and index 1 the fast one, as Return_Points and
        /// IsFastScan use them; IsParameterValid accepts only these two values.
        /// </summary>
        public static readonly uint[] ScanningPoints = { 501, 251 };                                                       //掃描點數 501、251

        /// <summary>
        /// Band boundaries in hertz, ascending, as Match_Frequency_Band expects; this list alone
        /// starts above zero, so a window lying wholly below 4.9 GHz gets moved up to start there.
        /// </summary>
        public static readonly UInt64[] BandOf12GHz = { 4900000000, 11100000000, 14400000000 };                             //12G機種的頻率段
        public static readonly UInt64[] BandOf8GHz = { 0, 5000000000, 8150000000 };                                        //8G機種的頻率段
        public static readonly UInt64[] BandOf6GHz = { 0, 5000000000, 6150000000 };                                        //6G機種的頻率段
        public static readonly UInt64[] BandOf5GHz = { 0, 5350000000 };                                                     //5G機種的頻率段
        /// <summary>
        /// In every band list, entry 1 divided by 10 is the start-frequency threshold at or above
        /// which the amplitude helpers add 20 to each level.
        /// </summary>
        public static readonly UInt64[] BandOf4GHz = { 0, 4150000000 };                                                     //4G機種的頻率段

        /// <summary>
        /// Lower and upper limits used by Calculate_Span_Frequency; with unsigned spans only the
        /// upper limit of 1,000,000,000 can take effect.
        /// </summary>
        public static readonly uint[] Span = { 0, 1000000000 };                                                            //掃瞄範圍 0~1000000000

        /// <summary>
        /// Indexed by the RBW setting; index 0 makes Return_RBW_Index pick a value from the step,
        /// and IsParameterValid rejects any index at or past the array length.
        /// </summary>
        public static readonly string[] ResolutionBandWidth = { "Auto", " 50 kHz", "100 kHz", "200 kHz", "500 kHz" };      //解析頻寬  0:Auto 1:-8GHz~12GHz 2:-5GHz~8GHz 3:-4GHz~5GHz 4:main band

        /// <summary>
        /// Only the length is used here, as the exclusive upper bound for the SweepTime index in
        /// IsParameterValid.
        /// </summary>
        public static readonly string[] SweepTime = { "x1", "x1.5", "x2", "x4", "x8", "x16", "x32" };                      //掃頻速度          

        /// <summary>
        /// Entries line up by position with the DORMEVANParameterList members below, ten each.
        /// </summary>
        public static readonly string[] ParameterTableDescription = { "StartFrequence", "Step", "Points", "Amplitude", "RBW", "SweepTime", "AmplitudeUnit", "AntennaFactor", "ExternalAttenuator", "Power" };
        /// <summary>
        /// Positions in ParameterTableDescription.
        /// </summary>
        public enum DORMEVANParameterList { StartFrequency, Step, Points, Amplitude, RBW, SweepTime, AmplitudeUnit, AntennaFactor, ExternalAttenuator, Run }
        #endregion
        #region 自定義變數(User Defined Variable)
        /// <summary>
        /// Shared band list read by Make_Amplitude_Array and Return_Amplitude_Value;
        /// Frequency_Band_Initialize returns a separate list, so a caller has to assign this one.
        /// </summary>
        public static List<UInt64> FrequencyBand = new List<UInt64>();                                                      //頻帶

        /// <summary>
        /// Shared amplitude list read by Adjust_Amplitude_Index; Make_Amplitude_Array returns a new
        /// list rather than filling this one.
        /// </summary>
        public static List<double> AmplitudeArray = new List<double>();                                                     //振幅數組
        #endregion

        #region 初始化(Initialize)
        /// <summary>
        /// Tiger Spectrum Analyzer等產品 頻帶初始化
        /// step1-(F)Frequency_Band_Initialize
        /// </summary>
        /// <param name="_SerialNumber"></param>
        /// <returns></returns>
        public static List<UInt64> Frequency_Band_Initialize(string _SerialNumber)
        {
            // This local list shadows the static FrequencyBand field, so no shared state changes;
            // a serial whose three characters from index 2 match no model gives an empty list.
            List<UInt64> FrequencyBand = new List<UInt64>();
            FrequencyBand.Clear();

            // Substring(2, 3) throws ArgumentOutOfRangeException when the serial has fewer than
            // five characters.
            if (_SerialNumber.Substring(2, 3) == "418")
            {
                for (int i = BandOf4GHz.GetLowerBound(0); i < BandOf4GHz.Length; i++)
                {
                    FrequencyBand.Add(BandOf4GHz[i]);
                }
            }
            else if (_SerialNumber.Substring(2, 3) == "518")
            {
                for (int i = BandOf5GHz.GetLowerBound(0); i < BandOf5GHz.Length; i++)
                {
                    FrequencyBand.Add(BandOf5GHz[i]);
                }
            }
            else if (_SerialNumber.Substring(2, 3) == "618")
            {
                for (int i = BandOf6GHz.GetLowerBound(0); i < BandOf6GHz.Length; i++)
                {
                    FrequencyBand.Add(BandOf6GHz[i]);
                }
            }
            else if (_SerialNumber.Substring(2, 3) == "818")
            {
                for (int i = BandOf8GHz.GetLowerBound(0); i < BandOf8GHz.Length; i++)
                {
                    FrequencyBand.Add(BandOf8GHz[i]);
                }
            }
            else if (_SerialNumber.Substring(2, 3) == "218")
            {
                for (int i = BandOf12GHz.GetLowerBound(0); i < BandOf12GHz.Length; i++)
                {
                    FrequencyBand.Add(BandOf12GHz[i]);
                }
            }

            return FrequencyBand;
        }

        /// <summary>
        /// 建立Tiger Spectrum Analyzer等產品的初始參數
        /// </summary>
        /// <param name="_DORMEVANDongle"></param>
        public static void Set_Default_Value(ref DORMEVANDongleInfo _DORMEVANDongle, DeviceManagement.USBDongleInfo _USBDongle)
        {
            // A null USB dongle leaves _DORMEVANDongle unchanged.
            if (_USBDongle != null)
            {
                // Make_Amplitude_Array and IsParameterValid later read the serial number through
                // this property.
                _DORMEVANDongle.USBDongleInfo = _USBDongle;

                // The ModelType[4] model gets a different first constructor argument and 0 instead
                // of 6 as the fifth; both branches pass ScanningPoints[0], the 501-point normal
                // sweep.
                if (SpectrumAnalyzer.Model.Return_Device_Model(_USBDongle.SerialNumber) == SpectrumAnalyzer.Model.ModelType[4])
                {
                    _DORMEVANDongle.DORMEVAN2012Para = new DORMEVAN2012ParameterInfo(999500000, 20000, 0, ScanningPoints[0], 0, 0, false, 0, 0);
                }
                else
                {
                    _DORMEVANDongle.DORMEVAN2012Para = new DORMEVAN2012ParameterInfo(99500000, 20000, 0, ScanningPoints[0], 6, 0, false, 0, 0);
                }

                // Run is forced to false after construction, whatever the constructor set.
                _DORMEVANDongle.DORMEVAN2012Para.Run = false;
            }
        }
        #endregion
        #region 修改位置(Variant)
        /// <summary>
        /// 將起始頻率與終止頻率校正至最接近的頻段之起始頻率與終止頻率
        /// step2-(S)Set_Nearest_Frequency_Band
        /// </summary>
        /// <param name="_StartFrequency"></param>
        /// <param name="_StopFrequency"></param>
        /// <param name="_FrequencyBand"></param>
        private static void Match_Frequency_Band(ref UInt64 _StartFrequency, ref UInt64 _StopFrequency, List<UInt64> _FrequencyBand)
        {
            // The width is kept so that every shift below moves the whole window without resizing
            // it.
            ulong Span = _StopFrequency - _StartFrequency;

            for (int i = 0; i < _FrequencyBand.Count; i++)
            {
                // A window qualifies when a boundary lies strictly inside it, when it lies wholly
                // below the first boundary, or when it lies wholly above the last; touching a
                // boundary exactly does not count. The loop keeps going with the updated values,
                // so later boundaries see the shifted window.
                if ((_StartFrequency < _FrequencyBand[i] && _StopFrequency > _FrequencyBand[i]) ||
                    (i == 0 && _StartFrequency < _FrequencyBand[i] && _StopFrequency < _FrequencyBand[i]) ||
                    (i == _FrequencyBand.Count - 1 && _StartFrequency > _FrequencyBand[i] && _StopFrequency > _FrequencyBand[i]))
                {
                    if (i == 0)
                    {
                        _StartFrequency = _FrequencyBand[i];
                        _StopFrequency = _StartFrequency + Span;
                    }
                    else if (i == _FrequencyBand.Count - 1)
                    {
                        _StopFrequency = _FrequencyBand[i];
                        _StartFrequency = _StopFrequency - Span;
                    }
                    else
                    {
                        // The window moves to whichever side of the boundary holds more of it;
                        // e.g. with the 6 GHz list, 4.8–5.1 GHz has 0.2 GHz below 5 GHz versus 0.1
                        // GHz above, so it becomes 4.7–5.0 GHz.
                        if ((_FrequencyBand[i] - _StartFrequency) > (_StopFrequency - _FrequencyBand[i]))
                        {
                            _StopFrequency = _FrequencyBand[i];
                            _StartFrequency = _StopFrequency - Span;
                        }
                        else
                        {
                            _StartFrequency = _FrequencyBand[i];
                            _StopFrequency = _StartFrequency + Span;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 計算中心頻率
        /// </summary>
        /// <param name="_StartFrequency"></param>
        /// <param name="_StepFrequency"></param>
        /// <param name="_Points"></param>
        /// <returns></returns>
        private static UInt64 Calculate_Center_Frequency(UInt64 _StartFrequency, UInt64 _StepFrequency, uint _Points)
        {
            UInt64 _CenterFrequency = 0;

            // For an odd count the centre is the middle point; e.g. 501 points at step 20,000 give
            // start + 5,000,000.
            if (_Points % 2 == 1)
            {
                _CenterFrequency = _StartFrequency + ((_StepFrequency * (_Points - 1)) / 2);
            }
            else
            {
                // For an even count this lands on the point just above the midpoint; e.g. 4 points
                // at step 10 give start + 20, while the points sit at +0, +10, +20 and +30.
                _CenterFrequency = _StartFrequency + ((_StepFrequency * _Points) / 2);
            }

            return _CenterFrequency;
        }

        /// <summary>
        /// 計算起始頻率
        /// </summary>
        /// <param name="_CenterFrequency"></param>
        /// <param name="_StepFrequency"></param>
        /// <param name="_Points"></param>
        /// <returns></returns>
        private static UInt64 Calculate_Start_Frequency(UInt64 _CenterFrequency, UInt64 _StepFrequency, uint _Points)
        {
            UInt64 _StartFrequency = 0;

            if (_Points % 2 == 1)
            {
                // Mirrors Calculate_Center_Frequency; when the centre is not above the half-width,
                // the result is clamped to 0 rather than letting the unsigned subtraction wrap.
                if (_CenterFrequency > ((_StepFrequency * (_Points - 1)) / 2))
                {
                    _StartFrequency = _CenterFrequency - ((_StepFrequency * (_Points - 1)) / 2);
                }
                else
                {
                    _StartFrequency = 0;
                }
            }
            else
            {
                if (_CenterFrequency > ((_StepFrequency * _Points) / 2))
                {
                    _StartFrequency = _CenterFrequency - ((_StepFrequency * _Points) / 2);
                }
                else
                {
                    _StartFrequency = 0;
                }
            }

            return _StartFrequency;
        }

        /// <summary>
        /// 計算掃瞄範圍
        /// </summary>
        /// <param name="_StartFrequency"></param>
        /// <param name="_StopFrequency"></param>
        /// <returns></returns>
        private static UInt64 Calculate_Span_Frequency(UInt64 _StartFrequency, UInt64 _StopFrequency)
        {
            // Only the 1,000,000,000 upper limit from the Span table can change the result.
            UInt64 Span = _StopFrequency - _StartFrequency;

            if (Span < DORMEVAN2012.Span[0])
            {
                Span = DORMEVAN2012.Span[0];
            }
            else if (Span > DORMEVAN2012.Span[1])
            {
                Span = DORMEVAN2012.Span[1];
            }

            return Span;

        }

        /// <summary>
        /// 頻率計算
        /// </summary>
        /// <param name="_StartFrequency"></param>
        /// <param name="_StopFrequency"></param>
        /// <param name="_CenterFrequency"></param>
        /// <param name="_SpanFrequency"></param>
        /// <param name="_StepFrequency"></param>
        /// <param name="_Points"></param>
        /// <param name="_FrequencyBand"></param>
        public static void Calculate_Frequency(ref UInt64 _StartFrequency, ref UInt64 _StopFrequency, ref UInt64 _CenterFrequency, ref UInt64 _SpanFrequency, ref UInt64 _StepFrequency, ref uint _Points, List<UInt64> _FrequencyBand)
        {
            // With 3 or fewer points every argument is left as it was passed in.
            if (_Points > 3)
            {
                // A span of ulong.MaxValue means no span was given, so the incoming step is kept;
                // otherwise the step is derived from the span.
                if (_SpanFrequency != ulong.MaxValue)
                {
                    if (_CenterFrequency == 0)
                    {
                        // The centre is taken from the start and the old step before the step
                        // changes, so the later start recalculation keeps that centre. E.g. start
                        // 100, old step 10, 5 points gives centre 120; span 80 then gives step 20,
                        // start 80 and stop 160.
                        _CenterFrequency = Calculate_Center_Frequency(_StartFrequency, _StepFrequency, _Points);
                    }

                    _StepFrequency = _SpanFrequency / (_Points - 1);
                }

                // A nonzero stop means start and stop were given; their clamped difference
                // overrides any span-derived step.
                if (_StopFrequency != 0)
                {
                    _SpanFrequency = Calculate_Span_Frequency(_StartFrequency, _StopFrequency);

                    _StepFrequency = _SpanFrequency / (_Points - 1);
                }

                // The integer division above truncates, so the span is rebuilt as an exact
                // multiple of the step; e.g. a span of 1,000,001 over 501 points gives step 2,000
                // and span 1,000,000.
                _SpanFrequency = _StepFrequency * (_Points - 1);

                // A zero centre means the start anchors the window; otherwise the start is
                // recomputed from the centre.
                if (_CenterFrequency == 0)
                {
                    _CenterFrequency = Calculate_Center_Frequency(_StartFrequency, _StepFrequency, _Points);
                }
                else
                {
                    _StartFrequency = Calculate_Start_Frequency(_CenterFrequency, _StepFrequency, _Points);
                }

                _StopFrequency = _StartFrequency + _SpanFrequency;

                // Shifting into a band can move the start, so the centre is recomputed from the
                // final start afterwards.
                Match_Frequency_Band(ref _StartFrequency, ref _StopFrequency, _FrequencyBand);

                _CenterFrequency = Calculate_Center_Frequency(_StartFrequency, _StepFrequency, _Points);//最後需要再重新修正中心頻率
            }
        }

        /// <summary>
        /// 建立振幅值數組
        /// </summary>
        /// <param name="_DongleInfo"></param>
        public static List<double> Make_Amplitude_Array(DORMEVANDongleInfo _DORMEVANDongle)
        {
            int External_Attenuator_Value = 0;

            if (_DORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator == true)
            {
                External_Attenuator_Value = 30;
            }

            int Band_Value = 0;

            // The static FrequencyBand must hold at least two entries here, or index 1 throws; the
            // /10 matches the start frequency stored in tens of hertz.
            if (_DORMEVANDongle.DORMEVAN2012Para.StartFrequency >= (DORMEVAN2012.FrequencyBand[1] / 10))
            {
                Band_Value = 20;
            }

            // Offset supplied by the unit conversion for the chosen unit index and antenna factor,
            // added to every level.
            double Amplitude = Unit.UnitConversion.Amplitude_Unit_Conversion(_DORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex, _DORMEVANDongle.DORMEVAN2012Para.AntennaFactor);
            int minimum_Value = 0;
            int maximum_Value = 0;

            // Models "218" get levels -50 to -20 (four entries); the others get -60 to 0 (seven),
            // cut to -60 to -20 (five) when the external attenuator is on and the start is in the
            // upper band.
            if (_DORMEVANDongle.USBDongleInfo.SerialNumber.Substring(2, 3) == "218")
            {
                minimum_Value = -50;
                maximum_Value = -20;
            }
            else
            {
                minimum_Value = -60;
                maximum_Value = 0;
                if (_DORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator)
                {
                    if (_DORMEVANDongle.DORMEVAN2012Para.StartFrequency >= DORMEVAN2012.FrequencyBand[1] / 10)
                    {
                        maximum_Value = -20;
                    }
                }
            }

            List<double> AmplitudeArray = new List<double>();
            // E.g. a non-"218" model with the attenuator on, an upper-band start and a unit offset
            // of 0 adds 50 to -60..-20, giving -10, 0, 10, 20 and 30.
            for (int Value = minimum_Value; Value <= maximum_Value; Value += 10)
            {
                AmplitudeArray.Add(Value + Amplitude + External_Attenuator_Value + Band_Value);
            }

            return AmplitudeArray;
        }

        /// <summary>
        /// 調整振幅 Index
        /// </summary>
        /// <param name="_DongleInfo"></param>
        public static void Adjust_Amplitude_Index(ref DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Clamps the stored index to the last entry of the static AmplitudeArray; an empty
            // array sets it to -1.
            if (DORMEVAN2012.AmplitudeArray.Count <= _DORMEVANDongle.DORMEVAN2012Para.Amplitude)
            {
                _DORMEVANDongle.DORMEVAN2012Para.Amplitude = DORMEVAN2012.AmplitudeArray.Count - 1;
            }
        }

        /// <summary>
        /// 查詢振幅值
        /// </summary>
        /// <param name="_DongleInfo"></param>
        /// <returns></returns>
        public static int Return_Amplitude_Value(DORMEVANDongleInfo _DORMEVANDongle)
        {
            int External_Attenuator_Value = 0;
            if (_DORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator == true)
            {
                External_Attenuator_Value = 30;
            }
            int Band_Value = 0;
            // The band offset is skipped when the static band list is empty.
            if (DORMEVAN2012.FrequencyBand.Count != 0)
            {
                if (_DORMEVANDongle.DORMEVAN2012Para.StartFrequency >= (DORMEVAN2012.FrequencyBand[1] / 10))
                {
                    Band_Value = 20;
                }
            }
            // The level is rebuilt from a fixed -60 base in steps of 10; e.g. index 2 with the
            // attenuator on and an upper-band start gives -60 + 20 + 30 + 20 = 10.
            return -60 + (_DORMEVANDongle.DORMEVAN2012Para.Amplitude * 10) + External_Attenuator_Value + Band_Value;
        }

        /// <summary>
        /// 查詢RBW Index代表的真實值    0:Auto 1:-5GHz~8GHz(50kHz) 2:-50MHz~5GHz(100kHz) 3:-4GHz~5GHz(200kHz) 4:main band(500kHz)
        /// </summary>
        /// <param name="_Index"></param>
        /// <param name="_bRealValue">使否為實際數值 ex:58.035</param> 
        /// <returns></returns>
        public static UInt32 Return_RBW_Value(int _Index, bool _bRealValue)
        {
            uint _Value = 0;
            // Indexes 1 to 4 map to hertz values, and any other index, including 0 for Auto,
            // yields 0.
            if (_Index == 1)
            {
                _Value = 58035; //58.035 kHz
            }
            else if (_Index == 2)
            {
                _Value = 101563; //101.5625 kHz
            }
            else if (_Index == 3)
            {
                _Value = 203125; //203.125 kHz
            }
            else if (_Index == 4)
            {
                _Value = 541666; //541.666666667 kHz
            }

            if (_bRealValue)
            {
                return _Value;
            }
            else
            {
                string Temp = Convert.ToString(_Value);

                // Keeps only the leading digit times its power of ten, e.g. 58035 has five digits,
                // so it becomes 5 × 10^4 = 50,000; likewise 101563 → 100,000, 203125 → 200,000,
                // 541666 → 500,000, and 0 stays 0.
                return Convert.ToUInt32(Math.Pow(10, Temp.Length - 1) * Convert.ToUInt32(Temp.Substring(0, 1)));
            }
        }

        /// <summary>
        /// 查詢RBW Index代表的真實值    0:Auto 1:-5GHz~8GHz(50kHz),-8GHz~12GHz(50kHz) 2:-50MHz~5GHz(100kHz) 3:-4GHz~5GHz(200kHz) 4:main band(500kHz)
        /// </summary>
        /// <param name="_DongleInfo"></param>
        /// <returns></returns>
        public static int Return_RBW_Index(DORMEVANDongleInfo _DORMEVANDongle)
        {
            if (_DORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth == 0)
            {
                uint Step = _DORMEVANDongle.DORMEVAN2012Para.Step;

                // Auto picks the RBW from the step in hertz: 20,000 gives index 2 and 60,000 gives
                // 3; a step of 0 falls through to 4 because the first range excludes zero.
                if (Step > 0 && Step <= 10000)
                {
                    return 1;
                }
                else if (Step > 10000 && Step <= 20000)
                {
                    return 2;
                }
                else if (Step > 20000 && Step <= 60000)
                {
                    return 3;
                }
                else
                {
                    return 4;
                }
            }
            else
            {
                return (int)_DORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth;
            }
        }

        /// <summary>
        /// Fast Scan 掃瞄 驗證
        /// </summary>
        /// <param name="_Points"></param>
        /// <returns></returns>
        public static bool IsFastScan(uint _Points)
        {
            // Any count other than 501 counts as fast, not just 251.
            return (_Points == ScanningPoints[0]) ? false : true;
        }

        /// <summary>
        /// 傳回掃瞄次數(501(Normal) or 251(Fast))
        /// </summary>
        /// <param name="_bFastScan"></param>
        /// <returns></returns>
        public static uint Return_Points(bool _bFastScan)
        {
            if (_bFastScan)
            {
                return ScanningPoints[1];
            }
            else
            {
                return ScanningPoints[0];
            }
        }
        #endregion

        #region 參數驗證(Parameter Validation)
        /// <summary>
        /// 每次設定完後需做一次結果的驗證
        /// </summary>
        /// <param name="_DongleInfo"></param>
        /// <returns></returns>
        public static bool IsParameterValid(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Each table index must be below its table's length, and the point count must be
            // exactly 501 or 251.
            if (_DORMEVANDongle.DORMEVAN2012Para.SweepTime >= DORMEVAN2012.SweepTime.Length)
            {
                return false;
            }
            else if (_DORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth >= DORMEVAN2012.ResolutionBandWidth.Length)
            {
                return false;
            }
            else if (_DORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex >= Unit.UnitConversion.AmplitudeUnit.Length)
            {
                return false;
            }
            else if (_DORMEVANDongle.DORMEVAN2012Para.Points != DORMEVAN2012.ScanningPoints[0] && _DORMEVANDongle.DORMEVAN2012Para.Points != DORMEVAN2012.ScanningPoints[1])
            {
                return false;
            }
            else
            {
                // Frequency
                List<UInt64> FrequencyBand = DORMEVAN2012.Frequency_Band_Initialize(_DORMEVANDongle.USBDongleInfo.SerialNumber);
                // The stored start is in tens of hertz, so it is scaled to hertz to match the band
                // table.
                UInt64 StartFrequency = Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
                UInt64 StopFrequency = 0;
                UInt64 CenterFrequency = 0;
                // A span of ulong.MaxValue and a stop of 0 make Calculate_Frequency keep the step
                // and anchor on the start. In this call the step and point count cannot change, so
                // the check below passes only when band shifting leaves the start where it was.
                UInt64 Span = ulong.MaxValue;
                UInt64 Step = Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.Step);
                uint Points = _DORMEVANDongle.DORMEVAN2012Para.Points;
                DORMEVAN2012.Calculate_Frequency(ref StartFrequency, ref StopFrequency, ref CenterFrequency, ref Span, ref Step, ref Points, FrequencyBand);

                if (StartFrequency != Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10 || Step != Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.Step) || Points != _DORMEVANDongle.DORMEVAN2012Para.Points)
                {
                    return false;
                }
                else
                {
                    // Amplitude
                    List<double> AmplitudeArray = DORMEVAN2012.Make_Amplitude_Array(_DORMEVANDongle);

                    // The amplitude index must fall inside a freshly built level list; that list
                    // still reads the static FrequencyBand rather than the list built above.
                    if (_DORMEVANDongle.DORMEVAN2012Para.Amplitude >= AmplitudeArray.Count)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        #endregion
    }
}
