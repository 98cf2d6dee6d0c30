/*
 * Turns adapter reply packets into form updates and handles the form's function, system, scroll
 * and auxiliary buttons. Analyze_Packet reads a received packet against the command and transmit
 * packet it answers. On the replies that end a command it stops the timeout timer. It also stores
 * spectrum blocks or calibration results, may send the next calibration packet, and returns a
 * message plus an invoke code of the kind Update_Form takes. Write_to_Panel fills the information
 * labels from a dongle's parameters, and Update_Sweep_Time later rewrites label 7 from the time
 * stamp Write_to_Panel leaves in its Tag. The button handlers change curDORMEVANDongle and the
 * chart series flags, then resend parameters or redraw the chart.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Management;
using System.Net.Sockets;
using ScreenCapture;
using Unit;
using Protocol;
using CalibrationFile;

namespace DORMEVAN
{
	public partial class MainForm : Form
	{
		//---------------------------------------------------------------------------
		String Analyze_Packet(List<Byte> _RxBuffer, List<Byte> _TxBuffer, String _CommandString, ref Int32 _InvokeCode, ref Object _otherParameter)
		{
			// Decodes one received packet in the context of the command string and the transmitted
			// packet it answers: byte 1 of either buffer is the command ID and byte 2 an error
			// code, block number or sub-ID. The returned text is empty when nothing should be
			// shown, and _InvokeCode and _otherParameter are written only by branches that need a
			// form refresh, so otherwise they keep the caller's values.
			String _ResultString = String.Empty;

			// A Nack is handled the same way whatever command was sent, so it is tested before the
			// command string and its byte 2 is reported as the error text.
			if (_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.Nack))
			{
				// 終止逾時計時器
				Control_Overtime_Timer(false);
				_ResultString = Return_DORMEVAN2012_Error_Text((Protocol.DORMEVAN2012.ErrorType)_RxBuffer[2]);
			}
			else
			{
				//------------------------------
				// GetSpectrumData
				if (_CommandString == Protocol.DORMEVAN2012Adapter.CommandString[0])
				{
					// An Ack with Everything_OK stops the timer and, through code 2, makes
					// Update_Form call Dongle_Launch_Initialize and rebuild the second-function
					// panel.
					if ((_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.Ack)) && (_RxBuffer[2] == System.Convert.ToByte(Protocol.DORMEVAN2012.ErrorType.Everything_OK)))
					{
						// 終止逾時計時器
						Control_Overtime_Timer(false);
						_ResultString = Return_DORMEVAN2012_Error_Text((Protocol.DORMEVAN2012.ErrorType)_RxBuffer[2]);

						_InvokeCode = 2;
					}
					else if (_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.Data))
					{

						// Data packets carry byte 2 as the block number, bytes 3 and 4 as a
						// little-endian byte count, and four-byte floats from byte 5 on; each
						// block is placed 61 points further on, so block 2 starts at point 122.
						int _StartIndex = 0, _DataLength = 0;
						double[] _SpectrumDataArray = new double[61];
						_StartIndex += _RxBuffer[2] * _SpectrumDataArray.Length;
						// A byte count of 244 (bytes 0xF4, 0x00) gives 61 samples; the two caps
						// keep the loop inside the 61-slot array and inside the bytes actually
						// received, so a 129-byte packet yields at most (129 - 5) / 4 = 31 samples
						// whatever the count says.
						_DataLength = (_RxBuffer[3] + (_RxBuffer[4] * 256)) / 4;
						_DataLength = Math.Min(_DataLength, _SpectrumDataArray.Length);
						_DataLength = Math.Min(_DataLength, (_RxBuffer.Count - 5) / 4);

						for (int i = 0; i < _DataLength; i++)
						{
							// BitConverter reads the four bytes in the host's byte order, so the
							// packet's floats decode as sent on little-endian machines.
							Byte[] _Data = new byte[4];
							for (int j = _Data.GetLowerBound(0); j < _Data.GetLength(0); j++)
							{
								_Data[j] = _RxBuffer[j + 5 + (i * 4)];
							}
							_SpectrumDataArray[i] = System.BitConverter.ToSingle(_Data, 0);
						}

						// Slots from _DataLength to 60 are left at zero when the packet holds fewer than
						// 61 samples.
						DORMEVAN_Processing(_StartIndex, _DataLength, _SpectrumDataArray);

						// The block's start index goes to Update_Form, which passes it to
						// DORMEVAN2012_Refresh_Form under code 3.
						_otherParameter = _StartIndex;
						_InvokeCode = 3;
					}
				}
				// SetADFParameter
				else if (_CommandString == Protocol.DORMEVAN2012Adapter.CommandString[1])
				{
					// Only the timeout timer is stopped here; this command produces no text and no
					// invoke code.
					if ((_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.Ack)) && (_RxBuffer[2] == System.Convert.ToByte(Protocol.DORMEVAN2012.ErrorType.Everything_OK)))
					{
						// 終止逾時計時器
						Control_Overtime_Timer(false);
					}
				}
				// ReceiveCalibrationData
				else if (_CommandString == Protocol.DORMEVAN2012Adapter.CommandString[2])
				{
					if ((_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.Ack)) && (_RxBuffer[2] == System.Convert.ToByte(Protocol.DORMEVAN2012.ErrorType.Everything_OK)))
					{
						// 終止逾時計時器
						Control_Overtime_Timer(false);
						_ResultString = Return_DORMEVAN2012_Error_Text((Protocol.DORMEVAN2012.ErrorType)_RxBuffer[2]);
					}
					else if ((_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.CalibrationData)) && (_RxBuffer[2] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.ReceiveCalibrationDataCommandSubID.SerialNumber)))
					{
						// A CalibrationData reply with the SerialNumber sub-ID is passed whole to
						// Write_to_DORMEVANDongle, and code 1 refreshes the serial-number combo
						// box.
						Write_to_DORMEVANDongle(_RxBuffer);
						_InvokeCode = 1;
					}
				}
				// SendCalibrationData
				else if (_CommandString == Protocol.DORMEVAN2012Adapter.CommandString[3])
				{
					// The calibration upload runs as a chain: each Ack with Everything_OK sends
					// the next packet from here, and the timer is not stopped until the read-back
					// request is acknowledged.
					if ((_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.Ack)) && (_RxBuffer[2] == System.Convert.ToByte(Protocol.DORMEVAN2012.ErrorType.Everything_OK)))
					{
						if (_TxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.SendCalibrationData))
						{
							// Once the SaveFile sub-ID is acknowledged the upload is over, and the
							// transmit buffer is passed on to start reading the data back with
							// ReceiveCalibrationData.
							if (_TxBuffer[2] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.SendCalibrationDataCommandSubID.SaveFile))
							{
								Send_Uart_Packet_Command(_TxBuffer, Protocol.DORMEVAN2012Adapter.CommandID.ReceiveCalibrationData, null);
							}
							else
							{
								// The next sub-ID is the acknowledged one plus one, sent together
								// with the whole calibration data set.
								Send_Uart_Packet_Command(_TxBuffer, Protocol.DORMEVAN2012Adapter.CommandID.SendCalibrationData, new object[2] { (Byte)(_TxBuffer[2] + 1), CalibrationFile.DORMEVAN2012.CalibrationData });
								// Progress is the acknowledged sub-ID as a share of SaveFile's
								// value; a sub-ID equal to a quarter of that value shows "25% data
								// have been sent!".
								_ResultString = ((Convert.ToDouble(_TxBuffer[2]) / Convert.ToDouble(Protocol.DORMEVAN2012Adapter.SendCalibrationDataCommandSubID.SaveFile)) * 100).ToString("0.#") + "% data have been sent!";
							}
						}
						else if (_TxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.ReceiveCalibrationData))
						{
							// 終止逾時計時器
							Control_Overtime_Timer(false);
							// The Ack to the read-back request stops the timer; the calibration
							// blocks that follow it are checked in the branch below.
							_ResultString = "Start to check out!";
						}
					}
					else if ((_RxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.CalibrationData)) && (_TxBuffer[1] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.CommandID.ReceiveCalibrationData)))
					{
						// _TxBuffer[2] holds the sub-ID expected next, and packets carrying any
						// other sub-ID are ignored without a message.
						if (_RxBuffer[2] == _TxBuffer[2])
						{
							if (Protocol.DORMEVAN2012Adapter.Compare_Calibration_Data(_RxBuffer, CalibrationFile.DORMEVAN2012.CalibrationData))
							{
								// Progress counts checked blocks out of FrequencyOffset + 1, so
								// the last block, whose sub-ID equals FrequencyOffset, shows 100%.
								_ResultString += ((Convert.ToDouble(_RxBuffer[2] + 1) / (Convert.ToDouble(Protocol.DORMEVAN2012Adapter.ReceiveCalibrationDataCommandSubID.FrequencyOffset) + 1)) * 100).ToString("0.#") + "% data have been check out successfully!";

								// The caller's list is changed in place, so the expected sub-ID
								// advances for the next packet that arrives.
								_TxBuffer[2]++;
								if (_RxBuffer[2] == System.Convert.ToByte(Protocol.DORMEVAN2012Adapter.ReceiveCalibrationDataCommandSubID.FrequencyOffset))
								{
									// When the FrequencyOffset block matches, the serial number
									// taken from the calibration data is written to the dongle
									// list and code 1 refreshes the combo box.
									Write_to_DORMEVANDongle(CalibrationFile.DORMEVAN2012.Get_Serial_Number_from_Calibration_Data(CalibrationFile.DORMEVAN2012.CalibrationData));
									_InvokeCode = 1;
								}
							}
							else
							{
								// A mismatch reports the failing block's position as a percentage
								// and leaves the expected sub-ID where it was.
								_ResultString = "Error happened in " + ((Convert.ToDouble(_RxBuffer[2]) / (Convert.ToDouble(Protocol.DORMEVAN2012Adapter.ReceiveCalibrationDataCommandSubID.FrequencyOffset) + 1)) * 100).ToString("0.#") + "% !";
							}
						}
					}
				}
			}
			return _ResultString;
		}
		//------------------------------
		private void Update_Form(String _ResultString, Int32 _InvokeCode, Object _otherParameter)
		{
			// Applies what Analyze_Packet returned: a non-empty message is shown first, then code
			// 1, 2 or 3 picks one refresh, and any other code does nothing more.
			if (_ResultString != String.Empty)
			{
				Display_Message(_ResultString);
			}

			if (_InvokeCode == 1)
			{
				Refresh_DORMEVAN_SerialNumber_ComboBox(this.DORMEVANDongle);
			}
			else if (_InvokeCode == 2)
			{
				Dongle_Launch_Initialize(this.curDORMEVANDongle);
				// The second-function panel to rebuild is named by the string in the panel's own
				// Tag.
				Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
			}
			else if (_InvokeCode == 3)
			{
				DORMEVAN2012_Refresh_Form(Convert.ToInt32(_otherParameter));
			}
		}
		//---------------------------------------------------------------------------
		void Write_to_Panel(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
		{
			// Chooses the label layout by the product name derived from the dongle's USB serial
			// number; any other product leaves the labels untouched. The two layouts put different
			// values into labels 1 to 4 and 7.
			if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
			{
				// The stored start frequency is scaled by 10, center and stop start at zero and
				// the span at UInt64.MaxValue. Calculate_Frequency then fills all of them, plus
				// step and points, by reference for the frequency band.
				UInt64 _StartFrequency = System.Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
				UInt64 _CenterFrequency = 0;
				UInt64 _StopFrequency = 0;
				UInt64 _SpanFrequency = UInt64.MaxValue;
				UInt64 _Step = System.Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.Step);
				UInt32 _Points = _DORMEVANDongle.DORMEVAN2012Para.Points;

				DongleParameter.DORMEVAN2012.Calculate_Frequency(ref _StartFrequency, ref _CenterFrequency, ref _StopFrequency, ref _SpanFrequency,
					ref _Step, ref _Points, DongleParameter.DORMEVAN2012.FrequencyBand);

				String _Unit = String.Empty;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _StartFrequency);
				// Each frequency label gets a display unit picked by ReturnPerfertUnit for its
				// value, then shows the value converted to that unit followed by the unit text.
				lblSignalContent[1].Text = UnitConversion.ReturnValueWithUnit(_StartFrequency, _Unit) + _Unit;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _CenterFrequency);
				lblSignalContent[2].Text = UnitConversion.ReturnValueWithUnit(_CenterFrequency, _Unit) + _Unit;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _StopFrequency);
				lblSignalContent[3].Text = UnitConversion.ReturnValueWithUnit(_StopFrequency, _Unit) + _Unit;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _SpanFrequency);
				lblSignalContent[4].Text = UnitConversion.ReturnValueWithUnit(_SpanFrequency, _Unit) + _Unit;
				UInt64 _RBW = DongleParameter.DORMEVAN2012.Return_RBW_Value(DongleParameter.DORMEVAN2012.Return_RBW_Index(_DORMEVANDongle), false);
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _RBW);
				lblSignalContent[5].Text = UnitConversion.ReturnValueWithUnit(_RBW, _Unit) + _Unit;
				// Amplitude is an index into AmplitudeArray, shown to two decimals with the unit
				// chosen by AmplitudeUnitIndex.
				lblSignalContent[6].Text = DongleParameter.DORMEVAN2012.AmplitudeArray[_DORMEVANDongle.DORMEVAN2012Para.Amplitude].ToString("0.##") +
					UnitConversion.AmplitudeUnit[_DORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex];
				lblSignalContent[0].Text = Constant.DongleMode[0];
				// Label 7 is cleared and stamped with the current time, which Update_Sweep_Time
				// uses to measure the interval to the next sweep.
				lblSignalContent[7].Text = Constant.EmptyString;
				lblSignalContent[7].Tag = DateTime.Now;
			}
			else if (SpectrumAnalyzer.Model.Return_Product_Name(_DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
			{
				UInt64 _StartFrequency = _DORMEVANDongle.VSA2017Para.StartFrequency;
				// In this layout stop is derived as start plus span, and labels 1 to 4 run start,
				// stop, center, span instead of start, center, stop, span.
				UInt64 _StopFrequency = _DORMEVANDongle.VSA2017Para.StartFrequency + _DORMEVANDongle.VSA2017Para.SpanFrequency;
				UInt64 _CenterFrequency = _DORMEVANDongle.VSA2017Para.CenterFrequency;
				UInt64 _SpanFrequency = _DORMEVANDongle.VSA2017Para.SpanFrequency;
				Double _RBW = _DORMEVANDongle.VSA2017Para.RBW;
				UInt64 _SweepTime = DongleParameter.VSA2017.Get_Sweep_Time(_DORMEVANDongle);

				String _Unit = String.Empty;

				if (_DORMEVANDongle.VSA2017Para.DemodulationMode == System.Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.Null))
				{
					// With no demodulation the working mode is reduced to a boolean, so any
					// non-zero mode selects DongleMode[1] and zero selects DongleMode[0]; any
					// demodulation mode shows DongleMode[2].
					lblSignalContent[0].Text = Constant.DongleMode[System.Convert.ToByte(System.Convert.ToBoolean(DongleParameter.VSA2017.Get_Dongle_Working_Mode(_DORMEVANDongle)))];
				}
				else
				{
					lblSignalContent[0].Text = Constant.DongleMode[2];
				}

				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _StartFrequency);
				lblSignalContent[1].Text = UnitConversion.ReturnValueWithUnit(_StartFrequency, _Unit) + _Unit;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _StopFrequency);
				lblSignalContent[2].Text = UnitConversion.ReturnValueWithUnit(_StopFrequency, _Unit) + _Unit;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _CenterFrequency);
				lblSignalContent[3].Text = UnitConversion.ReturnValueWithUnit(_CenterFrequency, _Unit) + _Unit;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _SpanFrequency);
				lblSignalContent[4].Text = UnitConversion.ReturnValueWithUnit(_SpanFrequency, _Unit) + _Unit;
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, _RBW);
				lblSignalContent[5].Text = UnitConversion.ReturnValueWithUnit(_RBW, _Unit) + _Unit;
				lblSignalContent[6].Text = _DORMEVANDongle.VSA2017Para.Amplitude + UnitConversion.AmplitudeUnit[_DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex];
				_Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Time, _SweepTime);
				// Here label 7 shows the computed sweep time and its Tag is not stamped.
				lblSignalContent[7].Text = UnitConversion.ReturnValueWithUnit(_SweepTime, _Unit) + _Unit;
			}
		}
		//---------------------------------------------------------------------------
		void Update_Sweep_Time()
		{
			// Elapsed milliseconds since the stamp are multiplied by 1000, so 250 ms becomes
			// 250000; Convert.ToUInt32 throws OverflowException once the product passes
			// UInt32.MaxValue, about 4295 seconds after the stamp.
			UInt32 _SweepTime = Convert.ToUInt32((DateTime.Now - Convert.ToDateTime(lblSignalContent[7].Tag)).TotalMilliseconds * 1000);
			String _Unit = UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Time, _SweepTime);
			lblSignalContent[7].Text = UnitConversion.ReturnValueWithUnit(_SweepTime, _Unit).ToString("0.##") + _Unit;
			// Re-stamping makes each call show the interval between consecutive calls rather than
			// the time since Write_to_Panel.
			lblSignalContent[7].Tag = DateTime.Now;
		}
		//---------------------------------------------------------------------------
		String Get_Dongle_Information_Panel_String()
		{
			// Writes every description label, then every content label, each followed by the
			// separator; cutting the last character removes the trailing separator as long as the
			// separator is one character long.
			String _Value = String.Empty;
			for (int i = lblSignalDescription.GetLowerBound(0); i < lblSignalDescription.GetLength(0); i++)
			{
				_Value += lblSignalDescription[i].Text + Common.Constant.SeparatorString;
			}
			for (int i = lblSignalContent.GetLowerBound(0); i < lblSignalContent.GetLength(0); i++)
			{
				_Value += lblSignalContent[i].Text + Common.Constant.SeparatorString;
			}
			return _Value.Substring(0, _Value.Length - 1);
		}
		//---------------------------------------------------------------------------
		void Set_Bottom_Panel_from_Information_String(String _InfoString)
		{
			// Reverses Get_Dongle_Information_Panel_String: splits on the separator's first
			// character and expects descriptions first and contents from offset
			// lblSignalDescription.Length. A label text containing that character shifts every
			// later field, and too few fields throw IndexOutOfRangeException.
			String[] _String = _InfoString.Split(new char[] { Common.Constant.SeparatorString.ToCharArray()[0] });
			for (int i = lblSignalDescription.GetLowerBound(0); i < lblSignalDescription.GetLength(0); i++)
			{
				lblSignalDescription[i].Text = _String[i];
			}
			for (int i = lblSignalContent.GetLowerBound(0); i < lblSignalContent.GetLength(0); i++)
			{
				lblSignalContent[i].Text = _String[i + lblSignalDescription.GetLength(0)];
			}
		}
		//---------------------------------------------------------------------------
		void Set_ScrollButton_EnableStatus(Button[] _Buttons, ref Button[] _ScrollButtons)
		{
			// Counts the visible buttons and stores the count in the second scroll button's Tag;
			// the first scroll button's Tag holds how many fit. All scroll buttons are enabled
			// only when the count is greater, e.g. 9 visible with room for 7.
			Int32 _Counts = 0;
			for (int i = _Buttons.GetLowerBound(0); i < _Buttons.Length; i++)
			{
				if (_Buttons[i].Visible == true)
					_Counts += 1;
			}
			_ScrollButtons[1].Tag = _Counts;

			Boolean _Value = false;
			if (_Counts > Convert.ToInt32(_ScrollButtons[0].Tag))
				_Value = true;

			for (int i = _ScrollButtons.GetLowerBound(0); i < _ScrollButtons.Length; i++)
			{
				_ScrollButtons[i].Enabled = _Value;
			}
		}
		//---------------------------------------------------------------------------
		void Relocate_SecondFunction_Button(Int32 _ButtonIndex)
		{
			// Stacks the buttons just below the first vertical scroll button, shifted up by
			// _ButtonIndex rows: with height 40 and index 2, button 2 sits directly under the
			// scroll button and button 0 lies 80 pixels above that spot.
			for (int i = btnSecondFunction.GetLowerBound(0); i < btnSecondFunction.GetLength(0); i++)
			{
				btnSecondFunction[i].Location = new Point(btnSecondFunction[i].Left,
					btnVerticalScroll[0].Top + btnVerticalScroll[0].Height + (btnSecondFunction[i].Height * (i - _ButtonIndex)));
			}
		}
		//---------------------------------------------------------------------------
		void btnHorizontalScroll_Click(object sender, EventArgs e)
		{
		}
		//---------------------------------------------------------------------------
		void btnVerticalScroll_Click(object sender, EventArgs e)
		{
			// The step is +1, or -1 when the clicked button's text equals
			// DirectionButtonsDescription[3].
			Int32 Offset = 1;
			if (((Button)sender).Text == CustomizeButtons.AllButtons.DirectionButtonsDescription[3])
				Offset *= -1;

			// The index range is 0 to visible count minus fitting count, both read from the Tags
			// Set_ScrollButton_EnableStatus set, e.g. 0 to 2 for 9 visible buttons and room for 7.
			VerticalScrollButtonIndex = Common.Function.Variable_Increament_without_Loop(VerticalScrollButtonIndex, 0,
				Convert.ToInt32(btnVerticalScroll[1].Tag) - Convert.ToInt32(btnVerticalScroll[0].Tag), Offset);
			Relocate_SecondFunction_Button(VerticalScrollButtonIndex);
		}
		// ---------------------------------------------------------------------------------------------		
		Boolean OccupiedBandwidthIsEnable()
		{
			Boolean _Value;
			// True only when occupied bandwidth is enabled and the series it measures is active:
			// series indexes 0, 1, 2 and 4 map to flags 2, 3, 4 and 7, and any other index gives
			// false.
			if (SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Enable)
			{
				Int32 _SeriesIndex = SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.SeriesIndex;
				if ((SpectralAnalysisNormalSeriesActiveFlag[2] && _SeriesIndex == 0)
				|| (SpectralAnalysisNormalSeriesActiveFlag[3] && _SeriesIndex == 1)
				|| (SpectralAnalysisNormalSeriesActiveFlag[4] && _SeriesIndex == 2)
				|| (SpectralAnalysisNormalSeriesActiveFlag[7] && _SeriesIndex == 4)
				)
				{
					_Value = true;
				}
				else
				{
					_Value = false;
				}
			}
			else
			{
				_Value = false;
			}
			return _Value;
		}
		//---------------------------------------------------------------------------
		void btnFunction_Click(object sender, EventArgs e)
		{
			Display_Second_Function_Panel(sender);
		}
		//---------------------------------------------------------------------------------------------
		void btnSystem_Click(object sender, EventArgs e)
		{
			// Input controls are hidden for every system button, then the button's Tag picks the
			// action. The last three description entries are tested before the fixed indexes, so
			// if an entry matches both, the earlier test wins.
			Set_Input_Controls_Invisible();

			if (Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[CustomizeButtons.AllButtons.SystemButtonsDescription.Length - 1])
			{
				if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
				{
					if (curDORMEVANDongle.VSA2017Para.ScanMode == 0)
					{
						// For VSA2017 in scan mode 0 the master switch flips bit 15 of ptlMode
						// (set with 0x8000, cleared with mask 0x7fff) and resends the parameters;
						// in scan mode 1 it only sets SingleScanSwitchOn and sends nothing here.
						UInt16 _IsTrue = Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.ptlMode & 0x8000);
						if (_IsTrue == 0)
							curDORMEVANDongle.VSA2017Para.ptlMode = Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.ptlMode | 0x8000);
						else
							curDORMEVANDongle.VSA2017Para.ptlMode = Convert.ToUInt16(curDORMEVANDongle.VSA2017Para.ptlMode & 0x7fff);

						((Button)sender).Text = CustomizeButtons.AllButtons.Return_Master_Switch_Button_Text(curDORMEVANDongle);
						Send_Command_Process(curDORMEVANDongle);
					}
					else if (curDORMEVANDongle.VSA2017Para.ScanMode == 1)
					{
						SingleScanSwitchOn = true;
					}
				}
				else if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
				{
					// For DORMEVAN2012 the switch toggles Run, relabels the button and resends the
					// parameters.
					curDORMEVANDongle.DORMEVAN2012Para.Run = !curDORMEVANDongle.DORMEVAN2012Para.Run;
					((Button)sender).Text = CustomizeButtons.AllButtons.Return_Master_Switch_Button_Text(curDORMEVANDongle);
					Send_Command_Process(curDORMEVANDongle);
				}
			}
			else if (Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[CustomizeButtons.AllButtons.SystemButtonsDescription.Length - 2])
			{
				// The second-to-last entry steps ScanMode through the ScanMode array's index
				// range, writing VSA2017Para whatever the product; SingleScanSwitchOn follows
				// whether the new mode is non-zero.
				curDORMEVANDongle.VSA2017Para.ScanMode = Convert.ToByte(Common.Function.Variable_Increament_with_Loop(curDORMEVANDongle.VSA2017Para.ScanMode,
					CustomizeButtons.AllButtons.ScanMode.GetLowerBound(0), CustomizeButtons.AllButtons.ScanMode.GetUpperBound(0), 1));

				if (curDORMEVANDongle.VSA2017Para.ScanMode != 0)
				{
					SingleScanSwitchOn = true;
				}
				else
				{
					SingleScanSwitchOn = false;
				}
				((Button)sender).Text = CustomizeButtons.AllButtons.Return_Scan_Mode_Button_Text(curDORMEVANDongle);
			}
			else if (Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[CustomizeButtons.AllButtons.SystemButtonsDescription.Length - 3])
			{
				// The third-to-last entry toggles bFlashSwitch and labels the button with
				// SwitchStatusText[0] or [1].
				bFlashSwitch = !bFlashSwitch;
				((Button)sender).Text = CustomizeButtons.AllButtons.Return_Button_Text(Convert.ToString(((Button)sender).Tag),
					CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(bFlashSwitch)], String.Empty);
			}
			else if (Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[2]) //HardCopy、Print
			{
				// Hard copy saves pnlMainDisplay as a JPEG with a random name in the hardcopy
				// folder, under the sub-directory Get_SubDirectory_Path returns for the current
				// dongle, then shows MessageText[0].
				String _SubDirectoryName = SystemFolder.FoldersOperation.Get_SubDirectory_Path(SystemFolder.FoldersOperation.DefaultFolderPath, curDORMEVANDongle);
				String _FileStoredPath = SystemFolder.FoldersOperation.HardcopyFolderPath
					+ _SubDirectoryName + @"\" + Common.Function.Random_File_Name() + ".jpg";
				ScreenCapture.ScreenCapture.CaptureWindowToFile((int)pnlMainDisplay.Handle, _FileStoredPath, ImageFormat.Jpeg);

				Display_Message(Constant.MessageText[0]);
			}
			else if (Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[0] //Main Setup
				|| Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[1] // File
				|| Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[3] //Version
				|| Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[4] //Set Menu
				|| Convert.ToString(((Button)sender).Tag) == CustomizeButtons.AllButtons.SystemButtonsDescription[5] //Test
			)
			{
				// These entries only open their second-function panel.
				Display_Second_Function_Panel(sender);
			}
		}
		//---------------------------------------------------------------------------
		void btnAuxiliaryFuction_Click(object sender, EventArgs e)
		{
			// Dispatches on the button's Text, not its Tag; _Flag is set only by the Normal,
			// Average and Max branch, so only those three redraw the display area at the end.
			Boolean _Flag = false;

			if (Convert.ToString(((Button)sender).Text) == CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[0] // Normal
				|| Convert.ToString(((Button)sender).Text) == CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[1] // Average
				|| Convert.ToString(((Button)sender).Text) == CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[2]) // Max
			{
				// chart
				Set_Series_Active_And_Flag((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis, false);
				tchWaterfallSpectralAnalysis.Series(0).Active = false;
				tchWaterfallSpectralAnalysis.SendToBack();

				_Flag = true;
				// The button's Tag plus 2 gives the trace series, so Tags 0, 1 and 2 toggle series
				// 2, 3 and 4, after the waterfall view has been switched off.
				Boolean _NewActiveState = !tchSpectralAnalysis.Series(Convert.ToInt32(((Button)sender).Tag) + 2).Active;
				Set_Series_Active_And_Flag((Convert.ToInt32(((Button)sender).Tag) + 2), _NewActiveState);
				// Switching Average or Max off resets its accumulated array, so switching it on
				// again starts from fresh data.
				if (!_NewActiveState)
				{
					if (Convert.ToString(((Button)sender).Text) == CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[1])
					{
						AverageDataArray_Initialize();
					}
					else if (Convert.ToString(((Button)sender).Text) == CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[2])
					{
						MaxDataArray_Initialize();
					}
				}
			}
			else if (Convert.ToString(((Button)sender).Text) == CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[3]) // Reference
			{
				// chart
				Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max, false);
				Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min, false);

				Set_Series_Active_And_Flag((7), false);

				Set_Series_Active_And_Flag((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis, false);
				tchWaterfallSpectralAnalysis.Series(0).Active = false;
				tchWaterfallSpectralAnalysis.SendToBack();
				// Reference toggles series 1 once the limit lines, series 7 and the waterfall are
				// switched off.
				Boolean _NewActiveState = !tchSpectralAnalysis.Series(1).Active;
				if (_NewActiveState)
				{
					// Switching Reference on forces scan mode 0, relabels btnSystem's
					// second-to-last button, resets the left axis and locks chart scrolling;
					// switching it off restores vertical scroll and the mouse wheel but leaves the
					// axis as it is.
					curDORMEVANDongle.VSA2017Para.ScanMode = 0;
					btnSystem[btnSystem.GetUpperBound(0) - 1].Text = CustomizeButtons.AllButtons.Return_Scan_Mode_Button_Text(curDORMEVANDongle);
					Set_Spectral_Analysis_Left_Axis(tchSpectralAnalysis, curDORMEVANDongle);
					tchSpectralAnalysis.Scroll.Enable = TeeChart.EChartScroll.pmNone;
					tchSpectralAnalysis.Environment.MouseWheelScroll = false;
				}
				else
				{
					tchSpectralAnalysis.Scroll.Enable = TeeChart.EChartScroll.pmVertical;
					tchSpectralAnalysis.Environment.MouseWheelScroll = true;
				}
				Set_Series_Active_And_Flag((1), _NewActiveState);
			}
			else if (Convert.ToString(((Button)sender).Text) == CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[4]) // Waterfall
			{
				// chart
				Set_Series_Active_And_Flag((1), false);
				Set_Series_Active_And_Flag((3), false);
				Set_Series_Active_And_Flag((4), false);

				Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Max, false);
				Set_Series_Active_And_Flag((int)SpectralAnalysisTeeChartFunction.SeriesFunction.LimitLine_Min, false);
				Set_Series_Active_And_Flag((7), false);
				// Waterfall first hides series 1, 3, 4, 7 and the limit lines, then toggles by the
				// main chart's waterfall series state.
				Boolean _NewActiveState = !tchSpectralAnalysis.Series((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis).Active;
				if (_NewActiveState)
				{
					curDORMEVANDongle.VSA2017Para.ScanMode = 0;
					btnSystem[btnSystem.GetUpperBound(0) - 1].Text = CustomizeButtons.AllButtons.Return_Scan_Mode_Button_Text(curDORMEVANDongle);
					// Switching the waterfall on forces scan mode 0, hides series 2 and resets the
					// average and max arrays, so the waterfall starts from empty data.
					Set_Series_Active_And_Flag((2), false);
					AverageDataArray_Initialize();
					MaxDataArray_Initialize();
					tchSpectralAnalysis.Scroll.Enable = TeeChart.EChartScroll.pmNone;
					tchSpectralAnalysis.Environment.MouseWheelScroll = false;
					tchSpectralAnalysis.Series((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis).Clear();

					// Waterfall parameters are sized from the waterfall chart's bottom axis
					// maximum.
					SpectrumAnalyzer.Waterfall.WaterfallFunction.Waterfall_Parameter_Initialize(tchWaterfallSpectralAnalysis.Axis.Bottom.Maximum);

					String[] _Value = new String[9];
					String _ReferenceLevel = String.Empty;
					SpectrumAnalyzer.Waterfall.WaterfallFunction.Make_Left_Axis_Labels(curDORMEVANDongle, ref _Value, ref _ReferenceLevel);
					tchWaterfallSpectralAnalysis.SubHeader.Text.Clear();
					tchWaterfallSpectralAnalysis.SubHeader.Text.Add("Ref: " + _ReferenceLevel);
					// The left axis spans 0 to 80 in steps of 10, so the nine labels land at 0,
					// 10, … 80, with their font size copied from the main chart.
					tchWaterfallSpectralAnalysis.Axis.Left.SetMinMax(0, 80);
					tchWaterfallSpectralAnalysis.Axis.Left.Increment = 10;
					tchWaterfallSpectralAnalysis.Axis.Left.Labels.Clear();
					for (int i = 0; i < _Value.Length; i++)
					{
						// Label positions step by the waterfall's own increment of 10, whatever
						// the main chart's left axis is divided by.
						tchWaterfallSpectralAnalysis.Axis.Left.Labels.Add(i * tchWaterfallSpectralAnalysis.Axis.Left.Increment, _Value[i]);
						tchWaterfallSpectralAnalysis.Axis.Left.Labels[tchWaterfallSpectralAnalysis.Axis.Left.Labels.Count() - 1].Font.Size = tchSpectralAnalysis.Axis.Left.Labels.Font.Size;
					}
					tchWaterfallSpectralAnalysis.Series(0).Clear();
					tchWaterfallSpectralAnalysis.Series(0).Active = true;
					// The waterfall chart stays in front of the main chart while active and is
					// sent back when switched off.
					tchWaterfallSpectralAnalysis.BringToFront();
				}
				else
				{
					// Switching the waterfall off re-activates series 2 and restores scrolling and
					// the left axis.
					Set_Series_Active_And_Flag((2), true);
					tchSpectralAnalysis.Scroll.Enable = TeeChart.EChartScroll.pmVertical;
					tchSpectralAnalysis.Environment.MouseWheelScroll = true;
					Set_Spectral_Analysis_Left_Axis(tchSpectralAnalysis, curDORMEVANDongle);

					tchWaterfallSpectralAnalysis.Series(0).Active = false;
					tchWaterfallSpectralAnalysis.SendToBack();
				}
				// The main chart's waterfall flag is set last, after every other series has been
				// adjusted.
				Set_Series_Active_And_Flag((int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis, _NewActiveState);
			}

			if (_Flag)
				Update_Spectral_Analysis_TeeChart_Display_Area();
		}
	}
}
