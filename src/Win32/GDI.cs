using System;
using System.Runtime.InteropServices;

namespace Win32
{
    /// <summary>
    /// gdi32 functions for copying a window's pixels into a bitmap.
    /// </summary>
    public static class GDI
    {
        public const int SRCCOPY = 0x00CC0020;

        [DllImport("gdi32.dll")]
        public static extern int CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern int CreateCompatibleBitmap(IntPtr hDC, int nWidth, int nHeight);

        [DllImport("gdi32.dll")]
        public static extern int SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern int BitBlt(IntPtr hDestDC, int x, int y, int nWidth, int nHeight,
            IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);

        [DllImport("gdi32.dll")]
        public static extern int DeleteDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern int DeleteObject(IntPtr hObject);
    }
}
