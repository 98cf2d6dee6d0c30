/*
 * Drives the dongle from the main form. Picking a serial number in the combo box saves the old
 * device's settings, loads the new device's preset and sends its parameters. Sending a command
 * stops the dongle, ends both worker threads, rebuilds the FFT window and writes the command
 * packet. The threads restart only when bit 0x8000 of ptlMode is set. The capture thread reads
 * fixed-size packets into a pinned ring buffer, checks each header, and turns the payload into
 * power values or I/Q samples in arrays shared as form fields. It then raises bRefreshChart, which
 * the refresh thread turns into a redraw on the UI thread.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Common;
using DongleParameter;
using DSP;
using Protocol;
using DORMEVAN2012 = DongleParameter.DORMEVAN2012;
using CommandID = Protocol.VSA2017VirtualCOM.CommandID;
using PresetFiles;
using CustomizeButtons;
using SpectrumAnalyzer;
using SpectrumAnalyzer.ChannelPower;
using DemodulationMode = DongleParameter.VSA2017.DemodulationMode;
using SpectrumAnalyzer.Density;
using SpectrumAnalyzer.LimitLine;
using SpectrumAnalyzer.Marker;
using SpectrumAnalyzer.Waterfall;
using GlobalSettingsFile;

using System.Threading;
using System.Numerics;
using System.Runtime.InteropServices.ComTypes;
namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        //==============================================================
        // Combo box
        private void cboDeviceSerialNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves the settings while curDORMEVANDongle still refers to the previously selected
            // dongle, so that they are stored for that device before it is replaced below.
            Save_LastSetting_File();

            // Runs before the labels and the preset are refreshed, so the input controls are
            // hidden while the new device's values are loaded into them.
            Set_Input_Controls_Invisible();

            // Only slot 0 of the status and name label arrays is updated by this handler.
            lblDeviceStatus[0].Text           = SpectrumAnalyzer.Model.DeviceStatus[0];
            // The model name and the product description are both looked up from the serial number
            // text in the combo box, not from the dongle record.
            lblDeviceName[0].Text             = Model.Return_Device_Model(((ComboBox)sender).Text);

            lblSummary.Text                   = Model.Return_Product_Description(((ComboBox)sender).Text);

            // Maps the serial number shown in the combo box to its slot in DORMEVANDongle, so the rest
            // of this handler works on that device's parameter set.
            // The dongle capture thread rebuilds DORMEVANDongle under this lock.
            lock (DORMEVANDongle)
            {
                int iDORMEVANDongleListBoxIndex = Return_DORMEVANDongle_SelectedIndex(((ComboBox)sender).Text);
                curDORMEVANDongle = DORMEVANDongle[iDORMEVANDongleListBoxIndex];
            }
            // ------------------------------------------------------------------------------------
            // Set current dongle paremeter to defalt value

            New_Dongle_Initialize();
            
            // ------------------------------------------------------------------------------------
            // Read preset file

            string     strSubPath              = "";

            // The subfolder is computed from curDORMEVANDongle, so this step must follow the lock
            // block that switches it to the newly selected device.
            strSubPath = SystemFolder.FoldersOperation.Get_SubDirectory_Path("", curDORMEVANDongle);
            // bLastSetting is written by reference here and decides below which preset subfolder
            // is loaded.
            GlobalSettingsFile.Function.Read_Global_Settings_File(SystemFolder.FoldersOperation.SettingsFolderPath  + SystemFolder.FoldersOperation.PresetFolderPath + strSubPath, ref bLastSetting);

            // Subfolder index 0 is used unless the global settings report that the last-setting
            // preset should be restored.
            int iLastSettingIndex = 0;
            if (bLastSetting == true)
                iLastSettingIndex = (int)SystemFolder.FoldersOperation.PresetSubFolderPathIndex.LastSetting;

            // Bundles the dongle record with the marker, delta-marker and limit-line objects, so
            // loading a preset reaches marker and limit-line state as well as the dongle
            // parameters.
            PresetFilesOption PresetOption   = new PresetFilesOption();
            PresetOption.DORMEVANDongle           = curDORMEVANDongle;
            PresetOption.Marker              = MarkFunction.MarkerOfSpectrumAnalyzer;
            PresetOption.DeltaMarker         = MarkFunction.DeltaMarkerOfSpectrumAnalyzer;
            PresetOption.LimitLine           = LimitLineFunction.LimitLines;

            // The DORMEVAN2012 reader checks the preset against this model's band, so the band is
            // built from the serial number first.
            if (Model.Return_Product_Name(((ComboBox)sender).Text) == Model.ProductName[(int)Model.AnalyzerName.DORMEVAN2012])
                DORMEVAN2012.FrequencyBand     = DORMEVAN2012.Frequency_Band_Initialize(((ComboBox)sender).Text);

            // The full path is settings folder + preset folder + device subfolder + the subfolder
            // chosen by iLastSettingIndex.
            PresetFiles.LoadPresetFiles.General.Read_Preset_File(SystemFolder.FoldersOperation.SettingsFolderPath  + SystemFolder.FoldersOperation.PresetFolderPath + strSubPath + SystemFolder.FoldersOperation.PresetSubFolderPath[iLastSettingIndex], ref PresetOption);

            // ------------------------------------------------------------------------------------
            Set_After_Preset();


            // Only the DORMEVAN2012 model rebuilds its amplitude table, from the band set above.
            // The amplitude index is then clamped to the new table.
            if (Model.Return_Product_Name(((ComboBox)sender).Text) == Model.ProductName[(int)Model.AnalyzerName.DORMEVAN2012])
            {
                // Built after the preset has been read and Set_After_Preset has run, so the table
                // reflects the loaded parameters and the band set earlier in this handler.
                DORMEVAN2012.AmplitudeArray    = DORMEVAN2012.Make_Amplitude_Array(curDORMEVANDongle);
                
                // Takes the dongle by reference because the amplitude index inside
                // curDORMEVANDongle is adjusted in place to fit the rebuilt table.
                DORMEVAN2012.Adjust_Amplitude_Index(ref curDORMEVANDongle);
            }
            // The panel's Tag holds the key of the second-function page now shown, so the same
            // page is redrawn with the new dongle's values.
            Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));

            // ------------------------------------------------------------------------------------
            // Change Text of button when preset file was loaded.
            btnSystem[btnSystem.Length - 1].Text = AllButtons.Return_Master_Switch_Button_Text(curDORMEVANDongle);

            // For the VSA2017 model, the pending command becomes ConfigDongle with sub-ID
            // 0x7FFF, the same pair Stop_DORMEVAN2015_Dongle uses to build its packet.
            if (Model.Return_Product_Name(((ComboBox)sender).Text) == Model.ProductName[(int)Model.AnalyzerName.VSA2017])
            {
                ID     = Convert.ToByte(CommandID.ConfigDongle);
                SubID  = 0x7FFF;
            }
            
            // ------------------------------------------------------------------------------------
            // Send parameter to dongle
            Send_Command_Process(curDORMEVANDongle);
        }


        //==============================================================
        // Dongle
        //==============================================================
        // Receive data thread 
        //=======================================================================
        private void Start_DORMEVAN2015_Receive_Data_Thread()
        {
            // The capture thread is a background thread at highest priority, so it does not hold
            // the process open and it is scheduled ahead of the UI while packets stream in.
            DORMEVAN2017CaptureIQThread              = new Thread(new ThreadStart(Run_DORMEVAN2017_Capture_IQ_Thread));
            DORMEVAN2017CaptureIQThread.IsBackground = true;
            DORMEVAN2017CaptureIQThread.Priority     = ThreadPriority.Highest;
            DORMEVAN2017CaptureIQThread.Start();


            // The refresh thread is a foreground thread. Close_DORMEVAN2015_Receive_Data_Thread must
            // stop it, or it will keep the process running.
            DORMEVAN2017RefreshChartThread              = new Thread(new ThreadStart(Run_DORMEVAN2017_Refresh_Chart));
            DORMEVAN2017RefreshChartThread.IsBackground = false;
            DORMEVAN2017RefreshChartThread.Priority     = ThreadPriority.BelowNormal;
            // Sets the refresh thread to a multithreaded apartment; its drawing is done on the UI
            // thread through BeginInvoke in any case.
            DORMEVAN2017RefreshChartThread.SetApartmentState(ApartmentState.MTA);
            DORMEVAN2017RefreshChartThread.Start();
        }

        /// <summary>
        /// Checks the 16-byte packet header: bytes 0 to 11 must all be zero, and bytes 14 and 15
        /// must hold the payload length as a little-endian value. For 500 points the length is 2000
        /// (0x07D0), so byte 14 must be 0xD0 and byte 15 must be 0x07. Bytes 12 and 13 are not
        /// checked here. If _rxBufferLength is below 16, only the bytes up to it are checked and
        /// the length test never runs.
        /// </summary>
        private bool Is_Correct_Packet(int _offset, int _rxBufferLength, byte[] _rxBuffer, ushort _dataLength)
        {
            for (int i = 0; i < _rxBufferLength; i++)
            {
                if (i < 12)
                    if (_rxBuffer[_offset + i] != 0x00)
                        return false;
               
                if (i == 15)
                {
                    if (_dataLength != Convert.ToUInt16(_rxBuffer[_offset + 14] + _rxBuffer[_offset + 15] * 256))
                        return false;
                    
                    break;
                }
            }
            return true;
        }
        //=======================================================================
        //=======================================================================
        public void Run_DORMEVAN2017_Capture_IQ_Thread()
        {
            // The loop below runs while this flag stays set;
            // Close_DORMEVAN2015_Receive_Data_Thread clears it to end the thread.
            bCaptureIQThread = true;

            int nBytesRead                        = 0;

            // A single zeroed OVERLAPPED structure is reused for every ReadFile call in the loop.
            Win32.OVERLAPPED ovlInfo              = new Win32.OVERLAPPED();


            
            // rxBuffer stays pinned while ReadFile writes into it; Close_DORMEVAN2015_Receive_Data_Thread
            // frees the handle once this thread has ended.
            hRxDataBufferObject = GCHandle.Alloc(rxBuffer, GCHandleType.Pinned);
            pRxDataBufferObject = hRxDataBufferObject.AddrOfPinnedObject();


            

            hIPointObject  = GCHandle.Alloc(iPhaseShiftPoint, GCHandleType.Pinned);
            pIPointObject  = hIPointObject.AddrOfPinnedObject();

            hQPointObject  = GCHandle.Alloc(qPhaseShiftPoint, GCHandleType.Pinned);
            pQPointObject  = hQPointObject.AddrOfPinnedObject();


            // Byte offset of the current packet slot inside rxBuffer; it moves forward only after
            // a packet has passed the header check.
            int    iRxOffset           = 0;
            // These parameters are copied once when the thread starts. A change to ptlTxPoints or
            // the demodulation mode takes effect only after the threads are restarted by
            // Send_DORMEVAN2015_Command_Process.
            ushort wPoints             = curDORMEVANDongle.VSA2017Para.ptlTxPoints;
            double fReferenceValue     = curDORMEVANDongle.VSA2017Para.ReferenceValue;
            bool   blReverseOfFre      = curDORMEVANDongle.VSA2017Para.ReverseFrequencyOfFFT;

            byte   bDemodulationMode   = curDORMEVANDongle.VSA2017Para.DemodulationMode;
            // Each packet is a 16-byte header plus 4 bytes per point; for 500 points that is 16 +
            // 2000 = 2016 bytes.
            int    iPacketLength       = curDORMEVANDongle.VSA2017Para.ptlTxPoints * 4 + 16;
            // Convert.ToUInt16 throws OverflowException if ptlTxPoints * 4 exceeds 65535, which
            // happens above 16383 points.
            ushort wDataLength         = Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.ptlTxPoints * 4);

            do
            {
                // The read goes straight into the pinned buffer at the current slot. A read is
                // accepted only when nBytesRead equals one whole packet. A short or empty read
                // leaves iRxOffset unchanged, so the next read lands in the same slot.
                Win32.Kernel.ReadFile(curDORMEVANDongle.USBDongleInfo.DeviceHandle, pRxDataBufferObject + iRxOffset, iPacketLength, ref nBytesRead, ref ovlInfo);
                

                if (nBytesRead == iPacketLength)
                {
                    
                    // A packet with a bad header is logged and dropped without moving iRxOffset,
                    // so the next read reuses the slot.
                    if (Is_Correct_Packet(iRxOffset, iPacketLength, rxBuffer, wDataLength) == true)
                    {
                        Console.WriteLine("*" + rxBuffer[iRxOffset + 12].ToString()  + " Addr:" + iRxOffset);

                        // Header byte 13 selects the payload type: 0x01 carries power values, 0x00
                        // carries raw I/Q samples. With any other value the per-point loop does
                        // nothing, but the completion block below still runs.
                        int iStage  = rxBuffer[iRxOffset + 13];
                        // The payload starts right after the 16-byte header.
                        int iOffset = iRxOffset + 16;

                        for (int i = 0; i < wPoints; i++)
                        {
                            
                            if (iStage == 0x01)
                            {

                                // Scan mode 0 processes every packet. Any other scan mode
                                // processes a packet only while SingleScanSwitchOn is set, and the
                                // completion block clears that flag, so a single scan consumes one
                                // packet.
                                if (curDORMEVANDongle.VSA2017Para.ScanMode == 0x00 || 
                                    (curDORMEVANDongle.VSA2017Para.ScanMode != 0x00 && SingleScanSwitchOn == true))
                                {
                                    // Each point is a 32-bit little-endian unsigned power, turned
                                    // into dB as 10*log10(x) minus the reference value plus the
                                    // amplitude offset. For example, x = 1,000,000 gives 60 dB,
                                    // and with reference 30 and offset 2 the result is 32. The
                                    // uint cast on the top byte keeps the sum from wrapping as an
                                    // int above 0x7FFFFFFF. A raw value of 0 yields negative
                                    // infinity.
                                    double currentPower = 10 * Math.Log10(rxBuffer[i * 4 + iOffset] + (rxBuffer[i * 4 + 1 + iOffset] * 256) + (rxBuffer[i * 4 + 2 + iOffset] * 256 * 256) + ((uint)rxBuffer[i * 4 + 3 + iOffset] * 256 * 256 * 256)) - fReferenceValue + curDORMEVANDongle.VSA2017Para.AmplitudeOffset;
                                    
                                   
                                    // While the waterfall is active, points feed only the
                                    // waterfall, and the trace, max hold, average and density are
                                    // left untouched.
                                    if (SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis] == true)
                                    {
                                        WaterfallFunction.Make_yWaterfall(currentPower, i, wPoints);
                                    }

                                    else
                                    {
                                        // The stored trace value is shifted up by the SA chart's
                                        // left-axis maximum, while the waterfall and density
                                        // receive the unshifted value.
                                        dblRawData[i] = currentPower + LeftAxisMaxValueOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA];
                                        
                                        // Must follow the store above, because Data_Processing
                                        // reads dblRawData at this index.
                                        Data_Processing(i);
                                        
                                        if (SpectralAnalysisNormalSeriesActiveFlag[1] == true)
                                        {
                                            DensityFunction.Make_yDensity(currentPower, i, wPoints, curDORMEVANDongle);
                                        }
                                    }                                    
                                }
                            }

                            else if (iStage == 0x00)
                            {
                                iPoint[i] = (short)(rxBuffer[i * 4 + iOffset] + (rxBuffer[i * 4 + 1 + iOffset] * 256));
                                qPoint[i] = (short)(rxBuffer[i * 4 + 2 + iOffset] + (rxBuffer[i * 4 + 3 + iOffset] * 256));
                            }
                        }

                        if (iStage == 0x00)
                        {
                            // With no demodulation selected, the I/Q block is turned into a
                            // spectrum by FFT, under the same scan-mode gating used for power
                            // packets.
                            if (bDemodulationMode == Convert.ToByte(DemodulationMode.Null))
                            {
                                if (curDORMEVANDongle.VSA2017Para.ScanMode == 0x00 || 
                                   (curDORMEVANDongle.VSA2017Para.ScanMode != 0x00 && SingleScanSwitchOn == true))
                                {
                                    // Writes into dblRawData, or into the waterfall and density,
                                    // just as the power-packet path does.
                                    FFT_Convert(iPoint, qPoint, dblRBW, ref dblRawData, blReverseOfFre);
                                }

                            }

                            else
                            {
                                // For the analog modes, the samples are rotated by the phase,
                                // demodulated, and then smoothed by the FIR filter into
                                // AnalogDemodulationData, which the refresh draws.
                                if (bDemodulationMode == Convert.ToByte(DemodulationMode.AM) || bDemodulationMode == Convert.ToByte(DemodulationMode.PM) || bDemodulationMode == Convert.ToByte(DemodulationMode.FM))
                                {
                                    if (curDORMEVANDongle.VSA2017Para.AutoPhaseShift == true)
                                    {
                                    }
                                    else
                                    {
                                        phase = curDORMEVANDongle.VSA2017Para.ShiftPhase;
                                    }

                                    // Fills iPhaseShiftPoint and qPhaseShiftPoint, the pinned
                                    // arrays that the eye diagram later reads by pointer.
                                    DSP.VSA2017.Make_IQ_Dephasing(iPoint, qPoint, wPoints, phase, ref iPhaseShiftPoint, ref qPhaseShiftPoint);

                                    double[] dblDemodulationData  = DSP.VSA2017.Excute_Analog_Demodulation((DemodulationMode)bDemodulationMode, iPhaseShiftPoint, qPhaseShiftPoint, wPoints);
                                    // The FIR input and its length both come from the demodulated
                                    // array, with the shared analog coefficient table.
                                    AnalogDemodulationData        = DSP.VSA2017.Excute_FIR_Module(DSP.VSA2017.AnalogDemodulationFIRCoefficient, DSP.VSA2017.AnalogDemodulationFIRCoefficient.Length, dblDemodulationData, dblDemodulationData.Length);

                                }

                                else if (bDemodulationMode == Convert.ToByte(DemodulationMode.BPSK) || bDemodulationMode == Convert.ToByte(DemodulationMode.QPSK) || bDemodulationMode == Convert.ToByte(DemodulationMode._8PSK) || bDemodulationMode == Convert.ToByte(DemodulationMode.GMSK) || bDemodulationMode == Convert.ToByte(DemodulationMode.MSK))
                                {

                                    if (curDORMEVANDongle.VSA2017Para.AutoPhaseShift == true)
                                    {
                                        // In automatic mode the phase is estimated from the
                                        // unrotated I/Q and the samples-per-symbol setting. The
                                        // derotated samples then give EVM, EVMPointVisible and
                                        // EVM_AVE for the charts.
                                        phase = DSP.VSA2017.Get_Phase_Of_Digital_Demodulation((DemodulationMode)bDemodulationMode, iPoint, qPoint, wPoints, Convert.ToInt32(curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol));
                                    }
                                    else
                                    {
                                        phase = curDORMEVANDongle.VSA2017Para.ShiftPhase;
                                    }

                                    DSP.VSA2017.Make_IQ_Dephasing(iPoint, qPoint, wPoints, phase, ref iPhaseShiftPoint, ref qPhaseShiftPoint);

                                    DSP.VSA2017.Calculate_EVM((DemodulationMode)bDemodulationMode, iPhaseShiftPoint, qPhaseShiftPoint, wPoints, ref EVM, ref EVMPointVisible, ref EVM_AVE);
                                }
                            }
                        }

                        // The completion block runs once per accepted packet in continuous mode,
                        // or only for the packet that consumed a single-scan request.
                        if (curDORMEVANDongle.VSA2017Para.ScanMode == 0x00 || 
                            (curDORMEVANDongle.VSA2017Para.ScanMode != 0x00 && SingleScanSwitchOn == true))
                        {
                            // Clearing the flag here makes a single scan stop after this packet.
                            SingleScanSwitchOn = false;

                            if (SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis] == true)
                            {
                                SpectrumAnalyzer.Waterfall.WaterfallFunction.Update_CurrentWaterfallIndex();
                            }

                            #region Channel Power

                            // Channel power is computed from the whole current trace in
                            // dblRawData.
                            SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.Calculate_ChannelPower(SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower, dblRawData);
                            #endregion Channel Power

                            #region Occupied Bandwidth
                            Calculate_OccupiedBandwidth_Of_Trace();
                            #endregion Occupied Bandwidth


                            // Set only after this packet's arrays have been filled; the refresh
                            // thread clears it before it draws.
                            bRefreshChart = true;
                        }

                        // Slots are used as a ring of RxBufferTotal packets. With 2016-byte
                        // packets and a total of 4 slots, the offsets run 0, 2016, 4032, 6048 and
                        // then wrap back to 0.
                        iRxOffset += iPacketLength;
                        if (iRxOffset >= iPacketLength * VSA2017VirtualCOM.RxBufferTotal)
                        {
                            iRxOffset = 0;
                        }
                    }
                    else
                    {
                        Console.WriteLine("xxxxxx - error");
                    }
                }
                
            } while (bCaptureIQThread == true);
            

        }

        //=======================================================================
        // Refresh the picture on the chart
        //=======================================================================
        private void Run_DORMEVAN2017_Refresh_Chart()
        {
            // Polls bRefreshChart in a loop until Close_DORMEVAN2015_Receive_Data_Thread clears
            // bRefreshChartThread.
            bRefreshChartThread = true;
            // This loop polls continuously and never sleeps between checks.
            do
            {
                if (bRefreshChart == true)
                {
                    // Cleared before the draw, so a packet that finishes during the draw sets the
                    // flag again and triggers one more redraw.
                    bRefreshChart = false;
                    // BeginInvoke runs the drawing on the UI thread, and EndInvoke blocks this
                    // thread until it has finished, so only one redraw is ever in flight. It
                    // passes curDORMEVANDongle as it stands at this moment.
                    EndInvoke(BeginInvoke(new DORMEVAN2015RefreshChartInvoke(DORMEVAN2015_Refresh_Chart), new object[] { curDORMEVANDongle }));
                }
            } while (bRefreshChartThread == true);
           
        }

        /// <summary>
        /// Copies the series named by the occupied-bandwidth settings into a fixed 1000-element
        /// array, then computes the bandwidth coordinates from it.
        /// </summary>
        private void Calculate_OccupiedBandwidth_Of_Trace()
        {
            if (OccupiedBandwidthIsEnable() == true)
            {
                double[] _dblRawData = new double[1000];

                Get_DataArray(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.SeriesIndex, ref _dblRawData);
                SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.Calculate_OccupiedBandwidth(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth, _dblRawData);
            }
        }

        /// <summary>
        /// The last two chart series are used as the two occupied-bandwidth markers. The last one
        /// goes to Coordinate[0] and the second-to-last to Coordinate[1]. Setting X0 equal to X1
        /// gives each shape zero width at that position.
        /// </summary>
        private void Locate_OccupiedBandwidth_Lines()
        {
            if (OccupiedBandwidthIsEnable() == true)
            {
                tchSpectralAnalysis.Series(tchSpectralAnalysis.SeriesCount - 1).asShape.X0 = Convert.ToDouble(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Coordinate[0]);
                tchSpectralAnalysis.Series(tchSpectralAnalysis.SeriesCount - 1).asShape.X1 = Convert.ToDouble(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Coordinate[0]);

                tchSpectralAnalysis.Series(tchSpectralAnalysis.SeriesCount - 2).asShape.X0 = Convert.ToDouble(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Coordinate[1]);
                tchSpectralAnalysis.Series(tchSpectralAnalysis.SeriesCount - 2).asShape.X1 = Convert.ToDouble(SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Coordinate[1]);
            }
        }

        /// <summary>
        /// Runs on the UI thread and copies the arrays shared with the capture thread into the
        /// charts.
        /// </summary>
        private void DORMEVAN2015_Refresh_Chart(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            ushort wPoints = _DORMEVANDongle.VSA2017Para.ptlTxPoints;

            byte bDemodulationMode = _DORMEVANDongle.VSA2017Para.DemodulationMode;            

            // With no demodulation selected, only the spectrum, density and waterfall charts are
            // fed; otherwise only the demodulation charts are.
            if (bDemodulationMode == Convert.ToByte(DemodulationMode.Null))
            {
                // spectral analysis

                #region Max Hold and Average and Limit Line 

                if (SpectralAnalysisNormalSeriesActiveFlag[2] == true)
                    tchSpectralAnalysis.Series(2).AddArray(wPoints, dblRawData);

                // Series 2 shows the raw trace, series 3 the average, and series 4 the max hold.
                if (SpectralAnalysisNormalSeriesActiveFlag[3] == true)
                    tchSpectralAnalysis.Series(3).AddArray(wPoints, dblAverageData);

                if (SpectralAnalysisNormalSeriesActiveFlag[4] == true)
                    tchSpectralAnalysis.Series(4).AddArray(wPoints, dblMaxData);
                #endregion Max Hold and Average

                #region Density
                if (SpectralAnalysisNormalSeriesActiveFlag[1] == true)
                {
                    // The density object is rebuilt on every call, even when the grid itself is
                    // not redrawn.
                    DensityFunction.Assign_to_yDensityObject();

                    // 200000 ticks is 20 ms, because a tick is 100 ns. Density and waterfall share
                    // oldTime, so when both flags are set the density branch resets the timer
                    // first, and the waterfall branch in the same call sees less than 20 ms and
                    // skips.
                    if (System.DateTime.Now.Ticks - oldTime.Ticks > 200000)
                    {
                        oldTime = DateTime.Now;
                        tchSpectralAnalysis.Series(1).asColorGrid.AddArrayXYZ(DensityFunction.xDensityObject, DensityFunction.yDensityObject, DensityFunction.zDensityObject);
                    }
                }
                #endregion Density

                #region Waterfall
                if (SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis] == true)
                {
                    WaterfallFunction.Assign_to_WaterfallObject();

                    if (System.DateTime.Now.Ticks - oldTime.Ticks > 200000)
                    {
                        oldTime = DateTime.Now;
                        tchWaterfallSpectralAnalysis.Series(0).asColorGrid.AddArrayXYZ(WaterfallFunction.xWaterfallObject, WaterfallFunction.yWaterfallObject, WaterfallFunction.zWaterfallObject);
                    }
                }
                #endregion Waterfall

                // Markers, the display area, the header and the bandwidth lines are refreshed only
                // when at least one of series 2, 3, 4 or 7 is active.
                if (SpectralAnalysisNormalSeriesActiveFlag[2] == true ||
                    SpectralAnalysisNormalSeriesActiveFlag[3] == true ||
                    SpectralAnalysisNormalSeriesActiveFlag[4] == true ||
                    SpectralAnalysisNormalSeriesActiveFlag[7] == true)
                {
                    Marks_Automatic_Tracking();
                    Update_Spectral_Analysis_TeeChart_Display_Area();

                    // The header shows the latest limit-line failure text; Data_Processing only
                    // ever overwrites that text with non-empty results and never clears it.
                    tchSpectralAnalysis.Header.Text.Clear();
                    if (LimitLineFailInfoString != string.Empty)
                        tchSpectralAnalysis.Header.Text.Add(LimitLineFailInfoString);



                    Locate_OccupiedBandwidth_Lines();
                }
            }

            else
            {
                #region Analog Demodulation

                if (DemodulationSeriesActiveFlag[0] == true)
                {
                    tchIQRawData.Series(0).AddArray(wPoints, iPoint);
                    tchIQRawData.Series(1).AddArray(wPoints, qPoint);
                }

                if (DemodulationSeriesActiveFlag[1] == true)
                {
                    if (bDemodulationMode == Convert.ToByte(DemodulationMode.AM) || bDemodulationMode == Convert.ToByte(DemodulationMode.PM) || bDemodulationMode == Convert.ToByte(DemodulationMode.FM))
                    {

                        // Uses the filtered array's own length rather than wPoints.
                        tchAnalogDemodulationData.Series(0).AddArray(AnalogDemodulationData.Length, AnalogDemodulationData);
                    }

                    else if (bDemodulationMode == Convert.ToByte(DemodulationMode.BPSK) || bDemodulationMode == Convert.ToByte(DemodulationMode.QPSK) || bDemodulationMode == Convert.ToByte(DemodulationMode._8PSK) || bDemodulationMode == Convert.ToByte(DemodulationMode.GMSK) || bDemodulationMode == Convert.ToByte(DemodulationMode.MSK))
                    {
                        tchIQPhaseShift.Series(0).AddArray(wPoints, iPhaseShiftPoint);
                        tchIQPhaseShift.Series(1).AddArray(wPoints, qPhaseShiftPoint);
                        
                    }
                }
                #endregion Analog Demod

                #region EVM
                // EVM
                if (DemodulationSeriesActiveFlag[2] == true)
                {
                    // The EVM scatter is rebuilt on every draw. Only points marked visible are
                    // added, with the sample index as x and colour 0xFFFF.
                    tchEVM.Series(0).Clear();
                    for (int i = 0; i < EVM.Length; i++)
                    {
                        if (EVMPointVisible[i] == true)
                            tchEVM.Series(0).AddXY(Convert.ToDouble(i), EVM[i], string.Empty, Convert.ToUInt32(0xFFFF));
                    }

                    // The average EVM line is drawn with wPoints values.
                    tchEVM.Series(1).AddArray(wPoints, EVM_AVE);

                    Update_EVM_TeeChart_Display_Area();
                }
                #endregion EVM

                #region Eye
                // EYE
                if (DemodulationSeriesActiveFlag[3] == true)
                {
                    int iEyeDataIndex                          = 0;
                    int iEyeDisplayLength                      = curDORMEVANDongle.VSA2017Para.SymbolDisplayNumberOfDigitalDemodulation;
                    // iEyeInterval is the byte size of one segment, since Marshal.Copy below works
                    // on a byte-offset pointer.
                    int iEyeInterval                           = iEyeDisplayLength * 8; // 8 = sizeof(double)

                    int iInitializeEyeIndex                    = 0;
                    for (int i = 1; i < wPoints; i++)
                    {
                        if (iPhaseShiftPoint[i] >= 0 && iPhaseShiftPoint[i - 1] < 0)
                        {
                            iInitializeEyeIndex = i;
                            break;
                        }
                    }
                    // Converts the sample index into a byte offset, at 8 bytes per double.
                    iInitializeEyeIndex *= 8;


                    double[] dblEyeData = new double[iEyeDisplayLength];


                    for (int i = 0; i < (wPoints - iInitializeEyeIndex / 8) / iEyeDisplayLength; i++)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(pIPointObject + i * iEyeInterval + iInitializeEyeIndex, dblEyeData, 0, iEyeDisplayLength);
                        tchEye.Series(iEyeDataIndex++).AddArray(iEyeDisplayLength, dblEyeData);

                        System.Runtime.InteropServices.Marshal.Copy(pQPointObject + i * iEyeInterval + iInitializeEyeIndex, dblEyeData, 0, iEyeDisplayLength);
                        tchEye.Series(iEyeDataIndex++).AddArray(iEyeDisplayLength, dblEyeData);
                    }
                }
                #endregion Eye

                #region Constellation
                // Constellation
                if (DemodulationSeriesActiveFlag[4] == true)
                {
                    // The full rotated constellation is drawn first; EVM-visible points are then
                    // added on top of it in series 1.
                    tchConstellation.Series(0).AddArray(wPoints, qPhaseShiftPoint, iPhaseShiftPoint);

                    tchConstellation.Series(1).Clear();

                    for (int i = 0; i < EVM.Length; i++)
                    {
                        if (EVMPointVisible[i] == true)
                            tchConstellation.Series(1).AddXY(iPhaseShiftPoint[i], qPhaseShiftPoint[i], string.Empty, Convert.ToUInt32(0x9768ED));
                    }
                    Update_Constellation_TeeChart_Display_Area();
                }
                #endregion Constellation
            }
        }

        /// <summary>
        /// Returns block _index of _length consecutive values. For example, _index 2 and _length 20
        /// return elements 40 to 59.
        /// </summary>
        private double[] Get_Eye_Series(double[] iqPoint, int _index, int _length)
        {
            double[] _eye = new double[_length];

            for (int i = 0; i < _length; i++)
            {
                _eye[i] = iqPoint[i + _index * _length];
            }

            return _eye;
        }

        //=======================================================================
        // Close receive data thread
        //=======================================================================
        private void Close_DORMEVAN2015_Receive_Data_Thread(byte _mode)
        {
            // The refresh thread is stopped first, then the capture thread. Each stop clears its
            // loop flag before Abort, and the code waits until the thread has ended before going
            // on.
            bRefreshChartThread = false;

            if (DORMEVAN2017RefreshChartThread != null)
            {
                if (DORMEVAN2017RefreshChartThread.ThreadState != System.Threading.ThreadState.Aborted)
                {
                    // Each thread is aborted and then polled every 1 ms until it has ended,
                    // before the next step runs.
                    DORMEVAN2017RefreshChartThread.Abort();
                    while (DORMEVAN2017RefreshChartThread.IsAlive)
                    {
                        Common.Function.Delay(1);
                    }
                }
            }

            bCaptureIQThread = false;

            if (DORMEVAN2017CaptureIQThread != null)
            {

                if (DORMEVAN2017CaptureIQThread.ThreadState != System.Threading.ThreadState.Aborted)
                {
                    DORMEVAN2017CaptureIQThread.Abort();
                    while (DORMEVAN2017CaptureIQThread.IsAlive)
                    {
                        Common.Function.Delay(1);
                    }
                }

            }

            // The rx buffer's pin is released only after the capture thread is gone, so ReadFile
            // can no longer write into it through the raw pointer.
            if (hRxDataBufferObject.IsAllocated)
                hRxDataBufferObject.Free();
            
        }
        //=======================================================================
        // Set parameter to dongle
        //=======================================================================
        private void Send_DORMEVAN2015_Command_Process(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle, byte _ID, ushort _SubID)
        {
            //===================================================================
            //  For DORMEVAN2015
            // stop DORMEVAN2015 dongle
            
            Stop_DORMEVAN2015_Dongle(_DORMEVANDongle);

            // close receive data thread
            Close_DORMEVAN2015_Receive_Data_Thread(byte.MaxValue);
            

           
            // The FFT window is rebuilt from the RBW window setting before the threads restart, so
            // FFT_Convert uses the new window.
            dblRBW = DSP.VSA2017.Make_FFT_FIR(_DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT);

            // dongle initialization

            Dongle_Launch_Initialize(_DORMEVANDongle);

            //===================================================================
            #region Command Process
            ushort wLength;
            // Builds the packet into the form's txBuffer and returns how many bytes of it to send.
            wLength = VSA2017VirtualCOM.Make_Command_Packet(_DORMEVANDongle, _ID, _SubID, ref txBuffer);

          
            // The StreamWriter replaces command.txt on every send, so the file always holds the
            // parameters of the latest command.
            Write_Para_to_File(SystemFolder.FoldersOperation.MasterFolderPath + "\\command.txt", _DORMEVANDongle);

            //write to dongle
            if (Send_DORMEVAN2015_Command_Packet(_DORMEVANDongle.USBDongleInfo.DeviceHandle, txBuffer, wLength) != 0)
            {
                // A non-zero WriteFile result leads to reading the acknowledgement into rxBuffer.
                // rxBuffer is free here because the capture thread was closed above.
                ushort wErrorType = Analyse_Ack_Packet(_DORMEVANDongle.USBDongleInfo.DeviceHandle, _ID, rxBuffer);

                Display_Message(Return_DORMEVAN2015_Error_Text(wErrorType));
            }
            
            #endregion Command Process

            //===================================================================
            //  For DORMEVAN2015
            //  Receive data thread
            

            if ((_DORMEVANDongle.VSA2017Para.ptlMode & 0x8000) != 0x0000)
                Start_DORMEVAN2015_Receive_Data_Thread();
        }



        // write to the files
        private void Write_Para_to_File(string _FilePath, DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            StreamWriter sw;
            // Writes one "name;value" line per parameter; the mode is written in lowercase hex
            // without a prefix, so 0x8003 is written as "Mode;8003".
            sw = new StreamWriter(_FilePath);

            sw.WriteLine("Freq;" + _DORMEVANDongle.VSA2017Para.ptlFrequency);
            sw.WriteLine("Step;" + _DORMEVANDongle.VSA2017Para.ptlStepFrequency);
            sw.WriteLine("Point;" + _DORMEVANDongle.VSA2017Para.ptlPoints);
            sw.WriteLine("Mode;" + Convert.ToString(_DORMEVANDongle.VSA2017Para.ptlMode, 16));
            sw.WriteLine("Main Interval;" + _DORMEVANDongle.VSA2017Para.ptlMainPeriod);
            sw.WriteLine("ADC Prescaler;" + _DORMEVANDongle.VSA2017Para.ptlADCTrgoPrescaler);
            sw.WriteLine("ADC Interval;" + _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod);
            sw.WriteLine("sample buffer;" + _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize);
            sw.WriteLine("tx points;" + _DORMEVANDongle.VSA2017Para.ptlTxPoints);

            sw.WriteLine("cic loop count;" + _DORMEVANDongle.VSA2017Para.ptlCICLoopCount);
            sw.WriteLine("cic delay count;" + _DORMEVANDongle.VSA2017Para.ptlCICDelayCount);
            sw.WriteLine("cic shift count;" + _DORMEVANDongle.VSA2017Para.ptlCICShiftCount);
            sw.WriteLine("rbw table index;" + _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex);
            sw.WriteLine("vbw table index;" + _DORMEVANDongle.VSA2017Para.ptlVBWTableIndex);

            sw.WriteLine("attn;" + _DORMEVANDongle.VSA2017Para.ptlAttn);
            sw.WriteLine("amp pin;" + _DORMEVANDongle.VSA2017Para.ptlSetAmplitudePin);

            sw.WriteLine("vgc;" + _DORMEVANDongle.VSA2017Para.ptlVGCPara);
            
            sw.WriteLine("dds variable;" + _DORMEVANDongle.VSA2017Para.ptlDDSVariable);
            sw.WriteLine("dds inc;" + _DORMEVANDongle.VSA2017Para.ptlDDSIncrement);
            sw.WriteLine("dds number;" + _DORMEVANDongle.VSA2017Para.ptlDDSNumber);

            sw.WriteLine("max2112 xtal;" + _DORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister);
            sw.WriteLine("max2112 lowpass;" + _DORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister);
            sw.WriteLine("max2112 control;" + _DORMEVANDongle.VSA2017Para.ptlMax2112ControlRegister);
            sw.WriteLine("pll delay timer;" + _DORMEVANDongle.VSA2017Para.ptlPllDelayPeriod);
            sw.WriteLine("sample index;" + _DORMEVANDongle.VSA2017Para.ptlSampleIndex);

            // Close flushes the buffered lines and releases the file.
            sw.Close();
        }



        private void FFT_Convert(short[] _iPoint, short[] _qPoint, double[] _FIR, ref double[] _RawData, bool _blReverse)
        {
            Complex[] xk  = new Complex[DongleParameter.VSA2017.FFTCaculationPoints];

            for (int i = 0; i < DongleParameter.VSA2017.FFTCaculationPoints; i++)
            {
                xk[     i] = new Complex(_qPoint[i] * _FIR[i], _iPoint[i] * _FIR[i]);
            }


            Complex[] Xk = DSP.VSA2017.FFT_Formula(xk, DongleParameter.VSA2017.FFTCaculationPoints);

            for (int i = 0; i < DongleParameter.VSA2017.FFTDisplayPoints; i++)
            {
                int j = i;
                if (_blReverse == true)
                {
                    // Reverse order mirrors the bin index from the end of the transform; with 1024
                    // calculation points, display index 0 reads bin 1023.
                    j = DongleParameter.VSA2017.FFTCaculationPoints - 1 - i;
                }

                // Uses 20*log10 because this value is a magnitude, not a power. A magnitude of
                // 1000 gives 60 dB before the reference value and the offset are applied.
                double currentPower = 20 * Math.Log10(Xk[j].Magnitude) - curDORMEVANDongle.VSA2017Para.ReferenceValue + curDORMEVANDongle.VSA2017Para.AmplitudeOffset;
                

                if (SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis] == true)
                {
                    WaterfallFunction.Make_yWaterfall(currentPower, i, DongleParameter.VSA2017.FFTDisplayPoints);
                }
                else
                {
                    // Applies the same left-axis shift and the same trace, waterfall and density
                    // routing as the power-packet path in the capture thread.
                    dblRawData[i] = currentPower + LeftAxisMaxValueOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA];
                    Data_Processing(i);

                    if (SpectralAnalysisNormalSeriesActiveFlag[1] == true)
                    {
                        DensityFunction.Make_yDensity(currentPower, i, DongleParameter.VSA2017.FFTDisplayPoints, curDORMEVANDongle);
                    }
                }
            }
        }



        // Initial data 
        private void DataArray_Initialize()
        {
            // Resets both the max-hold and the running-average history.
            MaxDataArray_Initialize();
            AverageDataArray_Initialize();
        }

        private void MaxDataArray_Initialize()
        {
            for (int i = dblMaxData.GetLowerBound(0); i < dblMaxData.Length; i++)
            {
                // double.MinValue marks "no data yet", so the first Math.Max in Data_Processing
                // takes the new value.
                dblMaxData[i] = double.MinValue;
            }
        }
        private void AverageDataArray_Initialize()
        {
            for (int i = dblAverageArray.GetLowerBound(0); i <= dblAverageArray.GetUpperBound(0); i++)
            {
                for (int j = dblAverageArray.GetLowerBound(1); j <= dblAverageArray.GetUpperBound(1); j++)
                {
                    // Slots holding double.MinValue are skipped by the averaging in
                    // Data_Processing, so a partly filled history is averaged over its filled
                    // slots only.
                    dblAverageArray[i, j] = double.MinValue;
                }
            }

            for (int i = intAverageArrayDPTR.GetLowerBound(0); i < intAverageArrayDPTR.Length; i++)
            {
                // Each point's write pointer is reset to slot 0.
                intAverageArrayDPTR[i] = 0;
            }
        }

        //===================================================================================================================
        // Data processing
        private void Data_Processing(int _DataIndex)
        {
            // Max hold
            if (SpectralAnalysisNormalSeriesActiveFlag[4] == true)
                dblMaxData[_DataIndex] = Math.Max(dblMaxData[_DataIndex], dblRawData[_DataIndex]);

            // Average
            if (SpectralAnalysisNormalSeriesActiveFlag[3] == true)
            {
                // Each point keeps a circular history of AverageArrayLength values. The pointer
                // advances with wrap-around, so with a length of 4 it runs 0, 1, 2, 3 and then
                // back to 0.
                dblAverageArray[_DataIndex, intAverageArrayDPTR[_DataIndex]]       = dblRawData[_DataIndex];
                intAverageArrayDPTR[_DataIndex]                                    = Common.Function.Variable_Increament_with_Loop(intAverageArrayDPTR[_DataIndex], 0, Constant.AverageArrayLength - 1, 1);

                double _ave                                                        = 0;
                int    _index                                                      = 0;
                for (int j = 0; j < Constant.AverageArrayLength; j++)
                {
                    if (dblAverageArray[_DataIndex, j] > double.MinValue)
                    {
                        _ave += dblAverageArray[_DataIndex, j];
                        _index++;
                    }
                }

                // Divides by the number of filled slots. For example, -50 and -52 with two empty
                // slots give -51. A value of negative infinity is below MinValue and is skipped,
                // so if every slot is skipped the result is 0/0, which is NaN.
                dblAverageData[_DataIndex]                                         = _ave / _index;
            }


            // Limit Line
            if (LimitLineFunction.IsLimitLineValid(LimitLineFunction.LimitLines) == true && 
                SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.TestResult] == true)
            {
                // Each point is tested against the limit lines; only a non-empty result replaces
                // the stored text, so the text shows the last failure found.
                string strLimitLineResult = Get_LimitLine_Result_String(dblRawData[_DataIndex], _DataIndex, LimitLineFunction.LimitLines);

                if (strLimitLineResult != string.Empty)
                {
                    LimitLineFailInfoString = strLimitLineResult;
                }
            }
        }

        //==============================================================
        // Dongle Function
        //===================================================================================================================
        private void Stop_DORMEVAN2015_Dongle(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Uses a local 100-byte buffer, so the form's txBuffer is left untouched.
            byte[] txBuffer = new byte[100];

            // Builds the same ConfigDongle packet with sub-ID 0x7FFF from the dongle's current
            // parameters.
            ushort wLength  = VSA2017VirtualCOM.Make_Command_Packet(_DORMEVANDongle, Convert.ToByte(CommandID.ConfigDongle), 0x7FFF, ref txBuffer);

            // Clears the top bit of byte 25 of the built packet before it is sent.
            txBuffer[25]    = Convert.ToByte(txBuffer[25] & 0x7F);

            // The result of the write is not checked here, and no acknowledgement is read.
            Send_DORMEVAN2015_Command_Packet(_DORMEVANDongle.USBDongleInfo.DeviceHandle, txBuffer, wLength);
        }





        //==============================================================
        // USB Command operation
        //===================================================================================================================
        private int Send_DORMEVAN2015_Command_Packet(IntPtr _handle, byte[] _txBuffer, ushort _txBufferSize)
        {


            Win32.OVERLAPPED ovlInfo = new Win32.OVERLAPPED();


            GCHandle h_TxDataBufferObject;
            IntPtr   p_TxDataBufferObject;

            // The buffer is pinned only for the duration of the write call and freed right after
            // it.
            h_TxDataBufferObject = GCHandle.Alloc(_txBuffer, GCHandleType.Pinned);
            p_TxDataBufferObject = h_TxDataBufferObject.AddrOfPinnedObject();




            int nBytesWritten    = 0;
            // Aborts and discards all pending transmit and receive data on the handle before
            // writing, so any unread bytes from the device are lost.
            Win32.Kernel.PurgeComm(_handle, Win32.Kernel.PURGE_TXABORT | Win32.Kernel.PURGE_RXABORT | Win32.Kernel.PURGE_TXCLEAR | Win32.Kernel.PURGE_RXCLEAR);




            // WriteFile's return value is passed back as is; the caller treats any non-zero value
            // as the signal to read an acknowledgement.
            int iResult = Win32.Kernel.WriteFile(_handle, p_TxDataBufferObject, _txBufferSize, ref nBytesWritten, ref ovlInfo);
            h_TxDataBufferObject.Free();
            return iResult;
        }
    }

}
