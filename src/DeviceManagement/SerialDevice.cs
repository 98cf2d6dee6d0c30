using System;
using System.Collections.Generic;

namespace DeviceManagement
{
    /// <summary>
    /// Finds the USB virtual COM port dongles (VSA2017) and keeps their handles in the dongle list.
    /// </summary>
    public static class SerialDevice
    {
        /// <summary>
        /// GUID_DEVINTERFACE_COMPORT: the device interface class of serial ports.
        /// </summary>
        internal static readonly Guid GUID_DEVINTERFACE_COMPORT = new Guid("86E0D1E0-8089-11D0-9CE4-08003E301F73");

        /// <summary>
        /// A read waits at most this long for the bytes it asks for, and then returns what has
        /// arrived, so the receive threads never block for good on a quiet port.
        /// </summary>
        private const uint ReadTimeoutMilliseconds = 100;
        private const uint WriteTimeoutMilliseconds = 500;

        /// <summary>
        /// Rebuilds the virtual COM entries with this VID/PID. They are numbered after the HID
        /// dongles, so their block starts at _Index, the number of HID dongles in the list. Handles
        /// of unplugged dongles are closed, new dongles are opened. Returns the number of virtual
        /// COM dongles in the list.
        /// </summary>
        public static int Get_Virtual_SerialPort_Handle(ushort _VID, ushort _PID, List<USBDongleInfo> _USBDongle, int _Index)
        {
            List<string> PresentPaths = USBDongle.Enumerate_Device_Paths(GUID_DEVINTERFACE_COMPORT, _VID, _PID);
            return USBDongle.Rebuild_Block(PresentPaths, _VID, _PID, _USBDongle, _Index, Open_Port, Serial_Number_From_Path);
        }

        private static IntPtr Open_Port(string _DevicePath)
        {
            // A COM port is opened exclusively.
            IntPtr Handle = Win32.Kernel.CreateFile(_DevicePath,
                                                    Win32.Kernel.GENERIC_READ | Win32.Kernel.GENERIC_WRITE,
                                                    0, IntPtr.Zero, Win32.Kernel.OPEN_EXISTING, 0, IntPtr.Zero);
            if (Handle == IntPtr.Zero || Handle == Win32.Kernel.INVALID_HANDLE_VALUE)
                return Win32.Kernel.INVALID_HANDLE_VALUE;

            var Timeouts = new Win32.COMMTIMEOUTS();
            Timeouts.ReadIntervalTimeout = 0;
            Timeouts.ReadTotalTimeoutMultiplier = 0;
            Timeouts.ReadTotalTimeoutConstant = ReadTimeoutMilliseconds;
            Timeouts.WriteTotalTimeoutMultiplier = 0;
            Timeouts.WriteTotalTimeoutConstant = WriteTimeoutMilliseconds;
            Win32.Kernel.SetCommTimeouts(Handle, ref Timeouts);

            return Handle;
        }

        /// <summary>
        /// The interface path of a USB device with a serial number is
        /// \\?\usb#vid_xxxx&amp;pid_yyyy#SERIAL#{class guid}; the serial is the instance part.
        /// </summary>
        private static string Serial_Number_From_Path(IntPtr _Handle, string _DevicePath)
        {
            string[] Parts = _DevicePath.Split('#');
            if (Parts.Length < 4)
                return null;
            return Parts[2];
        }
    }
}
