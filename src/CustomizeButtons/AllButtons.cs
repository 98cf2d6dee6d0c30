/*
 * Builds the label text for the analyzer's on-screen buttons. It holds fixed caption tables for
 * each button group and a formatter that puts a scaled value and unit on a new line under a title.
 * Return_Button_Text picks the scaling from UnitConversion's unit tables. The master-switch and
 * scan-mode helpers pick a caption from device state and pass it through that formatter with an
 * empty value and unit.
 */
using System;
using System.Windows.Forms;
using SpectrumAnalyzer;

namespace CustomizeButtons {
    class AllButtons  {
        /// <summary>
        /// The helpers below index these two-entry arrays with a value from device state, so only 0
        /// and 1 are valid indexes.
        /// </summary>
        public static readonly string[] SwitchStatusText = {"OFF", "ON"}, 
                                        MasterSwitchStatusText = { "Stop", "Run" },
                                        ScanMode = { "Repeat", "Single" };

        public static readonly string[] FunctionButtonsDescription = {"Frequency", "Sweep Time", "Reference", "Analog Demod", "Span",
                                                                      "Detection Mode", "Limit Line", "Digital Demod" ,"Amplitude", "Marker",
                                                                      "Occupied Bandwidth", "Phase Demod", "RBW", "△Marker", "I&Q Sel", 
                                                                      "Trigger", "VBW", "Channel Power", "Clock Sel", "Demod setup"};
        public static readonly string[] KeyButtonsDescription = {"0", "1", "2", "3", "4",
                                                                 "5", "6", "7", "8", "9",
                                                                 System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign, "Esc", "Back\r\nSpace", "↑",
                                                                 "↓", "←", "→"};
        /// <summary>
        /// Each label stacks the frequency, amplitude and time units of one index on three lines,
        /// e.g. GHz, dBm and s. The fourth shows only Hz because TimeUnit has three entries.
        /// </summary>
        public static readonly string[] EnterButtonsDescription = { Unit.UnitConversion.FrequencyUnit[0] + System.Environment.NewLine + Unit.UnitConversion.AmplitudeUnit[0] + System.Environment.NewLine + Unit.UnitConversion.TimeUnit[0],
                                                                    Unit.UnitConversion.FrequencyUnit[1] + System.Environment.NewLine + Unit.UnitConversion.AmplitudeUnit[1] + System.Environment.NewLine + Unit.UnitConversion.TimeUnit[1],
                                                                    Unit.UnitConversion.FrequencyUnit[2] + System.Environment.NewLine + Unit.UnitConversion.AmplitudeUnit[2] + System.Environment.NewLine + Unit.UnitConversion.TimeUnit[2],
                                                                    Unit.UnitConversion.FrequencyUnit[3],
                                                                    "Enter"};
        /// <summary>
        /// ScanMode and MasterSwitchStatusText are declared above, so their static initializers run
        /// first; placing this line before them would read null during type initialization.
        /// </summary>
        public static readonly string[] SystemButtonsDescription = { "Preset", "Save", "Hardcopy", "REC.", "System", "Remote", "Flash", ScanMode[0], MasterSwitchStatusText[0] };
        public static readonly string[] SpectralAnalysisAuxiliaryFuctionButtonsDescription = {"Current", "Average", "Max", "Density", "WaterFall"};
        public static readonly string[] DirectionButtonsDescription = {"‹", "›", "▲", "▼"};

        /// <summary>
        /// Example: title Span, value 2400000000UL and unit GHz give Span, a new line, then 2.4GHz.
        /// With a frequency unit, a value that is not int, uint, ulong or double yields the title
        /// alone.
        /// </summary>
        public static string Return_Button_Text(string _Title, object _Value, string _Unit) {
            string _ValueString = string.Empty;

            if (_Unit == Unit.UnitConversion.FrequencyUnit[0] || _Unit == Unit.UnitConversion.FrequencyUnit[1] || _Unit == Unit.UnitConversion.FrequencyUnit[2] || _Unit == Unit.UnitConversion.FrequencyUnit[3]) {
                if (_Value is int) {
                    _ValueString = System.Environment.NewLine + Unit.UnitConversion.ReturnValueWithUnit(Convert.ToInt32(_Value), _Unit) + _Unit;
                } else if (_Value is ulong || _Value is uint) {
                    _ValueString = System.Environment.NewLine + Unit.UnitConversion.ReturnValueWithUnit(Convert.ToUInt64(_Value), _Unit) + _Unit;
                } else if (_Value is double) {
                    _ValueString = System.Environment.NewLine + Unit.UnitConversion.ReturnValueWithUnit(_Value, _Unit) + _Unit;
                }
            }
            else if (_Unit == Unit.UnitConversion.TimeUnit[0] || _Unit == Unit.UnitConversion.TimeUnit[1] || _Unit == Unit.UnitConversion.TimeUnit[2]) {
                // Time values are taken as microseconds, so 1500 with ms gives 1.5ms. The value
                // must convert to ulong, so a negative value throws.
                _ValueString = System.Environment.NewLine + Unit.UnitConversion.ReturnValueWithUnit(Convert.ToUInt64(_Value), _Unit) + _Unit;
            }
            else if (_Unit == Unit.UnitConversion.AntennaFactorUnit[0] || _Unit == Unit.UnitConversion.AntennaGainUnit[0] || _Unit == Unit.UnitConversion.GainUnit[0]) {
                // At most two decimals are kept, e.g. 3.456 prints as 3.46.
                _ValueString = System.Environment.NewLine + Convert.ToDouble(_Value).ToString("0.##") + _Unit;
            }
            else {
                // Null adds nothing. The empty string the switch helpers pass adds a bare new
                // line, so their labels read e.g. Run followed by a line break.
                if (_Value != null) {
                    if(_Value is double) {
                        _ValueString = System.Environment.NewLine + Convert.ToDouble(_Value).ToString("0.##");
                    }
                    else {
                        _ValueString = System.Environment.NewLine + _Value.ToString();
                    }
                } 
            }
                
            return _Title + _ValueString;
        }

        public static string Return_Master_Switch_Button_Text(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle) {
            int _Index = 0;
            
            // A DORMEVAN2012 serial uses its Run flag and a VSA2017 serial uses ptlMode; any other
            // product keeps index 0, Stop.
            if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.DORMEVAN2012]) {
                _Index = Convert.ToInt32(_DORMEVANDongle.DORMEVAN2012Para.Run);
            }
            else if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.VSA2017]) {
                // Only bits from position 15 upward survive the shift, and the result must be 0 or
                // 1 to index MasterSwitchStatusText.
                _Index = _DORMEVANDongle.VSA2017Para.ptlMode >> 15;
            }
                
            return Return_Button_Text(MasterSwitchStatusText[_Index], string.Empty, string.Empty);
        }

        public static string Return_Master_Switch_Button_Text(bool _SwitchStatus) {
            int _Index = 0;

            if (!_SwitchStatus) {
                _Index = 0;
            }
            else {
                _Index = 1;
            }

            return Return_Button_Text(MasterSwitchStatusText[_Index], string.Empty, string.Empty);
        }

        public static string Return_Scan_Mode_Button_Text(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle) {
            byte _Index = 0;

            // Only a VSA2017 supplies a mode, where 0 is Repeat and 1 is Single; other products
            // keep Repeat.
            if (Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.VSA2017]) {
                _Index = _DORMEVANDongle.VSA2017Para.ScanMode;
            }

            return Return_Button_Text(ScanMode[_Index], string.Empty, string.Empty);
        }
    }
}
