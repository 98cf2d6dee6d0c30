/*
 * Builds outgoing command frames for the dongle and reassembles incoming ones byte by byte. Every
 * frame has a five-byte header (DLE, command ID, sub ID, payload length low then high byte), then
 * the payload, then a four-byte tail, so a frame is payload length plus PacketMinLength bytes.
 * Make_Command_Packet dispatches to builders that all start from Make_Minimum_Packet and insert
 * the payload at index 5. Calibration payloads are sliced from one flat byte list, and
 * Compare_Calibration_Data uses the same offsets to check tables read back. Capture_Receive_Packet
 * keeps partial-frame state in the caller's list between calls.
 */
using System;
using System.Collections.Generic;


namespace Protocol
{
	class DORMEVAN2012Adapter
	{ 
		public const int ResendCount = 3;
		/// <summary>
		/// Size of a frame with an empty payload: five header bytes plus four tail bytes, exactly
		/// what Make_Minimum_Packet builds.
		/// </summary>
		public const int PacketMinLength = 9;
		public const int CommandInterval = 500;
        public const int MaxPacketLength = 61;
		  
		public static readonly string[] CommandString = { "UpdateDongle", "StopDongle", "GetSerialNumber", "SendCalibrationData" };
           
		public enum CommandID
		{ 
			Run = 0x01,
			Stop = 0x02,
			Ack = 0x04,
			Nack = 0x05,
			Data = 0x06,
            ReceiveCalibrationData = 0x07,
            SendCalibrationData = 0x08,
            CalibrationData = 0x09
		}

        /// <summary>
        /// Sub IDs for reading tables back: 0 to 6 are 272-byte amplitude tables, each covering the
        /// same bytes as seven send tables (six of 40 bytes and one of 32).
        /// </summary>
        public enum ReceiveCalibrationDataCommandSubID
        {
            AmplitudeCalibrationTable0 = 0x00,
            AmplitudeCalibrationTable1 = 0x01,
            AmplitudeCalibrationTable2 = 0x02,
            AmplitudeCalibrationTable3 = 0x03,
            AmplitudeCalibrationTable4 = 0x04,
            AmplitudeCalibrationTable5 = 0x05,
            AmplitudeCalibrationTable6 = 0x06,
            LinearityCalibrationTable = 0x07,
            SerialNumber = 0x08,
            FrequencyOffset = 0x09
        }

		public enum RegularByte
		{ 
			ETX = 0x03,
			DLE = 0x10
		}

        /// <summary>
        /// Amplitude sub IDs run in groups of seven (tables x0 to x6). The last of each group
        /// carries 32 bytes and the rest carry 40; the four linearity tables carry 40 each.
        /// </summary>
        public enum SendCalibrationDataCommandSubID
        {
            AmplitudeCalibrationTable00 = 0x00,
            AmplitudeCalibrationTable01 = 0x01,
            AmplitudeCalibrationTable02 = 0x02,
            AmplitudeCalibrationTable03 = 0x03,
            AmplitudeCalibrationTable04 = 0x04,
            AmplitudeCalibrationTable05 = 0x05,
            AmplitudeCalibrationTable06 = 0x06,
            AmplitudeCalibrationTable10 = 0x07,
            AmplitudeCalibrationTable11 = 0x08,
            AmplitudeCalibrationTable12 = 0x09,
            AmplitudeCalibrationTable13 = 0x0a,
            AmplitudeCalibrationTable14 = 0x0b,
            AmplitudeCalibrationTable15 = 0x0c,
            AmplitudeCalibrationTable16 = 0x0d,
            AmplitudeCalibrationTable20 = 0x0e,
            AmplitudeCalibrationTable21 = 0x0f,
            AmplitudeCalibrationTable22 = 0x10,
            AmplitudeCalibrationTable23 = 0x11,
            AmplitudeCalibrationTable24 = 0x12,
            AmplitudeCalibrationTable25 = 0x13,
            AmplitudeCalibrationTable26 = 0x14,
            AmplitudeCalibrationTable30 = 0x15,
            AmplitudeCalibrationTable31 = 0x16,
            AmplitudeCalibrationTable32 = 0x17,
            AmplitudeCalibrationTable33 = 0x18,
            AmplitudeCalibrationTable34 = 0x19,
            AmplitudeCalibrationTable35 = 0x1a,
            AmplitudeCalibrationTable36 = 0x1b,
            AmplitudeCalibrationTable40 = 0x1c,
            AmplitudeCalibrationTable41 = 0x1d,
            AmplitudeCalibrationTable42 = 0x1e,
            AmplitudeCalibrationTable43 = 0x1f,
            AmplitudeCalibrationTable44 = 0x20,
            AmplitudeCalibrationTable45 = 0x21,
            AmplitudeCalibrationTable46 = 0x22,
            AmplitudeCalibrationTable50 = 0x23,
            AmplitudeCalibrationTable51 = 0x24,
            AmplitudeCalibrationTable52 = 0x25,
            AmplitudeCalibrationTable53 = 0x26,
            AmplitudeCalibrationTable54 = 0x27,
            AmplitudeCalibrationTable55 = 0x28,
            AmplitudeCalibrationTable56 = 0x29,
            AmplitudeCalibrationTable60 = 0x2a,
            AmplitudeCalibrationTable61 = 0x2b,
            AmplitudeCalibrationTable62 = 0x2c,
            AmplitudeCalibrationTable63 = 0x2d,
            AmplitudeCalibrationTable64 = 0x2e,
            AmplitudeCalibrationTable65 = 0x2f,
            AmplitudeCalibrationTable66 = 0x30,
            LinearityCalibrationTable0 = 0x31,
            LinearityCalibrationTable1 = 0x32,
            LinearityCalibrationTable2 = 0x33,
            LinearityCalibrationTable3 = 0x34,
            SerialNumber = 0x35,
            FrequencyOffset = 0x36,
            SaveFile = 0x37
        }



        /// <summary>
        /// Length bytes 3 and 4 start at zero and builders overwrite them. Payload is inserted from
        /// index 5, ahead of the AA AA DLE ETX tail.
        /// </summary>
        private static void Make_Minimum_Packet(List<byte> _Buffer, CommandID _ID, byte _SubID)
		{
			_Buffer.Clear();
			_Buffer.Add(Convert.ToByte(RegularByte.DLE));
			_Buffer.Add(Convert.ToByte(_ID));
			_Buffer.Add(_SubID);
			_Buffer.Add(0x00);
			_Buffer.Add(0x00);
            _Buffer.Add(0xAA);
            _Buffer.Add(0xAA);
			_Buffer.Add(Convert.ToByte(RegularByte.DLE));
			_Buffer.Add(Convert.ToByte(RegularByte.ETX));
		}

        private static void Make_Run_Command_Packet(List<byte> _Buffer, DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
        {
            double _CenterFreq = 0.0f;
            uint _Step = 0;
            byte _ResolutionBandwidth = 0;
            ushort _SweepsPoints = 0;
            byte _RefLevel = 0;
            byte _Attenuation = 0;
            byte _SweepTime = 0;

            DORMEVAN2012.Get_Run_Command_Parameter(_DORMEVANDongle, ref _CenterFreq, ref _Step,
                ref _ResolutionBandwidth, ref _SweepsPoints, ref _RefLevel,
                ref _SweepTime, ref _Attenuation);

            Make_Minimum_Packet(_Buffer, CommandID.Run, 0x00);

            // Payload layout: float centre frequency (4), uint step (4), RBW (1), ref level (1),
            // ushort points (2), sweep time (1), attenuation (1), one zero pad byte (1), for 15 in
            // total.
            ushort _DataLength = 15;
            var _DataLengthByte = BitConverter.GetBytes(_DataLength);
            _Buffer[3] = _DataLengthByte[0];
            _Buffer[4] = _DataLengthByte[1];


            var _DataBuffer = new byte[_DataLength];
            var _DataBufferIndex = 0x00;
            // The centre frequency is narrowed from double to float, keeping about seven
            // significant digits. Multi-byte fields use BitConverter's platform byte order.
            var _TempByteArray = BitConverter.GetBytes(Convert.ToSingle(_CenterFreq));      // float
            foreach (var _Data in _TempByteArray)
            {
                _DataBuffer[_DataBufferIndex++] = _Data;
            }
            _TempByteArray = BitConverter.GetBytes(_Step);                                  // uint
            foreach (var _Data in _TempByteArray)
            {
                _DataBuffer[_DataBufferIndex++] = _Data;
            }
            _DataBuffer[_DataBufferIndex++] = _ResolutionBandwidth;                         // byte
            _DataBuffer[_DataBufferIndex++] = _RefLevel;                                    // byte
            _TempByteArray = BitConverter.GetBytes(_SweepsPoints);                          // ushort
            foreach (var _Data in _TempByteArray)
            {
                _DataBuffer[_DataBufferIndex++] = _Data;
            }
            _DataBuffer[_DataBufferIndex++] = _SweepTime;                                   // byte
            _DataBuffer[_DataBufferIndex++] = _Attenuation;                                 // byte
            _DataBuffer[_DataBufferIndex++] = 0x00;                                         // byte
            _DataBufferIndex = 0x00;
            foreach (var _Data in _DataBuffer)
            {
                // Inserting from index 5 onward shifts the tail right, giving a 24-byte frame (15
                // + 9).
                _Buffer.Insert(_DataBufferIndex + 5, _Data);
                _DataBufferIndex++;
            }
        }

        private static void Make_Calibration_Data_Packet(List<byte> _Buffer, SendCalibrationDataCommandSubID _SubID, List<byte> _CalibrationData)
        {
            Make_Minimum_Packet(_Buffer, CommandID.SendCalibrationData, Convert.ToByte(_SubID));

            // Payload length and offset in the flat calibration list depend on the sub ID: the
            // serial number is 10 bytes from offset 4, the frequency offset is 4 bytes from offset
            // 0, and SaveFile has no payload.
            ushort _DataLength = 0;
            var _CalibrationDataIndex = 0;
            if (_SubID == SendCalibrationDataCommandSubID.SerialNumber)
            {
                _DataLength = 10;
                _CalibrationDataIndex = 4;
            }
            else if (_SubID == SendCalibrationDataCommandSubID.FrequencyOffset)
            {
                _DataLength = 4;
                _CalibrationDataIndex = 0;
            }
            else if (_SubID == SendCalibrationDataCommandSubID.SaveFile)
            {
                _DataLength = 0;
                _CalibrationDataIndex = 0;
            }
            else
            {
                if (_SubID == SendCalibrationDataCommandSubID.AmplitudeCalibrationTable06 ||
                    _SubID == SendCalibrationDataCommandSubID.AmplitudeCalibrationTable16 ||
                    _SubID == SendCalibrationDataCommandSubID.AmplitudeCalibrationTable26 ||
                    _SubID == SendCalibrationDataCommandSubID.AmplitudeCalibrationTable36 ||
                    _SubID == SendCalibrationDataCommandSubID.AmplitudeCalibrationTable46 ||
                    _SubID == SendCalibrationDataCommandSubID.AmplitudeCalibrationTable56 ||
                    _SubID == SendCalibrationDataCommandSubID.AmplitudeCalibrationTable66)
                {
                    _DataLength = 32;
                }
                else
                {
                    _DataLength = 40;
                }

                // Amplitude and linearity tables start after the first 14 bytes, and the offset
                // adds the size of every earlier sub ID. Example: AmplitudeCalibrationTable10
                // (0x07) adds six 40s and one 32 for 0x06, giving 14 + 272 = 286.
                // LinearityCalibrationTable0 (0x31) adds seven such groups, giving 14 + 1904 =
                // 1918.
                _CalibrationDataIndex = 14;
                for (byte i = 0; i < Convert.ToByte(_SubID); i++)
                {
                    var _DataLengthTemp = 40;
                    if (i == Convert.ToByte(SendCalibrationDataCommandSubID.AmplitudeCalibrationTable06) ||
                        i == Convert.ToByte(SendCalibrationDataCommandSubID.AmplitudeCalibrationTable16) ||
                        i == Convert.ToByte(SendCalibrationDataCommandSubID.AmplitudeCalibrationTable26) ||
                        i == Convert.ToByte(SendCalibrationDataCommandSubID.AmplitudeCalibrationTable36) ||
                        i == Convert.ToByte(SendCalibrationDataCommandSubID.AmplitudeCalibrationTable46) ||
                        i == Convert.ToByte(SendCalibrationDataCommandSubID.AmplitudeCalibrationTable56) ||
                        i == Convert.ToByte(SendCalibrationDataCommandSubID.AmplitudeCalibrationTable66))
                    {
                        _DataLengthTemp = 32;
                    }

                    _CalibrationDataIndex += _DataLengthTemp;
                }
            }

            var _DataLengthByte = BitConverter.GetBytes(_DataLength);
            _Buffer[3] = _DataLengthByte[0];
            _Buffer[4] = _DataLengthByte[1];
            // The list must hold at least offset plus length bytes, or the indexer throws.
            // SaveFile skips the loop and reads nothing from the list.
            for (int i = 0; i < _DataLength; i++, _CalibrationDataIndex++)
            {
                _Buffer.Insert(i + 5, _CalibrationData[_CalibrationDataIndex]);
            }
        }

        /// <summary>
        /// Checks a received calibration frame against the flat list, using the sub ID at index 2
        /// and the payload from index 5. Example: amplitude sub ID 3 is compared as 272 bytes
        /// starting at 14 + 3 * 272 = 830.
        /// </summary>
        public static bool Compare_Calibration_Data(List<byte> _RxBuffer, List<byte> _CalibrationData)
        {
            if (_RxBuffer[0x02] == Convert.ToByte(ReceiveCalibrationDataCommandSubID.FrequencyOffset))
            {
                for (int i = 0; i < 4; i++)
                {
                    if (_RxBuffer[i + 5] != _CalibrationData[i]) return false;
                }
            }
            else if (_RxBuffer[0x02] == Convert.ToByte(ReceiveCalibrationDataCommandSubID.SerialNumber))
            {
                for (int i = 0; i < 10; i++)
                {
                    if (_RxBuffer[i + 5] != _CalibrationData[i + 4]) return false;
                }
            }
            else if (_RxBuffer[0x02] == Convert.ToByte(ReceiveCalibrationDataCommandSubID.LinearityCalibrationTable))
            {
                // The four 40-byte linearity tables read back as one 160-byte block at offset
                // 1918.
                for (int i = 0; i < 160; i++)
                {
                    if (_RxBuffer[i + 5] != _CalibrationData[(i + 1918)]) return false;
                }
            }
            else
            {               
                // Any other sub ID, including values above 0x09, is compared as a 272-byte
                // amplitude table, so the received list needs 277 bytes.
                for (int i = 0; i < 272; i++)
                {
                    if (_RxBuffer[i + 5] != _CalibrationData[(i + 14 + ((_RxBuffer[0x02]) * 272))]) return false;
                }
            }            
            return true;
        }

        /// <summary>
        /// Run takes the dongle info as parameter 0. SendCalibrationData takes a sub ID convertible
        /// to byte and then the calibration list. Stop and ReceiveCalibrationData send sub ID 0
        /// with an empty payload, and any other command ID leaves the buffer unchanged.
        /// </summary>
        public static void Make_Command_Packet(List<byte> _TxBuffer, CommandID _CommandID, object[] _Parameters)
		{		
			if (_CommandID == CommandID.Run)
			{
                Make_Run_Command_Packet(_TxBuffer, (DongleParameter.DORMEVANDongleInfo)_Parameters[0]);
			}
			else if (_CommandID == CommandID.Stop || _CommandID == CommandID.ReceiveCalibrationData)
			{
				Make_Minimum_Packet(_TxBuffer, _CommandID, 0x00);
			}
            else if (_CommandID == CommandID.SendCalibrationData)
            {
                var _SubID = (SendCalibrationDataCommandSubID)Convert.ToByte(_Parameters[0]);
                Make_Calibration_Data_Packet(_TxBuffer, _SubID, (List<byte>)_Parameters[1]);
            }
		}

		/// <summary>
		/// Adds one received byte to the partial frame and returns true once a whole frame is in
		/// _Buffer. Bytes before a DLE are dropped. A bad command ID, a length over 272, or a wrong
		/// DLE or ETX at the end clears the buffer. The buffer is not cleared on success, so the
		/// caller empties it before the next frame's bytes.
		/// </summary>
		public static bool Capture_Receive_Packet(List<byte> _Buffer, byte _InByte)
		{
			if (_Buffer.Count == 0)
            {
				if (_InByte == Convert.ToByte(RegularByte.DLE))
                {
					_Buffer.Add(_InByte);
                }
			}
			else
            {
				_Buffer.Add(_InByte);
				// Check CommandID
				if (_Buffer.Count == 2)
				{
                    if (_Buffer[_Buffer.Count - 1] != Convert.ToByte(CommandID.Ack) &&
                        _Buffer[_Buffer.Count - 1] != Convert.ToByte(CommandID.Nack) &&
                        _Buffer[_Buffer.Count - 1] != Convert.ToByte(CommandID.Data) &&
                        _Buffer[_Buffer.Count - 1] != Convert.ToByte(CommandID.CalibrationData))
					{
						_Buffer.Clear();
					}
				}
                // Check DataLength
                if (_Buffer.Count == 5)
                {
                    // The length is read low byte first. 272 is the largest allowed payload, the
                    // size of one amplitude table.
                    int _DataLength = _Buffer[_Buffer.Count - 1] * 256 + _Buffer[_Buffer.Count - 2];
                    if (_DataLength > 272)
                    {
                        _Buffer.Clear();
                    }
                }
				// Check Last return
				if (_Buffer.Count >= PacketMinLength - 1)
				{
					// For payload length n, the byte at count n + 8 must be DLE and the byte at n
					// + 9 must be ETX. For example, an Ack with no payload completes at the ninth
					// byte. The two bytes before that DLE are not checked.
					if (_Buffer.Count == (_Buffer[4] * 256 + _Buffer[3] + PacketMinLength - 1))
					{
						if (_Buffer[_Buffer.Count - 1] != Convert.ToByte(RegularByte.DLE))
						{
							_Buffer.Clear();
						}
					}
					else if (_Buffer.Count == (_Buffer[4] * 256 + _Buffer[3] + PacketMinLength))
					{
						if (_Buffer[_Buffer.Count - 1] == Convert.ToByte(RegularByte.ETX))
						{
							return true;
						}
						else
						{
							_Buffer.Clear();
						}
					}
				}

				// If this byte caused a reset and is itself a DLE, it is kept as the start of the
				// next frame.
				if (_Buffer.Count == 0)
				{
					if (_InByte == Convert.ToByte(RegularByte.DLE))
                    {
						_Buffer.Add(_InByte);
                    }
				}
			}
			return false;
 		}
	}
}
