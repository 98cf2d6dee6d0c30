/*
 * Drives two generations of spectrum analyzer dongle from the main form and prepares the charts
 * that show their sweeps. Commands go straight to a DORMEVAN2012 dongle over USB, or as UART
 * packets in remote mode, and VSA2017 commands are handed to a separate routine. A background
 * thread reads DORMEVAN2012 data blocks and writes them, plus UnitOffset, into dblRawData. Once a
 * full sweep is in, channel power and occupied bandwidth are computed, and the form is refreshed
 * on the UI thread. The axis code sets UnitOffset and builds FrequencyArray, from which the
 * VSA2017 labels are made, so both must be done before data or labels for new settings are used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Timers;
using System.Threading;
using System.Globalization;
using System.Management;

using Timer = System.Timers.Timer;
using Unit;
using SpectrumAnalyzer;
using DongleParameter;
using CustomizeButtons;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        #region DORMEVAN2012 Method
        /// <summary>
        /// Picks a path from the product name derived from the serial number. A local DORMEVAN2012
        /// is switched to the new settings first, a remote one gets a UART Run or Stop packet, and
        /// a VSA2017 is passed on with the form's ID and SubID. Any other product gets nothing.
        /// </summary>
        private void Send_Command_Process(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
            {
                if (!bRemote)
                {
                    Protocol.DORMEVAN2012.ErrorType Error = Protocol.DORMEVAN2012.ErrorType.Everything_OK;
                    Error = Switch_Dongle(_DORMEVANDongle);

                    // Launch initialization happens only when the switch reported no error and Run
                    // is set, so a failed switch never starts a sweep.
                    if (Error == Protocol.DORMEVAN2012.ErrorType.Everything_OK)
                    {
                        if (_DORMEVANDongle.DORMEVAN2012Para.Run)
                        {
                            Dongle_Launch_Initialize(_DORMEVANDongle);
                        }
                    }


                    // The result text is shown whenever Run is set, whether it is a success or an
                    // error, while a local stop shows no message at all.
                    if (_DORMEVANDongle.DORMEVAN2012Para.Run)
                    {
                        Display_Message(Return_DORMEVAN2012_Error_Text(Error));
                    }
                }
                else
                {
                    if (_DORMEVANDongle.DORMEVAN2012Para.Run)
                    {
                        // Entry 0 of CommandString goes with the Run command and entry 1 with
                        // Stop, the same pairing Auto_Stop_Dongle uses.
                        CommandString = Protocol.DORMEVAN2012Adapter.CommandString[0];
                        // Only the Run packet carries the dongle info as its argument; Stop passes
                        // null.
                        Send_Uart_Packet_Command(UartTxBuffer, Protocol.DORMEVAN2012Adapter.CommandID.Run, new object[] { _DORMEVANDongle });
                    }
                    else
                    {
                        CommandString = Protocol.DORMEVAN2012Adapter.CommandString[1];
                        Send_Uart_Packet_Command(UartTxBuffer, Protocol.DORMEVAN2012Adapter.CommandID.Stop, null);
                    }
                }
            }
            else if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
            {
                Send_DORMEVAN2015_Command_Process(_DORMEVANDongle, ID, SubID);
            }
        }

        private void Auto_Stop_Dongle(ref DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            // Run is cleared for both generations, but only DORMEVAN2012 gets a stop sent from here;
            // ref makes the change reach the caller's variable.
            _DORMEVANDongle.DORMEVAN2012Para.Run = false;

            if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
            {
                // An open device handle means a local USB connection. The reception flag is
                // cleared before the stop call, so the receiver loop leaves after its current read
                // returns.
                if (_DORMEVANDongle.USBDongleInfo.DeviceHandle != IntPtr.Zero)
                {
                    bDORMEVAN2012ReceivingData = false;
                    Protocol.DORMEVAN2012API.Stop_Dongle(_DORMEVANDongle);
                }
                else
                {
                    // Without a handle, a stop goes out over UART only in remote mode; otherwise
                    // only the Run flag changes.
                    if (bRemote)
                    {
                        CommandString = Protocol.DORMEVAN2012Adapter.CommandString[1];
                        Send_Uart_Packet_Command(UartTxBuffer, Protocol.DORMEVAN2012Adapter.CommandID.Stop, null);
                    }
                }
            }
        }


        /// <summary>
        /// The flag is set before the thread check, so calling this while the thread is still alive
        /// keeps that thread looping instead of starting a second one.
        /// </summary>
        private void Start_DORMEVAN2012_Receiving_Data_Thread()
        {
            bDORMEVAN2012ReceivingData = true;
            if (DORMEVAN2012ReceivingDataThread == null || !DORMEVAN2012ReceivingDataThread.IsAlive)
            {
                DORMEVAN2012ReceivingDataThread = new Thread(Run_DORMEVAN2012_Receiving_Data_Thread);
                // As a background thread it does not keep the process alive once the form's
                // foreground threads end.
                DORMEVAN2012ReceivingDataThread.IsBackground = true;
                DORMEVAN2012ReceivingDataThread.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread. Each read gives a block's start index ID, its length and its
        /// values, which are written through a reference to Data[0] in a 61-element buffer. The
        /// handle is read from curDORMEVANDongle on every pass.
        /// </summary>
        private void Run_DORMEVAN2012_Receiving_Data_Thread()
        {
            int ID = 0;
            int DataLength = 0;
            double[] Data = new double[61];


            do
            {
                // A return value of 1 means a block arrived.
                byte result = Protocol.DORMEVAN2012API.Receive_Data_From_Dongle(curDORMEVANDongle.USBDongleInfo.DeviceHandle, ref ID, ref Data[0], ref DataLength);

                if (result == 1)
                {
                    // Processing runs on this worker thread, so it writes the shared buffers and
                    // calls Auto_Stop_Dongle from here rather than from the UI thread.
                    DORMEVAN_Processing(ID, DataLength, Data);
                    // BeginInvoke queues the refresh without waiting, so the next block may be
                    // written into the shared arrays while the form is still drawing this one.
                    this.BeginInvoke(new DORMEVAN2012TeeChartInvoke(DORMEVAN2012_Refresh_Form), ID);
                }
                else
                {
                    // Any other return value ends the loop, so a failed read stops reception until
                    // Start_DORMEVAN2012_Receiving_Data_Thread is called again.
                    bDORMEVAN2012ReceivingData = false;
                }
            } while (bDORMEVAN2012ReceivingData);
        }

        /// <summary>
        /// Clears the loop flag, then aborts the thread unless it is already aborted. It blocks,
        /// polling every millisecond, until the thread is no longer alive, so a new thread is never
        /// started while the old one is still reading.
        /// </summary>
        private void Close_DORMEVAN2012_Receiving_Data_Thread()
        {
            bDORMEVAN2012ReceivingData = false;
            if (DORMEVAN2012ReceivingDataThread != null)
            {
                if (DORMEVAN2012ReceivingDataThread.ThreadState != System.Threading.ThreadState.Aborted)
                {
                    DORMEVAN2012ReceivingDataThread.Abort();
                    while (DORMEVAN2012ReceivingDataThread.IsAlive)
                    {
                        Common.Function.Delay(1);
                    }
                }
            }
        }

        /// <summary>
        /// Resetting to zero starts a new sweep count, so Function_Processing waits for a full set
        /// of points again.
        /// </summary>
        private void DORMEVAN2012_DataArray_Initialize()
        {
            DataArrayMaxLength = 0;
        }

        /// <summary>
        /// Called after every block. Sweep-level results are computed only when DataArrayMaxLength
        /// equals the actual point count for the current Points setting.
        /// </summary>
        private void Function_Processing()
        {
            for (int i = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.GetLowerBound(0); i < SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.Length; i++)
            {
            }

            // A sweep counts as complete when the highest index received reaches the actual point
            // count. Only DORMEVAN2012_DataArray_Initialize resets the value, so after a full sweep
            // this branch runs again for every later block until that reset.
            if (DataArrayMaxLength == Protocol.DORMEVAN2012.Get_Actual_Points(curDORMEVANDongle.DORMEVAN2012Para.Points))
            {
                // In single-scan mode the first full sweep stops the dongle. Passing the field by
                // ref clears Run on curDORMEVANDongle itself and, for a USB dongle, clears the
                // reception flag so the worker loop ends.
                if (bSingleScan)
                {
                    Auto_Stop_Dongle(ref curDORMEVANDongle);
                }
                // channel power
                SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.Calculate_ChannelPower(SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower, dblRawData);
                // occupied bandwidth
                Calculate_OccupiedBandwidth_Of_Trace();
            }
        }

        /// <summary>
        /// Places one block into the sweep. Sample k of the block goes to index _ID + k, with
        /// UnitOffset added. For example, ID 120 with length 61 fills indices 120 to 180 and raises
        /// DataArrayMaxLength to at least 181.
        /// </summary>
        private void DORMEVAN_Processing(int _ID, int _DataLength, double[] _Data)
        {
            // Math.Max keeps the highest end index seen, so a block arriving out of order never
            // lowers the count that decides a complete sweep.
            DataArrayMaxLength = Math.Max(DataArrayMaxLength, _ID + _DataLength);

            for (int i = _ID; i < _ID + _DataLength; i++)
            {
                // No bounds check is made here, so _ID + _DataLength must not exceed the length of
                // dblRawData.
                dblRawData[i] = _Data[i - _ID] + UnitOffset;

                Data_Processing(i);
   
                //limit line check
                if (SpectrumAnalyzer.LimitLine.LimitLineFunction.IsLimitLineValid(SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines) && SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.TestResult])
                {
                    string text = Get_LimitLine_Result_String(dblRawData[i], i, SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines);
                    // Only a non-empty result replaces the stored text. Within a block the last
                    // failing point wins, and a passing point leaves the earlier failure text in
                    // place.
                    if (text != string.Empty)
                    {
                        LimitLineFailInfoString = text;
                    }
                }
            }
            // Runs once per block after all its samples are stored, so the completeness check sees
            // the updated maximum.
            Function_Processing();
        }
        #endregion

        #region Return Text
        /// <summary>
        /// Refresh paints the label at once. Stopping and then starting the timer restarts its
        /// period, so each new message stays visible for a full interval, counted from the latest
        /// message.
        /// </summary>
        private void Display_Message(string _MessageText)
        {
            lblMessage.Text = _MessageText;
            lblMessage.Refresh();

            Locate_Message_Display_Panel();
            pnlMessageDisplay.Visible = true;
            pnlMessageDisplay.BringToFront();
            tmrMessageDisplay.Stop();
            tmrMessageDisplay.Start();
        }
        #endregion

        #region Close Message Panel And LED

        /// <summary>
        /// The panel is not touched here; hiding it is posted to the form's thread with
        /// BeginInvoke.
        /// </summary>
        private void tmrMessageDisplay_Elapsed(object sender, EventArgs e)
        {
            this.BeginInvoke(new CloseMessagePanelInvoke(Close_Message_Panel));
        }

        private void Close_Message_Panel()
        {
            pnlMessageDisplay.Visible = false;
        }

        #endregion

        #region Return Error code info
        /// <summary>
        /// Maps each DORMEVAN2012 error to a user message. Several codes share a text, such as the
        /// frequency errors and the four command errors, and any value not listed gives "Unknown
        /// Error!".
        /// </summary>
        private string Return_DORMEVAN2012_Error_Text(Protocol.DORMEVAN2012.ErrorType _error)
        {
            switch (_error)
            {
                case Protocol.DORMEVAN2012.ErrorType.Everything_OK:
                    return "Command succeed!";
                case Protocol.DORMEVAN2012.ErrorType.Port_Fail:
                    return "USB port error!";
                case Protocol.DORMEVAN2012.ErrorType.CalibrationFile_Inexistence:
                    return "Can not find calibration file!";
                case Protocol.DORMEVAN2012.ErrorType.CalibrationFile_Format_Error:
                    return "Calibration file's format is wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Frequency_Error:
                    return "Frequency is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Step_Error:
                    return "Step is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Points_Error:
                    return "Scanning points is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.RBW_Error:
                    return "RBW is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Amplitude_Error:
                    return "Amplitude is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.SweepTime_Error:
                    return "Sweep time is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.ExternalAttenuator_Error:
                    return "External attenuator is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Frequency_Over_Band_Error:
                    return "Frequency is over band!";
                case Protocol.DORMEVAN2012.ErrorType.Frequency_Over_Bar_Error:
                    return "Frequency is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Calibration_Command_DataLength_Error:
                    return "Command is wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Calibration_Command_Format_Error:
                    return "Command is wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Calibration_Command_SubID_Error:
                    return "Command is wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Command_Format_Error:
                    return "Command is wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Dongle_Detached_Error:
                    return "Dongle has been detached!";
                case Protocol.DORMEVAN2012.ErrorType.Flash_Error:
                    return "Dongle's Flash is broken!";
                case Protocol.DORMEVAN2012.ErrorType.Frequency_850MHz_Rules_Error:
                    return "Frequency is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.Mode_Error:
                    return "Run mode is set wrong!";
                case Protocol.DORMEVAN2012.ErrorType.System_Busy:
                    return "Dongle is busy!";
                default:
                    return "Unknown Error!";
            }
        }

        /// <summary>
        /// Only success has a fixed text. Every other code becomes the name of the matching VSA2017
        /// error member, and a code with no member comes out as its number, since that is what enum
        /// ToString does.
        /// </summary>
        private string Return_DORMEVAN2015_Error_Text(ushort _errorCode)
        {
            switch (_errorCode)
            {
                case (ushort)Protocol.VSA2017VirtualCOM.ErrorType.Everything_OK:
                    return "Command succeed!";
                default:
                    return ((Protocol.VSA2017VirtualCOM.ErrorType)_errorCode).ToString();
            }
        }
        #endregion

        #region Spectral Analysis function

        #region Initialize
        /// <summary>
        /// Sets the default axis settings for each chart type. The axis setters derive each range
        /// from them: left minimum = maximum − increment × grid count, and bottom maximum = minimum
        /// + increment × grid count.
        /// </summary>
        private void TeeChart_Left_Axis_Initialize()
        {
            //spectral analysis left axis
            LeftAxisMaxValueOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA] = 90;
            // With a top of 90, the default spectrum range is 90 − 10 × 8 = 10 up to 90, in eight
            // divisions. For VSA2017 the top is later replaced in Set_Spectral_Analysis_Left_Axis.
            LeftAxisIncrementOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA] = 10;
            LeftAxisGridPenCountOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA] = 8;


            //digital demodulation left/bottom axis
            //IQ Raw Data
            LeftAxisMaxValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQRawData] = 20000;
            // The left axis runs 20000 − 4000 × 10 = −20000 to 20000, and the bottom axis runs 0
            // to 0 + 100 × 10 = 1000.
            LeftAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQRawData] = 4000;
            LeftAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQRawData] = 10;
            BottomAxisMinValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQRawData] = 0;
            BottomAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQRawData] = 100;
            BottomAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQRawData] = 10;

            //IQ Phase shift
            LeftAxisMaxValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQPhaseShift] = 20000;
            LeftAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQPhaseShift] = 4000;
            LeftAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQPhaseShift] = 10;
            BottomAxisMinValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQPhaseShift] = 0;
            BottomAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQPhaseShift] = 100;
            BottomAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.IQPhaseShift] = 10;

            //EVM
            LeftAxisMaxValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EVM] = 16000;
            // Gives a lopsided range of 16000 − 2000 × 10 = −4000 to 16000.
            LeftAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EVM] = 2000;
            LeftAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EVM] = 10;
            BottomAxisMinValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EVM] = 0;
            BottomAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EVM] = 100;
            BottomAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EVM] = 10;

            //Eye 
            LeftAxisMaxValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EyeDiagram] = 40000;
            // Gives 40000 − 8000 × 10 = −40000 to 40000.
            LeftAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EyeDiagram] = 8000;
            LeftAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EyeDiagram] = 10;
            BottomAxisMinValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EyeDiagram] = 0;
            BottomAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EyeDiagram] = 100;
            BottomAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.EyeDiagram] = 10;

            //Constellation
            LeftAxisMaxValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.Constellation] = 20000;
            LeftAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.Constellation] = 4000;
            LeftAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.Constellation] = 10;
            BottomAxisMinValueOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.Constellation] = -25000;
            // Centres the bottom axis: −25000 + 5000 × 10 = 25000, so both axes are symmetric
            // about zero.
            BottomAxisIncrementOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.Constellation] = 5000;
            BottomAxisGridPenCountOfDigitalDemodulation[(int)Constant.DigitalDemodulationChartType.Constellation] = 10;


            //analog demodulation left/bottom axis
            //IQ Raw Data
            LeftAxisMaxValueOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.IQRawData] = 20000;
            // The analog charts use the same ranges as the digital IQ charts: −20000 to 20000 on
            // the left and 0 to 1000 on the bottom.
            LeftAxisIncrementOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.IQRawData] = 4000;
            LeftAxisGridPenCountOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.IQRawData] = 10;
            BottomAxisMinValueOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.IQRawData] = 0;
            BottomAxisIncrementOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.IQRawData] = 100;
            BottomAxisGridPenCountOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.IQRawData] = 10;

            //AnalogDemodulation
            LeftAxisMaxValueOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.DemodData] = 20000;
            LeftAxisIncrementOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.DemodData] = 4000;
            LeftAxisGridPenCountOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.DemodData] = 10;
            BottomAxisMinValueOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.DemodData] = 0;
            BottomAxisIncrementOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.DemodData] = 100;
            BottomAxisGridPenCountOfAnalogDemodulation[(int)Constant.AnalogDemodulationChartType.DemodData] = 10;
        }

        /// <summary>
        /// Clears the text of every series placed after the normal ones, up to the display-area
        /// count, and treats each as a shape series.
        /// </summary>
        private void Spectral_Analysis_TeeChart_DisplayArea_Initialize(AxTeeChart.AxTChart _TeeChart)
        {
            for (int i = Constant.SpectralAnalysisNormalSeriesAmount; i < Constant.SpectralAnalysisNormalSeriesAmount + Constant.SpectralAnalysisDisplayAreaSeriesAmount; i++)
            {
                _TeeChart.Series(i).asShape.Text.Clear();
            }
        }

        private void Series_Active_Flag_Initialize()
        {
            // DORMEVAN_Processing reads this array on the receiver thread instead of asking the chart,
            // so it must mirror the chart's series.
            for (int i = 0; i < SpectralAnalysisNormalSeriesActiveFlag.Length; i++)
            {
                SpectralAnalysisNormalSeriesActiveFlag[i] = tchSpectralAnalysis.Series(i).Active;
            }
        }

        /// <summary>
        /// Series activity should change through this method so the cached flag read by the worker
        /// thread stays equal to the chart.
        /// </summary>
        private void Set_Series_Active_And_Flag(int _seriesIndex, bool _status)
        {
            tchSpectralAnalysis.Series(_seriesIndex).Active = _status;
            SpectralAnalysisNormalSeriesActiveFlag[_seriesIndex] = _status;
        }


        /// <summary>
        /// The IQ raw data type maps to the same chart control as in the digital lookup. Any index
        /// not listed returns null, which the axis setters below ignore.
        /// </summary>
        private AxTeeChart.AxTChart Get_Analog_Demodulation_Chart(int _CurrentChartIndexOfDemodulation)
        {
            switch (_CurrentChartIndexOfDemodulation)
            {
                case (int)Constant.AnalogDemodulationChartType.IQRawData:
                    return tchIQRawData;
                case (int)Constant.AnalogDemodulationChartType.DemodData:
                    return tchAnalogDemodulationData;
            }
            return null;
        }

        /// <summary>
        /// An index not listed returns null.
        /// </summary>
        private AxTeeChart.AxTChart Get_Digital_Demodulation_Chart(int _CurrentChartIndexOfDemodulation)
        {
            switch (_CurrentChartIndexOfDemodulation)
            {
                case (int)Constant.DigitalDemodulationChartType.IQRawData:
                    return tchIQRawData;
                case (int)Constant.DigitalDemodulationChartType.IQPhaseShift:
                    return tchIQPhaseShift;
                case (int)Constant.DigitalDemodulationChartType.EVM:
                    return tchEVM;
                case (int)Constant.DigitalDemodulationChartType.EyeDiagram:
                    return tchEye;
                case (int)Constant.DigitalDemodulationChartType.Constellation:
                    return tchConstellation;
            }
            return null;
        }

        /// <summary>
        /// The top of the VSA2017 amplitude axis is the amplitude setting plus the unit's
        /// additional value, and the span below it comes from the stored increment and grid count.
        /// For example, with a top of 0 and the defaults 10 and 8, the range is −80 to 0.
        /// </summary>
        private void Set_Spectral_Analysis_Left_Axis(AxTeeChart.AxTChart _TeeChart, DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            LeftAxisMaxValueOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA] = _DORMEVANDongle.VSA2017Para.Amplitude + _DORMEVANDongle.VSA2017Para.AdditionalValueForUnit;
            _TeeChart.Axis.Left.SetMinMax(LeftAxisMaxValueOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA] - LeftAxisIncrementOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA] * LeftAxisGridPenCountOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA],
                                          LeftAxisMaxValueOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA]);
            _TeeChart.Axis.Left.Increment = LeftAxisIncrementOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA];

            // The subheader shows the axis top with up to five decimals, plus the unit name picked
            // by AmplitudeUnitIndex.
            _TeeChart.SubHeader.Text[0] = Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Amplitude] + _TeeChart.Axis.Left.Maximum.ToString("0.#####") + " [" + Unit.UnitConversion.AmplitudeUnit[_DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex] + "]";
        }

        /// <summary>
        /// Applies the stored settings for chart type _index; a null chart does nothing.
        /// </summary>
        private void Set_Digital_Demodulation_Diagram_Axis(AxTeeChart.AxTChart _TeeChart, int _index)
        {
            if (_TeeChart != null)
            {
                _TeeChart.Axis.Left.SetMinMax(LeftAxisMaxValueOfDigitalDemodulation[_index] - LeftAxisIncrementOfDigitalDemodulation[_index] * LeftAxisGridPenCountOfDigitalDemodulation[_index],
                                                              LeftAxisMaxValueOfDigitalDemodulation[_index]);
                _TeeChart.Axis.Left.Increment = LeftAxisIncrementOfDigitalDemodulation[_index];
                _TeeChart.Axis.Bottom.SetMinMax(BottomAxisMinValueOfDigitalDemodulation[_index], BottomAxisMinValueOfDigitalDemodulation[_index] + BottomAxisIncrementOfDigitalDemodulation[_index] * BottomAxisGridPenCountOfDigitalDemodulation[_index]);
                _TeeChart.Axis.Bottom.Increment = BottomAxisIncrementOfDigitalDemodulation[_index];
            }
        }

        /// <summary>
        /// Uses the same formulas as the digital version, but with the analog setting arrays.
        /// </summary>
        private void Set_Analog_Demodulation_Diagram_Axis(AxTeeChart.AxTChart _TeeChart, int _index)
        {
            if (_TeeChart != null)
            {
                _TeeChart.Axis.Left.SetMinMax(LeftAxisMaxValueOfAnalogDemodulation[_index] - LeftAxisIncrementOfAnalogDemodulation[_index] * LeftAxisGridPenCountOfAnalogDemodulation[_index],
                                                              LeftAxisMaxValueOfAnalogDemodulation[_index]);
                _TeeChart.Axis.Left.Increment = LeftAxisIncrementOfAnalogDemodulation[_index];
                _TeeChart.Axis.Bottom.SetMinMax(BottomAxisMinValueOfAnalogDemodulation[_index], BottomAxisMinValueOfAnalogDemodulation[_index] + BottomAxisIncrementOfAnalogDemodulation[_index] * BottomAxisGridPenCountOfAnalogDemodulation[_index]);
                _TeeChart.Axis.Bottom.Increment = BottomAxisIncrementOfAnalogDemodulation[_index];
            }
        }
        #endregion

        #region Create X Axis
        /// <summary>
        /// Cuts the fractional part to _DecimalLength digits after the current culture's decimal
        /// separator, without rounding. For example, with ".", "12.3456" and 2 give index 2 and
        /// length min(5, 7) = 5, so "12.34". A string with no separator, or a length equal to
        /// MaxDecimalNumbers, comes back unchanged.
        /// </summary>
        private string Keep_Decimal_Place(string _inString, int _DecimalLength)
        {
            if (_DecimalLength == Constant.MaxDecimalNumbers)
            {
                return _inString;
            }

            string strTemp = string.Empty;

            string decimalChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            int index = _inString.IndexOf(decimalChar, 0);

            if (index == -1)
            {
                strTemp = _inString;
            }
            else
            {
                int len = Math.Min(index + _DecimalLength + 1, _inString.Length);
                strTemp = _inString.Substring(0, len);
            }

            return strTemp;
        }

        /// <summary>
        /// Rebuilds FrequencyArray with one entry per display point, as frequency ×
        /// FrequencyResolutionRatio converted to ulong. A product that matches neither branch
        /// leaves the list empty.
        /// </summary>
        private void Create_Frequency_Array(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            FrequencyArray.Clear();

            double dblStartFrequency = 0;
            double dblStep = 0;
            double dblSpan = 0;
            uint FFTPoints = 0;
            double dblCenterFrequency = 0;

            if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
            {
                // The DORMEVAN2012 start frequency is scaled by 10 here and in
                // Create_Spectral_Analysis_TeeChart_Axis; the two must stay in step.
                dblStartFrequency = Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
                dblStep = _DORMEVANDongle.DORMEVAN2012Para.Step;
                FFTPoints = _DORMEVANDongle.DORMEVAN2012Para.Points;

                // Each point i sits at start + step × i.
                for (uint i = 0; i < FFTPoints; i++)
                {
                    FrequencyArray.Add(Convert.ToUInt64((dblStartFrequency + dblStep * i) * DongleParameter.VSA2017.FrequencyResolutionRatio));
                }
            }
            else if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
            {
                const uint LabelCount = 11; //[0, 1, 2, 3, 4,.........., 10]

                dblStartFrequency = Convert.ToDouble(_DORMEVANDongle.VSA2017Para.StartFrequency);

                // In PLL mode the points are evenly stepped by ptlStepFrequency, with ptlPoints
                // entries.
                if (DongleParameter.VSA2017.Get_Dongle_Working_Mode(_DORMEVANDongle) == DongleParameter.VSA2017.DongleWorkingMode.PLL)
                {
                    FFTPoints = _DORMEVANDongle.VSA2017Para.ptlPoints;

                    dblStep = Convert.ToDouble(_DORMEVANDongle.VSA2017Para.ptlStepFrequency);

                    for (uint i = 0; i < FFTPoints; i++)
                    {
                        FrequencyArray.Add(Convert.ToUInt64((dblStartFrequency + dblStep * i) * DongleParameter.VSA2017.FrequencyResolutionRatio));
                    }
                }
                else //FFT mode
                {
                    // In FFT mode, FFTDisplayPoints points cover the span from the start
                    // frequency, so the step is span / (points − 1).
                    dblSpan = Convert.ToDouble(_DORMEVANDongle.VSA2017Para.SpanFrequency);
                    FFTPoints = DongleParameter.VSA2017.FFTDisplayPoints;
                    dblCenterFrequency = Convert.ToDouble(_DORMEVANDongle.VSA2017Para.CenterFrequency);

                    dblStep = dblSpan / Convert.ToDouble(FFTPoints - 1);
                    uint labelIndex = 0;
                    double point = 0.0f;

                    for (uint i = 0; i < FFTPoints; i++)
                    {
                        // Every (points − 1) / 10 points, using integer division, the value is
                        // recomputed exactly as start + span / 10 × labelIndex, so error from
                        // repeated adding cannot build up past one tenth. With 1001 points,
                        // indices 0, 100, …, 1000 are exact, and the points in between add the
                        // step to the last one.
                        if (i == ((FFTPoints - 1) / (LabelCount - 1)) * labelIndex)
                        {
                            point = dblStartFrequency + dblSpan / (LabelCount - 1) * labelIndex;
                            FrequencyArray.Add(Convert.ToUInt64(point * DongleParameter.VSA2017.FrequencyResolutionRatio));
                            labelIndex++;                           
                        }
                        else
                        {
                            point += dblStep;
                            FrequencyArray.Add(Convert.ToUInt64(point * DongleParameter.VSA2017.FrequencyResolutionRatio));
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Builds one label per FrequencyArray entry. Each stored value is divided by the
        /// resolution ratio and written in _Unit, and an entry of ulong.MaxValue gives a blank
        /// label.
        /// </summary>
        private string[] Create_Frequency_Label(List<ulong> _FrequencyArray, string _Unit, int _LabelSpan)
        {
            string[] Lable = new string[_FrequencyArray.Count];

            bool IsStringLengthOver = false;

            for (int i = 0; i < _FrequencyArray.Count; i++)
            {
                if (_FrequencyArray[i] == ulong.MaxValue)
                {
                    Lable[i] = " ";
                }
                else
                {
                    Lable[i] = Keep_Decimal_Place(Convert.ToString(Unit.UnitConversion.ReturnValueWithUnit(Convert.ToDouble(FrequencyArray[i]) / Convert.ToDouble(DongleParameter.VSA2017.FrequencyResolutionRatio), _Unit)), Constant.MaxDecimalNumbers);
                }

                // Every _LabelSpan-th index is an axis tick, and i / _LabelSpan is its tick
                // number. _LabelSpan must be positive, since zero throws at the modulo.
                int modIndex = i % _LabelSpan;

                if (modIndex == 0)
                {
                    int index = i / _LabelSpan;

                    // Ticks 0, 5 and 10 are never tested or blanked. If any other tick label is
                    // longer than MaxLabelLength, every other tick label is blanked in the second
                    // pass, leaving only the start, middle and end labels. With a span of 100,
                    // indices 0, 500 and 1000 keep their text.
                    if (index != 0 && index != 5 && index != 10)
                    {
                        if (Lable[i].Length > Constant.MaxLabelLength)
                        {
                            IsStringLengthOver = true;
                        }
                    }
                }
            }
            if (IsStringLengthOver)
            {
                for (int i = Lable.GetLowerBound(0); i < Lable.Length; i++)
                {
                    int modIndex = i % _LabelSpan;

                    if (modIndex == 0)
                    {
                        int index = i / _LabelSpan;

                        if (index != 0 && index != 5 && index != 10)
                        {
                            Lable[i] = " ";
                        }
                    }
                }
            }
            return Lable;
        }
        #endregion

        #region Spectral Analysis Chart Axis
        /// <summary>
        /// Only Normal mode is handled; other modes leave the chart as it is. The x axis is drawn
        /// from label-only null points (or custom labels on the waterfall chart), and the left axis
        /// range is set from the amplitude settings.
        /// </summary>
        private void Create_Spectral_Analysis_TeeChart_Axis(AxTeeChart.AxTChart _TeeChart, Constant.SpectralAnalysisMode _TeeChartMode, DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            if (_TeeChartMode == Constant.SpectralAnalysisMode.Normal)
            {
                if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                {
                    // Span starts at ulong.MaxValue, and every value is passed by ref, so
                    // Calculate_Frequency can change start, step and point count before they are
                    // used below.
                    ulong StartFrequency = Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
                    ulong StopFrequency = 0;
                    ulong CenterFrequency = 0;
                    ulong Span = ulong.MaxValue;
                    ulong Step = Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.Step);
                    uint TotalPoints = _DORMEVANDongle.DORMEVAN2012Para.Points;

                    DongleParameter.DORMEVAN2012.Calculate_Frequency(ref StartFrequency, ref StopFrequency, ref CenterFrequency, ref Span, ref Step, ref TotalPoints, DongleParameter.DORMEVAN2012.FrequencyBand);

                    // The display unit is chosen from the start frequency alone, and every tick
                    // label is written in it.
                    string FrequencyUnit = Unit.UnitConversion.ReturnPerfertUnit(SecondFunctionButtonInfo.Unit.Frequency, StartFrequency);

                    // An even count is raised by one, so the axis maximum minus one is the last
                    // point index.
                    if (TotalPoints % 2 != 1)
                    {
                        TotalPoints = TotalPoints + 1;
                    }

                    //=== x axis start ===//
                    _TeeChart.Axis.Bottom.SetMinMax(0, TotalPoints);
                    // With TotalPoints 1001 the increment is (1001 - 1 - 0) / 10 = 100, giving
                    // ticks 0, 100, …, 1000. The loop below labels each tick with start + tick *
                    // step, as FrequencyArray is made, so the last tick of an even count (400 on
                    // the axis of 401) gets its frequency though the list ends one point before.
                    _TeeChart.Axis.Bottom.Increment = (_TeeChart.Axis.Bottom.Maximum - 1 - _TeeChart.Axis.Bottom.Minimum) / 10; // 10 division of x axis

                    _TeeChart.Series((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.SpectralAnalysis).Clear();

                    // One null point per tick carries only a label, so the spectrum series shows
                    // the frequency text without plotting a value.
                    for (int i = (int)_TeeChart.Axis.Bottom.Minimum; i <= (int)_TeeChart.Axis.Bottom.Maximum; i += (int)_TeeChart.Axis.Bottom.Increment)
                    {
                        // The label value uses unsigned arithmetic, start + step × tick index, in
                        // the unit chosen above.
                        _TeeChart.Series((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.SpectralAnalysis).AddNullXY(i,
                                                                                                                           0,
                                                   Convert.ToString(Unit.UnitConversion.ReturnValueWithUnit(StartFrequency + Step * Convert.ToUInt64(i), FrequencyUnit)));
                    }

                    _TeeChart.Axis.Bottom.Title.Caption = Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Frequency] + "[" + FrequencyUnit + "]";
                    //=== x axis end ===//


                    //=== left axis start ===//
                    double AmpOffset = 0;

                    // The offset is looked up by the amplitude setting. With an empty
                    // AmplitudeArray it stays 0, and the axis then runs from −80 to 0.
                    if (DongleParameter.DORMEVAN2012.AmplitudeArray.Count != 0)
                    {
                        AmpOffset = DongleParameter.DORMEVAN2012.AmplitudeArray[_DORMEVANDongle.DORMEVAN2012Para.Amplitude];
                    }

                    // UnitOffset is added to every sample in DORMEVAN_Processing, so it must be set
                    // before data for the new settings arrives.
                    UnitOffset = AmpOffset - DongleParameter.DORMEVAN2012.Return_Amplitude_Value(_DORMEVANDongle);

                    // Fixed at 80 below the offset in steps of 10, that is, eight divisions.
                    _TeeChart.Axis.Left.SetMinMax(AmpOffset - 80, AmpOffset);
                    _TeeChart.Axis.Left.Increment = 10;

                    // The subheader shows the axis top with up to two decimals, plus the unit
                    // picked by AmplitudeUnitIndex.
                    _TeeChart.SubHeader.Text[0] = Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Amplitude] + _TeeChart.Axis.Left.Maximum.ToString("0.##") + " [" + Unit.UnitConversion.AmplitudeUnit[_DORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex] +"]";
                    //=== left axis end ===//
                }
                else if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                {
                    // Create_Frequency_Array must already have run for these settings, since the
                    // labels come from FrequencyArray and each tick index is looked up in that
                    // label array.
                    string FrequencyUnit = Unit.UnitConversion.ReturnPerfertUnit(SecondFunctionButtonInfo.Unit.Frequency, _DORMEVANDongle.VSA2017Para.StartFrequency);
                    int TotalPoints = 0;

                    if (_DORMEVANDongle.VSA2017Para.DongleWorkingMode == Convert.ToInt32(DongleParameter.VSA2017.DongleWorkingMode.PLL))
                    {
                        // The axis length in PLL mode comes from ptlTxPoints, while FrequencyArray
                        // was built from ptlPoints.
                        TotalPoints = _DORMEVANDongle.VSA2017Para.ptlTxPoints; //This data is temporarily X axis generation method.
                    }
                    else //FFT mode
                    {
                        TotalPoints = DongleParameter.VSA2017.FFTDisplayPoints;
                    }

                    //=== x axis start ===//
                    _TeeChart.Axis.Bottom.SetMinMax(0, TotalPoints);
                    _TeeChart.Axis.Bottom.Increment = (_TeeChart.Axis.Bottom.Maximum - 1 - _TeeChart.Axis.Bottom.Minimum) / 10; // 10 division of x axis

                    _TeeChart.Series((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.SpectralAnalysis).Clear();
                    // Passing the tick increment as the span makes Create_Frequency_Label number
                    // its ticks the same way the loop below places them.
                    string[] Label = Create_Frequency_Label(FrequencyArray, FrequencyUnit, Convert.ToInt32(_TeeChart.Axis.Bottom.Increment));

                    for (int i = (int)_TeeChart.Axis.Bottom.Minimum; i <= (int)_TeeChart.Axis.Bottom.Maximum; i += (int)_TeeChart.Axis.Bottom.Increment)
                    {
                        _TeeChart.Series((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.SpectralAnalysis).AddNullXY(i, 0, Label[i]);
                    }

                    _TeeChart.Axis.Bottom.Title.Caption = Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Frequency] + "[" + FrequencyUnit + "]";                    
                    //=== x axis end ===//


                    //=== x axis start ===//
                    tchWaterfallSpectralAnalysis.Axis.Bottom.SetMinMax(0, TotalPoints);
                    tchWaterfallSpectralAnalysis.Axis.Bottom.Increment = (tchWaterfallSpectralAnalysis.Axis.Bottom.Maximum - 1 - tchWaterfallSpectralAnalysis.Axis.Bottom.Minimum) / 10; // 10 division of x axis
                    
                    // Old custom labels are removed first, so labels from earlier settings do not
                    // pile up.
                    tchWaterfallSpectralAnalysis.Axis.Bottom.Labels.Clear();

                    for (int i = (int)tchWaterfallSpectralAnalysis.Axis.Bottom.Minimum; i <= (int)tchWaterfallSpectralAnalysis.Axis.Bottom.Maximum; i += (int)tchWaterfallSpectralAnalysis.Axis.Bottom.Increment)
                    {
                        tchWaterfallSpectralAnalysis.Axis.Bottom.Labels.Add(i, Label[i]);
                        // Each new label takes the font size of the main chart's bottom labels, so
                        // both charts match.
                        tchWaterfallSpectralAnalysis.Axis.Bottom.Labels[tchWaterfallSpectralAnalysis.Axis.Bottom.Labels.Count() - 1].Font.Size = tchSpectralAnalysis.Axis.Bottom.Labels.Font.Size;
                    }
                    tchWaterfallSpectralAnalysis.Axis.Bottom.Title.Caption = Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Frequency] + "[" + FrequencyUnit + "]";
                    //=== x axis end ===//

                    //=== left axis start ===//
                    Set_Spectral_Analysis_Left_Axis(_TeeChart, _DORMEVANDongle);
                    //=== left axis end ===//
                    if (_DORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.Null))
                    {
                        // Plot All Chart Initialize.
                        ((Control)_TeeChart).Parent.BringToFront();
                        // With no demodulation the spectrum panel comes to the front, and the
                        // waterfall chart is then raised above it only when its cached series flag
                        // is set.
                        if (SpectralAnalysisNormalSeriesActiveFlag[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis])
                        {
                            ((Control)tchWaterfallSpectralAnalysis).BringToFront();
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
