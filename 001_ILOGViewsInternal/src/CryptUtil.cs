/*
 * Encodes text as space-separated lowercase hex of each UTF-16 byte subtracted from 0xFF, and
 * DecryptKey reverses it; byte 0x41 becomes "be", and "be" decodes back to 0x41.
 */
using System.Text;
using System.Globalization;

namespace ILOG.Views.Internal
{
  internal sealed class CryptUtil
  {
    internal static string EncryptKey(string message)
    {
      byte[] bytes = Encoding.Unicode.GetBytes(message);
      StringBuilder builder = new StringBuilder();
      foreach (byte b in bytes)
      {
        // Symmetric encryption
        byte encbyte = (byte)(0xFF - b);
        // The "x" format does not pad, so byte 0xF5 gives "a" rather than "0a".
        builder.Append(encbyte.ToString("x"));
        builder.Append(" ");
      }
      return builder.ToString().Trim();
    }
    
    internal static string DecryptKey(string key)
    {
      // Symmetric decryption
      string[] strs = key.Split(' ');
      int i = 0;
      byte[] bytes = new byte[strs.Length];
      foreach (string str in strs)
        bytes[i++] = (byte)(0xFF - byte.Parse(str, NumberStyles.HexNumber));
      return Encoding.Unicode.GetString(bytes);      
    }
  }
}
