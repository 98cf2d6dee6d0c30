/*
 * Handles the second-function input combo box and the rotary knob on the main form, and keeps the
 * list of attached dongles in step with the USB devices that are found. Each combo selection is
 * routed by the button ID stored in the combo's Tag and changes the current dongle's parameters.
 * It then triggers panel, chart and command refreshes in a fixed order. Knob drags become
 * direction-and-step inputs for the input text box. A background thread polls for device changes,
 * rebuilds DORMEVANDongle under a lock and has the UI thread refresh the serial number list.
 * Switch_Dongle restarts capture for a chosen dongle, and Dongle_Launch_Initialize rebuilds the
 * charts for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;
using AxTeeChart;
using DevComponents.Instrumentation;
using Common;
using CustomizeButtons;
using Protocol;
using DongleParameter;
using DeviceManagement;
using SystemFolder;
using DSP;
using SpectrumAnalyzer;
using SpectrumAnalyzer.LimitLine;
using SpectrumAnalyzer.Marker;
using SpectrumAnalyzer.ChannelPower;
using SpectrumAnalyzer.OccupiedBandwidth;
using SpectrumAnalyzer.Waterfall;
using SpectrumAnalyzer.Density;
using Unit;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Applies a new combo selection to the setting named by the Tag's button ID. Each branch
        /// only changes state and raises flags. The shared tail then hides the input controls,
        /// redraws the second-function panel, refreshes the spectrum chart and sends the dongle
        /// command, in that order, so the panel already shows the new values when the command is
        /// sent. Most branches act only when the value really differs, so picking the item that is
        /// already current sends nothing.
        /// </summary>
        private void cboInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            // These flags gather the work requested by whichever branch ran, so each refresh runs
            // at most once and only after every state change is made.
            bool bHideInputControl = false;
            bool bUpdateSecondFucntionPanel = false;
            bool bUpdateSpectralAnalysisTChart = false;
            bool bSendCommand = false;
            // A null Tag, or a Tag of any other type, throws here before any branch runs.
            int ID = ((SecondFunctionButtonInfo)((ComboBox)sender).Tag).ID;
            if (ID == SecondFunctionButtonsDefine.DORMEVAN2012ResolutionBandWidthSecondFunctionButtons[0].ID)
            {
                // ResolutionBandWidth is stored as a uint equal to the combo index, so index 3
                // stores 3.
                if ((int)curDORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth != ((ComboBox)sender).SelectedIndex)
                {
                    curDORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth = (uint)((ComboBox)sender).SelectedIndex;
                    bUpdateSecondFucntionPanel = true;
                    bSendCommand = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[0].ID ||
                     ID == SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[1].ID)
            {
                if (ID == SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[0].ID)
                {
                    if (curDORMEVANDongle.DORMEVAN2012Para.Amplitude != ((ComboBox)sender).SelectedIndex)
                    {
                        curDORMEVANDongle.DORMEVAN2012Para.Amplitude = ((ComboBox)sender).SelectedIndex;
                        bUpdateSecondFucntionPanel = true;
                        bSendCommand = true;
                    }
                }
                else if (ID == SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[1].ID)
                {
                    if (curDORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex != ((ComboBox)sender).SelectedIndex)
                    {
                        curDORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex = ((ComboBox)sender).SelectedIndex;
                        // Only a DORMEVAN2012 rebuilds its amplitude list for the new unit. For
                        // other products the unit index is stored, but neither the panel nor the
                        // dongle is updated.
                        if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                        {
                            // Adjust_Amplitude_Index runs after the rebuild, so it works on the
                            // list for the new unit.
                            DongleParameter.DORMEVAN2012.AmplitudeArray = DongleParameter.DORMEVAN2012.Make_Amplitude_Array(curDORMEVANDongle);
                            DongleParameter.DORMEVAN2012.Adjust_Amplitude_Index(ref curDORMEVANDongle);
                            bUpdateSecondFucntionPanel = true;
                            bSendCommand = true;
                        }
                    }
                }
            }
            else if (ID == SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[1].ID)
            {
                // bInputComboBoxClicked is set only by cboInput_Click. This check lets
                // programmatic SelectedIndex changes, such as repopulating the list, pass through
                // without touching dongle state. The DORMEVAN2012 branches above do not have this
                // check.
                if (bInputComboBoxClicked)
                {
                    if (curDORMEVANDongle.VSA2017Para.AmplitudeUnitIndex != ((ComboBox)sender).SelectedIndex)
                    {
                        curDORMEVANDongle.VSA2017Para.AmplitudeUnitIndex = ((ComboBox)sender).SelectedIndex;
                        // The display offset for the new unit is computed from the unit index and
                        // the antenna factor, and the left axis is redrawn from it. No command is
                        // sent, so only the display changes.
                        curDORMEVANDongle.VSA2017Para.AdditionalValueForUnit = UnitConversion.Amplitude_Unit_Conversion(curDORMEVANDongle.VSA2017Para.AmplitudeUnitIndex, curDORMEVANDongle.VSA2017Para.AntennaFactor);
                        Set_Spectral_Analysis_Left_Axis(tchSpectralAnalysis, curDORMEVANDongle);
                        bHideInputControl = true;
                        bUpdateSecondFucntionPanel = true;
                    }
                }
            }
            else if (ID == SecondFunctionButtonsDefine.VSA2017PLLResolutionBandWidthSecondFunctionButtons[1].ID)
            {
                if (bInputComboBoxClicked)
                {
                    if (curDORMEVANDongle.VSA2017Para.RBWIndexOfPLL != ((ComboBox)sender).SelectedIndex)
                    {
                        curDORMEVANDongle.VSA2017Para.RBWIndexOfPLL = ((ComboBox)sender).SelectedIndex;
                        // Set_PLL_RBW stores the new RBW before Set_VBW is called without an
                        // index, so the VBW is recomputed with the new RBW in place.
                        DongleParameter.VSA2017.Set_PLL_RBW(ref curDORMEVANDongle, curDORMEVANDongle.VSA2017Para.RBWIndexOfPLL);
                        DongleParameter.VSA2017.Set_VBW(ref curDORMEVANDongle);
                        bHideInputControl = true;
                        bUpdateSecondFucntionPanel = true;
                        bSendCommand = true;
                    }
                }
            }
            else if (ID == SecondFunctionButtonsDefine.VSA2017FFTResolutionBandWidthSecondFunctionButtons[1].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // The stored FFT window parameter is one above the combo index: index 0 stores
                    // 1 and index 4 stores 5. The comparison adds the same 1.
                    if (Convert.ToInt32(curDORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT) != ((ComboBox)sender).SelectedIndex + 1)
                    {
                        curDORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT = ((ComboBox)sender).SelectedIndex + 1;
                        // dblRBW is recomputed from the new window parameter. The
                        // frequency-dependent parameters are then redone for the current frequency
                        // type, so they use the new RBW.
                        dblRBW = DSP.VSA2017.Make_FFT_FIR(curDORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT);
                        DongleParameter.VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, DongleParameter.VSA2017.Return_Updated_Frequency_Type(curDORMEVANDongle));
                        bHideInputControl = true;
                        bUpdateSecondFucntionPanel = true;
                        bSendCommand = true;
                    }
                }
            }
            else if (ID == SecondFunctionButtonsDefine.VSA2017VideoBandWidthSecondFunctionButtons[1].ID)
            {
				if (bInputComboBoxClicked)
				{
					if (curDORMEVANDongle.VSA2017Para.ptlVBWTableIndex != ((ComboBox)sender).SelectedIndex)
					{
						// The combo index is shifted by VBWTableIndexOffset and passed as a byte,
						// so index i selects table entry i + VBWTableIndexOffset.
						DongleParameter.VSA2017.Set_VBW(ref curDORMEVANDongle, Convert.ToByte(((ComboBox)sender).SelectedIndex + DongleParameter.VSA2017.VBWTableIndexOffset));
						bHideInputControl = true;
						bUpdateSecondFucntionPanel = true;
						bSendCommand = true;
					}
				}
			}
			else if (ID == SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons[0].ID)
			{
				// SweepTime is stored as a uint equal to the combo index, like the RBW above.
				if ((int)curDORMEVANDongle.DORMEVAN2012Para.SweepTime != ((ComboBox)sender).SelectedIndex)
				{
					curDORMEVANDongle.DORMEVAN2012Para.SweepTime = (uint)((ComboBox)sender).SelectedIndex;
					bUpdateSecondFucntionPanel = true;
					bSendCommand = true;
				}
			}
            else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[1].ID ||
                     ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[2].ID ||
                     ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[4].ID ||
                     ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[5].ID ||
                     ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[7].ID ||
                     ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[8].ID ||
                     ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[10].ID ||
                     ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[11].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // Delta marker buttons come in groups of three. Index 3k+1 sets the start
                    // marker and 3k+2 the end marker of delta marker k, so button 7 writes
                    // DeltaMarkerOfSpectrumAnalyzer[2].StartMarkerIndex and button 11 writes
                    // DeltaMarkerOfSpectrumAnalyzer[3].EndMarkerIndex.
                    if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[1].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].StartMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[2].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].EndMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[4].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[1].StartMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[5].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[1].EndMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[7].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[2].StartMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[8].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[2].EndMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[10].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[3].StartMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    else if (ID == SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[11].ID)
                    {
                        MarkFunction.DeltaMarkerOfSpectrumAnalyzer[3].EndMarkerIndex = ((ComboBox)sender).SelectedIndex;
                    }
                    // Every delta marker choice also redraws the spectrum chart so it shows the
                    // new marker pair.
                    bUpdateSecondFucntionPanel = true;
                    bUpdateSpectralAnalysisTChart = true;
                    bHideInputControl = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons[1].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // The chosen port name is saved to file before it is applied. In remote mode
                    // the dongle is then reset. No dongle command is sent from this branch.
                    Write_SerialPort_Name_to_File(((ComboBox)sender).Text);
                    Change_SerialPort(((ComboBox)sender).Text, bRemote);
                    if (bRemote == true)
                    {
                        Reset_DORMEVANDongle();
                    }
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[0].ID ||
                     ID == SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[0].ID ||
                     ID == SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[0].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // The chart index is read from cboInput itself and stored before the mode
                    // check, so it is kept even when no demodulation mode is set.
                    curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation = Convert.ToByte(cboInput.SelectedIndex);
                    if (curDORMEVANDongle.VSA2017Para.DemodulationMode != Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.Null))
                    {
                        AxTChart tch = null;
                        // The two setup buttons choose the chart family from the button itself.
                        // The axis button chooses it from the demodulation mode: AM, PM and FM use
                        // the analog chart, and BPSK, QPSK, 8PSK, GMSK and MSK use the digital
                        // one. Any other mode leaves tch null.
                        if (ID == SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[0].ID)
                        {
                            tch = Get_Digital_Demodulation_Chart(curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation);
                        }
                        else if (ID == SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[0].ID)
                        {
                            tch = Get_Analog_Demodulation_Chart(curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation);
                        }
                        else if (ID == SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[0].ID)
                        {
                            if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.AM) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.PM) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.FM))
                            {
                                tch = Get_Analog_Demodulation_Chart(curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation);
                            }
                            else if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.BPSK) ||
                                     curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.QPSK) ||
                                     curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode._8PSK) ||
                                     curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.GMSK) ||
                                     curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.MSK))
                            {
                                tch = Get_Digital_Demodulation_Chart(curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation);
                            }
                        }
                        // The active flag is a bit mask with one bit per chart index: index 0
                        // gives 1 and index 3 gives 2^3 = 8. It is set even when tch stays null.
                        Set_Demodulation_Series_Active_Flag((UInt16)Math.Pow(2, curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation));
                        Set_Demodulation_Series_Active();
                        if (tch != null)
                        {
                            // The chart's container is raised first and then the chart inside it,
                            // so the chart comes to the front on both levels.
                            tch.Parent.BringToFront();
                            tch.BringToFront();
                        }
                    }
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons[0].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // Index 0 selects internal IQ and also resets the MAX2112 low-pass filter
                    // register to its default. Any other index selects external IQ and leaves the
                    // register as it is.
                    if (((ComboBox)sender).SelectedIndex == 0)
                    {
                        curDORMEVANDongle.VSA2017Para.ExternalIQ = false;
                        curDORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister = DongleParameter.VSA2017.Max2112LPFDefaultValue;
                    }
                    else
                    {
                        curDORMEVANDongle.VSA2017Para.ExternalIQ = true;
                    }
                    DongleParameter.VSA2017.Set_IQ_Mode(curDORMEVANDongle);
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                    bSendCommand = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons[1].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // The register value is the combo index plus Max2112LPFMinValue, so index 0
                    // gives the minimum register value. Set_IQ_Mode then applies it.
                    curDORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister = Convert.ToByte(((ComboBox)sender).SelectedIndex + DongleParameter.VSA2017.Max2112LPFMinValue);
                    DongleParameter.VSA2017.Set_IQ_Mode(curDORMEVANDongle);
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                    bSendCommand = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.ClockSelectionSecondFunctionButtons[0].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // The list starts at divider XTALDividerValue[0], so index i selects divider
                    // XTALDividerValue[0] + i, which Get_XTAL_Divider_Register_Value turns into
                    // the register byte.
                    curDORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister = DongleParameter.VSA2017.Get_XTAL_Divider_Register_Value(Convert.ToByte(((ComboBox)sender).SelectedIndex + DongleParameter.VSA2017.XTALDividerValue[0]));
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                    bSendCommand = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons[1].ID)//EscapeCoefficient
            {
                if (bInputComboBoxClicked)
                {
                    // Only stored; neither the chart nor the dongle is updated here.
                    curDORMEVANDongle.VSA2017Para.DensityEscapeFactorCoefficientIndex = ((ComboBox)sender).SelectedIndex;
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[0].ID)//Layer
            {
                if (bInputComboBoxClicked)
                {
                    // CurrentMarksIndex picks the marker that the Series and Automatic Tracking
                    // branches below write to, so the layer choice decides which marker those
                    // later changes reach.
                    CurrentMarksIndex = ((ComboBox)sender).SelectedIndex;
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[2].ID)//Series
            {
                if (bInputComboBoxClicked)
                {
                    // Writes into the marker chosen by CurrentMarksIndex; an index outside
                    // MarkerOfSpectrumAnalyzer throws here.
                    MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex = ((ComboBox)sender).SelectedIndex;
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                }
            }
            else if (ID == SecondFunctionButtonsDefine.PeakSecondFunctionButtons[4].ID)//Automatic Tracking
            {
                if (bInputComboBoxClicked)
                {
                    MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].AutomaticTrackingFunctionIndex = ((ComboBox)sender).SelectedIndex;
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                    // Choice 0 skips the chart refresh; any other tracking choice redraws the
                    // chart at once.
                    if (MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].AutomaticTrackingFunctionIndex != 0)
                    {
                        bUpdateSpectralAnalysisTChart = true;
                    }
                }
            }    
            else if(ID == SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons[1].ID)
            {
                if (bInputComboBoxClicked)
                {
                    // Only the series index is stored; the chart is not redrawn here.
                    OccupiedBandwidthFunction.OccupiedBandwidth.SeriesIndex = ((ComboBox)sender).SelectedIndex;
                    bUpdateSecondFucntionPanel = true;
                    bHideInputControl = true;
                }
            }
            if (bHideInputControl)
            {
                Set_Input_Controls_Invisible();
            }
            if (bUpdateSecondFucntionPanel)
            {
                // The panel to redraw is named by the string held in pnlSecondFunctionButtons.Tag.
                Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
            }
            if (bUpdateSpectralAnalysisTChart)
            {
                Update_Spectral_Analysis_TeeChart_Display_Area();
            }
            if (bSendCommand)
            {
                // Runs last, after every parameter change above is in place on curDORMEVANDongle.
                Send_Command_Process(curDORMEVANDongle);
            }
            // Cleared on every call, so the click checks above pass at most once per click, and
            // later changes made from code are ignored.
            bInputComboBoxClicked = false;
        }

        /// <summary>
        /// Marks the next SelectedIndexChanged as coming from the user; that handler clears the
        /// mark when it finishes.
        /// </summary>
        private void cboInput_Click(object sender, EventArgs e)
        {
            bInputComboBoxClicked = true;
        }

        /// <summary>
        /// A drag starts here. The knob's value is saved as the base for the first step, and
        /// ValueChanged acts only while flgMouseDown is set.
        /// </summary>
        private void knbControl_MouseDown(object sender, MouseEventArgs e)
        {
            flgMouseDown = true;
            KnobControlOldValue = knbControl.Value;
        }

        private void knbControl_MouseUp(object sender, MouseEventArgs e)
        {
            // With the flag cleared, value changes outside a drag never reach the input text box.
            flgMouseDown = false;
        }

        /// <summary>
        /// Turns each knob change during a drag into a direction and a step count. A change longer
        /// than the way round the other side counts as crossing the knob's end. With MinValue 0 and
        /// MaxValue 100, going from 95 to 5 has a direct distance of 90 but a wrapped distance of
        /// (100 - 95) + (5 - 0) = 10. So the difference 5 - 95 = -90 becomes -90 + 100 = 10,
        /// clockwise. A plain decrease without a wrap is counter-clockwise.
        /// </summary>
        private void knbControl_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            decimal ValueDifference = new decimal(0);
            bool bClockwise = false;

            if (flgMouseDown)
            {
                ValueDifference = knbControl.Value - KnobControlOldValue;
                if (e.OldValue > e.NewValue)
                {
                    if (e.OldValue - e.NewValue > (knbControl.MaxValue - e.OldValue) + (e.NewValue - knbControl.MinValue))
                    {
                        ValueDifference += knbControl.MaxValue;
                        bClockwise = true;
                    }

                    else
                    {
                        bClockwise = false;
                    }
                }

                else
                {
                    // Mirror case: going from 5 to 95, the wrapped distance of 10 is shorter, so
                    // 90 - 100 = -10 and the turn counts as counter-clockwise. A plain increase
                    // without a wrap is clockwise.
                    if (e.NewValue - e.OldValue > (knbControl.MaxValue - e.NewValue) + (e.OldValue - knbControl.MinValue))
                    {
                        ValueDifference -= knbControl.MaxValue;
                        bClockwise = false;
                    }

                    else
                    {
                        bClockwise = true;
                    }
                }

                // The base moves to the current value on every event, so each step is measured
                // from the previous event and not from the mouse-down value.
                KnobControlOldValue = knbControl.Value;
                if (ValueDifference != new decimal(0))
                {
                    if (txtInput.Visible)
                    {
                        txtInput.Focus();
                        // Only the size of the step is passed, and direction comes from
                        // bClockwise. Convert.ToInt32 rounds a fractional difference to the
                        // nearest whole number, with ties going to the even one. Nothing is
                        // written while the text box is hidden.
                        Write_to_Input_TextBox(txtInput, bClockwise, Math.Abs(Convert.ToInt32(ValueDifference)));
                    }
                }
            }
        }

        private void Start_Dongle_Capture_Thread()
        {
            USBDongle.Clear();
            // The list is emptied and the run flag raised before the thread check. A call made
            // while the earlier thread is still alive starts no second thread.
            bDongleCaptureThreadRunning = true;
            if ((DongleCaptureThread == null) || (!DongleCaptureThread.IsAlive))
            {
                DongleCaptureThread = new Thread(new ThreadStart(Run_Dongle_Capture_Thread));
                // As a background thread it does not keep the process running once the foreground
                // threads end.
                DongleCaptureThread.IsBackground = true;
                DongleCaptureThread.Start();
            }
        }

        private void Run_Dongle_Capture_Thread()
        {
            do
            {
                // The result is a bit mask: bit 0 asks for HID handles and bit 1 for virtual
                // serial ports. A value of 3 runs both, HID first, and 0 skips the whole update.
                byte bChange = DeviceManagement.USBDongle.Need_To_Recapture_Dongle(DeviceManagement.USBDongle.VendorID, DeviceManagement.USBDongle.ProductID, USBDongle);
                if (bChange != 0)
                {
                    Int32 count = 0;
                    //HID
                    if ((bChange & 1) != 0)
                    {
                        // HID handles are collected for the first VID/PID pair with a count of 0.
                        HIDDevice.Catch_HID_Handle(DeviceManagement.USBDongle.VendorID[0], DeviceManagement.USBDongle.ProductID[0], USBDongle, count);
                    }

                    //Virtual serial port
                    if ((bChange & 2) != 0)
                    {
                        // The serial lookup is given the number of entries already in USBDongle
                        // with the first VID/PID pair, so devices found as HID above are counted
                        // before serial ports are added.
                        count = USBDongle.Count(_usbDongle => ((_usbDongle.VID == DeviceManagement.USBDongle.VendorID[0]) && (_usbDongle.PID == DeviceManagement.USBDongle.ProductID[0])));
                        SerialDevice.Get_Virtual_SerialPort_Handle(DeviceManagement.USBDongle.VendorID[1], DeviceManagement.USBDongle.ProductID[1], USBDongle, count);
                    }

                    // The UI thread reads DORMEVANDongle under the same lock.
                    lock (DORMEVANDongle)
                    {
                        Write_to_DORMEVANDongle(DORMEVANDongle, USBDongle);
                    }
                    // The refresh is posted to the UI thread with BeginInvoke, which does not
                    // wait. The delegate takes the same lock, so it cannot read the list while the
                    // capture thread is rebuilding it.
                    this.BeginInvoke(new UpdateHIDInvoke(_DORMEVANDongle => { lock (_DORMEVANDongle) Refresh_DORMEVAN_SerialNumber_ComboBox(_DORMEVANDongle); }), new object[]{DORMEVANDongle});
                }                
            }while (bDongleCaptureThreadRunning);
        }

        private void Close_Dongle_Capture_Thread()
        {
            // The flag is cleared first so the loop ends on its own. The thread is then aborted
            // unless it is already aborted, and this method polls with short delays until the
            // thread has ended. No rebuild is still running when the caller continues.
            bDongleCaptureThreadRunning = false;
            if (DongleCaptureThread != null)
            {
                if (DongleCaptureThread.ThreadState != System.Threading.ThreadState.Aborted)
                {
                    DongleCaptureThread.Abort();
                    while (DongleCaptureThread.IsAlive)
                    {
                        Function.Delay(1);
                    }
                }
            }  
        }

        /// <summary>
        /// For the first product, the tracking-generator serial is built from characters 0-4 of the
        /// dongle serial, then "00001", then everything from character 10 on. The serial must
        /// therefore have at least 10 characters. A value read through DORMEVAN2012API replaces this
        /// only when the API succeeds and characters 2-4 match the dongle's.
        /// </summary>
        private string Return_SerialNumber(string _DongleSerialNumber)
        {
            if (SpectrumAnalyzer.Model.Return_Product_Name(_DongleSerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
            {
                // The folder path is passed as a null-terminated ASCII buffer. The serial comes
                // back in the 10-byte bytSerialNumber, and both buffers are passed by reference to
                // their first byte.
                byte[] bytPath = Encoding.ASCII.GetBytes(FoldersOperation.MasterFolderPath + "\0");
                byte[] bytSerialNumber = new byte[10];
                string strTrackingGeneratorSerialNumber = _DongleSerialNumber.Substring(0, 5) + "00001" + _DongleSerialNumber.Substring(10);
                byte bResult = DORMEVAN2012API.Output_Serial_Number(ref bytPath[0], ref bytSerialNumber[0]);
                if (bResult != 0)
                {
                    // The 10 returned bytes, with trailing whitespace trimmed, take the place of
                    // the dongle's first 10 characters; the tail from character 10 is kept.
                    string strSerialNumber = Encoding.ASCII.GetString(bytSerialNumber, 0, bytSerialNumber.Length).TrimEnd() + _DongleSerialNumber.Substring(10);
                    if (_DongleSerialNumber.Substring(2, 3) == strSerialNumber.Substring(2, 3))
                    {
                        strTrackingGeneratorSerialNumber = strSerialNumber;
                    }
                }
                return strTrackingGeneratorSerialNumber;
            }
            else
            {
                // Other products keep the dongle serial unchanged.
                return _DongleSerialNumber;
            }
        }

        /// <summary>
        /// This reorders _DORMEVANDongle so that entry i matches _USBDongle[i]. Known dongles are
        /// matched by serial number and keep their settings; unknown ones get defaults.
        /// </summary>
        private void Write_to_DORMEVANDongle(List<DORMEVANDongleInfo> _DORMEVANDongle, List<USBDongleInfo> _USBDongle)
        {
            // Each found entry is inserted at position i, ahead of the old entries, which shift
            // right; the leftovers are cut off after the loop. Example: old list [A, B], devices
            // [B, C]. At i=0, B is found, giving [B, A, B]. At i=1, C is not found, giving [B,
            // new, A, B]. RemoveRange(2, 2) then leaves [B, new].
            for (int i = 0; i < _USBDongle.Count; i++)
            {
                bool bNew = true;
                for (int j = 0; j < _DORMEVANDongle.Count; j++)
                {
                    // Stored serials are outputs of Return_SerialNumber, so the device serial goes
                    // through the same conversion before it is compared. The conversion is
                    // repeated for every pair.
                    if (Return_SerialNumber(_USBDongle[i].SerialNumber) == _DORMEVANDongle[j].USBDongleInfo.SerialNumber)
                    {
                        _DORMEVANDongle.Insert(i, _DORMEVANDongle[j]);
                        bNew = false;
                        break;
                    }
                }
                if (bNew == true)
                {
                    _DORMEVANDongle.Insert(i, new DORMEVANDongleInfo());
                }
            }
            // The first loop inserted one entry per device, so the count removed is never
            // negative. With no devices, every entry is removed.
            _DORMEVANDongle.RemoveRange(_USBDongle.Count, _DORMEVANDongle.Count - _USBDongle.Count);
            for (int i = 0; i < _DORMEVANDongle.Count; i++)
            {
                DORMEVANDongleInfo _DORMEVANDongleInfo = new DORMEVANDongleInfo();
                // An entry whose USBDongleInfo still equals a fresh USBDongleInfo was added as new
                // above, and it gets product defaults. A matched entry keeps its stored settings.
                if (DeviceManagement.USBDongle.Is_USBDongle_Same(_DORMEVANDongle[i].USBDongleInfo, new USBDongleInfo()) == true)
                {
                    if (SpectrumAnalyzer.Model.Return_Product_Name(_USBDongle[i].SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                    {
                        DongleParameter.DORMEVAN2012.Set_Default_Value(ref _DORMEVANDongleInfo, _USBDongle[i]);
                    }
                    else
                    {
                        DongleParameter.VSA2017.Set_Default_Value(ref _DORMEVANDongleInfo, _DORMEVANDongleInfo.USBDongleInfo);
                    }
                }
                else
                {
                    _DORMEVANDongleInfo = _DORMEVANDongle[i];
                }
                // Every entry then takes its device's current handle, VID, PID and converted
                // serial, so a kept entry also picks up the device's present handle.
                _DORMEVANDongleInfo.USBDongleInfo = new USBDongleInfo(_USBDongle[i].DeviceHandle, Return_SerialNumber(_USBDongle[i].SerialNumber), _USBDongle[i].VID, _USBDongle[i].PID);
                _DORMEVANDongle[i] = _DORMEVANDongleInfo;
            }
        }

        private void Close_All_Handle()
        {
            // The loop runs to DORMEVANDongle.Count but indexes USBDongle, so both lists must have the
            // same length. Write_to_DORMEVANDongle keeps them that way.
            for (int i = 0; i < DORMEVANDongle.Count; i++)
            {
                Win32.Kernel.CloseHandle(USBDongle[i].DeviceHandle);
            }
        }

        /// <summary>
        /// Stops the given dongle and, if its Run flag is set, starts it again. All of this happens
        /// under the DORMEVANDongle lock, so the capture thread cannot reorder the list in the
        /// meantime. The list position is found by serial number before anything is stopped.
        /// </summary>
        private Protocol.DORMEVAN2012.ErrorType Switch_Dongle(DORMEVANDongleInfo _DORMEVANDongle)
        {
            lock (DORMEVANDongle)
            {
                int iIndex = Return_DORMEVANDongle_SelectedIndex(_DORMEVANDongle.USBDongleInfo.SerialNumber);
                // The receiving thread is closed before the stop and is restarted only after
                // Run_Dongle succeeds. It stays closed after a failed stop, after a failed run, or
                // when Run is false.
                Close_DORMEVAN2012_Receiving_Data_Thread();

                // The stop result decides whether a run is tried. When a run is tried, its result
                // replaces the stop result as the value returned.
                Protocol.DORMEVAN2012.ErrorType eResult = DORMEVAN2012API.Stop_Dongle(_DORMEVANDongle);
                if (eResult == Protocol.DORMEVAN2012.ErrorType.Everything_OK)
                {
                    if (_DORMEVANDongle.DORMEVAN2012Para.Run)
                    {
                        eResult = DORMEVAN2012API.Run_Dongle(_DORMEVANDongle);
                        if (eResult == Protocol.DORMEVAN2012.ErrorType.Everything_OK)
                        {
                            Start_DORMEVAN2012_Receiving_Data_Thread();
                        }
                    }
                }

                // The stored dongle entry is replaced only on full success, so a failed switch leaves
                // DORMEVANDongle[iIndex] with its previous settings.
                if (eResult == Protocol.DORMEVAN2012.ErrorType.Everything_OK)
                {
                    DORMEVANDongle[iIndex] = _DORMEVANDongle;
                }
                else
                {
                    _DORMEVANDongle = DORMEVANDongle[iIndex];
                }

                return eResult;
            }
        }

        private void Dongle_Launch_Initialize(DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Rebuilds the data arrays, the panel and each chart feature for the launched dongle.
            // The chart structure is set up before the later steps read its axes and series. The
            // panel, chart structure and axis steps use the argument, while the marker,
            // limit-line, occupied-bandwidth and waterfall steps read curDORMEVANDongle.
            DORMEVAN2012_DataArray_Initialize();
            DataArray_Initialize();
            Write_to_Panel(_DORMEVANDongle);
            Update_Spectral_Analysis_TeeChart_Structure(tchSpectralAnalysis, Constant.SpectralAnalysisMode.Normal, _DORMEVANDongle);
            Create_Demodulation_TeeChart_Axis(_DORMEVANDongle);

            /* Channel power */
            Start_ChannelPower_Function(tchSpectralAnalysis, _DORMEVANDongle, ChannelPowerFunction.ChannelPower);

            /* Marker */
            ulong[] ulFrequencyArray = new ulong[FrequencyArray.Count];
            for (int i = ulFrequencyArray.GetLowerBound(0); i < ulFrequencyArray.GetLength(0); i++)
            {
                // Marker positions use each frequency divided by FrequencyResolutionRatio; this
                // integer division drops any remainder.
                ulFrequencyArray[i] = FrequencyArray[i] / DongleParameter.VSA2017.FrequencyResolutionRatio;
            }
            MarkFunction.Reset_Markers(MarkFunction.MarkerOfSpectrumAnalyzer, ulFrequencyArray);
            // For a VSA2017 with bit 15 of ptlMode set (value 32768), series 1 and 8 are emptied
            // after the markers are reset.
            if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017] && (curDORMEVANDongle.VSA2017Para.ptlMode & 32768) != 0)
            {
                tchSpectralAnalysis.Series(1).Clear();
                tchSpectralAnalysis.Series(8).Clear();
            }

            /* Limit line */
            uint LimitLinePoints = DongleParameter.VSA2017.Get_Points(curDORMEVANDongle);
            // Limit-line points come from VSA2017 Get_Points by default and from
            // DORMEVAN2012Para.Points for a DORMEVAN2012.
            if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                LimitLinePoints = curDORMEVANDongle.DORMEVAN2012Para.Points;
            LimitLineFunction.Update_LimitLine(LimitLineFunction.LimitLines, LimitLinePoints, tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max), tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min));

            /* Density */
            DensityFunction.Density_Parameter_Initialize(tchSpectralAnalysis.Axis.Bottom.Maximum, tchSpectralAnalysis.Axis.Left.Maximum);

            /* Occupied bandwidth */
            if (OccupiedBandwidthFunction.OccupiedBandwidth.Enable)
            {
                // The existing mark areas are deleted, and one area spanning the whole bottom axis
                // is drawn with series 1's mark font and no text.
                SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth_Initialize(OccupiedBandwidthFunction.OccupiedBandwidth, this.curDORMEVANDongle);
                Delete_Marks_Areas(this.tchSpectralAnalysis);
                Make_One_Mark_Area(this.tchSpectralAnalysis, this.tchSpectralAnalysis.Axis.Bottom.Minimum, this.tchSpectralAnalysis.Axis.Bottom.Maximum, false, 0, 0, this.tchSpectralAnalysis.Series(1).Marks.Font, "");
            }

            /* Waterfall */
            if (SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis] == true)
            {
                // Runs only while the waterfall series flag is on. The waterfall parameters are
                // sized from the waterfall chart's own bottom axis maximum.
                WaterfallFunction.Waterfall_Parameter_Initialize(this.tchWaterfallSpectralAnalysis.Axis.Bottom.Maximum);
                // There are nine labels, at left-axis positions 0 to 80 in steps of the
                // waterfall's own increment of 10.
                string[] strAmplitudeArray = new string[9];
                string strRefLevel = string.Empty;
                WaterfallFunction.Make_Left_Axis_Labels(curDORMEVANDongle, ref strAmplitudeArray, ref strRefLevel);
                tchWaterfallSpectralAnalysis.SubHeader.Text.Clear();
                tchWaterfallSpectralAnalysis.SubHeader.Text.Add("Ref: " + strRefLevel);
                // The left axis is fixed at 0 to 80 for every dongle; the labels carry the
                // amplitude text, and the reference level goes into the subheader.
                tchWaterfallSpectralAnalysis.Axis.Left.SetMinMax(0, 80);
                tchWaterfallSpectralAnalysis.Axis.Left.Increment = 10;
                tchWaterfallSpectralAnalysis.Axis.Left.Labels.Clear();
                for (int i = 0; i < strAmplitudeArray.Length; i++)
                {
                    tchWaterfallSpectralAnalysis.Axis.Left.Labels.Add(i * tchWaterfallSpectralAnalysis.Axis.Left.Increment, strAmplitudeArray[i]);
                    // Each added label takes the font size of the main chart's left-axis labels,
                    // so the two charts' axes match.
                    tchWaterfallSpectralAnalysis.Axis.Left.Labels[tchWaterfallSpectralAnalysis.Axis.Left.Labels.Count() - 1].Font.Size = tchSpectralAnalysis.Axis.Left.Labels.Font.Size;
                }
                tchWaterfallSpectralAnalysis.Series(0).Active = true;
                tchWaterfallSpectralAnalysis.BringToFront();
            }
           
            // This waits one second before checking bPointsChanged. If the point count has
            // changed, the reference line and limit line are rebuilt using DORMEVAN2012Para.Points.
            Function.Delay(1000);
            if (bPointsChanged == true)
            {
                // The flag is cleared before the rebuild, so this pass handles each change at most
                // once.
                bPointsChanged = false;
                ReferenceLine_Initialize();
                LimitLineFunction.Update_LimitLine(LimitLineFunction.LimitLines, curDORMEVANDongle.DORMEVAN2012Para.Points, tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max), tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min));            
            }
        }
    }
}
