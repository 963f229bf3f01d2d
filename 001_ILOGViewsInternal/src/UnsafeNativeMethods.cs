using System;
using System.ComponentModel;
using System.Net.NetworkInformation;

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
  }
}
