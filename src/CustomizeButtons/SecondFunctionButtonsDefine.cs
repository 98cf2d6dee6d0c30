/*
 * Defines static lookup tables for menus, one array per menu, each entry built from a caption, a
 * control kind (TextBox, Switch, Button or ComboBox), a unit and an integer ID. Every ID is a
 * per-menu base constant plus the entry's position, counted from 0 in declaration order, so index
 * i of a table carries ID base + i. Sorted, the bases are never closer than 256 apart, and no
 * table has more than 12 entries, so no two entries anywhere in the class share an ID. Several
 * menus have separate DORMEVAN2012 and VSA2017 tables whose lengths, captions and control kinds
 * differ. All data is static, so an instance adds nothing.
 */
using System;

namespace CustomizeButtons
{
    class SecondFunctionButtonsDefine
    {
        /// <summary>
        /// Equals the length of the longest table here, the delta-marker table, which uses offsets
        /// 0 to 11; every other table is shorter. No code in this class reads the value. If any
        /// table grows past 12 entries, this constant will no longer match the longest table, so
        /// anyone adding entries has to keep the two in step by hand.
        /// </summary>
        public const int SecondFunctionButtonsAmount = 12;
        /// <summary>
        /// Base IDs are compile-time constants, so the array initializers below can use them
        /// wherever they sit in the class. C# copies const values into every place that uses them,
        /// so changing a base means rebuilding every assembly that references it. Sorted, the bases
        /// are never closer than 256 (for example 0 and 256, or 65536 and 65792), while the largest
        /// offset in use is 11. That gap is what keeps every final ID distinct.
        /// </summary>
        public const int DORMEVAN2012FrequencySecondFunctionButtonsBaseID = 0;
        /// <summary>
        /// Each VSA2017 base is 256 above the matching DORMEVAN2012 base (0 and 256 here; 262144 and
        /// 262400 for span), so the two instrument variants of one menu never share an ID.
        /// </summary>
        public const int VSA2017FrequencySecondFunctionButtonsBaseID = 256;
        /// <summary>
        /// The DORMEVAN2012 span table uses only offset 0, giving ID 262144. The VSA2017 span table
        /// uses offsets 0 to 3, giving 262400 to 262403. Both ranges stay far below the amplitude
        /// bases at 524288 and up.
        /// </summary>
        public const int DORMEVAN2012SpanSecondFunctionButtonsBaseID = 262144;
        public const int VSA2017SpanSecondFunctionButtonsBaseID = 262400;
        /// <summary>
        /// Amplitude uses the same 256 step. DORMEVAN2012 offsets 0 to 4 give IDs 524288 to 524292,
        /// and VSA2017 offsets 0 to 4 give 524544 to 524548. The two five-entry ranges stay apart
        /// even though their captions match at every offset except 4.
        /// </summary>
        public const int DORMEVAN2012AmplitudeSecondFunctionButtonsBaseID = 524288;
        public const int VSA2017AmplitudeSecondFunctionButtonsBaseID = 524544;
        /// <summary>
        /// There are three RBW bases. The DORMEVAN2012 base (786432) and the VSA2017 PLL base
        /// (786688) are 256 apart, and the FFT base (790784) sits 4096 above the PLL one. The PLL
        /// and FFT tables have identical captions and kinds, so only the ID tells which table an
        /// entry came from: the 'RBW' combo box is 786689 in one and 790785 in the other.
        /// </summary>
        public const int DORMEVAN2012ResolutionBandWidthSecondFunctionButtonsBaseID = 786432;
        public const int VSA2017PLLResolutionBandWidthSecondFunctionButtonsBaseID = 786688;
        public const int VSA2017FFTResolutionBandWidthSecondFunctionButtonsBaseID = 790784;
        /// <summary>
        /// Only a VSA2017 video-bandwidth base exists. Its two IDs, 1048832 and 1048833, lie
        /// between the trigger base 983296 and the channel-power base 1179392 with no other base in
        /// between.
        /// </summary>
        public const int VSA2017VideoBandWidthSecondFunctionButtonsBaseID = 1048832;
        /// <summary>
        /// Sweep bases also follow the 256 step. The DORMEVAN2012 table's three entries take IDs
        /// 65536 to 65538, and the VSA2017 table's single entry takes 65792.
        /// </summary>
        public const int DORMEVAN2012SweepTimeSecondFunctionButtonsBaseID = 65536;
        public const int VSA2017SweepTimeSecondFunctionButtonsBaseID = 65792;
        /// <summary>
        /// Detector type exists only for VSA2017. Its five switch entries take IDs 327936 to
        /// 327940.
        /// </summary>
        public const int VSA2017DetectorTypeSecondFunctionButtonsBaseID = 327936;
        /// <summary>
        /// The marker and peak bases are 4096 apart (593664 and 597760). Marker uses offsets 0 to 7
        /// and peak uses 0 to 5, so both fit well inside that gap. Both tables have a 'Name' entry
        /// at offset 0, but it is a ComboBox in the marker table and a Button in the peak table.
        /// </summary>
        public const int MarkerSecondFunctionButtonsBaseID = 593664;
        public const int PeakSecondFunctionButtonsBaseID = 597760;
        /// <summary>
        /// The delta-marker table needs twelve consecutive IDs, 917248 to 917259. The next base up,
        /// IQ selection at 917760, is 512 higher.
        /// </summary>
        public const int DeltaMarkerSecondFunctionButtonsBaseID = 917248;
        /// <summary>
        /// Channel power and clock selection sit 512 apart (1179392 and 1179904). Channel power
        /// uses four IDs and clock selection uses one.
        /// </summary>
        public const int ChannelPowerSecondFunctionButtonsBaseID = 1179392;
        /// <summary>
        /// The reference-line base (196352) and the limit-line base (458496) are each 512 below the
        /// VSA2017 analog and digital demodulation bases (196864 and 459008). The limit-line
        /// table's nine entries end at 458504, well before 459008.
        /// </summary>
        public const int ReferenceLineSecondFunctionButtonsBaseID = 196352;
        public const int LimitLineSecondFunctionButtonsBaseID = 458496;
        /// <summary>
        /// Analog, digital and phase demodulation and trigger exist only for VSA2017. Their tables
        /// hold only switches, with IDs 196864 to 196866, 459008 to 459009, 721152 to 721154 and
        /// 983296.
        /// </summary>
        public const int VSA2017AnalogDemodulationSecondFunctionButtonsBaseID = 196864;
        public const int VSA2017DigitalDemodulationSecondFunctionButtonsBaseID = 459008;
        public const int VSA2017PhaseDemodulationSecondFunctionButtonsBaseID = 721152;
        public const int VSA2017TriggerSecondFunctionButtonsBaseID = 983296;
        /// <summary>
        /// The analog setup, digital setup and set-axis bases step by 4096 (1245440, 1249536,
        /// 1253632). All three tables put 'Chart Name' at offset 0, yet each copy has its own ID:
        /// 1245440, 1249536 and 1253632.
        /// </summary>
        public const int VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID = 1245440;
        public const int VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID = 1249536;
        public const int VSA2017SetAxisSecondFunctionButtonsBaseID = 1253632;
        /// <summary>
        /// IQ selection (917760) sits 512 above the delta-marker base, and its two IDs end at
        /// 917761.
        /// </summary>
        public const int IQSelectionSecondFunctionButtonsBaseID = 917760;
        public const int ClockSelectionSecondFunctionButtonsBaseID = 1179904;
        /// <summary>
        /// The occupied-bandwidth base 720640 is 512 below the phase demodulation base 721152. Its
        /// three entries use IDs 720640 to 720642.
        /// </summary>
        public const int OccupiedBandwidthSecondFunctionButtonsBaseID = 720640;
        /// <summary>
        /// The last five bases lie far above the rest, starting at 8453888, while the highest of
        /// the other bases is 1253632. Record (8650496) and general settings (8651008) are 512
        /// apart, and record's seven entries end at 8650502.
        /// </summary>
        public const int PresetSecondFunctionButtonsBaseID = 8453888;
        public const int SaveConfigSecondFunctionButtonsBaseID = 8519424;
        public const int RecordSecondFunctionButtonsBaseID = 8650496;
        public const int GeneralSettingsSecondFunctionButtonsBaseID = 8651008;
        /// <summary>
        /// The adapter table's five entries map to IDs 8716288 through 8716292. This is the highest
        /// base in the class.
        /// </summary>
        public const int DORMEVAN2012AdapterSecondFunctionButtonsBaseID = 8716288;

        /// <summary>
        /// Entry IDs are written as base + offset, with offsets counting up from 0 in the order the
        /// entries appear. Every table here keeps that rule, so index and offset coincide; for
        /// example 'Stop Freq' is at index 2 and has ID 0 + 2 = 2. Inserting an entry mid-table
        /// means renumbering every later offset by hand, or the index-equals-offset rule breaks and
        /// IDs can repeat within the table. readonly pins only the array reference; its elements
        /// can still be replaced, and the change is seen by every reader.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] DORMEVAN2012FrequencySecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Center Freq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, DORMEVAN2012FrequencySecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Start Freq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, DORMEVAN2012FrequencySecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Stop Freq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, DORMEVAN2012FrequencySecondFunctionButtonsBaseID + 2),
        };
        /// <summary>
        /// This table has two entries only, Center Freq at ID 256 and Start Freq at 257. Index 2
        /// exists in the DORMEVAN2012 table but not here, so an index taken from that table can
        /// throw IndexOutOfRangeException on this one.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017FrequencySecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Center Freq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017FrequencySecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Start Freq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017FrequencySecondFunctionButtonsBaseID + 1),
        };
        /// <summary>
        /// This is a single Frequency text box with ID 262144, so the table's only valid index is
        /// 0.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] DORMEVAN2012SpanSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Span", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, DORMEVAN2012SpanSecondFunctionButtonsBaseID + 0),
        };
        /// <summary>
        /// This table has four entries of three kinds: a Frequency text box at 262400, a Switch at
        /// 262401, then two Buttons at 262402 and 262403. Only the text box carries a unit; the
        /// switch and the buttons pass Unit.Null.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017SpanSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Span", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017SpanSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Span With", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SpanSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Full Span", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SpanSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Zero Span", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SpanSecondFunctionButtonsBaseID + 3),
        };
        /// <summary>
        /// In the DORMEVAN2012 table, "Amplitude" is a combo box with no unit. In the VSA2017 table it
        /// is a text box with Unit.Amplitude. Code that reads either table must handle both control
        /// types for the same label.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] DORMEVAN2012AmplitudeSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Amplitude", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AmplitudeSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Unit", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AmplitudeSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Ant Factor", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.AntennaFactor, DORMEVAN2012AmplitudeSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Ant Gain", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.AntennaGain, DORMEVAN2012AmplitudeSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("30dB Ext ATT", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AmplitudeSecondFunctionButtonsBaseID + 4),
        };
        /// <summary>
        /// Offset 4 differs from the DORMEVAN2012 table. Here it is a 'Div' text box with Unit.Null
        /// (ID 524548); there it is a '30dB Ext ATT' switch (ID 524292). Offsets 1 to 3 match in
        /// caption, kind and unit across the two tables.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017AmplitudeSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Amplitude", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Amplitude, VSA2017AmplitudeSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Unit", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AmplitudeSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Ant Factor", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.AntennaFactor, VSA2017AmplitudeSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Ant Gain", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.AntennaGain, VSA2017AmplitudeSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Div", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AmplitudeSecondFunctionButtonsBaseID + 4),
        };
        /// <summary>
        /// This is one ComboBox with Unit.Null at ID 786432. The VSA2017 RBW tables instead put an
        /// Auto switch first and the RBW combo box at offset 1 with Unit.Frequency, so the RBW
        /// combo box sits at a different index in each variant.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] DORMEVAN2012ResolutionBandWidthSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("RBW", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012ResolutionBandWidthSecondFunctionButtonsBaseID + 0),
        };
        /// <summary>
        /// This table holds a Switch at offset 0 (786688) and a Frequency combo box at offset 1
        /// (786689). The trailing comma and blank line inside the initializer add no element, since
        /// C# allows a trailing comma in array initializers.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017PLLResolutionBandWidthSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("RBW Auto", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017PLLResolutionBandWidthSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("RBW", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017PLLResolutionBandWidthSecondFunctionButtonsBaseID + 1),

        };
        /// <summary>
        /// The captions, kinds and units match the PLL table, shifted to IDs 790784 and 790785.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017FFTResolutionBandWidthSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("RBW Auto", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017FFTResolutionBandWidthSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("RBW", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017FFTResolutionBandWidthSecondFunctionButtonsBaseID + 1),

        };
        /// <summary>
        /// This follows the same Auto-then-value pattern as the VSA2017 RBW tables: a switch at
        /// 1048832 and a Frequency combo box at 1048833.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017VideoBandWidthSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("VBW Auto", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017VideoBandWidthSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("VBW", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017VideoBandWidthSecondFunctionButtonsBaseID + 1),
        };
        /// <summary>
        /// These are DORMEVAN2012 sweep controls at offsets 0 to 2. The VSA2017 sweep menu holds a
        /// single time text box instead.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] DORMEVAN2012SweepTimeSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("SweepMode", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012SweepTimeSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("FastScan", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012SweepTimeSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("SingleScan", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012SweepTimeSecondFunctionButtonsBaseID + 2),
        };
        /// <summary>
        /// This is one Time-unit text box at index 0 with ID 65792. An index of 1 or 2 taken from
        /// the DORMEVAN2012 sweep table would throw IndexOutOfRangeException here.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017SweepTimeSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("SweepTime", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Time, VSA2017SweepTimeSecondFunctionButtonsBaseID + 0),
        };
        /// <summary>
        /// This table holds five Switch entries, IDs 327936 to 327940, one per detector caption.
        /// Nothing in the table marks them as mutually exclusive.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017DetectorTypeSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Sample", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DetectorTypeSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Average", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DetectorTypeSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Max", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DetectorTypeSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Min", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DetectorTypeSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Normal", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DetectorTypeSecondFunctionButtonsBaseID + 4),
        };
        /// <summary>
        /// This table has eight entries, IDs 593664 to 593671: two combo boxes (offsets 0 and 2),
        /// one switch (offset 1) and five buttons (offsets 3 to 7). The last caption contains \r\n,
        /// a carriage return plus line feed, so the caption string itself holds a line break.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] MarkerSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Name", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Enable", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Line", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Left", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Right", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("Peak", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("ToCenter", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 6),
            new SecondFunctionButtonInfo("Turn off\r\nAll Marker", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, MarkerSecondFunctionButtonsBaseID + 7),
        };
        /// <summary>
        /// This table has six entries, IDs 597760 to 597765, and all are Buttons except 'Trace', a
        /// ComboBox at offset 4. Two captions contain \r\n line breaks. 'Peak' also appears in the
        /// marker table at a different ID (593669), so captions alone cannot identify an entry
        /// across menus.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] PeakSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Name", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PeakSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Peak", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PeakSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Next Peak\r\nLeft", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PeakSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Next Peak\r\nRight", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PeakSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Trace", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, PeakSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("Return", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PeakSecondFunctionButtonsBaseID + 5),
        };
        /// <summary>
        /// The entries form four groups of three. For marker n from 1 to 4, its switch is at offset
        /// 3(n-1), its 'From' combo box at 3(n-1)+1 and its 'To' combo box at 3(n-1)+2. For n = 3
        /// that gives offsets 6, 7 and 8 and IDs 917254, 917255 and 917256. 'From' and 'To' each
        /// appear four times, so within this table only the index or ID tells the groups apart.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] DeltaMarkerSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("△Marker1", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("From", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("To", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("△Marker2", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("From", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("To", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("△Marker3", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 6),
            new SecondFunctionButtonInfo("From", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 7),
            new SecondFunctionButtonInfo("To", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 8),
            new SecondFunctionButtonInfo("△Marker4", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 9),
            new SecondFunctionButtonInfo("From", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 10),
            new SecondFunctionButtonInfo("To", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DeltaMarkerSecondFunctionButtonsBaseID + 11),
        };
        /// <summary>
        /// This table uses IDs 1179392 to 1179395: two switches followed by two text boxes, both in
        /// Frequency units.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] ChannelPowerSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("CH PR", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, ChannelPowerSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Number", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, ChannelPowerSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Band Width", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, ChannelPowerSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Signal Space", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, ChannelPowerSecondFunctionButtonsBaseID + 3),
        };
        /// <summary>
        /// This table uses IDs 196352 to 196355: two switches, then two buttons, none with a unit.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] ReferenceLineSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Ref Line", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, ReferenceLineSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Source", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, ReferenceLineSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Copy", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, ReferenceLineSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Save", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, ReferenceLineSecondFunctionButtonsBaseID + 3),
        };
        /// <summary>
        /// This table has nine entries, IDs 458496 to 458504. 'Up Limit' (offset 1) is followed by
        /// its load button (offset 2), and 'Low Limit' (offset 3) by its load button (offset 4).
        /// Three button captions contain \r\n line breaks.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] LimitLineSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Limit Line", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Up Limit", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Load File\r\nUp Limit", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Low Limit", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Load File\r\nLow Limit", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("Pass define", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("Limit Line\r\nReset", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 6),
            new SecondFunctionButtonInfo("Alarm Sound", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 7),
            new SecondFunctionButtonInfo("Auto Stop", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, LimitLineSecondFunctionButtonsBaseID + 8),
        };


        /// <summary>
        /// This table holds three switches with IDs 196864 to 196866. The brace on the next line is
        /// indented differently from the others, which has no effect on the array.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017AnalogDemodulationSecondFunctionButtons = 
       {
            new SecondFunctionButtonInfo("AM", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("FM", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("PM", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSecondFunctionButtonsBaseID + 2),
        };

        /// <summary>
        /// This table holds two switches with IDs 459008 and 459009.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017DigitalDemodulationSecondFunctionButtons = 
       {
            new SecondFunctionButtonInfo("MSK", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("GMSK", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSecondFunctionButtonsBaseID + 1),
        };

        /// <summary>
        /// This table holds three switches with IDs 721152 to 721154.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017PhaseDemodulationSecondFunctionButtons =
      {
            new SecondFunctionButtonInfo("BPSK", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017PhaseDemodulationSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("QPSK", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017PhaseDemodulationSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("8PSK", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017PhaseDemodulationSecondFunctionButtonsBaseID + 2),
        };

        /// <summary>
        /// This is a single switch with ID 983296, the only entry at that base.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017TriggerSecondFunctionButtons =
      {
            new SecondFunctionButtonInfo("Trigger", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017TriggerSecondFunctionButtonsBaseID + 0),
        };

        /// <summary>
        /// This table has nine entries, IDs 1245440 to 1245448. Offsets 0 to 5 and offset 7 have
        /// the same captions, kinds and units as the digital setup table. Offset 6 differs: here it
        /// is 'ms/Div', a Time text box. 'Set Axis' ends this table at offset 8 but the digital
        /// table at offset 9, so the two tables cannot share index logic past offset 5 without a
        /// check.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017AnalogDemodulationSetupSecondFunctionButtons = 
       {
            new SecondFunctionButtonInfo("Chart Name", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("StartFreq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("CenterFreq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Auto Phase", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("IQ Phase", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("SAMP/SYM", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("ms/Div", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Time, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 6),
            new SecondFunctionButtonInfo("FramePeriod", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Time, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 7),
            new SecondFunctionButtonInfo("Set Axis", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017AnalogDemodulationSetupSecondFunctionButtonsBaseID + 8),
        };

        /// <summary>
        /// This table has ten entries, IDs 1249536 to 1249545, the second-largest table after the
        /// delta-marker one. Offset 6 is 'SymbolRate' with Frequency units, and offset 8 is
        /// 'SymbolLength' with no unit. 'Set Axis' sits at offset 9, ID 1249545, compared with
        /// 1245448 in the analog setup table.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017DigitalDemodulationSetupSecondFunctionButtons = 
        {
            new SecondFunctionButtonInfo("Chart Name", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("StartFreq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("CenterFreq", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Auto Phase", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("IQ Phase", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("SAMP/SYM", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("SymbolRate", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 6),
            new SecondFunctionButtonInfo("FramePeriod", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Time, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 7),
            new SecondFunctionButtonInfo("SymbolLength", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 8),
             new SecondFunctionButtonInfo("Set Axis", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017DigitalDemodulationSetupSecondFunctionButtonsBaseID + 9),
       };

        /// <summary>
        /// This table has nine entries, IDs 1253632 to 1253640. The six axis fields at offsets 1 to
        /// 6 are text boxes with Unit.Null, three for LX and three for BX. 'Set Axis' at offset 7
        /// (1253639) and 'Return' at offset 8 (1253640) close the table. 'Return' also appears in
        /// the peak table as ID 597765.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] VSA2017SetAxisSecondFunctionButtons = 
        {
            new SecondFunctionButtonInfo("Chart Name", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("LX Max Value", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("LX Increment", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("LX GridPen Count", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("BX Min Value", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("BX Increment", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("BX GridPen Count", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 6),
            new SecondFunctionButtonInfo("Set Axis", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 7),
            new SecondFunctionButtonInfo("Return", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, VSA2017SetAxisSecondFunctionButtonsBaseID + 8),
        };

        
        /// <summary>
        /// This table holds two combo boxes with Unit.Null, IDs 917760 and 917761. The first
        /// caption contains a literal ampersand character.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] IQSelectionSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("I&Q", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, IQSelectionSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Bandwidth", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, IQSelectionSecondFunctionButtonsBaseID + 1),
        };
        /// <summary>
        /// This is one combo box with no unit, ID 1179904.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] ClockSelectionSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Clock Freq", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, ClockSelectionSecondFunctionButtonsBaseID + 0),
        };
       
        /// <summary>
        /// This table uses IDs 720640 to 720642: a switch, a combo box and a 'Ratio(%)' text box.
        /// The text box passes Unit.Null, so the unit field gives no hint that its value is a
        /// percentage.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] OccupiedBandwidthSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("OBW", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, OccupiedBandwidthSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Line", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, OccupiedBandwidthSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Ratio(%)", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Null, OccupiedBandwidthSecondFunctionButtonsBaseID + 2),
        };


        /// <summary>
        /// This table has nine entries, IDs 8453888 to 8453896: eight Buttons at offsets 0 to 7 and
        /// one Switch, 'Last settings', at offset 8. For example, 'Custom' is offset 6, so its ID
        /// is 8453888 + 6 = 8453894.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] PresetSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Preset1", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Preset2", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Preset3", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Preset4", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Preset5", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("Preset6", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("Custom", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 6),
            new SecondFunctionButtonInfo("Default", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 7),
            new SecondFunctionButtonInfo("Last settings", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, PresetSecondFunctionButtonsBaseID + 8),
        };
        /// <summary>
        /// This table has six entries, IDs 8519424 to 8519429: one Button at offset 0 followed by
        /// five Switches. The '△Marker' caption uses the same non-ASCII triangle character as the
        /// delta-marker captions, so the file must be saved in an encoding that keeps it.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] SaveConfigSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Save Config", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, SaveConfigSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("ALL", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, SaveConfigSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Para", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, SaveConfigSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Marker", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, SaveConfigSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("△Marker", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, SaveConfigSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("LimitLine", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, SaveConfigSecondFunctionButtonsBaseID + 5),
        };
        /// <summary>
        /// This table has seven entries, IDs 8650496 to 8650502: a 'Record' switch at offset 0,
        /// five buttons at offsets 1 to 5 and a 'Speed' switch at offset 6. General settings begins
        /// 512 IDs later at 8651008.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] RecordSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Record", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, RecordSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Load Folder", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, RecordSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Play", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, RecordSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Stop", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, RecordSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Forward", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, RecordSecondFunctionButtonsBaseID + 4),
            new SecondFunctionButtonInfo("Backward", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, RecordSecondFunctionButtonsBaseID + 5),
            new SecondFunctionButtonInfo("Speed", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, RecordSecondFunctionButtonsBaseID + 6),
        };
        /// <summary>
        /// This table has four entries, IDs 8651008 to 8651011. The two offset text boxes use
        /// different units: 'Freq Offset' uses Frequency and 'Amp Offset' uses Gain, not Amplitude.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] GeneralSettingsSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Load Cal File", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, GeneralSettingsSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Density", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, GeneralSettingsSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Freq Offset", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Frequency, GeneralSettingsSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Amp Offset", SecondFunctionButtonInfo.Function.TextBox,
                                         SecondFunctionButtonInfo.Unit.Gain, GeneralSettingsSecondFunctionButtonsBaseID + 3),
        };
        /// <summary>
        /// The DORMEVAN2012 adapter menu: a remote switch, a serial-port picker and three actions at
        /// offsets 2 to 4.
        /// </summary>
        public readonly static SecondFunctionButtonInfo[] DORMEVAN2012AdapterSecondFunctionButtons =
        {
            new SecondFunctionButtonInfo("Remote", SecondFunctionButtonInfo.Function.Switch,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AdapterSecondFunctionButtonsBaseID + 0),
            new SecondFunctionButtonInfo("Serial Port", SecondFunctionButtonInfo.Function.ComboBox,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AdapterSecondFunctionButtonsBaseID + 1),
            new SecondFunctionButtonInfo("Get SN", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AdapterSecondFunctionButtonsBaseID + 2),
            new SecondFunctionButtonInfo("Upload Cal File", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AdapterSecondFunctionButtonsBaseID + 3),
            new SecondFunctionButtonInfo("Reset", SecondFunctionButtonInfo.Function.Button,
                                         SecondFunctionButtonInfo.Unit.Null, DORMEVAN2012AdapterSecondFunctionButtonsBaseID + 4),
        }; 
        /// <summary>
        /// Every other member is const or static, so an instance carries no data of its own, and
        /// callers can read the tables through the class name without creating one. The class has
        /// no access modifier, so it is internal to its assembly.
        /// </summary>
        public SecondFunctionButtonsDefine() { }
    }
}
