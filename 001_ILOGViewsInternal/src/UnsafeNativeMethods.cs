using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ILOG.Views.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal static class UnsafeNativeMethods
  {
    // The host id a NODE key is bound to: the hardware address of the first
    // network interface that has one (loopback excluded), as hex digits.
    public static string GetHostID ()
    {
      foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces()) {
	if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
	  continue;
	string address = ni.GetPhysicalAddress().ToString();
	if (address.Length != 0 && address.Trim ('0').Length != 0)
	  return address;
      }
      return string.Empty;
    }

    public const int WM_LBUTTONDOWN = 0x0201;
    public const int WM_LBUTTONDBLCLK = 0x0203;
    public const int WM_CAPTURECHANGED = 0x0215;

    private const int SW_HIDE = 0;

    // The working area (the screen less its task bars) of the screen holding a point.
    public static Rectangle GetWorkingArea (Point pt)
    {
      return Screen.FromPoint (pt).WorkingArea;
    }

    // Shows or hides a window; under Mono (no user32) through its control, which Mono shows
    // without a separate activation. Returns whether the window was visible.
    public static bool ShowWindow (IntPtr hWnd, int nCmdShow)
    {
      if (Type.GetType ("Mono.Runtime") == null)
	return Win32ShowWindow (hWnd, nCmdShow);
      Control control = Control.FromHandle (hWnd);
      if (control == null)
	return false;
      bool visible = control.Visible;
      control.Visible = nCmdShow != SW_HIDE;
      return visible;
    }

    public enum DeviceCapSettings
    {
      HORZSIZE = 4,
      VERTSIZE = 6,
      HORZRES = 8,
      VERTRES = 10,
      PHYSICALOFFSETX = 112,
      PHYSICALOFFSETY = 113
    }

    // The device capabilities of an HDC taken with Graphics.GetHdc. Under
    // Mono (no gdi32) that HDC is the libgdiplus graphics itself, held busy
    // until ReleaseHdc: it is released for the query and taken again. Its
    // drawable area starts at the origin, so there is no physical offset;
    // sizes are its visible bounds in pixels, and in millimetres by its
    // resolution.
    public static int GetDeviceCaps (IntPtr hDC, int index)
    {
      if (Type.GetType ("Mono.Runtime") == null)
	return Win32GetDeviceCaps (hDC, index);
      IntPtr again;
      int unit;
      float scale, dpiX, dpiY;
      GpRectF bounds;
      GdipReleaseDC (hDC, hDC);
      try {
	GdipGetPageUnit (hDC, out unit);
	GdipGetPageScale (hDC, out scale);
	GdipSetPageUnit (hDC, 2);	// UnitPixel
	GdipSetPageScale (hDC, 1f);
	GdipGetVisibleClipBounds (hDC, out bounds);
	GdipSetPageUnit (hDC, unit);
	GdipSetPageScale (hDC, scale);
	GdipGetDpiX (hDC, out dpiX);
	GdipGetDpiY (hDC, out dpiY);
      }
      finally {
	GdipGetDC (hDC, out again);
      }
      switch ((DeviceCapSettings) index) {
      case DeviceCapSettings.HORZRES:
	return (int) bounds.Width;
      case DeviceCapSettings.VERTRES:
	return (int) bounds.Height;
      case DeviceCapSettings.HORZSIZE:
	return (int) Math.Round (bounds.Width / dpiX * 25.4);
      case DeviceCapSettings.VERTSIZE:
	return (int) Math.Round (bounds.Height / dpiY * 25.4);
      default:
	return 0;
      }
    }

    private struct GpRectF
    {
      public float X, Y, Width, Height;
    }

    [DllImport ("user32", EntryPoint = "ShowWindow")]
    private static extern bool Win32ShowWindow (IntPtr hWnd, int nCmdShow);
    [DllImport ("gdi32", EntryPoint = "GetDeviceCaps")]
    private static extern int Win32GetDeviceCaps (IntPtr hDC, int index);
    [DllImport ("gdiplus")]
    private static extern int GdipReleaseDC (IntPtr graphics, IntPtr hdc);
    [DllImport ("gdiplus")]
    private static extern int GdipGetDC (IntPtr graphics, out IntPtr hdc);
    [DllImport ("gdiplus")]
    private static extern int GdipGetPageUnit (IntPtr graphics, out int unit);
    [DllImport ("gdiplus")]
    private static extern int GdipSetPageUnit (IntPtr graphics, int unit);
    [DllImport ("gdiplus")]
    private static extern int GdipGetPageScale (IntPtr graphics, out float scale);
    [DllImport ("gdiplus")]
    private static extern int GdipSetPageScale (IntPtr graphics, float scale);
    [DllImport ("gdiplus")]
    private static extern int GdipGetVisibleClipBounds (IntPtr graphics, out GpRectF rect);
    [DllImport ("gdiplus")]
    private static extern int GdipGetDpiX (IntPtr graphics, out float dpi);
    [DllImport ("gdiplus")]
    private static extern int GdipGetDpiY (IntPtr graphics, out float dpi);
  }
}
