using System;
using System.ComponentModel;

namespace ILOG.Views.Internal.Drawing
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal static class DrawUtil
  {
    // Whether windows may ask for a drop shadow (the CS_DROPSHADOW class style): Windows XP
    // and later. Other systems (Mono on X11) ignore the style.
    public static bool UseDropShadows
    {
      get {
	OperatingSystem os = Environment.OSVersion;
	return os.Platform == PlatformID.Win32NT && os.Version >= new Version (5, 1);
      }
    }
  }
}
