/*
 * Binds the native sweep DLL and wraps it in two calls. Run_Dongle reads the sweep settings for a
 * dongle and checks that the serial number the DLL reports for the master folder matches the
 * dongle's own; only then does it start the sweep. Stop_Dongle stops the sweep and flushes the HID
 * input queue. Both take the device handle from the dongle's USB info.
 */
using System.Runtime.InteropServices;


namespace Protocol
{
	/// <summary>
	/// Static P/Invoke bindings to DORMEVAN2012.dll plus wrappers that start and stop a sweep on an open
	/// dongle handle.
	/// </summary>
	class DORMEVAN2012API
	{
	    [DllImport("DORMEVAN2012.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr Get_Hid_Handle();

	    [DllImport("DORMEVAN2012.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern byte Output_Serial_Number(ref byte FolderPath, ref byte SerialNumber);

	    [DllImport("DORMEVAN2012.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern byte Stop_Dongle(System.IntPtr DongleHandler);

	    [DllImport("DORMEVAN2012.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern byte Start_Dongle(System.IntPtr DongleHandler, double CenterFreq, uint Step,
			byte iRBW, ushort Points, byte iAmplitude,
			byte iSweepTime, byte ExATT, ref byte FolderPath);

	    [DllImport("DORMEVAN2012.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern byte Receive_Data_From_Dongle(System.IntPtr DongleHandler, ref int ID,
			ref double Data, ref int DataLength);


	    public static DORMEVAN2012.ErrorType Stop_Dongle(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
	    {
	        // The native byte return is cast straight to DORMEVAN2012.ErrorType, so the DLL's codes
	        // must match that enum's values.
	        var _Result = (DORMEVAN2012.ErrorType) Stop_Dongle(_DORMEVANDongle.USBDongleInfo.DeviceHandle);
	        if (_Result == DORMEVAN2012.ErrorType.Everything_OK)
	        {
	            // Only after a successful stop: a short pause, then input reports still queued on
	            // the handle are discarded by HidD_FlushQueue.
	            Common.Function.Delay(10u);
	            DeviceManagement.USBAPI.HidD_FlushQueue(_DORMEVANDongle.USBDongleInfo.DeviceHandle);
	        }
	        return _Result;
	    }

	    private static bool Match_Serial_Number(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
	    {
	        // The path is passed to native code as a pointer to its first byte, so it carries a
	        // terminating zero.
	        var _InBuffer = System.Text.Encoding.ASCII.GetBytes(SystemFolder.FoldersOperation.MasterFolderPath + "\0");
	        var _OutBuffer = new byte[10];
	        // A nonzero return is treated as success, and the 10-byte output is then decoded as
	        // ASCII with trailing whitespace trimmed.
	        var _ReturnCode = Output_Serial_Number(ref _InBuffer[0], ref _OutBuffer[0]);
	        if (_ReturnCode != 0)
	        {
	            var _SerialNumber = System.Text.Encoding.ASCII.GetString(_OutBuffer, 0, _OutBuffer.Length).TrimEnd();
                // Only characters 2 to 4 of each serial are compared, so "AB123XY" and "CD123ZZ"
                // match. Both strings need at least five characters, or Substring throws.
                if ((_DORMEVANDongle.USBDongleInfo.SerialNumber).Substring(2, 3) == _SerialNumber.Substring(2, 3))
	            {
	                return true;
	            }
            }
	        return false;
	    }


	    public static DORMEVAN2012.ErrorType Run_Dongle(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
		{
			double _CenterFreq = 0.0;
		    uint _Step = 0;
		    byte _ResolutionBandwidth = 0;
		    ushort _SweepsPoints = 0;
		    byte _RefLevel = 0;
		    byte _Attenuation = 0;
		    byte _SweepTime = 0;
		    
			DORMEVAN2012.Get_Run_Command_Parameter(_DORMEVANDongle, ref _CenterFreq, ref _Step, 
                ref _ResolutionBandwidth, ref _SweepsPoints, ref _RefLevel,
                ref _SweepTime, ref _Attenuation);

		    // The serial check runs before any native start call, so a mismatch returns
		    // CalibrationFile_Inexistence without starting the device.
		    if (!Match_Serial_Number(_DORMEVANDongle)) return DORMEVAN2012.ErrorType.CalibrationFile_Inexistence;

		    byte[] _MasterFolderPath = System.Text.Encoding.ASCII.GetBytes(SystemFolder.FoldersOperation.MasterFolderPath + "\0");
		    // The native parameters are named amplitude, sweep time and external attenuation, and
		    // they receive ref level, sweep time and attenuation in that order.
		    return (DORMEVAN2012.ErrorType) Start_Dongle(_DORMEVANDongle.USBDongleInfo.DeviceHandle, _CenterFreq, _Step,
		        _ResolutionBandwidth, _SweepsPoints, _RefLevel, _SweepTime, _Attenuation, ref _MasterFolderPath[0]);
        }
	}
}
