using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using SystemFolder;
using CustomizeButtons;
using Common;
using Protocol;
using CalibrationFile;
using DongleParameter;
using DSP;
using PresetFiles;
using GlobalSettingsFile;
using SpectrumAnalyzer;
using SpectrumAnalyzer.LimitLine;
using SpectrumAnalyzer.OccupiedBandwidth;
using SpectrumAnalyzer.ChannelPower;
using SpectrumAnalyzer.Marker;
using SpectrumAnalyzer.ReferenceLine;
using DORMEVAN;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        private void btnSecondFunction_Click(object sender, EventArgs e)
        {
            // These flags defer work to the end of the handler, in a fixed order: button text,
            // panel refresh, chart redraw, and then the device command. Branches only set flags,
            // so several effects from one press are applied once each.
            bool bUpdataDongle = false;
            bool bUpdataUI = false;
            bool bMarkFlag = false;
            bool bSaveFileStatus = false;
            // Every press first closes any open input box or combo box, so a value being typed is
            // dropped before the new function runs.
            Set_Input_Controls_Invisible();
            // Buttons whose tag asks for a text box or combo box only open that input control.
            // Every other button is dispatched below by its ID, and the first matching branch
            // wins.
            if (((CustomizeButtons.SecondFunctionButtonInfo)((System.Windows.Forms.Button)sender).Tag).ButtonFunction == CustomizeButtons.SecondFunctionButtonInfo.Function.TextBox)
            {
                Open_Input_TextBox((System.Windows.Forms.Button)sender);
            }
            else if (((CustomizeButtons.SecondFunctionButtonInfo)((System.Windows.Forms.Button)sender).Tag).ButtonFunction == CustomizeButtons.SecondFunctionButtonInfo.Function.ComboBox)
            {
                Open_Input_ComboBox((System.Windows.Forms.Button)sender);
            }
            else
            {
                // IDs come from the SecondFunctionButtonsDefine tables. Some branches below also
                // use the low byte of the ID as a position, so those IDs must keep that layout.
                int Index = ((CustomizeButtons.SecondFunctionButtonInfo)((System.Windows.Forms.Button)sender).Tag).ID;
                if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons[1].ID)
                {
                    // Only the flag flips and the panel is refreshed. Nothing is sent to the
                    // device for this toggle.
                    curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = !curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons[2].ID)
                {
                    // Full span turns the RBW and VBW back to auto and starts the sweep at the
                    // full-span minimum.
                    curDORMEVANDongle.VSA2017Para.CenterFrequencyIsKey = false;
                    curDORMEVANDongle.VSA2017Para.AutoRBWOfPLL = true;
                    curDORMEVANDongle.VSA2017Para.AutoVBW = true;
                    curDORMEVANDongle.VSA2017Para.StartFrequency = DongleParameter.VSA2017.FullSpanFrequencyMinValue;
                    // Span is max minus start, so the sweep ends exactly at FrequencyMaxValue.
                    curDORMEVANDongle.VSA2017Para.SpanFrequency = DongleParameter.VSA2017.FrequencyMaxValue - curDORMEVANDongle.VSA2017Para.StartFrequency;
                    curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = false;
                    // Start and span were set directly, so the other frequency fields are derived
                    // from the start frequency.
                    DongleParameter.VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, DongleParameter.VSA2017.UpdatedFrequencyType.StartFreq);
                    DongleParameter.VSA2017.Set_Amplitude(ref curDORMEVANDongle, 0);
                    bUpdataUI = true;
                    bUpdataDongle = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons[3].ID)
                {
                }

                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[4].ID)
                {
                    // The flag flips for every model. Only on DORMEVAN2012 is the amplitude list
                    // rebuilt and the amplitude index re-fitted to it. On other models nothing is
                    // refreshed or sent.
                    curDORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator = !curDORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator;
                    if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                    {
                        DongleParameter.DORMEVAN2012.AmplitudeArray = DongleParameter.DORMEVAN2012.Make_Amplitude_Array(curDORMEVANDongle);
                        // The amplitude array is rebuilt first, so the index is adjusted against
                        // the new list.
                        DongleParameter.DORMEVAN2012.Adjust_Amplitude_Index(ref curDORMEVANDongle);
                        bUpdataUI = true;
                        bUpdataDongle = true;
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons[1].ID)
                {
                    // bFastScan is toggled before Return_Points so that the new point count
                    // matches the new mode.
                    bPointsChanged = true;
                    bFastScan = !bFastScan;
                    if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                    {
                        // The stored start frequency is kept in units ten times coarser than
                        // Calculate_Frequency works in. For example, 1234 is stored, 12340 is used
                        // here, and the result is divided by 10 on the way back with truncation:
                        // 12347 is stored as 1234.
                        UInt64 StartFreq = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
                        UInt64 MaxFreq = 0;
                        UInt64 Step = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.Step);
                        UInt32 Points = curDORMEVANDongle.DORMEVAN2012Para.Points;
                        // The span and center are taken from the old Points before Points is
                        // replaced. For example, Step 100 and Points 501 give Span 50000 and
                        // Center = Start + 25000. Points must be at least 1 for this subtraction.
                        UInt64 Span = Step * (Points - 1);
                        UInt64 CenterFreq = StartFreq + Span / 2;
                        Points = DongleParameter.DORMEVAN2012.Return_Points(bFastScan);
                        DongleParameter.DORMEVAN2012.Calculate_Frequency(ref StartFreq, ref MaxFreq, ref CenterFreq, ref Span, ref Step, ref Points, DongleParameter.DORMEVAN2012.FrequencyBand);
                        // Convert.ToUInt32 throws OverflowException if the result does not fit in
                        // 32 bits.
                        curDORMEVANDongle.DORMEVAN2012Para.StartFrequency = Convert.ToUInt32(StartFreq / 10);
                        curDORMEVANDongle.DORMEVAN2012Para.Step = Convert.ToUInt32(Step);
                        curDORMEVANDongle.DORMEVAN2012Para.Points = Points;
                    }
                    bUpdataUI = true;
                    bUpdataDongle = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons[2].ID)
                {
                    // Single scan only changes the local flag and the panel. No device command is
                    // sent.
                    bSingleScan = !bSingleScan;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons[0].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons[1].ID)
                {
                    if (Index == CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons[0].ID)
                    {
                        RefLine.Enable = !RefLine.Enable;
                        // The chart series visibility follows the enable flag, and the chart is
                        // redrawn through bMarkFlag.
                        Set_Series_Active_And_Flag(ReferenceLineFunction.TchReferenceLineIndex, RefLine.Enable);
                        bMarkFlag = true;
                    }
                    else
                    {
                        // The source series index cycles from 0 to Length-1 and then back to 0.
                        RefLine.SourceSeriesIndex = Common.Function.Variable_Increament_with_Loop(RefLine.SourceSeriesIndex, 0, SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.SeriesNameWhereReferenceLineComeFrom.Length - 1, 1);
                    }
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons[2].ID)
                {
                    if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                    {
                        // The reference line is captured only while its chart series is active.
                        // Otherwise the press does nothing.
                        if (tchSpectralAnalysis.Series(SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.TchReferenceLineIndex).Active)
                        {
                            // This sizes RefLine.DataArray before it is filled.
                            SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.Update_ReferenceLine_DataArray(ref RefLine, Convert.ToUInt32(DataArrayMaxLength));
                            double[] SourceArray = null;
                            Get_DataArray(RefLine.SourceSeriesIndex, ref SourceArray);
                            // SourceArray must be non-null and hold at least DataArray.Length
                            // values, or Array.Copy throws.
                            Array.Copy(SourceArray, RefLine.DataArray, RefLine.DataArray.Length);
                            tchSpectralAnalysis.Series(SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.TchReferenceLineIndex).AddArray(RefLine.DataArray.Length, RefLine.DataArray);
                        }
                    }
                    else if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                    {
                        if (tchSpectralAnalysis.Series(SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.TchReferenceLineIndex).Active)
                        {
                            // For VSA2017 the reference line length follows the current transmit
                            // point count.
                            SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.Update_ReferenceLine_DataArray(ref RefLine, curDORMEVANDongle.VSA2017Para.ptlTxPoints);
                            // Source 0 copies the raw trace, 1 the average trace and 2 the max
                            // trace. Any other index leaves DataArray as
                            // Update_ReferenceLine_DataArray left it. Each source array must be at
                            // least as long as DataArray.
                            if (RefLine.SourceSeriesIndex == 0)
                            {
                                for (int i = RefLine.DataArray.GetLowerBound(0); i < RefLine.DataArray.Length; i++)
                                {
                                    RefLine.DataArray[i] = dblRawData[i];
                                }
                            }
                            else if (RefLine.SourceSeriesIndex == 1)
                            {
                                for (int i = RefLine.DataArray.GetLowerBound(0); i < RefLine.DataArray.Length; i++)
                                {
                                    RefLine.DataArray[i] = dblAverageData[i];
                                }
                            }
                            else if (RefLine.SourceSeriesIndex == 2)
                            {
                                for (int i = RefLine.DataArray.GetLowerBound(0); i < RefLine.DataArray.Length; i++)
                                {
                                    RefLine.DataArray[i] = dblMaxData[i];
                                }
                            }
                            tchSpectralAnalysis.Series(SpectrumAnalyzer.ReferenceLine.ReferenceLineFunction.TchReferenceLineIndex).AddArray(RefLine.DataArray.Length, RefLine.DataArray);
                        }
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.ReferenceLineSecondFunctionButtons[3].ID)
                {
                    // The default file name is random with a .txt extension, placed in the
                    // reference-line folder of the current device.
                    SaveFileDialog SaveFilePath = SystemFolder.FoldersOperation.SaveFileDialog_Initialize(Common.Function.Random_File_Name() + ".txt", SystemFolder.FoldersOperation.ReferenceLineFolderPath + SystemFolder.FoldersOperation.Get_SubDirectory_Path(string.Empty, curDORMEVANDongle), "Text File|*.txt");
                    if (SaveFilePath.ShowDialog() == DialogResult.OK)
                    {
                        // The file is written only if the dialog is confirmed. Cancel does
                        // nothing.
                        ReferenceLineFunction.Save_ReferenceLine_To_File(SaveFilePath.FileName, RefLine);
                        Display_Message(Constant.MessageText[0]);
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[1].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[7].ID)
                {
                    if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[1].ID)
                    {
                        // Only the current marker is toggled, while button 7 disables every
                        // marker. Both cases redraw the chart.
                        MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].Enable = !MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].Enable;
                    }
                    else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[7].ID)
                    {
                        for (int i = MarkFunction.MarkerOfSpectrumAnalyzer.GetLowerBound(0); i < MarkFunction.MarkerOfSpectrumAnalyzer.GetLength(0); i++)
                        {
                            MarkFunction.MarkerOfSpectrumAnalyzer[i].Enable = false;
                        }
                    }
                    bMarkFlag = true;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[3].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[4].ID)
                {
                    // Markers that are not visible are not stepped.
                    if (Is_Marks_Visible(CurrentMarksIndex))
                    {
                        int FrequencyArrayMaxLength = 0;
                        if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) ==
                            SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                        {
                            // Math.Max keeps the upper bound at 0 or more. For example, a
                            // DataArrayMaxLength of 0 gives the range 0..0 instead of 0..-1.
                            FrequencyArrayMaxLength = Math.Max(DataArrayMaxLength, 1);
                        }
                        else if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) ==
                            SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                        {
                            // For VSA2017 the index range follows the device's current point
                            // count.
                            FrequencyArrayMaxLength = DongleParameter.VSA2017.Get_Points(curDORMEVANDongle);//use this comand to make this process fast
                        }
                        if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[3].ID)
                        {
                            // This steps the marker by -1 (button 3) or +1 (button 4) within
                            // 0..FrequencyArrayMaxLength-1.
                            MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex = Common.Function.Variable_Increament_without_Loop(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex, 0, FrequencyArrayMaxLength - 1, -1);
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[4].ID)
                        {
                            MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex = Common.Function.Variable_Increament_without_Loop(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex, 0, FrequencyArrayMaxLength - 1, 1);
                        }
                        bMarkFlag = true;
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[5].ID)
                {
                    // This opens a sub-panel. The panel Tag must be set before
                    // Update_Second_Function_Panel, which is given that Tag. The scroll index is
                    // then reset to 0 so the new list starts at its top.
                    Set_All_SecondFunctionButtons_Invisible();
                    Set_Input_Controls_Invisible();
                    pnlSecondFunctionButtons.Tag = CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[5].Description;
                    lblCornerUnit.Text = CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[5].Description;
                    Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
                    Set_ScrollButton_EnableStatus(btnSecondFunction, ref btnVerticalScroll);
                    VerticalScrollButtonIndex = 0;
                    Relocate_SecondFunction_Button(VerticalScrollButtonIndex);
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[6].ID)
                {
                    if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) ==
                        SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                    {

                        // The marker's frequency becomes the new center. StartFreq is scaled by 10
                        // here and back by 10 after the call, the same as in the fast-scan branch.
                        UInt64 StartFreq = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
                        UInt64 MaxFreq = 0;
                        UInt64 Step = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.Step);
                        UInt32 Points = curDORMEVANDongle.DORMEVAN2012Para.Points;
                        // Unlike the fast-scan branch, Span is not derived from Step and Points
                        // here. It is passed as ulong.MaxValue for Calculate_Frequency to settle.
                        UInt64 Span = ulong.MaxValue;
                        // This uses the current marker's ValueIndex into FrequencyArray. The index
                        // must lie within FrequencyArray.
                        UInt64 CenterFreq = FrequencyArray[MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex] / DongleParameter.VSA2017.FrequencyResolutionRatio;
                        DongleParameter.DORMEVAN2012.Calculate_Frequency(ref StartFreq, ref MaxFreq, ref CenterFreq, ref Span, ref Step, ref Points, DongleParameter.DORMEVAN2012.FrequencyBand);
                        curDORMEVANDongle.DORMEVAN2012Para.StartFrequency = Convert.ToUInt32(StartFreq / 10);
                        curDORMEVANDongle.DORMEVAN2012Para.Step = Convert.ToUInt32(Step);
                        curDORMEVANDongle.DORMEVAN2012Para.Points = Points;
                    }
                    else if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) ==
                        SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                    {
                        // On VSA2017 the marker frequency is set as the center, and the other
                        // frequency fields are derived from it with span-around-center turned on.
                        curDORMEVANDongle.VSA2017Para.CenterFrequency = FrequencyArray[MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex] / DongleParameter.VSA2017.FrequencyResolutionRatio;
                        curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = true;
                        DongleParameter.VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, DongleParameter.VSA2017.UpdatedFrequencyType.CenterFreq);
                    }
                    // A command is sent for every model here, even when neither model branch ran.
                    bUpdataDongle = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons[1].ID)
                {
                    // Peaks are recalculated for the marker's series before an index is looked up,
                    // so the index comes from the current data.
                    Calculate_Peak(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex);
                    MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex = Get_Peak_Index(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex, 0);
                    bMarkFlag = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons[2].ID)
                {
                    Calculate_Peak(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex);
                    // This finds the next peak from the marker's current index, using true here
                    // and false in the next branch to choose the direction.
                    MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex = Get_Peak_Index(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex, true, MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex);
                    bMarkFlag = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons[3].ID)
                {
                    Calculate_Peak(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex);
                    MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex = Get_Peak_Index(MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex, false, MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].ValueIndex);
                    bMarkFlag = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons[5].ID)
                {
                    // This forwards to main function button 9 as if it were clicked. The index
                    // must stay aligned with that button's position.
                    btnFunction[9].PerformClick();
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[0].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[3].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[6].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[9].ID)
                {
                    // The low byte of the ID divided by 3 picks the delta marker. For example, a
                    // low byte of 6 selects delta marker 2, so buttons 0, 3, 6 and 9 map to
                    // markers 0 to 3.
                    int CorrespondIndex = (Index & 0x000000FF) / 3;
                    MarkFunction.DeltaMarkerOfSpectrumAnalyzer[CorrespondIndex].Enable = !MarkFunction.DeltaMarkerOfSpectrumAnalyzer[CorrespondIndex].Enable;
                    bUpdataUI = true;
                    bMarkFlag = true;
                }
                else if ((Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[0].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[1].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[3].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[5].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[7].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[8].ID))
                {
                    if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[0].ID)
                    {
                        // Turning limit lines off also clears both the upper and lower enables and
                        // hides their series. Turning them on leaves both off until each is
                        // enabled separately.
                        LimitLineFunction.LimitLines.Enable = !LimitLineFunction.LimitLines.Enable;
                        if (!LimitLineFunction.LimitLines.Enable)
                        {
                            LimitLineFunction.LimitLines.LimitLineUpperLimitEnable = false;
                            Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max, LimitLineFunction.LimitLines.LimitLineUpperLimitEnable);
                            LimitLineFunction.LimitLines.LimitLineLowerLimitEnable = false;
                            Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min, LimitLineFunction.LimitLines.LimitLineLowerLimitEnable);
                        }
                    }
                    else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[1].ID)
                    {
                        LimitLineFunction.LimitLines.LimitLineUpperLimitEnable = !LimitLineFunction.LimitLines.LimitLineUpperLimitEnable;
                        Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max, LimitLineFunction.LimitLines.LimitLineUpperLimitEnable);
                    }
                    else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[3].ID)
                    {
                        LimitLineFunction.LimitLines.LimitLineLowerLimitEnable = !LimitLineFunction.LimitLines.LimitLineLowerLimitEnable;
                        Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min, LimitLineFunction.LimitLines.LimitLineLowerLimitEnable);
                    }
                    else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[5].ID)
                    {
                        // The detector mode cycles through the LimitLineDetectorMode entries and
                        // wraps to 0.
                        LimitLineFunction.LimitLines.DetectorMode = Common.Function.Variable_Increament_with_Loop(LimitLineFunction.LimitLines.DetectorMode, 0, LimitLineFunction.LimitLineDetectorMode.Length - 1, 1);
                    }
                    else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[7].ID)
                    {
                        LimitLineFunction.LimitLines.AlarmSound = !LimitLineFunction.LimitLines.AlarmSound;
                    }
                    else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[8].ID)
                    {
                        LimitLineFunction.LimitLines.AutoStop = !LimitLineFunction.LimitLines.AutoStop;
                    }
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[2].ID)
                {
                    // Input_LimitLineArray fills both arrays by ref. The series is redrawn from
                    // the new data before the status text is shown.
                    string StatusMessage = Input_LimitLineArray(ref LimitLineFunction.LimitLines.LimitLineUpperLimitSourceArray, ref LimitLineFunction.LimitLines.LimitLineUpperLimitDestinationArray);
                    LimitLineFunction.Redraw_LimitLine(tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max), LimitLineFunction.LimitLines, LimitLineFunction.LimitLineType.UpperLimit);
                    Display_Message(StatusMessage);
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[4].ID)
                {
                    string StatusMessage = Input_LimitLineArray(ref LimitLineFunction.LimitLines.LimitLineLowerLimitSourceArray, ref LimitLineFunction.LimitLines.LimitLineLowerLimitDestinationArray);
                    LimitLineFunction.Redraw_LimitLine(tchSpectralAnalysis.Series((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min), LimitLineFunction.LimitLines, LimitLineFunction.LimitLineType.LowerLimit);
                    Display_Message(StatusMessage);
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.LimitLineSecondFunctionButtons[6].ID)
                {
                    Common.Function.Play_Sound_File(null, false, false);
                    // The alarm flag and fail text are cleared before the header is rebuilt, so
                    // the header no longer shows the fail text.
                    bAlarmSoundRunning = false;
                    LimitLineFailInfoString = string.Empty;
                    Update_Header_Text();
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons[0].ID)
                {
                    // Occupied bandwidth and channel power are exclusive. If channel power was on,
                    // it is switched off here whatever the new occupied-bandwidth state is.
                    OccupiedBandwidthFunction.OccupiedBandwidth.Enable = !OccupiedBandwidthFunction.OccupiedBandwidth.Enable;
                    if (ChannelPowerFunction.ChannelPower.Enable)
                    {
                        ChannelPowerFunction.ChannelPower.Enable = false;
                        bUpdataDongle = Control_ChannelPower(tchSpectralAnalysis, ref curDORMEVANDongle);
                        // The chart is redrawn directly only when no device command follows.
                        bMarkFlag = !bUpdataDongle;
                    }
                    if (OccupiedBandwidthFunction.OccupiedBandwidth.Enable)
                    {
                        OccupiedBandwidthFunction.OccupiedBandwidth_Initialize(OccupiedBandwidthFunction.OccupiedBandwidth, curDORMEVANDongle);
                        // Old mark areas are removed first, so only one area spanning the whole
                        // bottom axis remains.
                        Delete_Marks_Areas(tchSpectralAnalysis);
                        Make_One_Mark_Area(tchSpectralAnalysis, tchSpectralAnalysis.Axis.Bottom.Minimum, tchSpectralAnalysis.Axis.Bottom.Maximum, false,
                                             0, 0, tchSpectralAnalysis.Series(1).Marks.Font, string.Empty);
                    }
                    else
                    {
                        Delete_Marks_Areas(tchSpectralAnalysis);
                    }
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[0].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[1].ID)
                {
                    if (Index == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[0].ID)
                    {
                        ChannelPowerFunction.ChannelPower.Enable = !ChannelPowerFunction.ChannelPower.Enable;
                        // Any press of this button turns occupied bandwidth off, even when channel
                        // power is being switched off.
                        OccupiedBandwidthFunction.OccupiedBandwidth.Enable = false;
                    }
                    else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[1].ID)
                    {
                        // The adjacent pair count cycles from AdjacentPairMinimum to
                        // AdjacentPairMaximum and then back to the minimum.
                        ChannelPowerFunction.ChannelPower.AdjacentPairNumber = Common.Function.Variable_Increament_with_Loop(ChannelPowerFunction.ChannelPower.AdjacentPairNumber, ChannelPowerFunction.AdjacentPairMinimum, ChannelPowerFunction.AdjacentPairMaximum, 1);
                    }
                    bUpdataUI = true;
                    // Control_ChannelPower decides whether the device needs a new command. When it
                    // does not, the chart is only redrawn.
                    bUpdataDongle = Control_ChannelPower(tchSpectralAnalysis, ref curDORMEVANDongle);
                    bMarkFlag = !bUpdataDongle;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons[0].ID ||
                          Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons[1].ID ||
                          Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[0].ID ||
                          Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[1].ID ||
                          Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[2].ID ||
                          Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons[0].ID ||
                          Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons[1].ID ||
                          Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons[2].ID)
                {
                    // Demodulation buttons act only on VSA2017. On other models the press does
                    // nothing.
                    if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                    {
                        // The defaults are no demodulation and a start-frequency update. Only AM
                        // and FM switch to a center-frequency update below.
                        byte DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.Null);
                        DongleParameter.VSA2017.UpdatedFrequencyType FrequencyForm = DongleParameter.VSA2017.UpdatedFrequencyType.StartFreq;

                        if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons[0].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.MSK);
                            // Digital and phase modes load the digital defaults for samples per
                            // symbol and rate, and analog modes load the analog defaults. These
                            // are written even when the press turns demodulation off.
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfDigitalDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfDigitalDemodulation;//MSK
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons[1].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.GMSK);
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfDigitalDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfDigitalDemodulation;//GMSK
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[0].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.BPSK);
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfDigitalDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfDigitalDemodulation;//BPSK
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[1].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.QPSK);
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfDigitalDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfDigitalDemodulation;//QPSK
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[2].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode._8PSK);
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfDigitalDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfDigitalDemodulation;//8PSK
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons[0].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.AM);
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfAnalogDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfAnalogDemodulation;//AM
                            FrequencyForm = DongleParameter.VSA2017.UpdatedFrequencyType.CenterFreq;
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons[1].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.FM);
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfAnalogDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfAnalogDemodulation;//FM
                            FrequencyForm = DongleParameter.VSA2017.UpdatedFrequencyType.CenterFreq;
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons[2].ID)
                        {
                            DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.PM);
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = DongleParameter.VSA2017.DefaultSamplesDividedBySymbolOfAnalogDemodulation;
                            curDORMEVANDongle.VSA2017Para.SymbolRate = DongleParameter.VSA2017.DefaultSampleRateOfAnalogDemodulation;//PM
                        }
                        // Auto phase shift is cleared on every demodulation press.
                        curDORMEVANDongle.VSA2017Para.AutoPhaseShift = false;
                        // Pressing the mode that is already active turns demodulation off by
                        // setting it to Null. A new mode is stored and, except for AM and FM,
                        // moves the start frequency onto the current center frequency.
                        if (DemodulationMode != curDORMEVANDongle.VSA2017Para.DemodulationMode)
                        {
                            curDORMEVANDongle.VSA2017Para.DemodulationMode = DemodulationMode;
                            if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons[0].ID)
                            {
                                curDORMEVANDongle.VSA2017Para.StartFrequency = curDORMEVANDongle.VSA2017Para.CenterFrequency;//MSK
                            }
                            else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSecondFunctionButtons[1].ID)
                            {
                                curDORMEVANDongle.VSA2017Para.StartFrequency = curDORMEVANDongle.VSA2017Para.CenterFrequency;//GMSK
                            }
                            else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[0].ID)
                            {
                                curDORMEVANDongle.VSA2017Para.StartFrequency = curDORMEVANDongle.VSA2017Para.CenterFrequency;//BPSK
                            }
                            else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[1].ID)
                            {
                                curDORMEVANDongle.VSA2017Para.StartFrequency = curDORMEVANDongle.VSA2017Para.CenterFrequency;//QPSK
                            }
                            else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PhaseDemodulationSecondFunctionButtons[2].ID)
                            {
                                curDORMEVANDongle.VSA2017Para.StartFrequency = curDORMEVANDongle.VSA2017Para.CenterFrequency;//8PSK
                            }
                            else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSecondFunctionButtons[2].ID)
                            {
                                curDORMEVANDongle.VSA2017Para.StartFrequency = curDORMEVANDongle.VSA2017Para.CenterFrequency;//PM
                            }
                        }
                        else
                        {
                            curDORMEVANDongle.VSA2017Para.DemodulationMode = System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.Null);
                        }
                        // Frequencies are recomputed after the mode change, using the
                        // start-frequency or center-frequency form chosen above.
                        DongleParameter.VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, FrequencyForm);
                        curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation = 0; //====must be place here otherwise, phase error==
                        // The demodulation series are re-activated and the IQ chart is raised,
                        // because the mode or chart index changed.
                        Set_Demodulation_Series_Active_Flag(1);
                        Set_Demodulation_Series_Active();
                        tchIQRawData.BringToFront();

                        bUpdataUI = true;
                        bUpdataDongle = true;
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017TriggerSecondFunctionButtons[0].ID)
                {
                    if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                    {
                        curDORMEVANDongle.VSA2017Para.TriggerIsOn = !curDORMEVANDongle.VSA2017Para.TriggerIsOn;
                        // RBW is recomputed whenever the trigger is toggled.
                        DongleParameter.VSA2017.Set_RBW(ref curDORMEVANDongle);
                        bUpdataUI = true;
                        bUpdataDongle = true;
                    }
                }

                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[3].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[3].ID)
                {
                    // Digital and analog setup share this toggle. Only the panel is refreshed and
                    // no command is sent.
                    curDORMEVANDongle.VSA2017Para.AutoPhaseShift = !curDORMEVANDongle.VSA2017Para.AutoPhaseShift;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[9].ID)
                {
                    // This opens a sub-panel in the same order as the marker sub-panel: the Tag is
                    // set before the panel update, and the scroll index is reset to 0.
                    Set_All_SecondFunctionButtons_Invisible();
                    Set_Input_Controls_Invisible();
                    pnlSecondFunctionButtons.Tag = CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[9].Description;
                    lblCornerUnit.Text = CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[9].Description;
                    Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
                    Set_ScrollButton_EnableStatus(btnSecondFunction, ref btnVerticalScroll);
                    VerticalScrollButtonIndex = 0;
                    Relocate_SecondFunction_Button(VerticalScrollButtonIndex);
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[8].ID)
                {
                    Set_All_SecondFunctionButtons_Invisible();
                    Set_Input_Controls_Invisible();
                    pnlSecondFunctionButtons.Tag = CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[8].Description;
                    lblCornerUnit.Text = CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[8].Description;
                    Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
                    Set_ScrollButton_EnableStatus(btnSecondFunction, ref btnVerticalScroll);
                    VerticalScrollButtonIndex = 0;
                    Relocate_SecondFunction_Button(VerticalScrollButtonIndex);
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[0].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[1].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[2].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[3].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[4].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[5].ID)
                {
                    // The low byte of the button ID picks the preset subfolder, so
                    // PresetSubFolderPath must have an entry for each of the six preset buttons.
                    string ReadPath = SystemFolder.FoldersOperation.SettingsFolderPath + SystemFolder.FoldersOperation.PresetFolderPath + SystemFolder.FoldersOperation.Get_SubDirectory_Path(string.Empty, curDORMEVANDongle) + SystemFolder.FoldersOperation.PresetSubFolderPath[Index & 0x000000FF];
                    // TestFile starts from the current dongle, markers, delta markers and limit
                    // lines before Read_Preset_File is given it by ref.
                    PresetFiles.PresetFilesOption TestFile = new PresetFiles.PresetFilesOption();
                    TestFile.DORMEVANDongle = curDORMEVANDongle;
                    TestFile.Marker = MarkFunction.MarkerOfSpectrumAnalyzer;
                    TestFile.DeltaMarker = MarkFunction.DeltaMarkerOfSpectrumAnalyzer;
                    TestFile.LimitLine = LimitLineFunction.LimitLines;
                    int LoadFile = PresetFiles.LoadPresetFiles.General.Read_Preset_File(ReadPath, ref TestFile);
                    Set_After_Preset();
                    // The count is shown as loaded even when it is 0.
                    Display_Message("Loaded " + LoadFile + " file(s) successfully!");
                    // bSaveFileStatus makes the end of the handler refresh the run-state text on
                    // the last system button.
                    bSaveFileStatus = true;
                    bUpdataDongle = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[6].ID)
                {
                    string SelectedPath = SystemFolder.FoldersOperation.Get_Selected_Folder(SystemFolder.FoldersOperation.FolderBrowserDialogTitleDescriptionString[(int)SystemFolder.FoldersOperation.BrowserDialog.LoadPresetFile], curDORMEVANDongle);
                    // An empty path means the folder dialog gave no selection, and nothing is
                    // loaded.
                    if (SelectedPath != string.Empty)
                    {
                        PresetFiles.PresetFilesOption TestFile = new PresetFiles.PresetFilesOption();
                        TestFile.DORMEVANDongle = curDORMEVANDongle;
                        TestFile.Marker = MarkFunction.MarkerOfSpectrumAnalyzer;
                        TestFile.DeltaMarker = MarkFunction.DeltaMarkerOfSpectrumAnalyzer;
                        TestFile.LimitLine = LimitLineFunction.LimitLines;
                        int LoadFile = PresetFiles.LoadPresetFiles.General.Read_Preset_File(SelectedPath, ref TestFile);
                        Set_After_Preset();
                        Display_Message("Loaded " + LoadFile + " file(s) successfully!");
                        bSaveFileStatus = true;
                        bUpdataDongle = true;
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[7].ID)
                {
                    // The dongle is re-initialized first and then the VSA2017 defaults are applied
                    // with its USB info.
                    New_Dongle_Initialize();
                    DongleParameter.VSA2017.Set_Default_Value(ref curDORMEVANDongle, curDORMEVANDongle.USBDongleInfo);
                    bSaveFileStatus = true;
                    bUpdataDongle = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.PresetSecondFunctionButtons[8].ID)
                {
                    bLastSetting = !bLastSetting;
                    // The new last-setting flag is written to the global settings file at once, in
                    // the device's preset folder.
                    GlobalSettingsFile.Function.Write_Global_Settings_File(SystemFolder.FoldersOperation.SettingsFolderPath + SystemFolder.FoldersOperation.PresetFolderPath + SystemFolder.FoldersOperation.Get_SubDirectory_Path(string.Empty, curDORMEVANDongle), bLastSetting);
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons[0].ID)
                {
                    string SelectedPath = SystemFolder.FoldersOperation.Get_Selected_Folder(SystemFolder.FoldersOperation.FolderBrowserDialogTitleDescriptionString[(int)SystemFolder.FoldersOperation.BrowserDialog.SaveConfigList], curDORMEVANDongle);
                    if (SelectedPath != string.Empty)
                    {
                        // Only the ticked parts are put into the option. Unticked parts keep the
                        // defaults of a new PresetFilesOption.
                        PresetFiles.PresetFilesOption NewPresetFilesOption = new PresetFilesOption();
                        if (SaveOption.ParameterOption)
                        {
                            NewPresetFilesOption.DORMEVANDongle = curDORMEVANDongle;
                        }
                        if (SaveOption.MarksOption)
                        {
                            NewPresetFilesOption.Marker = MarkFunction.MarkerOfSpectrumAnalyzer;
                        }
                        if (SaveOption.DeltaMarksOption)
                        {
                            NewPresetFilesOption.DeltaMarker = MarkFunction.DeltaMarkerOfSpectrumAnalyzer;
                        }
                        if (SaveOption.LimitLineOption)
                        {
                            NewPresetFilesOption.LimitLine = LimitLineFunction.LimitLines;
                        }
                        PresetFiles.SavePresetFiles.General.Save_Preset_Files(NewPresetFilesOption, SelectedPath);
                        Display_Message(Constant.MessageText[0]);
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons[1].ID)
                {
                    bAllOption = !bAllOption;
                    // The all-options state is applied to the individual save options.
                    Set_SaveOption(bAllOption);
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons[2].ID)
                {
                    SaveOption.ParameterOption = !SaveOption.ParameterOption;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons[3].ID)
                {
                    SaveOption.MarksOption = !SaveOption.MarksOption;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons[4].ID)
                {
                    SaveOption.DeltaMarksOption = !SaveOption.DeltaMarksOption;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.SaveConfigSecondFunctionButtons[5].ID)
                {
                    SaveOption.LimitLineOption = !SaveOption.LimitLineOption;
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[0].ID)
                {
                    // When the dongle info equals an empty USBDongleInfo, recording can only be
                    // switched off, never on. With a device attached, the press toggles recording.
                    if (DeviceManagement.USBDongle.Is_USBDongle_Same(curDORMEVANDongle.USBDongleInfo, new DeviceManagement.USBDongleInfo()))//only when there is no device
                    {
                        if (bRecordSwitch)
                        {
                            bRecordSwitch = !bRecordSwitch;
                        }
                    }
                    else
                    {
                        bRecordSwitch = !bRecordSwitch;
                    }
                    if (bRecordSwitch)
                    {
                        // The record directory must exist before the record thread starts.
                        Create_Record_Directory();
                        Start_Record_Thread();
                    }
                    else
                    {
                        Close_Record_Thread();
                    }
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[1].ID)
                {
                    string READ_FILE_PATH = SystemFolder.FoldersOperation.Get_Selected_Folder(SystemFolder.FoldersOperation.FolderBrowserDialogTitleDescriptionString[(int)SystemFolder.FoldersOperation.BrowserDialog.LoadTeeRecord], curDORMEVANDongle);
                    if (READ_FILE_PATH != string.Empty)
                    {
                        // PlayFileList is refilled with the .tee files in the folder, and playback
                        // restarts from the first file.
                        Get_File_with_Same_Extension(READ_FILE_PATH, ".tee", PlayFileList);
                        PlayFileIndex = 0;
                        Display_Message("this folder has " + PlayFileList.Count + " record(s)!");
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[2].ID)
                {
                    // Replay is prepared only when there are files to play.
                    if (PlayFileList.Count != 0)
                    {
                        Stop_for_Replay();
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[3].ID)
                {
                    // Stopping the chart timer pauses playback.
                    tchSpectralAnalysis.TimerEnabled = false;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[4].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[5].ID)
                {
                    int Step = 1;
                    if (Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[4].ID)
                    {
                        bBackward = false;
                    }
                    else
                    {
                        bBackward = true;
                        Step = -1;
                    }
                    // Files can be stepped only while playback is paused.
                    if (!tchSpectralAnalysis.TimerEnabled)//Do not aloow user change file name if read is enalbled
                    {
                        if (PlayFileList.Count != 0)
                        {
                            Stop_for_Replay();
                            // The step is the direction times the speed value. For example,
                            // backward at a speed value of 4 moves the index by -4, within
                            // 0..Count-1.
                            PlayFileIndex = Common.Function.Variable_Increament_without_Loop(PlayFileIndex, 0, PlayFileList.Count - 1, Step * Get_Speed_Value(Constant.RecordSpeedDescriptionText[PlaySpeedIndex]));
                            Load_TeeFile_to_Chart(PlayFileIndex);
                        }
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.RecordSecondFunctionButtons[6].ID)
                {
                    // Play speed cycles through RecordSpeedDescriptionText and wraps to 0.
                    PlaySpeedIndex = Common.Function.Variable_Increament_with_Loop(PlaySpeedIndex, 0, Constant.RecordSpeedDescriptionText.Length - 1, 1);
                    // A higher speed value gives a shorter interval. For example, a speed value of
                    // 4 gives a quarter of RecordTimerMaxInterval. Get_Speed_Value must not return
                    // 0.
                    tchSpectralAnalysis.TimerInterval = Constant.RecordTimerMaxInterval / Get_Speed_Value(Constant.RecordSpeedDescriptionText[PlaySpeedIndex]);
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons[0].ID)
                {
                    // Substring(0, 10) throws ArgumentOutOfRangeException if the serial number has
                    // fewer than 10 characters.
                    string SNString = curDORMEVANDongle.USBDongleInfo.SerialNumber.Substring(0, 10);
                    string CalName = Constant.DORMEVAN2015_CalibrationFileName[0] + SNString + Constant.DORMEVAN2015_CalibrationFileName[1] + Constant.DORMEVAN2015_CalibrationFileName[2];
                    // The path is CalibrationFolderPath\SN\name, where name is part 0, then SN,
                    // then parts 1 and 2 of DORMEVAN2015_CalibrationFileName.
                    string ReadPath = SystemFolder.FoldersOperation.CalibrationFolderPath + "\\" + SNString + "\\" + CalName;
                    Send_DORMEVAN2015_Calibration_File_Process(curDORMEVANDongle, ReadPath);
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons[0].ID)
                {
                    // Switching between remote and local resets the dongle first. Remote reopens
                    // the current serial port, and local restarts the capture thread.
                    bRemote = !bRemote;
                    Reset_DORMEVANDongle();
                    if (bRemote)
                    {
                        Change_SerialPort(serialPort.PortName, bRemote);
                    }
                    else
                    {
                        Start_Dongle_Capture_Thread();
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons[2].ID)
                {
                    // Adapter commands are sent only in remote mode with the serial port open.
                    // Otherwise the press does nothing.
                    if (bRemote)
                    {
                        if (Is_SerialPort_Open(serialPort))
                        {
                            // CommandString is set before each send so that it matches the command
                            // going out.
                            CommandString = DORMEVAN2012Adapter.CommandString[2];
                            Send_Uart_Packet_Command(UartTxBuffer, DORMEVAN2012Adapter.CommandID.ReceiveCalibrationData, null);
                        }
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons[3].ID)
                {
                    if (bRemote)
                    {
                        if (Is_SerialPort_Open(serialPort))
                        {
                            // The calibration table is read from file first. If the read fails, an
                            // error is shown and nothing is sent.
                            if (CalibrationFile.DORMEVAN2012.Read_Calibration_File(ref CalibrationFile.DORMEVAN2012.CalibrationData))
                            {
                                CommandString = DORMEVAN2012Adapter.CommandString[3];
                                Send_Uart_Packet_Command(UartTxBuffer, DORMEVAN2012Adapter.CommandID.SendCalibrationData, new object[] { DORMEVAN2012Adapter.SendCalibrationDataCommandSubID.AmplitudeCalibrationTable00, CalibrationFile.DORMEVAN2012.CalibrationData });
                            }
                            else
                            {
                                Display_Message(Return_DORMEVAN2012_Error_Text(Protocol.DORMEVAN2012.ErrorType.CalibrationFile_Inexistence));
                            }
                        }
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons[4].ID)
                {
                    if (bRemote)
                    {
                        if (Is_SerialPort_Open(serialPort))
                        {
                            // Stop is sent only when no USB dongle is attached, that is, when the
                            // dongle info equals an empty USBDongleInfo.
                            if (DeviceManagement.USBDongle.Is_USBDongle_Same(curDORMEVANDongle.USBDongleInfo, new DeviceManagement.USBDongleInfo()))
                            {
                                CommandString = DORMEVAN2012Adapter.CommandString[1];
                                Send_Uart_Packet_Command(UartTxBuffer, DORMEVAN2012Adapter.CommandID.Stop, null);
                            }
                        }
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PLLResolutionBandWidthSecondFunctionButtons[0].ID)
                {
                    // Turning auto PLL RBW on recomputes RBW and VBW and sends them. Turning it
                    // off keeps the current values and only refreshes the panel.
                    curDORMEVANDongle.VSA2017Para.AutoRBWOfPLL = !curDORMEVANDongle.VSA2017Para.AutoRBWOfPLL;
                    if (curDORMEVANDongle.VSA2017Para.AutoRBWOfPLL)
                    {
                        DongleParameter.VSA2017.Set_PLL_RBW(ref curDORMEVANDongle);
                        DongleParameter.VSA2017.Set_VBW(ref curDORMEVANDongle);
                        bUpdataDongle = true;
                    }
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FFTResolutionBandWidthSecondFunctionButtons[0].ID)
                {
                    curDORMEVANDongle.VSA2017Para.AutoRBWOfFFT = !curDORMEVANDongle.VSA2017Para.AutoRBWOfFFT;
                    if (curDORMEVANDongle.VSA2017Para.AutoRBWOfFFT)
                    {
                        // The FFT window goes back to its default and the FIR is rebuilt from it
                        // before Set_RBW, so RBW is computed with the new filter.
                        curDORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT = DongleParameter.VSA2017.DefaultRBWWindowParameterOfFFT;
                        dblRBW = DSP.VSA2017.Make_FFT_FIR(curDORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT);
                        DongleParameter.VSA2017.Set_RBW(ref curDORMEVANDongle);
                        bUpdataDongle = true;
                    }
                    bUpdataUI = true;
                }

                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017VideoBandWidthSecondFunctionButtons[0].ID)
                {
                    curDORMEVANDongle.VSA2017Para.AutoVBW = !curDORMEVANDongle.VSA2017Para.AutoVBW;
                    if (curDORMEVANDongle.VSA2017Para.AutoVBW)
                    {
                        // Only turning auto VBW on sends a command. Turning it off keeps the
                        // present VBW.
                        DongleParameter.VSA2017.Set_VBW(ref curDORMEVANDongle);
                        bUpdataDongle = true;
                    }
                    bUpdataUI = true;
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[0].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[1].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[2].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[3].ID ||
                            Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[4].ID)
                {
                    if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                    {
                        // Masking with 0x8FFF clears bits 12 to 14 before one code from 1 to 5 is
                        // ORed in, so old and new codes never mix. For example, 0x2345 becomes
                        // 0x0345, and then 0x3345 for button 2.
                        curDORMEVANDongle.VSA2017Para.DetectorType = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.DetectorType & 0x8FFF);
                        if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[0].ID)
                        {
                            curDORMEVANDongle.VSA2017Para.DetectorType = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.DetectorType | 0x1000);
                        }
                        else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[1].ID)
                        {
                            curDORMEVANDongle.VSA2017Para.DetectorType = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.DetectorType | 0x2000);
                        }
                        // Each index matches only one of these tests, so exactly one code is set
                        // even though some tests are plain if statements.
                        if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[2].ID)
                        {
                            curDORMEVANDongle.VSA2017Para.DetectorType = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.DetectorType | 0x3000);
                        }
                        if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[3].ID)
                        {
                            curDORMEVANDongle.VSA2017Para.DetectorType = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.DetectorType | 0x4000);
                        }
                        if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DetectorTypeSecondFunctionButtons[4].ID)
                        {
                            curDORMEVANDongle.VSA2017Para.DetectorType = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.DetectorType | 0x5000);
                        }

                        // Bits 9 and 10 of ptlMode are kept and passed on to Return_Final_Mode.
                        UInt16 ModeAfterTrigger = System.Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.ptlMode & 0x0600);//get real mode after trigger
                        UInt16 ptlModeTemp = DongleParameter.VSA2017.Return_Final_Mode(curDORMEVANDongle.VSA2017Para.ptlMode, curDORMEVANDongle.VSA2017Para.DetectorType, ModeAfterTrigger, curDORMEVANDongle.VSA2017Para.ExternalIQ);

                        bUpdataUI = true;
                        // The mode is stored and sent only when it differs from the current
                        // ptlMode. The panel is refreshed either way.
                        if (ptlModeTemp != curDORMEVANDongle.VSA2017Para.ptlMode)
                        {
                            curDORMEVANDongle.VSA2017Para.ptlMode = ptlModeTemp;
                            bUpdataDongle = true;
                        }
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[7].ID)
                {
                    // The axis dialog depends on the demodulation family. With Null or any other
                    // mode, nothing happens.
                    if (curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.AM) ||
                        curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.PM) ||
                        curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.FM))
                    {
                        Set_Analog_Demodulation_Diagram_Axis(Get_Analog_Demodulation_Chart(curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation), curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation);
                    }
                    else if (curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.BPSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.QPSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode._8PSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.GMSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.MSK))
                    {
                        Set_Digital_Demodulation_Diagram_Axis(Get_Digital_Demodulation_Chart(curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation), curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation);
                    }
                }
                else if (Index == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[8].ID)
                {
                    // This forwards to main function button 19. The index must stay aligned with
                    // that button's position.
                    btnFunction[19].PerformClick();
                }
            }

            if (bSaveFileStatus)
            {
                // After a preset load or reset, on DORMEVAN2012 the last system button shows the
                // run state. Convert.ToInt32 of the bool gives 0 or 1 as the SwitchStatusText
                // index.
                if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                {
                    btnSystem[btnSystem.Length - 1].Text = CustomizeButtons.AllButtons.Return_Button_Text(Convert.ToString(btnSystem[btnSystem.Length - 1].Tag), CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(curDORMEVANDongle.DORMEVAN2012Para.Run)], string.Empty);
                }
            }

            if (bUpdataUI)
            {
                // The panel is rebuilt for the panel named in its Tag, which a sub-panel branch
                // above may have just changed.
                Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
            }

            if (bMarkFlag)
            {
                Update_Spectral_Analysis_TeeChart_Display_Area();
            }

            if (bUpdataDongle)
            {
                // The device command goes last, after all parameter changes from this press are in
                // curDORMEVANDongle.
                Send_Command_Process(curDORMEVANDongle);
            }
        }
    }
}
