/*
 * Wraps the Rhino main window handle as a WinForms owner window, cached once a non-zero handle is
 * seen.
 */
using System;

namespace RhinoDLR_Python
{
  class Win32Wrapper : System.Windows.Forms.IWin32Window
  {
    public Win32Wrapper(IntPtr handle)
    {
      Handle = handle;
    }

    public static System.Windows.Forms.IWin32Window MainWindow
    {
      get
      {
        if (g_the_wrapper == null)
        {
          IntPtr handle = Rhino.RhinoApp.MainWindowHandle();
          // While the handle is zero, null is returned and the next call tries again.
          if (handle != IntPtr.Zero)
            g_the_wrapper = new Win32Wrapper(handle);
        }
        return g_the_wrapper;
      }
    }

    public IntPtr Handle { get; private set; }

    static Win32Wrapper g_the_wrapper;
  }
}
