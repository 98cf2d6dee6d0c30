using System;
using System.Runtime.InteropServices;

namespace Win32
{
    /// <summary>
    /// The Win32 OVERLAPPED structure. The handles here are opened for synchronous I/O, so an
    /// empty instance is passed where the API asks for one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct OVERLAPPED
    {
        public IntPtr Internal;
        public IntPtr InternalHigh;
        public int Offset;
        public int OffsetHigh;
        public IntPtr hEvent;
    }

    /// <summary>
    /// The Win32 RECT structure, in screen coordinates when filled by GetWindowRect.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// The Win32 COMMTIMEOUTS structure (all times in milliseconds).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COMMTIMEOUTS
    {
        public uint ReadIntervalTimeout;
        public uint ReadTotalTimeoutMultiplier;
        public uint ReadTotalTimeoutConstant;
        public uint WriteTotalTimeoutMultiplier;
        public uint WriteTotalTimeoutConstant;
    }
}
