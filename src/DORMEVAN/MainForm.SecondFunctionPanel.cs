/*
 * Redraws the second-function button panel so that it matches the first-level or system button
 * whose title is passed in. The title is matched through an if/else-if chain against description
 * tables. Most branches then split again on the attached dongle's product, which is worked out
 * from its USB serial number. Each drawing branch fills two arrays sized from that panel's button
 * definition: display values and enable flags. Their contents come from the dongle's parameters or
 * from form-level state such as markers, limit lines, switches and option flags. Both arrays and
 * the definition then go to Return_Second_Function_Button_Text, which draws btnSecondFunction. The
 * method itself assigns only locals, so it can be called again whenever a setting changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using DongleParameter;
using Unit;
using SpectrumAnalyzer;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Nothing is returned, and a title that no branch recognises makes no call at all, so
        /// btnSecondFunction keeps whatever it last showed. Titles are compared with string ==, an
        /// ordinal, case-sensitive test. The chain stops at the first match, so a title equal to
        /// two descriptions only ever reaches the earlier branch. Every drawing branch has the same
        /// shape: fill an object array of values and a bool array of flags, both indexed by button
        /// position, then make one call to Return_Second_Function_Button_Text.
        /// </summary>
        private void Update_Second_Function_Panel ( string _PanelTitle )
        {
            // FunctionButtonsDescription is read at fixed positions, and the trailing comment
            // names the entry each index is meant to be. Reordering that table therefore moves
            // every branch below to a different title.
            if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 0 ] )//Frequency
            {
                // The product name is recomputed from the serial number at every test. A product
                // that is neither DORMEVAN2012 nor VSA2017 gets no call, so the panel keeps its
                // previous content.
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.DORMEVAN2012 ] )//DORMEVAN2012
                {
                    // Only start, step and points come from the stored parameters. Center and stop
                    // start at zero and span at UInt64.MaxValue, then all six go by ref to
                    // Calculate_Frequency, which writes back into them. Convert.ToUInt64 throws
                    // OverflowException for a negative or too-large stored value. The * 10 is done
                    // in UInt64, so in an unchecked context a start above UInt64.MaxValue / 10
                    // wraps around.
                    UInt64 _FrequencyStart = Convert.ToUInt64 ( curDORMEVANDongle.DORMEVAN2012Para.StartFrequency ) * 10;//因设置界面是内部频率值的10倍，故_Frequency=缩小100倍的频率值*10
                    UInt64 _FrequencyCenter = 0;
                    UInt64 _FrequencySpan = UInt64.MaxValue;
                    UInt64 _FrequencyStop = 0;
                    UInt64 _FrequencyStep = Convert.ToUInt64 ( curDORMEVANDongle.DORMEVAN2012Para.Step );
                    UInt32 _Points = curDORMEVANDongle.DORMEVAN2012Para.Points;

                    // After this call the branch reads back center, start and stop; span, step and
                    // points are not read again here. The same preparation is repeated in the Span
                    // and Amplitude branches, each of which reads a different result: the span, or
                    // the center frequency for the antenna calculation. Any change to how the
                    // inputs are prepared has to be made in all three places.
                    DongleParameter.DORMEVAN2012.Calculate_Frequency ( ref _FrequencyStart, ref _FrequencyStop, ref _FrequencyCenter, ref _FrequencySpan, ref _FrequencyStep, ref _Points, DongleParameter.DORMEVAN2012.FrequencyBand );

                    // Both arrays are sized from the button definition, so each index must match
                    // the same position in DORMEVAN2012FrequencySecondFunctionButtons. Slots that are
                    // not assigned keep null text and false, and false means disabled.
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons.Length ];
                    // These are the boxed UInt64 values written back by Calculate_Frequency, in
                    // the order center, start, stop. The VSA2017 branch below shows its stored
                    // frequencies instead.
                    FreqButtons [ 0 ] = _FrequencyCenter;
                    FreqButtons [ 1 ] = _FrequencyStart;
                    FreqButtons [ 2 ] = _FrequencyStop;

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = true;
                    ButtonAccessEnable [ 2 ] = true;

                    // The definition passed here must be the same table used to size both arrays;
                    // a different table would pair values and flags with the wrong buttons. Every
                    // drawing branch ends in this same call.
                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
                else if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    // VSA2017 needs no frequency calculation: the stored center and start
                    // frequencies are shown as they are, and only the first two slots are filled
                    // and enabled.
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons.Length ];
                    FreqButtons [ 0 ] = curDORMEVANDongle.VSA2017Para.CenterFrequency;
                    FreqButtons [ 1 ] = curDORMEVANDongle.VSA2017Para.StartFrequency;

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = true;
                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 4 ] )//Span
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.DORMEVAN2012 ] )//DORMEVAN2012
                {
                    // Same preparation as the Frequency branch, including the * 10 on start and
                    // the UInt64.MaxValue seed for span.
                    UInt64 _FrequencyStart = Convert.ToUInt64 ( curDORMEVANDongle.DORMEVAN2012Para.StartFrequency ) * 10;//因设置界面是内部频率值的10倍，故_Frequency=缩小100倍的频率值*10
                    UInt64 _FrequencyCenter = 0;
                    UInt64 _FrequencySpan = UInt64.MaxValue;
                    UInt64 _FrequencyStop = 0;
                    UInt64 _FrequencyStep = Convert.ToUInt64 ( curDORMEVANDongle.DORMEVAN2012Para.Step );
                    UInt32 _Points = curDORMEVANDongle.DORMEVAN2012Para.Points;

                    DongleParameter.DORMEVAN2012.Calculate_Frequency ( ref _FrequencyStart, ref _FrequencyStop, ref _FrequencyCenter, ref _FrequencySpan, ref _FrequencyStep, ref _Points, DongleParameter.DORMEVAN2012.FrequencyBand );

                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SpanSecondFunctionButtons.Length ];
                    // Only the computed span is displayed; the start, center and stop written back
                    // by the call above are not used in this branch.
                    FreqButtons [ 0 ] = _FrequencySpan;

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SpanSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SpanSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
                else if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons.Length ];
                    FreqButtons [ 0 ] = curDORMEVANDongle.VSA2017Para.SpanFrequency;
                    // Slot 1 shows the frequency type from Return_Updated_Frequency_Type as a
                    // string, through Convert.ToString, rather than as the raw value.
                    FreqButtons [ 1 ] = Convert.ToString ( DongleParameter.VSA2017.Return_Updated_Frequency_Type ( curDORMEVANDongle ) );

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons.Length ];

                    // Slot 0 ends up holding CanModifySpanOrNot for the current dongle, and slot 1
                    // copies it just below. Span and frequency type are therefore locked or
                    // unlocked together.
                    ButtonAccessEnable [ 0 ] = true;
                    if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )
                    {
                        ButtonAccessEnable [ 0 ] = DongleParameter.VSA2017.CanModifySpanOrNot(curDORMEVANDongle);
                    }
                    ButtonAccessEnable [ 1 ] = ButtonAccessEnable [ 0 ];//分析界面频率可不可以修改
                    // Slot 2 is enabled whatever the span permission says. It and slot 3 receive
                    // no display value from this branch.
                    ButtonAccessEnable [ 2 ] = true;
                    ButtonAccessEnable [ 3 ] = false;//PLL模式和Zoom模式的RBW重设不可修改

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 8 ] )//Amplitude
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.DORMEVAN2012 ] )//DORMEVAN2012
                {
                    UInt64 _FrequencyStart = Convert.ToUInt64 ( curDORMEVANDongle.DORMEVAN2012Para.StartFrequency ) * 10;//因设置界面是内部频率值的10倍，故_Frequency=缩小100倍的频率值*10
                    UInt64 _FrequencyCenter = 0;
                    UInt64 _FrequencySpan = UInt64.MaxValue;
                    UInt64 _FrequencyStop = 0;
                    UInt64 _FrequencyStep = Convert.ToUInt64 ( curDORMEVANDongle.DORMEVAN2012Para.Step );
                    UInt32 _Points = curDORMEVANDongle.DORMEVAN2012Para.Points;

                    DongleParameter.DORMEVAN2012.Calculate_Frequency ( ref _FrequencyStart, ref _FrequencyStop, ref _FrequencyCenter, ref _FrequencySpan, ref _FrequencyStep, ref _Points, DongleParameter.DORMEVAN2012.FrequencyBand );

                    // The antenna calculation needs the center frequency, so it must run after
                    // Calculate_Frequency; before that call _FrequencyCenter is still zero. The
                    // stored antenna factor goes in by ref and cable loss is seeded with
                    // double.MaxValue. Whatever Calculate_Antenna_Parameter writes into the two is
                    // what slots 2 and 3 show.
                    double _CableFactor = curDORMEVANDongle.DORMEVAN2012Para.AntennaFactor;
                    double _CableLoss = double.MaxValue;
                    Unit.UnitConversion.Calculate_Antenna_Parameter ( ref _CableFactor, ref _CableLoss, _FrequencyCenter );

                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons.Length ];
                    // The stored Amplitude is an index into the AmplitudeArray lookup table, so it
                    // must lie inside that table. Math.Round to two places sends a midpoint to the
                    // even digit by default, so -10.125 is shown as -10.12. Convert.ToString
                    // formats with the current culture, which may use a comma as the decimal
                    // separator.
                    FreqButtons [ 0 ] = Convert.ToString ( Math.Round ( DongleParameter.DORMEVAN2012.AmplitudeArray[curDORMEVANDongle.DORMEVAN2012Para.Amplitude], 2 ) );
                    // The stored AmplitudeUnitIndex picks a unit label from AmplitudeUnit; both
                    // products use the same table.
                    FreqButtons [ 1 ] = Unit.UnitConversion.AmplitudeUnit [ curDORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex ];
                    FreqButtons [ 2 ] = _CableFactor;
                    FreqButtons [ 3 ] = _CableLoss;
                    // Convert.ToInt32 of a bool gives 1 for true and 0 for false. That selects
                    // entry 1 (On) or entry 0 (Off) of SwitchStatusText, the same pair the
                    // Detector branch picks by literal index.
                    FreqButtons [ 4 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator)];

                    // On DORMEVAN2012 all five amplitude slots are editable whatever the other
                    // settings are.
                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = true;
                    ButtonAccessEnable [ 2 ] = true;
                    ButtonAccessEnable [ 3 ] = true;
                    ButtonAccessEnable [ 4 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
                else if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    // VSA2017 passes its stored CenterFrequency straight to the antenna
                    // calculation, with no Calculate_Frequency step. Cable loss is seeded with
                    // double.MaxValue, as in the DORMEVAN2012 branch.
                    double _AntennaFactor = curDORMEVANDongle.VSA2017Para.AntennaFactor;
                    double _CableLoss = double.MaxValue;
                    Unit.UnitConversion.Calculate_Antenna_Parameter ( ref _AntennaFactor, ref _CableLoss, curDORMEVANDongle.VSA2017Para.CenterFrequency );

                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons.Length ];
                    // The displayed amplitude is the stored amplitude plus AdditionalValueForUnit,
                    // so a stored 10 with an addition of 5 shows 15. The sum is only displayed and
                    // is not written back.
                    FreqButtons [ 0 ] = curDORMEVANDongle.VSA2017Para.Amplitude + curDORMEVANDongle.VSA2017Para.AdditionalValueForUnit;
                    FreqButtons [ 1 ] = Unit.UnitConversion.AmplitudeUnit [ curDORMEVANDongle.VSA2017Para.AmplitudeUnitIndex ];
                    FreqButtons [ 2 ] = _AntennaFactor;
                    FreqButtons [ 3 ] = _CableLoss;
                    // Slot 4 comes from the first element of the form's own
                    // LeftAxisIncrementOfSpectralAnalysis array, not from the dongle parameters.
                    FreqButtons [ 4 ] = LeftAxisIncrementOfSpectralAnalysis [ 0 ];

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = true;
                    ButtonAccessEnable [ 2 ] = true;
                    ButtonAccessEnable [ 3 ] = true;
                    ButtonAccessEnable [ 4 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 12 ] )//Bandwidth
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.DORMEVAN2012 ] )//DORMEVAN2012
                {
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012ResolutionBandWidthSecondFunctionButtons.Length ];
                    // The stored ResolutionBandWidth is a position in the DORMEVAN2012
                    // ResolutionBandWidth table, not a bandwidth, so it must be a valid index
                    // there.
                    FreqButtons [ 0 ] = DongleParameter.DORMEVAN2012.ResolutionBandWidth [ curDORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth ];

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012ResolutionBandWidthSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012ResolutionBandWidthSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
                else if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    // PLL and FFT use separate definitions and separate auto flags, AutoRBWOfPLL
                    // and AutoRBWOfFFT, but show the same RBW value. Any working mode other than
                    // PLL falls through to the FFT panel.
                    if ( DongleParameter.VSA2017.Get_Dongle_Working_Mode(curDORMEVANDongle) == VSA2017.DongleWorkingMode.PLL )
                    {
                        object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PLLResolutionBandWidthSecondFunctionButtons.Length ];
                        FreqButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.VSA2017Para.AutoRBWOfPLL)];
                        FreqButtons [ 1 ] = curDORMEVANDongle.VSA2017Para.RBW;

                        bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PLLResolutionBandWidthSecondFunctionButtons.Length ];
                        ButtonAccessEnable [ 0 ] = true;
                        // The RBW value can be edited only while auto RBW is off. With auto on,
                        // slot 0 shows On and slot 1 is locked.
                        ButtonAccessEnable [ 1 ] = !curDORMEVANDongle.VSA2017Para.AutoRBWOfPLL;

                        CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PLLResolutionBandWidthSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                    }
                    else
                    {
                        object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FFTResolutionBandWidthSecondFunctionButtons.Length ];
                        FreqButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.VSA2017Para.AutoRBWOfFFT)];
                        FreqButtons [ 1 ] = curDORMEVANDongle.VSA2017Para.RBW;

                        bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FFTResolutionBandWidthSecondFunctionButtons.Length ];
                        ButtonAccessEnable [ 0 ] = true;
                        // Same rule as PLL: the manual RBW slot unlocks only when AutoRBWOfFFT is
                        // false.
                        ButtonAccessEnable [ 1 ] = !curDORMEVANDongle.VSA2017Para.AutoRBWOfFFT;

                        CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FFTResolutionBandWidthSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                    }
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 16 ] )//VideoBandwidth
            {
                // Only VSA2017 has a video bandwidth panel; any other product gets no call.
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017VideoBandWidthSecondFunctionButtons.Length ];
                    FreqButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.VSA2017Para.AutoVBW)];
                    FreqButtons [ 1 ] = curDORMEVANDongle.VSA2017Para.VBW;

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017VideoBandWidthSecondFunctionButtons.Length ];
                    // CanModifyVBWOrNot gates both slots: when it is false, neither the auto
                    // switch nor the value can be changed, whatever AutoVBW holds. When it is
                    // true, the value slot still needs AutoVBW to be off. For example, CanModify
                    // true with AutoVBW true gives slot 0 enabled and slot 1 disabled.
                    ButtonAccessEnable [ 0 ] = DongleParameter.VSA2017.CanModifyVBWOrNot ( curDORMEVANDongle );
                    ButtonAccessEnable [ 1 ] = !curDORMEVANDongle.VSA2017Para.AutoVBW && ( DongleParameter.VSA2017.CanModifyVBWOrNot ( curDORMEVANDongle ) );

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017VideoBandWidthSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 5 ] )//Detector
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons.Length ];
                    // GetLowerBound(0) is 0 for an ordinary C# array, so the loop covers every
                    // detector button. Each pass calls Get_Detector_Type again and compares its
                    // string form with the button's Description. Only buttons whose description
                    // spells the current detector show On, and if none matches, all show Off.
                    for ( int i = CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons.GetLowerBound ( 0 ); i < CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons.Length; i++ )
                    {
                        if ( Convert.ToString ( DongleParameter.VSA2017.Get_Detector_Type ( curDORMEVANDongle ) ) == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons [ i ].Description )
                        {
                            FreqButtons [ i ] = CustomizeButtons.AllButtons.SwitchStatusText [ 1 ];//On
                        }
                        else
                        {
                            FreqButtons [ i ] = CustomizeButtons.AllButtons.SwitchStatusText [ 0 ];//Off
                        }
                    }

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons.Length ];
                    // Enable flags are tied to fixed positions: Sample, Average, Max, Min and
                    // Normal for slots 0 to 4. The On/Off text above is matched by description
                    // instead. Reordering the detector definition would keep the text right but
                    // attach the permissions to the wrong buttons.
                    ButtonAccessEnable [ 0 ] = DongleParameter.VSA2017.CanModifyDetectorTypeOrNot ( curDORMEVANDongle, VSA2017.DetectorType.Sample );
                    ButtonAccessEnable [ 1 ] = DongleParameter.VSA2017.CanModifyDetectorTypeOrNot ( curDORMEVANDongle, VSA2017.DetectorType.Average );
                    ButtonAccessEnable [ 2 ] = DongleParameter.VSA2017.CanModifyDetectorTypeOrNot ( curDORMEVANDongle, VSA2017.DetectorType.Max );
                    ButtonAccessEnable [ 3 ] = DongleParameter.VSA2017.CanModifyDetectorTypeOrNot ( curDORMEVANDongle, VSA2017.DetectorType.Min );
                    ButtonAccessEnable [ 4 ] = DongleParameter.VSA2017.CanModifyDetectorTypeOrNot ( curDORMEVANDongle, VSA2017.DetectorType.Normal );

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 1 ] )//Sweep
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.DORMEVAN2012 ] )//DORMEVAN2012
                {
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons.Length ];
                    // SweepTime is cast to int and used as an index into DORMEVAN2012.SweepTime, so it
                    // must lie within that table.
                    FreqButtons [ 0 ] = DongleParameter.DORMEVAN2012.SweepTime [ curDORMEVANDongle.DORMEVAN2012Para.SweepTime ];
                    // bFastScan and bSingleScan are form-level flags rather than dongle
                    // parameters, so these two slots reflect the form's scan state.
                    FreqButtons [ 1 ] = CustomizeButtons.AllButtons.SwitchStatusText [ Convert.ToInt32 ( bFastScan ) ];
                    FreqButtons [ 2 ] = CustomizeButtons.AllButtons.SwitchStatusText [ Convert.ToInt32 ( bSingleScan ) ];

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = true;
                    ButtonAccessEnable [ 2 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
                else if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    object [] FreqButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SweepTimeSecondFunctionButtons.Length ];
                    // The VSA2017 sweep time comes from Get_Sweep_Time, and its one slot is
                    // editable only when CanModifyMainPeriodOrNot allows it.
                    FreqButtons [ 0 ] = DongleParameter.VSA2017.Get_Sweep_Time ( curDORMEVANDongle );

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SweepTimeSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = DongleParameter.VSA2017.CanModifyMainPeriodOrNot ( curDORMEVANDongle );

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SweepTimeSecondFunctionButtons, FreqButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 2 ] )//ReferenceLine
            {
                // The reference line panel is drawn for any product, because RefLine is a form
                // member. SourceSeriesIndex must be a valid index into
                // SeriesNameWhereReferenceLineComeFrom.
                object [] ReferenceLineFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons.Length ];
                ReferenceLineFunctionButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(RefLine.Enable)];
                ReferenceLineFunctionButtons [ 1 ] = SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.SeriesNameWhereReferenceLineComeFrom [ RefLine.SourceSeriesIndex ];

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons.Length ];
                ButtonAccessEnable [ 0 ] = true;
                // Slots 1 to 3 follow the reference line's own switch. Slots 2 and 3 get only
                // their enabled state from here, no text.
                ButtonAccessEnable [ 1 ] = RefLine.Enable;
                ButtonAccessEnable [ 2 ] = RefLine.Enable;
                ButtonAccessEnable [ 3 ] = RefLine.Enable;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons, ReferenceLineFunctionButtons, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 9 ] )//Marker
            {
                // CurrentMarksIndex selects the marker the panel describes and must be a valid
                // index into MarkerOfSpectrumAnalyzer. That marker's SeriesIndex in turn indexes
                // SeriesNameWhereMarkerCanLive.
                object [] MarkerFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons.Length ];
                MarkerFunctionButtons [ 0 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Name;
                MarkerFunctionButtons [ 1 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Enable)];
                MarkerFunctionButtons [ 2 ] = SpectrumAnalyzer.Marker.MarkFunction.SeriesNameWhereMarkerCanLive [ SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].SeriesIndex ];

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons.Length ];
                ButtonAccessEnable [ 0 ] = true;
                ButtonAccessEnable [ 1 ] = true;
                // With the marker switched off, only slots 0, 1 and 7 stay usable. Slots 3 and 4
                // also need AutomaticTrackingFunctionIndex to be 0, the first entry of
                // MarkerAutomaticTrackingFunctionDescription, which the Peak branch displays. For
                // example, an enabled marker with tracking index 2 gives slots 2, 5 and 6 enabled
                // and slots 3 and 4 disabled.
                ButtonAccessEnable [ 2 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Enable;
                ButtonAccessEnable [ 3 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Enable && ( SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].AutomaticTrackingFunctionIndex == 0 );
                ButtonAccessEnable [ 4 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Enable && ( SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].AutomaticTrackingFunctionIndex == 0 );
                ButtonAccessEnable [ 5 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Enable;
                ButtonAccessEnable [ 6 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Enable;
                ButtonAccessEnable [ 7 ] = true;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons, MarkerFunctionButtons, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 13 ] )//DeltaMarker
            {
                // Four delta markers share one panel, three slots each. Slot 3k holds delta k's
                // switch, 3k+1 its start marker name and 3k+2 its end marker name, so delta 2
                // fills slots 6, 7 and 8. The start and end indices are positions in
                // MarkerOfSpectrumAnalyzer and must be valid there.
                object [] DeltaMarkerFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons.Length ];
                DeltaMarkerFunctionButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 0 ].Enable)];
                DeltaMarkerFunctionButtons [ 1 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 0 ].StartMarkerIndex ].Name;
                DeltaMarkerFunctionButtons [ 2 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 0 ].EndMarkerIndex ].Name;
                DeltaMarkerFunctionButtons [ 3 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 1 ].Enable)];
                DeltaMarkerFunctionButtons [ 4 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 1 ].StartMarkerIndex ].Name;
                DeltaMarkerFunctionButtons [ 5 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 1 ].EndMarkerIndex ].Name;
                DeltaMarkerFunctionButtons [ 6 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 2 ].Enable)];
                DeltaMarkerFunctionButtons [ 7 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 2 ].StartMarkerIndex ].Name;
                DeltaMarkerFunctionButtons [ 8 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 2 ].EndMarkerIndex ].Name;
                DeltaMarkerFunctionButtons [ 9 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 3 ].Enable)];
                DeltaMarkerFunctionButtons [ 10 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 3 ].StartMarkerIndex ].Name;
                DeltaMarkerFunctionButtons [ 11 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 3 ].EndMarkerIndex ].Name;

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons.Length ];
                // Each delta's switch slot is always editable. Its two marker-name slots follow
                // that delta's Enable, so a delta that is off still shows its names but locks
                // them.
                ButtonAccessEnable [ 0 ] = true;
                ButtonAccessEnable [ 1 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 0 ].Enable;
                ButtonAccessEnable [ 2 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 0 ].Enable;
                ButtonAccessEnable [ 3 ] = true;
                ButtonAccessEnable [ 4 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 1 ].Enable;
                ButtonAccessEnable [ 5 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 1 ].Enable;
                ButtonAccessEnable [ 6 ] = true;
                ButtonAccessEnable [ 7 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 2 ].Enable;
                ButtonAccessEnable [ 8 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 2 ].Enable;
                ButtonAccessEnable [ 9 ] = true;
                ButtonAccessEnable [ 10 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 3 ].Enable;
                ButtonAccessEnable [ 11 ] = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer [ 3 ].Enable;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons, DeltaMarkerFunctionButtons, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 6 ] )//LimitLine
            {
                // Text goes only into slots 0, 1, 3, 5, 7 and 8; slots 2, 4 and 6 are only enabled
                // or disabled. The limit lines' DetectorMode indexes LimitLineDetectorMode to get
                // its label.
                object [] LimitLineFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons.Length ];
                LimitLineFunctionButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable)];
                LimitLineFunctionButtons [ 1 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.LimitLineUpperLimitEnable)];
                LimitLineFunctionButtons [ 3 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.LimitLineLowerLimitEnable)];
                LimitLineFunctionButtons [ 5 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLineDetectorMode [ SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.DetectorMode ];
                LimitLineFunctionButtons [ 7 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.AlarmSound)];
                LimitLineFunctionButtons [ 8 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.AutoStop)];

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons.Length ];
                ButtonAccessEnable [ 0 ] = true;
                // Every slot after the master switch needs LimitLines.Enable, and slots 2 and 4
                // also need their own upper or lower flag. For example, master on, upper on and
                // lower off gives slots 1, 2 and 3 enabled and slot 4 disabled.
                ButtonAccessEnable [ 1 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable;
                ButtonAccessEnable [ 2 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable && SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.LimitLineUpperLimitEnable;
                ButtonAccessEnable [ 3 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable;
                ButtonAccessEnable [ 4 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable && SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.LimitLineLowerLimitEnable;
                ButtonAccessEnable [ 5 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable;
                ButtonAccessEnable [ 6 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable;
                ButtonAccessEnable [ 7 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable;
                ButtonAccessEnable [ 8 ] = SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons, LimitLineFunctionButtons, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 17 ] )//ChannelPower
            {
                // Channel power shows adjacent pair count, channel bandwidth and signal spacing as
                // raw values. They are editable only while channel power is switched on.
                object [] ChannelPowerFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons.Length ];
                ChannelPowerFunctionButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Enable)];
                ChannelPowerFunctionButtons [ 1 ] = SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.AdjacentPairNumber;
                ChannelPowerFunctionButtons [ 2 ] = SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.ChannelBandWidth;
                ChannelPowerFunctionButtons [ 3 ] = SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.SignalSpace;

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons.Length ];
                ButtonAccessEnable [ 0 ] = true;
                ButtonAccessEnable [ 1 ] = SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Enable;
                ButtonAccessEnable [ 2 ] = SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Enable;
                ButtonAccessEnable [ 3 ] = SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Enable;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons, ChannelPowerFunctionButtons, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 14 ] )//IQSelection
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    // The IQ mode text comes from Get_IQ_Mode_Description, which takes the whole
                    // dongle. The filter bandwidth is derived by Get_Lowpass_Filter_Bandwidth from
                    // the stored register value alone.
                    object [] IQSelectionFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons.Length ];
                    IQSelectionFunctionButtons [ 0 ] = DongleParameter.VSA2017.Get_IQ_Mode_Description ( curDORMEVANDongle );
                    IQSelectionFunctionButtons [ 1 ] = DongleParameter.VSA2017.Get_Lowpass_Filter_Bandwidth ( curDORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister );

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    // The bandwidth slot can be changed only while ExternalIQ is set.
                    ButtonAccessEnable [ 1 ] = curDORMEVANDongle.VSA2017Para.ExternalIQ;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons, IQSelectionFunctionButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 18 ] )//ClockSelection
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    object [] ClockSelectionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.ClockSelectionSecondFunctionButtons.Length ];
                    // A single slot, always editable on VSA2017, shows the XTAL divider setting as
                    // worded by Get_XTAL_Divider_Setting_Description.
                    ClockSelectionButtons [ 0 ] = DongleParameter.VSA2017.Get_XTAL_Divider_Setting_Description ( curDORMEVANDongle );

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.ClockSelectionSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.ClockSelectionSecondFunctionButtons, ClockSelectionButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 3 ] )//AnalogDemodulation
            {
                // The analog, digital and phase demodulation branches follow one pattern and make
                // no product check, so they read VSA2017Para whatever dongle is attached. The
                // stored DemodulationMode byte is cast to the DemodulationMode enum and turned
                // into a name. Only buttons whose Description equals that name show On. A mode
                // from another family matches nothing and leaves every button in the panel Off.
                object [] ButtonText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons.Length ];
                for ( int i = 0; i < CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons.Length; i++ )
                {
                    if ( CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons [ i ].Description == DongleParameter.VSA2017.Return_Demodulation_Name ( ( DongleParameter.VSA2017.DemodulationMode ) ( curDORMEVANDongle.VSA2017Para.DemodulationMode ) ) )
                    {
                        ButtonText [ i ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(true)];
                    }
                    else
                    {
                        ButtonText [ i ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(false)];
                    }
                }

                // Every demodulation choice stays selectable; the On label is the only sign of the
                // current mode.
                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons.Length ];
                for ( int i = 0; i < CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons.Length; i++ )
                {
                    ButtonAccessEnable [ i ] = true;
                }

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons, ButtonText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 7 ] )//DigitalDemodulation
            {
                // Same matching as the analog panel, here against the digital definition;
                // Return_Demodulation_Name is called once per button.
                object [] ButtonText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons.Length ];
                for ( int i = 0; i < CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons.Length; i++ )
                {
                    if ( CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons [ i ].Description == DongleParameter.VSA2017.Return_Demodulation_Name ( ( DongleParameter.VSA2017.DemodulationMode ) ( curDORMEVANDongle.VSA2017Para.DemodulationMode ) ) )
                    {
                        ButtonText [ i ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(true)];
                    }
                    else
                    {
                        ButtonText [ i ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(false)];
                    }
                }

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons.Length ];
                for ( int i = 0; i < CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons.Length; i++ )
                {
                    ButtonAccessEnable [ i ] = true;
                }

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons, ButtonText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 11 ] )//PhaseDemodulation
            {
                // Same matching again for the phase definition, reading the same stored
                // DemodulationMode as the other two panels.
                object [] ButtonText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons.Length ];
                for ( int i = 0; i < CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons.Length; i++ )
                {
                    if ( CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons [ i ].Description == DongleParameter.VSA2017.Return_Demodulation_Name ( ( DongleParameter.VSA2017.DemodulationMode ) ( curDORMEVANDongle.VSA2017Para.DemodulationMode ) ) )
                    {
                        ButtonText [ i ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(true)];
                    }
                    else
                    {
                        ButtonText [ i ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(false)];
                    }
                }

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons.Length ];
                for ( int i = 0; i < CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons.Length; i++ )
                {
                    ButtonAccessEnable [ i ] = true;
                }

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons, ButtonText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 15 ] )//Trigger
            {
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    // Only on VSA2017: one always-editable slot shows whether the trigger is on.
                    object [] TriggerFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017TriggerSecondFunctionButtons.Length ];
                    TriggerFunctionButtons [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.VSA2017Para.TriggerIsOn)];

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017TriggerSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017TriggerSecondFunctionButtons, TriggerFunctionButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 10 ] )//OBW
            {
                object [] ButtonText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons.Length ];
                // The OBW series name is looked up in the marker series table,
                // SeriesNameWhereMarkerCanLive, so OccupiedBandwidth.SeriesIndex uses the same
                // numbering as marker series. Ratio is shown as stored.
                ButtonText [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Enable)];
                ButtonText [ 1 ] = SpectrumAnalyzer.Marker.MarkFunction.SeriesNameWhereMarkerCanLive [ SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.SeriesIndex ];
                ButtonText [ 2 ] = SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Ratio;

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons.Length ];
                // Series and ratio can be changed only while occupied bandwidth is switched on.
                ButtonAccessEnable [ 0 ] = true;
                ButtonAccessEnable [ 1 ] = ( SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Enable );
                ButtonAccessEnable [ 2 ] = ( SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Enable );

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons, ButtonText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.FunctionButtonsDescription [ 19 ] )//Mode解调方式
            {
                // AM, PM and FM get the analog setup panel; BPSK, QPSK, 8PSK, GMSK and MSK get the
                // digital one. Any other stored mode matches neither, and no call is made. Each
                // enum member is compared as a byte through Convert.ToByte, which throws
                // OverflowException for a member valued above 255.
                if ( curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.AM ) || curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.PM ) ||
                    curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.FM ) )
                {
                    Array ChartArr = Enum.GetValues ( typeof ( Constant.AnalogDemodulationChartType ) );
                    object [] MeasureSetupFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons.Length ];
                    // Enum.GetValues returns the members sorted by underlying value, and GetValue
                    // takes a position in that array. CurrentChartIndexOfDemodulation is therefore
                    // a position: with members valued 0, 1 and 2, index 1 gives the second name.
                    // An index outside the array throws IndexOutOfRangeException.
                    MeasureSetupFunctionButtons [ 0 ] = ChartArr.GetValue ( curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ).ToString ();
                    MeasureSetupFunctionButtons [ 1 ] = curDORMEVANDongle.VSA2017Para.StartFrequency;
                    MeasureSetupFunctionButtons [ 2 ] = curDORMEVANDongle.VSA2017Para.CenterFrequency;
                    MeasureSetupFunctionButtons [ 3 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.VSA2017Para.AutoPhaseShift)];
                    MeasureSetupFunctionButtons [ 4 ] = curDORMEVANDongle.VSA2017Para.ShiftPhase;
                    MeasureSetupFunctionButtons [ 5 ] = curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol;
                    // The digital branch shows SymbolRate as stored, but the analog panel shows
                    // Get_MsDiv_Value of SymbolRate, with 10 as the second argument.
                    MeasureSetupFunctionButtons [ 6 ] = DongleParameter.VSA2017.Get_MsDiv_Value ( curDORMEVANDongle.VSA2017Para.SymbolRate, 10 );
                    MeasureSetupFunctionButtons [ 7 ] = curDORMEVANDongle.VSA2017Para.FramePeriod;

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    // Exactly one of start (slot 1) and center (slot 2) is editable: AM and FM
                    // unlock only center, PM only start.
                    if ( curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.AM ) || curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.FM ) )
                    {
                        ButtonAccessEnable [ 1 ] = false;
                        ButtonAccessEnable [ 2 ] = true;
                    }
                    else//PM
                    {
                        ButtonAccessEnable [ 1 ] = true;
                        ButtonAccessEnable [ 2 ] = false;
                    }
                    // In analog modes, slot 3 (AutoPhaseShift) and slot 5 (SamplesDividedBySymbol)
                    // are shown but locked. Slot 8 is enabled although no value is filled for it.
                    ButtonAccessEnable [ 3 ] = false;
                    ButtonAccessEnable [ 4 ] = true;
                    ButtonAccessEnable [ 5 ] = false;
                    ButtonAccessEnable [ 6 ] = true;
                    ButtonAccessEnable [ 7 ] = true;
                    ButtonAccessEnable [ 8 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons, MeasureSetupFunctionButtons, ButtonAccessEnable );
                }
                else if ( curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.BPSK ) || curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.QPSK ) ||
                    curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode._8PSK ) || curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.GMSK ) ||
                    curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( VSA2017.DemodulationMode.MSK ) )
                {
                    Array ChartArr = Enum.GetValues ( typeof ( Constant.DigitalDemodulationChartType ) );
                    object [] MeasureSetupFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons.Length ];
                    // Same position-based chart-name lookup, here over
                    // DigitalDemodulationChartType.
                    MeasureSetupFunctionButtons [ 0 ] = ChartArr.GetValue ( curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ).ToString ();
                    MeasureSetupFunctionButtons [ 1 ] = curDORMEVANDongle.VSA2017Para.StartFrequency;
                    MeasureSetupFunctionButtons [ 2 ] = curDORMEVANDongle.VSA2017Para.CenterFrequency;
                    MeasureSetupFunctionButtons [ 3 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.VSA2017Para.AutoPhaseShift)];
                    MeasureSetupFunctionButtons [ 4 ] = curDORMEVANDongle.VSA2017Para.ShiftPhase;
                    MeasureSetupFunctionButtons [ 5 ] = curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol;
                    MeasureSetupFunctionButtons [ 6 ] = curDORMEVANDongle.VSA2017Para.SymbolRate;
                    MeasureSetupFunctionButtons [ 7 ] = curDORMEVANDongle.VSA2017Para.FramePeriod;
                    MeasureSetupFunctionButtons [ 8 ] = curDORMEVANDongle.VSA2017Para.SymbolDisplayNumberOfDigitalDemodulation;

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    // FrequencyOfDigitalDemodulationIsCenterFrequency decides which slot unlocks:
                    // true gives center (slot 2), false gives start (slot 1), never both.
                    if ( !DongleParameter.VSA2017.FrequencyOfDigitalDemodulationIsCenterFrequency ( curDORMEVANDongle ) )
                    {
                        ButtonAccessEnable [ 1 ] = true;
                        ButtonAccessEnable [ 2 ] = false;
                    }
                    else
                    {
                        ButtonAccessEnable [ 2 ] = true;
                        ButtonAccessEnable [ 1 ] = false;
                    }
                    // Every other digital setup slot is editable, including slot 9, which gets no
                    // value here. The Description of this definition's last entry is the title
                    // that selects the SetAxis branch below.
                    ButtonAccessEnable [ 3 ] = true;
                    ButtonAccessEnable [ 4 ] = true;
                    ButtonAccessEnable [ 5 ] = true;
                    ButtonAccessEnable [ 6 ] = true;
                    ButtonAccessEnable [ 7 ] = true;
                    ButtonAccessEnable [ 8 ] = true;
                    ButtonAccessEnable [ 9 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons, MeasureSetupFunctionButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.SystemButtonsDescription [ 0 ] )//Preset
            {
                object [] PresetButtonsText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons.Length ];
                // Preset fills only slot 8, from the form's bLastSetting flag; the other eight
                // slots are enabled with no value.
                PresetButtonsText [ 8 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(bLastSetting)];

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons.Length ];
                ButtonAccessEnable [ 0 ] = true;
                ButtonAccessEnable [ 1 ] = true;
                ButtonAccessEnable [ 2 ] = true;
                ButtonAccessEnable [ 3 ] = true;
                ButtonAccessEnable [ 4 ] = true;
                ButtonAccessEnable [ 5 ] = true;
                ButtonAccessEnable [ 6 ] = true;
                ButtonAccessEnable [ 7 ] = true;
                ButtonAccessEnable [ 8 ] = true;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons, PresetButtonsText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.SystemButtonsDescription [ 1 ] )//SaveConfig
            {
                // Slot 0 gets no value. Slot 1 shows bAllOption and slots 2 to 5 the individual
                // SaveOption flags, all editable.
                object [] SaveConfigButtonsText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons.Length ];
                SaveConfigButtonsText [ 1 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(bAllOption)];
                SaveConfigButtonsText [ 2 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SaveOption.ParameterOption)];
                SaveConfigButtonsText [ 3 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SaveOption.MarksOption)];
                SaveConfigButtonsText [ 4 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SaveOption.DeltaMarksOption)];
                SaveConfigButtonsText [ 5 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(SaveOption.LimitLineOption)];

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons.Length ];
                ButtonAccessEnable [ 0 ] = true;
                ButtonAccessEnable [ 1 ] = true;
                ButtonAccessEnable [ 2 ] = true;
                ButtonAccessEnable [ 3 ] = true;
                ButtonAccessEnable [ 4 ] = true;
                ButtonAccessEnable [ 5 ] = true;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons, SaveConfigButtonsText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.SystemButtonsDescription [ 3 ] )//Record
            {
                // Record shows the record switch in slot 0 and, in slot 6, the
                // Constant.RecordSpeedDescriptionText entry at PlaySpeedIndex, which must be a
                // valid index. All seven slots are passed disabled.
                object [] RecordButtonsText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons.Length ];
                RecordButtonsText [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(bRecordSwitch)];
                RecordButtonsText [ 6 ] = Constant.RecordSpeedDescriptionText[ PlaySpeedIndex ];

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons.Length ];
                ButtonAccessEnable [ 0 ] = false;
                ButtonAccessEnable [ 1 ] = false;
                ButtonAccessEnable [ 2 ] = false;
                ButtonAccessEnable [ 3 ] = false;
                ButtonAccessEnable [ 4 ] = false;
                ButtonAccessEnable [ 5 ] = false;
                ButtonAccessEnable [ 6 ] = false;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons, RecordButtonsText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.SystemButtonsDescription [ 4 ] )//GeneralSettings
            {
                // Text is filled from VSA2017Para for any product, but the flags are set only when
                // the dongle is a VSA2017, so on any other product all four slots arrive disabled.
                // DensityEscapeFactorCoefficientIndex indexes DensityDescription.
                object [] GeneralSettingsButtonsText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons.Length ];
                GeneralSettingsButtonsText [ 1 ] = SpectrumAnalyzer.Density.DensityFunction.DensityDescription [ curDORMEVANDongle.VSA2017Para.DensityEscapeFactorCoefficientIndex ];
                GeneralSettingsButtonsText [ 2 ] = curDORMEVANDongle.VSA2017Para.FrequencyOffset;
                GeneralSettingsButtonsText [ 3 ] = curDORMEVANDongle.VSA2017Para.AmplitudeOffset;

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons.Length ];
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.VSA2017 ] )//VSA2017
                {
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = true;
                    ButtonAccessEnable [ 2 ] = true;
                    ButtonAccessEnable [ 3 ] = true;
                }

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons, GeneralSettingsButtonsText, ButtonAccessEnable );
            }
            else if ( _PanelTitle == CustomizeButtons.AllButtons.SystemButtonsDescription [ 5 ] )//Adapter
            {
                // Only the DORMEVAN2012 has an adapter panel. Other products leave the panel as it was.
                if ( Model.Return_Product_Name ( curDORMEVANDongle.USBDongleInfo.SerialNumber ) == Model.ProductName [ (int)Model.AnalyzerName.DORMEVAN2012 ] )//DORMEVAN2012
                {
                    // Slot 0 shows the bRemote switch and slot 1 the serial port's PortName. Slots
                    // 1 to 4 follow bRemote, so the port settings unlock only in remote mode.
                    object [] AdapterButtonsText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons.Length ];
                    AdapterButtonsText [ 0 ] = CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(bRemote)];
                    AdapterButtonsText [ 1 ] = serialPort.PortName;

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons.Length ];
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = bRemote;
                    ButtonAccessEnable [ 2 ] = bRemote;
                    ButtonAccessEnable [ 3 ] = bRemote;
                    ButtonAccessEnable [ 4 ] = bRemote;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons, AdapterButtonsText, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons.Length - 1 ].Description )//SetAxis
            {
                // The SetAxis title is the Description of the last entry of the digital setup
                // definition, so this branch is reached from that button whatever the mode. Only
                // analog and digital modes redraw the panel.
                if ( curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.AM ) || curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.PM ) ||
                    curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.FM ) )
                {
                    Array ChartArr = Enum.GetValues ( typeof ( Constant.AnalogDemodulationChartType ) );
                    object [] MeasureSetupFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons.Length ];
                    MeasureSetupFunctionButtons [ 0 ] = ChartArr.GetValue ( curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ).ToString ();
                    // Axis values come from form arrays indexed by the current chart position, one
                    // set for analog and one for digital. Each array needs an entry for every
                    // chart type.
                    MeasureSetupFunctionButtons [ 1 ] = LeftAxisMaxValueOfAnalogDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 2 ] = LeftAxisIncrementOfAnalogDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 3 ] = LeftAxisGridPenCountOfAnalogDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 4 ] = BottomAxisMinValueOfAnalogDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 5 ] = BottomAxisIncrementOfAnalogDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 6 ] = BottomAxisGridPenCountOfAnalogDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons.Length ];
                    // Analog charts enable slots 0 to 3, 7 and 8. Slots 4 to 6 hold the
                    // bottom-axis values but stay locked.
                    ButtonAccessEnable [ 0 ] = true;
                    ButtonAccessEnable [ 1 ] = true;
                    ButtonAccessEnable [ 2 ] = true;
                    ButtonAccessEnable [ 3 ] = true;
                    ButtonAccessEnable [ 7 ] = true;
                    ButtonAccessEnable [ 8 ] = true;

                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons, MeasureSetupFunctionButtons, ButtonAccessEnable );
                }
                else if ( curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.BPSK ) || curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.QPSK ) ||
                    curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode._8PSK ) || curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.GMSK ) ||
                    curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.MSK ) )
                {
                    Array ChartArr = Enum.GetValues ( typeof ( Constant.DigitalDemodulationChartType ) );
                    object [] MeasureSetupFunctionButtons = new object [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons.Length ];
                    MeasureSetupFunctionButtons [ 0 ] = ChartArr.GetValue ( curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ).ToString ();
                    MeasureSetupFunctionButtons [ 1 ] = LeftAxisMaxValueOfDigitalDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 2 ] = LeftAxisIncrementOfDigitalDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 3 ] = LeftAxisGridPenCountOfDigitalDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 4 ] = BottomAxisMinValueOfDigitalDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 5 ] = BottomAxisIncrementOfDigitalDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];
                    MeasureSetupFunctionButtons [ 6 ] = BottomAxisGridPenCountOfDigitalDemodulation [ curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation ];

                    bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons.Length ];
                    if ( curDORMEVANDongle.VSA2017Para.DemodulationMode != Convert.ToByte ( DongleParameter.VSA2017.DemodulationMode.Null ) )
                    {
                        ButtonAccessEnable [ 0 ] = true;
                        ButtonAccessEnable [ 1 ] = true;
                        ButtonAccessEnable [ 2 ] = true;
                        ButtonAccessEnable [ 3 ] = true;
                        // The bottom-axis slots 4 to 6 unlock only for the constellation chart.
                        // Here the stored chart index is compared with the enum's numeric value,
                        // while GetValue above uses it as a position. The two agree only while
                        // DigitalDemodulationChartType runs 0, 1, 2 without gaps.
                        if ( curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation == ( int ) Constant.DigitalDemodulationChartType.Constellation )//ConstellationDiagram，对之设置更多
                        {
                            ButtonAccessEnable [ 4 ] = true;
                            ButtonAccessEnable [ 5 ] = true;
                            ButtonAccessEnable [ 6 ] = true;
                        }
                        ButtonAccessEnable [ 7 ] = true;
                        ButtonAccessEnable [ 8 ] = true;
                    }
                    CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons, MeasureSetupFunctionButtons, ButtonAccessEnable );
                }
            }
            else if ( _PanelTitle == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons [ 5 ].Description )//Peak
            {
                // The Peak title is the Description of MarkerSecondFunctionButtons[5]. Slot 0
                // shows the current marker's name and slot 4 its tracking mode, taken from
                // MarkerAutomaticTrackingFunctionDescription at the same
                // AutomaticTrackingFunctionIndex.
                object [] PeakButtonsText = new object [ CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons.Length ];
                PeakButtonsText [ 0 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].Name;
                PeakButtonsText [ 4 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerAutomaticTrackingFunctionDescription [ SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].AutomaticTrackingFunctionIndex ];

                bool [] ButtonAccessEnable = new bool [ CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons.Length ];
                // The name slot is always locked here. Slots 1 to 3 unlock only when the tracking
                // index is 0, while slots 4 and 5 are always editable.
                ButtonAccessEnable [ 0 ] = false;
                ButtonAccessEnable [ 1 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].AutomaticTrackingFunctionIndex == 0;
                ButtonAccessEnable [ 2 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].AutomaticTrackingFunctionIndex == 0;
                ButtonAccessEnable [ 3 ] = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer [ CurrentMarksIndex ].AutomaticTrackingFunctionIndex == 0;
                ButtonAccessEnable [ 4 ] = true;
                ButtonAccessEnable [ 5 ] = true;

                CustomizeButtons.SecondFunctionButtons.Return_Second_Function_Button_Text ( this.btnSecondFunction, CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons, PeakButtonsText, ButtonAccessEnable );
            }
        }
    }
}
