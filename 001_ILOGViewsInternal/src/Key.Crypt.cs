using System;
using System.Globalization;
using System.Text;

namespace ILOG.Views.Internal
{
  internal sealed partial class Key
  {
    // The code a key must carry: a checksum (64-bit FNV-1a) over the key's
    // own fields, so that a key whose text was changed no longer matches.
    private string Crypt ()
    {
      string text = _siteName + "\n" + Type + "\n" + _feature + "\n" +
	_version.ToString ("0.000", CultureInfo.InvariantCulture) + "\n" +
	DateQuantieme.ToString (CultureInfo.InvariantCulture) + "\n" +
	_optionalKey + "\n" + _optionalArg;
      ulong hash = 14695981039346656037UL;
      foreach (byte b in Encoding.UTF8.GetBytes (text)) {
	hash ^= b;
	hash *= 1099511628211UL;
      }
      return hash.ToString ("X16", CultureInfo.InvariantCulture);
    }
  }
}
