using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ScreenCapture
{
    /// <summary>
    /// A class for taking (capturing) screenshots of a computer screen
    /// or application windows.
    /// </summary>
    public class ScreenCapture
    {
        /// <summary>
        /// Creates an Image object containing a screen shot of the entire desktop
        /// </summary>
        /// <returns></returns>
        public static Image CaptureScreen()
        {
            // This captures the desktop window, so multiple monitors are covered only as far as
            // that window's rectangle reaches.
            return CaptureWindow(Win32.User.GetDesktopWindow());
        }
        /// <summary>
        /// Creates an Image object containing a screen shot of a specific window
        /// </summary>
        /// <param name="_handle">The handle to the window. (In windows forms, this is obtained by the Handle property)</param>
        /// <returns></returns>
        public static Image CaptureWindow(int _handle)
        {
            // get te hDC of the target window
            int hdcSrc = Win32.User.GetWindowDC((IntPtr)_handle);
            // get the size
            Win32.RECT windowRect = new Win32.RECT();
            Win32.User.GetWindowRect((IntPtr)_handle, ref windowRect);
            int width = windowRect.Right - windowRect.Left;
            int height = windowRect.Bottom - windowRect.Top;
            // create a device context we can copy to
            int hdcDest = Win32.GDI.CreateCompatibleDC((IntPtr)hdcSrc);
            // create a bitmap we can copy it to
            int hBitmap = Win32.GDI.CreateCompatibleBitmap((IntPtr)hdcSrc, width, height);
            // select the bitmap object
            int hOld = Win32.GDI.SelectObject((IntPtr)hdcDest, (IntPtr)hBitmap);
            // bitblt over (SRCCOPY)
            Win32.GDI.BitBlt((IntPtr)hdcDest, 0, 0, width, height, (IntPtr)hdcSrc, 0, 0, Win32.GDI.SRCCOPY);
            // restore selection
            Win32.GDI.SelectObject((IntPtr)hdcDest, (IntPtr)hOld);
            // clean up 
            Win32.GDI.DeleteDC((IntPtr)hdcDest);
            Win32.User.ReleaseDC((IntPtr)_handle, (IntPtr)hdcSrc);

            // get a .NET image object for it
            Image img = Image.FromHbitmap((IntPtr)hBitmap);
            // free up the Bitmap object
            Win32.GDI.DeleteObject((IntPtr)hBitmap);

            return img;
        }
        /// <summary>
        /// Captures a screen shot of a specific window, and saves it to a file
        /// </summary>
        /// <param name="_handle"></param>
        /// <param name="_filename"></param>
        /// <param name="_format"></param>
        public static void CaptureWindowToFile(int _handle, string _filename, ImageFormat _format)
        {
            Image img = CaptureWindow(_handle);
            // GDI+ opens the file by the name it is given, so the name is made full by the runtime first.
            img.Save(System.IO.Path.GetFullPath(_filename), _format);
            img.Dispose();
        }
        /// <summary>
        /// Captures a screen shot of the entire desktop, and saves it to a file
        /// </summary>
        /// <param name="_filename"></param>
        /// <param name="_format"></param>
        public static void CaptureScreenToFile(string _filename, ImageFormat _format)
        {
            Image img = CaptureScreen();
            img.Save(_filename, _format);
            img.Dispose();
        }            
    }
}
