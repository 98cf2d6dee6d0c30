/*
 * Converts analyzer values between raw base units and display units. Frequencies are stored in Hz
 * and times in microseconds. ReturnPerfertUnit picks the largest unit the value reaches,
 * ReturnValueWithUnit scales a raw value into that unit for display, and ReturnValueWithoutUnit
 * scales an entered value back. The helpers also give amplitude-unit offsets and derive the
 * antenna factor and gain from each other.
 */
using System;

namespace Unit {
    class UnitConversion {
        public static readonly string[] FrequencyUnit = { "GHz", "MHz", "KHz", "Hz" }
                                      , AmplitudeUnit = { "dBm", "dBmV", "dBuV", "dBuV/m", "dBmW/m2" }
                                      , TimeUnit = { "s", "ms", "us" }
                                      , GainUnit = { "dB" }
                                      , AntennaGainUnit = { "dBi" }
                                      , AntennaFactorUnit = { "dB/m" };

        /// <summary>
        /// Index 0 (dBm) and any index outside 1 to 4 give 0. The per-metre units add the antenna
        /// factor; e.g. index 3 with a factor of 20 gives 127.
        /// </summary>
        public static double Amplitude_Unit_Conversion(int _UnitIndex, double _AntennaFactor) {
            double _Offset = 0;

            if (_UnitIndex == 1) {
                _Offset = 47;
            }
            else if (_UnitIndex == 2) {
                _Offset = 107;
            }
            else if (_UnitIndex == 3) {//dbuV/m
                _Offset = 107 + _AntennaFactor;
            }
            else if (_UnitIndex == 4) {//dbmW/m2
                _Offset = _AntennaFactor - 8.8;
            }

            return _Offset;
        }

        /// <summary>
        /// double.MaxValue marks the unknown one of the pair, which is derived from the other
        /// through 20·log10(frequency in MHz) − 29.79. Example: 100000000 Hz with gain 0 gives 40 −
        /// 29.79 = 10.21 for the factor. A frequency of 0 makes Log10 return negative infinity.
        /// </summary>
        public static void Calculate_Antenna_Parameter(ref double _AntennaFactor, ref double _AntennaGain, ulong _Frequency) {
            if (_AntennaFactor == double.MaxValue) {
                _AntennaFactor = (20 * Math.Log10((double)_Frequency / 1000000.0F)) - 29.79 - _AntennaGain;
            }

            if (_AntennaGain == double.MaxValue) {
                _AntennaGain = (20 * Math.Log10((double)_Frequency / 1000000.0F)) - 29.79 - _AntennaFactor;
            }
        }

        /// <summary>
        /// Frequency thresholds are 1e9, 1e6 and 1e3 Hz, e.g. 2400000000 picks GHz and 999 picks
        /// Hz. Amplitude always gives dBm whatever the value. Unmatched types give an empty string,
        /// which Return_Button_Text formats with no unit.
        /// </summary>
        public static string ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit _UnitType, object _Value) {
            if (_UnitType == CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency) {
                if (_Value is int) {
                    // int values are compared by magnitude so negative offsets still scale.
                    // Math.Abs throws OverflowException for int.MinValue.
                    if (Math.Abs(Convert.ToInt32(_Value)) >= 1000000000) {
                        return FrequencyUnit[0];
                    }
                    else if (Math.Abs(Convert.ToInt32(_Value)) >= 1000000) {
                        return FrequencyUnit[1];
                    }
                    else if (Math.Abs(Convert.ToInt32(_Value)) >= 1000) {
                        return FrequencyUnit[2];
                    }
                    else {
                        return FrequencyUnit[3];
                    }
                }
                else {
                    // Other types must convert to ulong. A null value converts to 0 and picks Hz,
                    // while a negative value throws OverflowException.
                    if (Convert.ToUInt64(_Value) >= 1000000000) {
                        return FrequencyUnit[0];
                    }
                    else if (Convert.ToUInt64(_Value) >= 1000000) {
                        return FrequencyUnit[1];
                    }
                    else if (Convert.ToUInt64(_Value) >= 1000) {
                        return FrequencyUnit[2];
                    }
                    else {
                        return FrequencyUnit[3];
                    }
                }
            }
            else if (_UnitType == CustomizeButtons.SecondFunctionButtonInfo.Unit.Time) {
                // Times are in microseconds: 1500 picks ms and 2000000 picks s.
                if (Convert.ToUInt64(_Value) >= 1000000) {
                    return TimeUnit[0];
                }
                else if (Convert.ToUInt64(_Value) >= 1000) {
                    return TimeUnit[1];
                }
                else {
                    return TimeUnit[2];
                }
            }
            else if (_UnitType == CustomizeButtons.SecondFunctionButtonInfo.Unit.Amplitude) {
                return AmplitudeUnit[(int)UnitIndex.AmplitudeIndex.dBm];
            }
            else if (_UnitType == CustomizeButtons.SecondFunctionButtonInfo.Unit.Gain) {
                return GainUnit[0];
            }
            else if (_UnitType == CustomizeButtons.SecondFunctionButtonInfo.Unit.AntennaFactor) {
                return AntennaFactorUnit[0];
            }
            else if (_UnitType == CustomizeButtons.SecondFunctionButtonInfo.Unit.AntennaGain) {
                return AntennaGainUnit[0];
            }
            else return string.Empty;
        }

        /// <summary>
        /// Divides the raw Hz or microsecond value down to the named unit. Any unit outside the
        /// frequency and time tables returns double.MaxValue.
        /// </summary>
        public static double ReturnValueWithUnit(object _Value, string _Unit) {
            if (_Unit == FrequencyUnit[0]) {
                return Convert.ToDouble(_Value) / 1000.0F / 1000.0F / 1000.0F;//GHz
            }
            else if (_Unit == FrequencyUnit[1]) {
                return Convert.ToDouble(_Value) / 1000.0F / 1000.0F;//MHz
            }
            else if (_Unit == FrequencyUnit[2]) {
                return Convert.ToDouble(_Value) / 1000.0F;//KHz
            }
            else if (_Unit == FrequencyUnit[3]) {
                return Convert.ToDouble(_Value);
            }
            else if (_Unit == TimeUnit[0]) {
                return Convert.ToDouble(_Value) / 1000.0F / 1000.0F;
            }
            else if (_Unit == TimeUnit[1]) {
                return Convert.ToDouble(_Value) / 1000.0F;
            }
            else if (_Unit == TimeUnit[2]) {
                return Convert.ToDouble(_Value);
            }
            else return double.MaxValue;
        }

        /// <summary>
        /// Reverses ReturnValueWithUnit, e.g. 2.5 with MHz gives 2500000 and 1.5 with ms gives
        /// 1500. An unrecognized unit returns the value unchanged, and any exception yields
        /// ulong.MaxValue as a double.
        /// </summary>
        public static double ReturnValueWithoutUnit(double _Value, string _Unit) {
            try {
                if (_Unit == FrequencyUnit[0]) {//GHz
                    return _Value * 1E9;
                }
                else if (_Unit == FrequencyUnit[1]) {//MHz
                    return _Value * 1E6;
                }
                else if (_Unit == FrequencyUnit[2]) {//KHz
                    return _Value * 1000.0F;
                }
                else if (_Unit == FrequencyUnit[3]) {//Hz
                    return _Value;
                }
                else if (_Unit == TimeUnit[0]) {
                    return _Value * 1E6;
                }
                else if (_Unit == TimeUnit[1]) {
                    return _Value * 1000.0F;
                }
                else if (_Unit == TimeUnit[2]) {
                    return _Value;
                }
                else return _Value;
            }
            catch {
                return ulong.MaxValue;
            }
        }
    }
}
