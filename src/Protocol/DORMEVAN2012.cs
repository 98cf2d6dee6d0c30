/*
 * Lists the protocol's error codes and turns a dongle's stored sweep settings into run-command
 * values, using DongleParameter.DORMEVAN2012 for the frequency math.
 */
using System;
using System.IO.Ports;
using Common;
using DongleParameter;

namespace Protocol
{
    class DORMEVAN2012
    {
        /// <summary>
        /// Values run from 0 in declaration order, so Everything_OK is 0 and Unknown_Error is 22.
        /// </summary>
        public enum ErrorType
        {
            Everything_OK,
            Port_Fail,
            CalibrationFile_Inexistence,
            CalibrationFile_Format_Error,
            Frequency_Error,
            Step_Error,
            RBW_Error,
            Points_Error,
            Amplitude_Error,
            SweepTime_Error,
            ExternalAttenuator_Error,
            Frequency_Over_Band_Error,
            Frequency_Over_Bar_Error,
            Mode_Error,
            Command_Format_Error,
            Frequency_850MHz_Rules_Error,
            Dongle_Detached_Error,
            Flash_Error,
            Calibration_Command_Format_Error,
            Calibration_Command_SubID_Error,
            Calibration_Command_DataLength_Error,
            System_Busy,
            Unknown_Error
        }

        public static uint Get_Actual_Points(uint _Points)
        {
            uint actualPoints = _Points;
            // Only a count equal to ScanningPoints[1] is lowered by one: if that entry is N, the
            // result is N-1, and every other count passes through unchanged.
            if (actualPoints == DongleParameter.DORMEVAN2012.ScanningPoints[1])
            {
                --actualPoints;
            }
            return actualPoints;       
        }

        public static void Get_Run_Command_Parameter(DongleParameter.DORMEVANDongleInfo _DORMEVANDongle, ref double _CenterFrequency, ref uint _Step, ref byte _iRBW, ref ushort _Points, ref byte _Amplitude, ref byte _iSweepTime, ref byte _ExternalAttenuator)
        {

            // The start frequency is scaled by 10 before Calculate_Frequency. Stop and center
            // start at 0 and span at UInt64.MaxValue, and the call fills all of them by reference.
            UInt64 startFrequency = Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.StartFrequency) * 10;
            UInt64 stopFrequency = 0;
            UInt64 centerFrequency = 0;
            UInt64 spanFrequency = UInt64.MaxValue;
            UInt64 preciseStep = Convert.ToUInt64(_DORMEVANDongle.DORMEVAN2012Para.Step);
            UInt32 preciseScanningPoints = _DORMEVANDongle.DORMEVAN2012Para.Points;

            DongleParameter.DORMEVAN2012.Calculate_Frequency(ref startFrequency, ref stopFrequency, ref centerFrequency, ref spanFrequency, ref preciseStep, ref preciseScanningPoints, DongleParameter.DORMEVAN2012.FrequencyBand);
            preciseScanningPoints = DORMEVAN2012.Get_Actual_Points(preciseScanningPoints);
            // The center is divided by 1,000,000 as a double, so 2,400,000,000 becomes 2400.0.
            _CenterFrequency = centerFrequency / 1000000.0;
            _Step = Convert.ToUInt32(preciseStep);
            _iRBW = Convert.ToByte(DongleParameter.DORMEVAN2012.Return_RBW_Index(_DORMEVANDongle));
            // The Convert casts throw OverflowException when a value does not fit its target, such
            // as a point count above 65535.
            _Points = Convert.ToUInt16(preciseScanningPoints);
            _Amplitude = Convert.ToByte(_DORMEVANDongle.DORMEVAN2012Para.Amplitude);
            _iSweepTime = Convert.ToByte(_DORMEVANDongle.DORMEVAN2012Para.SweepTime);
            _ExternalAttenuator = Convert.ToByte(_DORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator);
        }
    }

}
