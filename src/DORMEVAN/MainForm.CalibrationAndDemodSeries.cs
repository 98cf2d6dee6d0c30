/*
 * Uploads a calibration table to a dongle over its device handle and applies saved visibility
 * flags to the demodulation charts. The upload stops the dongle, closes its receive thread and
 * purges the port, so the 12-byte reply is read by Analyse_Ack_Packet; it then calls
 * Send_Command_Process. A bit mask is stored in DemodulationSeriesActiveFlag and later copied onto
 * the chart series. The EVM and constellation charts share one marker: its point index is set by a
 * mouse click and shown as text in a shape series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DongleParameter;
using Protocol;
using Common;
using DORMEVAN;
using SpectrumAnalyzer.Marker;
using SpectrumAnalyzer;
using System.Numerics;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        public delegate void CloseMessagePanelInvoke();
        public delegate void DisplayMessagePanelInvoke(string _MessageText);
        public delegate void RecInvoke();
        public delegate void DORMEVAN2012TeeChartInvoke(int _ID);
        public delegate void DORMEVAN2015RefreshChartInvoke(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle);
        public delegate void UpdateFormInvoke(string _ResultString, int _InvokeCode, object _otherParameter);
        public delegate void UpdateHIDInvoke(List<DongleParameter.DORMEVANDongleInfo> _DORMEVANDongle);

        //analyse ACK packet
        ushort Analyse_Ack_Packet(IntPtr _handle, byte _ID, byte[] _rxBuffer)
        {
            // Reads one 12-byte reply and returns its 15-bit status, or 0xFFFF when no full reply
            // comes or the frame or the reply ID does not match.
            Win32.OVERLAPPED overLapEvent = new Win32.OVERLAPPED();

            // The buffer is pinned so the native read can write into it through a raw pointer, and
            // it is freed right after the read loop, before the bytes are checked.
            GCHandle hBuffer = GCHandle.Alloc(_rxBuffer, GCHandleType.Pinned);
            IntPtr pBuffer = hBuffer.AddrOfPinnedObject();
            int bytes = 0;
            // A read that returns fewer than 12 bytes is repeated into the start of the same
            // buffer. Partial bytes are overwritten, not appended. A read that brings nothing
            // within the port's read timeout ends the wait: the device has not replied.
            while (bytes != 12)
            {
                Win32.Kernel.ReadFile(_handle, pBuffer, 12, ref bytes, ref overLapEvent);
                if (bytes == 0)
                    break;
            }
            hBuffer.Free();

            // A valid reply starts with DLE and ends with DLE, ETX in bytes 10 and 11; a short
            // read or any other framing falls through to 0xFFFF.
            if (bytes == 12 && _rxBuffer[0] == Convert.ToByte(VSA2017VirtualCOM.RegularByte.DLE))
            {
                if (_rxBuffer[10] == Convert.ToByte(VSA2017VirtualCOM.RegularByte.DLE))
                {
                    if (_rxBuffer[11] == Convert.ToByte(VSA2017VirtualCOM.RegularByte.ETX))
                    {              
                        // The reply ID must be the command ID with its top bit set, so 0x03 is
                        // answered by 0x83, and bytes 4 and 5 must both be zero.
                        if ((rxBuffer[1] == Convert.ToByte(_ID | 0x80))&&(rxBuffer[4] == 0)&&(rxBuffer[5] == 0))
                        {
                            // Bytes 2 and 3 form a little-endian status with the top bit dropped:
                            // 0x05 and 0x80 give 0x8005 & 0x7FFF = 5. Callers treat 0 as success.
                            return Convert.ToUInt16((rxBuffer[2] + rxBuffer[3] * 256) & 0x7FFF);
                        }

                    }
                }

            }

            // A masked status never exceeds 0x7FFF, so 0xFFFF cannot be confused with any device
            // status.
            return 0xFFFF;
        }

        /// <summary>
        /// Builds the calibration-table command in the shared txBuffer, which the caller has just
        /// filled from the file. It returns the send result, and the caller reads a reply only when
        /// that result is nonzero.
        /// </summary>
        int Send_Calibration_File_Command_Packet(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
                        ushort txLength = VSA2017VirtualCOM.Make_Command_Packet(_DORMEVANDongle, Convert.ToByte(VSA2017VirtualCOM.CommandID.SendCalibrationTable), 0x8000, ref txBuffer);
         
                        return(Send_DORMEVAN2015_Command_Packet(_DORMEVANDongle.USBDongleInfo.DeviceHandle, txBuffer, txLength)); 
        }

        void Send_DORMEVAN2015_Calibration_File_Process(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle, string _FilePath)
        {
            Stop_DORMEVAN2015_Dongle(_DORMEVANDongle);
            Function.Delay(10);

            Close_DORMEVAN2015_Receive_Data_Thread(255);

            // Dropping bytes still queued in either direction keeps stale data from being read as
            // the acknowledgement.
            Win32.Kernel.PurgeComm(_DORMEVANDongle.USBDongleInfo.DeviceHandle, Win32.Kernel.PURGE_RXABORT | Win32.Kernel.PURGE_RXCLEAR | Win32.Kernel.PURGE_TXABORT | Win32.Kernel.PURGE_TXCLEAR);

                // If the file cannot be read, only a message is shown: the dongle stays stopped
                // and Send_Command_Process is not called.
                if (CalibrationFile.VSA2017.Read_Calibration_File(_FilePath, ref txBuffer)) 
                {

                    if (Send_Calibration_File_Command_Packet(_DORMEVANDongle) != 0)
                    {
                        ushort ack = Analyse_Ack_Packet(_DORMEVANDongle.USBDongleInfo.DeviceHandle, Convert.ToByte(VSA2017VirtualCOM.CommandID.SendCalibrationTable), rxBuffer);
                        // Any nonzero status, including 0xFFFF for no reply, becomes error text.
                        // When the send returned 0, no reply is read and no message is shown.
                        if (ack != 0)
                        {
                            Display_Message(Return_DORMEVAN2015_Error_Text(ack));
                        }
                        else
                        {
                            Display_Message("Cal File has been uploaded!");
                        }
                    }
                    // Send_Command_Process runs after the wait whether or not the upload was
                    // acknowledged.
                    Function.Delay(1000);
                    Send_Command_Process(_DORMEVANDongle);

                }
                else
                {
                    Display_Message("file error happened!!!");
                }
            
        }


   
        /// <summary>
        /// Bit i of the mode sets flag i, so 0x0005 sets flags 0 and 2 and clears the rest. Bits at
        /// or beyond the array length are ignored.
        /// </summary>
        void Set_Demodulation_Series_Active_Flag(ushort _mode)
        {
            for (int i = DemodulationSeriesActiveFlag.GetLowerBound(0); i < DemodulationSeriesActiveFlag.GetLength(0); ++i)
            {
                if (((_mode >> i) & 0x0001) != 0)
                {
                    DemodulationSeriesActiveFlag[i] = true;
                }
                else
                {
                    DemodulationSeriesActiveFlag[i] = false;
                }
            }
        }
        
        //restore all Series Active flag
        void Set_Demodulation_Series_Active()
        {
            //IQ Raw data
            for (int i = 0; i < tchIQRawData.SeriesCount; ++i)
            {
                // Flag 0 drives the IQ raw-data chart. Flags 2, 3 and 4 below drive the EVM, eye
                // and constellation charts, so the array needs at least five entries.
                tchIQRawData.Series(i).Active = DemodulationSeriesActiveFlag[0];
            }

            //Analog Demodulation
            if ((curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.AM)) || (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.PM)) || (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.FM)))
            {
                // Flag 1 goes to this chart for AM, PM and FM, and to the phase-shift chart for
                // BPSK, QPSK, 8PSK, GMSK and MSK. Any other mode leaves both charts unchanged.
                for (int i = 0; i < tchAnalogDemodulationData.SeriesCount; ++i)
                {
                    tchAnalogDemodulationData.Series(i).Active = DemodulationSeriesActiveFlag[1];
                }
            }


            //IQ Phase shift
            else if ((curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.BPSK)) || (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.QPSK)) || (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode._8PSK)) || (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.GMSK)) || (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.MSK)))
            {
                for (int i = 0; i < tchIQPhaseShift.SeriesCount; ++i)
                {
                    tchIQPhaseShift.Series(i).Active = DemodulationSeriesActiveFlag[1];
                }
            }

            //EVM
            for (int i = 0; i < tchEVM.SeriesCount; ++i)
            {
                tchEVM.Series(i).Active = DemodulationSeriesActiveFlag[2];
            }

            //Eye
            for (int i = 0; i < tchEye.SeriesCount; ++i)
            {
                tchEye.Series(i).Active = DemodulationSeriesActiveFlag[3];
            }

            //Constellation
            for (int i = 0; i < tchConstellation.SeriesCount; ++i)
            {
                tchConstellation.Series(i).Active = DemodulationSeriesActiveFlag[4];
            }
        }

        void Write_IQ_Raw_Data_to_File(string _FilePath)
        {
            StreamWriter sw = new StreamWriter(_FilePath);

            for (int i = 0; i < 1024; ++i)
            {
                sw.WriteLine(iPoint[i] + "," + qPoint[i]);
            }

            sw.Close();
        }

        /// <summary>
        /// Each point is labelled with the marker name MarkFunction gives for its index, from the
        /// marker shared with the constellation chart.
        /// </summary>
        private void tchEVM_OnGetSeriesMark(object sender, AxTeeChart.ITChartEvents_OnGetSeriesMarkEvent e)
        {
            e.markText = MarkFunction.Return_Marker_Name(MarkFunction.MarkerOfDemodulationDiagram, e.valueIndex);
        }

        private void tchEVM_OnMouseDown(object sender, AxTeeChart.ITChartEvents_OnMouseDownEvent e)
        {

            MarkFunction.MarkerOfDemodulationDiagram.ValueIndex = ((AxTeeChart.AxTChart)sender).Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).Count - 1;
            for (int i = 0; i < ((AxTeeChart.AxTChart)sender).Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).Count; i++)
            {
                // Selects the first point whose pixel X lies right of the click and defaults to
                // the last point. With points at 10, 20 and 30 px, a click at 25 gives index 2 and
                // a click at 40 also gives index 2.
                if (e.x < ((AxTeeChart.AxTChart)sender).Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).CalcXPos(i))
                {
                    MarkFunction.MarkerOfDemodulationDiagram.ValueIndex = i;
                    break;
                }
            }
            Update_EVM_TeeChart_Display_Area();
        }

        private void tchConstellation_OnGetSeriesMark(object sender, AxTeeChart.ITChartEvents_OnGetSeriesMarkEvent e)
        {
            e.markText = MarkFunction.Return_Marker_Name(MarkFunction.MarkerOfDemodulationDiagram, e.valueIndex);
        }

        private void tchConstellation_OnMouseDown(object sender, AxTeeChart.ITChartEvents_OnMouseDownEvent e)
        { 
        }

        private void Update_EVM_TeeChart_Display_Area()
        {
            tchEVM.Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).asShape.Text.Clear();
            tchEVM.Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).asShape.Text.Add(("X: " + MarkFunction.MarkerOfDemodulationDiagram.ValueIndex));
            // Y is series 0 divided by series 1 at the marker index, shown as a percentage with up
            // to two decimals: 0.5 over 10 gives 5%.
            tchEVM.Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).asShape.Text.Add(("Y: " + (tchEVM.Series(0).get_PointValue(MarkFunction.MarkerOfDemodulationDiagram.ValueIndex) / tchEVM.Series(1).get_PointValue(MarkFunction.MarkerOfDemodulationDiagram.ValueIndex) * 100).ToString("0.##") + "%"));
            // The marker shape is sized from the bottom and left axis increments, rounded to whole
            // numbers by Convert.ToInt32.
            Size starSize = new Size(Convert.ToInt32(tchEVM.Axis.Bottom.Increment), Convert.ToInt32(tchEVM.Axis.Left.Increment));
            Locate_Demod_DisplayArea(tchEVM, starSize, MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex);
        }

        private void Update_Constellation_TeeChart_Display_Area()
        {
            tchConstellation.Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).asShape.Text.Clear();
            tchConstellation.Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).asShape.Text.Add(("X: " + MarkFunction.MarkerOfDemodulationDiagram.ValueIndex));
            // Unlike on the EVM chart, Y here is the series 0 value itself, not a ratio.
            tchConstellation.Series(MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex).asShape.Text.Add(("Y: " + tchConstellation.Series(0).get_PointValue(MarkFunction.MarkerOfDemodulationDiagram.ValueIndex).ToString("0.##")));
            Size starSize = new Size(Convert.ToInt32(tchConstellation.Axis.Bottom.Increment), Convert.ToInt32(tchConstellation.Axis.Left.Increment));
            Locate_Demod_DisplayArea(tchConstellation, starSize, MarkFunction.MarkerOfDemodulationDiagram.SeriesIndex);
        }

        #region Windows Designer generated code

        /// <summary>
        /// 清理所有正在使用的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, not from a
            // finalizer, and only when any were created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 設計工具所需的方法 - 不要使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainForm
            ClientSize = new System.Drawing.Size(284, 262);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "MainForm";
            Text = "Form1";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainForm_FormClosing);
            Load += new System.EventHandler(MainForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
