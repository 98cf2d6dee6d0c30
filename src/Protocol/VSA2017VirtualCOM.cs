using System;
using DongleParameter;

namespace Protocol {
	/// <summary>
	/// Builds binary command packets. Layout: DLE, command ID, 16-bit SubID little-endian, 16-bit
	/// data length little-endian, payload, four CRC32 bytes, then DLE ETX. That framing adds 12
	/// bytes to every payload.
	/// </summary>
	class VSA2017VirtualCOM {
		//Command ID
		public enum CommandID{
			Null								= 0x00,
			ConfigDongle						= 0x10,
			SendHoppingTable					= 0x11,
			SendFirTable 						= 0x12,
			SetSerialNumber						= 0x13,
			SendCalibrationTable				= 0x14,
			QueryConfig							= 0x15,
			QueryHoppingTable					= 0x16,
			QueryFirTable						= 0x17,
			QueryCalibrationTable				= 0x18,
			Preset								= 0x1A,
		};
		//Common Byte
		public enum RegularByte{
			ETX								= 0x03,
			DLE								= 0x10,
		};
		/// <summary>
		/// Only the first member has an explicit value, so each code is its position in the list.
		/// Inserting or reordering members shifts every later code.
		/// </summary>
		public enum ErrorType
		{
			Everything_OK							= 0x00,
			Format_Error							,
			ID_Error								,
			Data_Length_Error						,
			CRC32_Error								,

			Mode_Error								,
			Start_Frequency_Error					,
			Step_Frequency_Error					,
			Points_Error							,
			Main_Timer_Error						,
			PLL_Delay_Timer_Error					,
			ADC_Trgo_Timer_Error					,

			Attn_Error				                ,
			VGC_Parameter_Error		                ,
			Sample_Amount_Error		                ,

			DDS_Variable_Error			            ,
			DDS_Increment_Error			            ,
			DDS_Number_Error			            ,
            CIC_Loop_Count_Error                    ,
	        CIC_Delay_Count_Error                   ,
	        CIC_Shift_Count_Error                   ,
	        RBW_Index_Error                         ,
    	    VBW_Index_Error				            ,
			Tx_Data_Count_Error				        ,
			Sample_Index_Error				        ,

			Max2112_Lowpass_Filter_Register_Error	,
			Max2112_Control_Register_Error			,

			Hopping_Frequency_Error					,
			Hopping_Length_Error			        ,

			Fir_Filter_Table_Row_Count_Error		,
			Fir_Filter_Table_Column_Count_Error		,

			Calibration_File_Length_Error			,
			Calibration_Data_Error					,

			Serial_Number_Error						,

			Flash_Writing_Error						,
		};
		//SubID Bit Mask
		public enum SubIDMask
		{	
			StartFrequencyBitMask                        = 0x0001,
			SpanFrequencyBitMask                         = 0x0002,
			RBWBitMask                                   = 0x0004,
			VBWBitMask                                   = 0x0008,
			AmplitudeBitMask                             = 0x0010,
	        DDSVariableBitMask                           = 0x0020,
	        DDSIncrementBitMask                          = 0x0040,
	        DDSNumberBitMask                             = 0x0080,
	        Max2112XTALDividerRegisterBitMask            = 0x0100,
    	    Max2112LowpassFilterRegisterBitMask          = 0x0200,
	        Max2112ControlRegisterBitMask                = 0x0400,
	        PLLDelayTimeBitMask                          = 0x0800,
            SampleIndexBitMask                           = 0x1000,
            /// <summary>
            /// Flash has no payload block in ConfigDongle, so setting it adds no bytes.
            /// </summary>
            FlashBitMask			                     = 0x8000,
		};	

		/// <summary>
		/// Convert.ToUInt16 throws OverflowException if the sum exceeds 65535.
		/// </summary>
		public static readonly UInt16 SingleRxBufferMaxSize = Convert.ToUInt16(VSA2017.TxPointsMaxValue * 4 + 16);
		
		//Buffer Total Size , Use  For 115200 baud --256 ( 256 * 10 = 2560 bit ) , 256000 --640 ( 640 * 10 = 6400 bit )
		public static readonly int RxBufferTotal = 256;
		/// <summary>
		/// This is the largest of the three table packets, each being its payload plus the 12
		/// framing bytes. The calibration term matches calibrationDataLength in
		/// Make_Command_Packet. The conversion throws if the result exceeds 65535.
		/// </summary>
		public static readonly UInt16 txBufferMaxSize = Convert.ToUInt16(Math.Max(
       VSA2017.FirFilterTableRowCount		* VSA2017.FirFilterTableColumnCount		* 4 + 12
	 , Math.Max(
       VSA2017.HoppingAmount				* 8 + 12
	 ,          (VSA2017.CalibrationTableColumnCount	* VSA2017.CalibrationTableRowCount 
     + VSA2017.CalibrationParameterSize)	* 2 + 12)));
		
		/// <summary>
		/// Returns the total packet length (payload + 12), and _txBuffer must hold at least that
		/// many bytes. Any other command ID writes nothing and returns 12. This call also changes
		/// _DORMEVANDongle.VSA2017Para in the 1 MHz case.
		/// </summary>
		public static UInt16 Make_Command_Packet(
							DongleParameter.DORMEVANDongleInfo _DORMEVANDongle,
		                   	Byte _ID,
							UInt16 _SubID,
							ref Byte[] _txBuffer
		                   )
		{
			UInt16 dataLength = 0;

			//Command : Config Dongle _ - SubID == Bitmask Parameter , Using to indicate the data wanted to transfer .
			if ( _ID == 	Convert.ToByte(CommandID.ConfigDongle) )
			{	 
				 //Indicate Start Byte //
			  	 _txBuffer[0] = Convert.ToByte(RegularByte.DLE);

				//Command  //
				 _txBuffer[1] = _ID;

				//SubID Bitmask //
				 _txBuffer[2] = Convert.ToByte( _SubID & 0xff);
				 // SubID goes low byte first, the same as every multi-byte field in the packet.
				 _txBuffer[3] = Convert.ToByte((_SubID & 0xff00) >> 8); 

				 // The payload starts after DLE, ID, SubID (2) and length (2). Fields follow
				 // SubIDMask bit order, so reordering these blocks changes the wire layout.
				 int txNumber = 6;

				 // This is captured before the start-frequency block rewrites ptlFrequency, so the
				 // RBW block still takes the 1 MHz path. The rewrite stays in the parameters, so
				 // the next call sees 900000 and skips this path.
				 bool startFrequencyIs1MHz = false;
				if(_DORMEVANDongle.VSA2017Para.ptlFrequency == 1000000)
				{
					startFrequencyIs1MHz = true;
				}

				//StartFrequency
				if ( (_SubID & Convert.ToUInt16(SubIDMask.StartFrequencyBitMask)) != 0 )
				{
					if (startFrequencyIs1MHz)
					{
						// Example: 1000000 becomes 900000 and remains stored.
						_DORMEVANDongle.VSA2017Para.ptlFrequency -= 100000;
					}

					UInt64 txStartFrequency = _DORMEVANDongle.VSA2017Para.ptlFrequency;
					// The signed offset is applied only to the sent value, and ptlFrequency keeps
					// its value. The sum is unsigned 64-bit arithmetic.
					if (_DORMEVANDongle.VSA2017Para.FrequencyOffset < 0)
					{
						txStartFrequency -= Convert.ToUInt64(-(_DORMEVANDongle.VSA2017Para.FrequencyOffset));
					}
					else
					{
						txStartFrequency += Convert.ToUInt64( _DORMEVANDongle.VSA2017Para.FrequencyOffset);
					}
					// Eight bytes, least significant first.
					_txBuffer[txNumber++] = Convert.ToByte(  txStartFrequency        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (txStartFrequency >>  8) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (txStartFrequency >> 16) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (txStartFrequency >> 24) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (txStartFrequency >> 32) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (txStartFrequency >> 40) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (txStartFrequency >> 48) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (txStartFrequency >> 56) & 0xff);
					dataLength++;
				}
							
				//SpanFrequency
				if ( (_SubID & Convert.ToUInt16(SubIDMask.SpanFrequencyBitMask)) != 0 ) 
				{
					//Step Frequency
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlStepFrequency        & 0xff);
					// The span bit sends the step frequency (8 bytes) and the point count (2
					// bytes), 10 bytes in all.
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlStepFrequency >>  8) & 0xff);			
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlStepFrequency >> 16) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlStepFrequency >> 24) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlStepFrequency >> 32) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlStepFrequency >> 40) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlStepFrequency >> 48) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlStepFrequency >> 56) & 0xff);
					dataLength++;
					//Points
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlPoints        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlPoints >> 8)  & 0xff);
					dataLength++;
				}
				if ( (_SubID & Convert.ToUInt16(SubIDMask.RBWBitMask)) != 0 )
				{
					if (startFrequencyIs1MHz)
					{						
						// These overrides are written back into the parameters before being
						// serialized. The division is integer: with the start bit also set it
						// gives 121500000 / (900000 * 2) = 67, and without it 121500000 / 2000000
						// = 60.
						_DORMEVANDongle.VSA2017Para.ptlMainPeriod = 1457271;
						_DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod = Convert.ToUInt16(121500000 / (_DORMEVANDongle.VSA2017Para.ptlFrequency * 2)); 						
					}

					//Mode
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlMode        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlMode >> 8)  & 0xff);
					dataLength++;
					//MainPeriod
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlMainPeriod        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlMainPeriod >> 8)  & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlMainPeriod >> 16)  & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlMainPeriod >> 24)  & 0xff);
					dataLength++;
					//ADCTrgoPrescaler
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlADCTrgoPrescaler        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlADCTrgoPrescaler >> 8)  & 0xff);
					dataLength++;
					//ADCTrgoPeriod
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlADCTrgoPeriod >> 8)  & 0xff);
					dataLength++;
					//SampleBufferSize
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlSampleBufferSize        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlSampleBufferSize >> 8)  & 0xff);
					dataLength++;
					//TxPoints
					_txBuffer[txNumber++] = Convert.ToByte(  _DORMEVANDongle.VSA2017Para.ptlTxPoints        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte( (_DORMEVANDongle.VSA2017Para.ptlTxPoints >> 8)  & 0xff);
					dataLength++;
					//CICLoopCount
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlCICLoopCount;
					dataLength++;
					//CICDelayCount
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlCICDelayCount;
					dataLength++;
					//CICShiftCount
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlCICShiftCount;
					dataLength++;
					//RBWTableIndex
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlRBWTableIndex;
					dataLength++;
				}
					
				//VBW
				if ( (_SubID & Convert.ToUInt16(SubIDMask.VBWBitMask)) != 0 )
				{
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlVBWTableIndex;
					dataLength++;
				}				

				//Amplitude
				if ( (_SubID & Convert.ToUInt16(SubIDMask.AmplitudeBitMask)) != 0 ) 
				{
					// Attenuation fills bits 0-6 and the amplitude pin flag is bit 7 (true gives
					// 1). Example: attn 10 with the pin set gives 0x8A. An attn of 0x80 or more
					// overlaps the flag.
					_txBuffer[txNumber++] = Convert.ToByte( _DORMEVANDongle.VSA2017Para.ptlAttn | Convert.ToByte(_DORMEVANDongle.VSA2017Para.ptlSetAmplitudePin) << 7); 
					dataLength++;
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlVGCPara;
					dataLength++;
				}
				
				//DDS Variable
				if ( (_SubID & Convert.ToUInt16(SubIDMask.DDSVariableBitMask)) != 0 ) 
				{
					_txBuffer[txNumber++] = Convert.ToByte( _DORMEVANDongle.VSA2017Para.ptlDDSVariable        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlDDSVariable >>  8) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlDDSVariable >> 16) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlDDSVariable >> 24) & 0xff);
					dataLength++;
				}
				//DDS Increment
				if ( (_SubID & Convert.ToUInt16(SubIDMask.DDSIncrementBitMask)) != 0 ) 
				{
					_txBuffer[txNumber++] = Convert.ToByte( _DORMEVANDongle.VSA2017Para.ptlDDSIncrement        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlDDSIncrement >>  8) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlDDSIncrement >> 16) & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlDDSIncrement >> 24) & 0xff);
					dataLength++;
				}
				//DDS Number
				if ( (_SubID & Convert.ToUInt16(SubIDMask.DDSNumberBitMask)) != 0 ) 
				{
					_txBuffer[txNumber++] = Convert.ToByte( _DORMEVANDongle.VSA2017Para.ptlDDSNumber        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlDDSNumber >> 8) & 0xff);
					dataLength++;
				}
					
				//Max2112XTALDividerRegister
				if ( (_SubID & Convert.ToUInt16(SubIDMask.Max2112XTALDividerRegisterBitMask)) != 0 ) 
				{
					// Assigned without conversion, so this field is already a byte.
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister;
					dataLength++;
				}
					
				//Max2112LowpassFilterRegister
				if ( (_SubID & Convert.ToUInt16(SubIDMask.Max2112LowpassFilterRegisterBitMask)) != 0 ) 
				{
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister;
					dataLength++;
				}
					
				//Max2112ControlRegister
				if ( (_SubID & Convert.ToUInt16(SubIDMask.Max2112ControlRegisterBitMask)) != 0 ) 
				{
					_txBuffer[txNumber++] = _DORMEVANDongle.VSA2017Para.ptlMax2112ControlRegister;
					dataLength++;
				}
					
				//PLL Delay Period
				if ( (_SubID & Convert.ToUInt16(SubIDMask.PLLDelayTimeBitMask)) != 0 ) 
				{
					_txBuffer[txNumber++] = Convert.ToByte( _DORMEVANDongle.VSA2017Para.ptlPllDelayPeriod        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlPllDelayPeriod >> 8) & 0xff);
					dataLength++;
				}
					
				if ( (_SubID & Convert.ToUInt16(SubIDMask.SampleIndexBitMask)) != 0 ) 
				{
					_txBuffer[txNumber++] = Convert.ToByte( _DORMEVANDongle.VSA2017Para.ptlSampleIndex        & 0xff);
					dataLength++;
					_txBuffer[txNumber++] = Convert.ToByte((_DORMEVANDongle.VSA2017Para.ptlSampleIndex >> 8)  & 0xff);
					dataLength++;
				}
					
  				//Data Length
 				_txBuffer[4] = Convert.ToByte( dataLength       & 0xff);
 				_txBuffer[5] = Convert.ToByte((dataLength >> 8) & 0xff);

		        //CRC32 Check Bytes //
		        _txBuffer[txNumber++] = 0xaa;
		        _txBuffer[txNumber++] = 0xaa;
		        _txBuffer[txNumber++] = 0xaa;
		        _txBuffer[txNumber++] = 0xaa;
		        //End Character //
		        _txBuffer[txNumber++] = Convert.ToByte(RegularByte.DLE);
		        _txBuffer[txNumber++] = Convert.ToByte(RegularByte.ETX);
			}
			else if ( _ID == Convert.ToByte(CommandID.SendCalibrationTable) )	
			{
	            // The payload length is fixed by the table dimensions, whatever the SubID. Only
	            // the header and trailer are written here, and payload bytes 6 to 6 + length - 1
	            // are left as the caller placed them.
	            UInt16 calibrationDataLength = Convert.ToUInt16(
	                            ( VSA2017.CalibrationTableColumnCount * VSA2017.CalibrationTableRowCount  
	                            + VSA2017.CalibrationParameterSize)                * 2                    );
				dataLength = calibrationDataLength;
				_txBuffer[0] = Convert.ToByte(RegularByte.DLE);

	            _txBuffer[1] = _ID;

	            _txBuffer[2] = Convert.ToByte( _SubID & 0xff);
	            _txBuffer[3] = Convert.ToByte((_SubID & 0xff00) >> 8); 

				_txBuffer[4] = Convert.ToByte(     (dataLength) & 0xff);
	            _txBuffer[5] = Convert.ToByte(((dataLength) & 0xff00) >> 8);
	            int calibrationDataNumber = 6 + calibrationDataLength;

	            _txBuffer[calibrationDataNumber++] = 0xaa;
	            _txBuffer[calibrationDataNumber++] = 0xaa;
	            _txBuffer[calibrationDataNumber++] = 0xaa;
	            _txBuffer[calibrationDataNumber++] = 0xaa;

	            _txBuffer[calibrationDataNumber++] = Convert.ToByte(RegularByte.DLE);
	            _txBuffer[calibrationDataNumber++] = Convert.ToByte(RegularByte.ETX);
			}
			// 6 header bytes + payload + 4 CRC bytes + 2 trailer bytes. Example: only the VBW bit
			// set gives 1 + 12 = 13.
			return Convert.ToUInt16(dataLength + 12);
		}	
		public VSA2017VirtualCOM()
		{
		}
	}
}
