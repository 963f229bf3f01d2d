/*
 * Parses a license text into its fields, checks it, and answers questions about expiry, host match
 * and named options. The parsing constructor reads a "LICENSE <site>" line, then type, product,
 * version, expiry and code separated by spaces, with an optional key and argument after them, and
 * rejects the text unless the code equals Crypt(). Options come from an "options:" part of the
 * trailing text and form a linked list that HasOption searches. The internal constructor and
 * MakeEvalKey build an evaluation key whose text the parsing constructor reads back.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Text;
using System.Globalization;

namespace ILOG.Views.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed partial class Key
  {
    /// <summary>
    /// Any structural mismatch throws FormatException; the raw text is kept so ToString returns it
    /// unchanged.
    /// </summary>
    public Key (string str)
    {
      _licenseText = str;
      if (str == null) throw new System.FormatException();
      // Tabs become field separators here, since every later search looks only for spaces.
      str = str.Replace ("\t", " ");
      if (!str.StartsWith ("LICENSE")) throw new System.FormatException();
      int p = str.IndexOf ("\n", 0);
      if (p == -1) throw new System.FormatException();
      // Skips the seven characters of "LICENSE"; the site name is the rest of the first line,
      // trimmed.
      _siteName = str.Substring (7, p-7).Trim();
      // TrimStart with an empty array trims white space, so blank lines or indentation before the
      // type are skipped.
      str = str.Substring (p+1).TrimStart(new char[] {});
      p = str.IndexOf (" ");
      if (p == -1) throw new System.FormatException();
      string type = str.Substring (0, p);
      _keyType = KeyTypeFromString (type);
      // Substring keeps the separating space and TrimStart drops it; each later field repeats this
      // pattern.
      str = str.Substring (p).TrimStart (new char[]{});
      p = str.IndexOf (" ");
      if (p == -1) throw new System.FormatException();
      _feature = str.Substring (0, p);
      str = str.Substring (p).TrimStart (new char[]{});
      p = str.IndexOf (" ");
      if (p == -1) throw new System.FormatException();
      string v = str.Substring (0, p);
      _version = double.Parse (v, CultureInfo.InvariantCulture);
      str = str.Substring (p).TrimStart (new char[]{});
      p = str.IndexOf (" ");
      if (p == -1) throw new System.FormatException();
      string d = str.Substring (0, p);
      if (d.Equals ("NEVER")) {
	_expires = false;
	_expirationDate = System.DateTime.MinValue;
      }
      else {
	_expires = true;
	_expirationDate = StringToDate (d);
      }
      str = str.Substring (p).TrimStart (new char[]{});
      p = str.IndexOf (" ");
      // With no space after the code, the text ends there and both optional fields stay empty.
      if (p == -1) {
	_code = str;
	_code = _code.Trim();
      }
      else {
	_code  = str.Substring (0, p).Trim();
	str = str.Substring (p).Trim();
	StringBuilder builder = new StringBuilder();
	// The optional key is the run of ASCII letters and digits right after the code; the first
	// other character ends it, and everything from there on becomes the optional argument.
	for (p=0; p<str.Length; p++) {
	  char c = str [p];
	  if (('a' <= c && c <= 'z') || 
	      ('A' <= c && c <= 'Z') || 
	      ('0' <= c && c <= '9')) 
	    builder.Append (c);
	  else {
	    break;
	  }
	}
	_optionalKey = builder.ToString();
	if (p < str.Length) {
	  str = str.Substring (p);
	  _optionalArg = str.Trim();
	}
      }
      if (!_code.Equals (Crypt())) throw new System.FormatException();
      // An evaluation key must carry a date, and a node key must name its host in the optional
      // key, which ValidHostID compares.
      if (_keyType == KeyType.ILM_EVALKEY && !_expires) throw new System.FormatException();
      if (_keyType == KeyType.ILM_NODEKEY &&_optionalKey.Length == 0) throw new System.FormatException();
      _options = ParseOptionsString (GetOptionString());
    }

    sealed class Option
    {
      public string name;
      public int value;
      public Option next;
    }
    /// <summary>
    /// Reads options separated by '+' or blanks, each a name of letters, digits, '_', '.', '-' or
    /// '/' with an optional "=number", stopping at a comma or the end. Each option is pushed on the
    /// front, so "a=3+b" gives b(1) then a(3). Null or empty input gives null; any other stray
    /// character throws FormatException.
    /// </summary>
    static Option ParseOptionsString (string optionString)
    {
      Option options = null;
      if (optionString == null || optionString.Length == 0) return null;
      else {
	int len = optionString.Length, i = 0;
	while (true) {
	  StringBuilder name = new StringBuilder();
	  Option next = options;
	  // Trim whitespace.
	  while (i < len && (optionString[i] == ' ' || optionString[i] == '\t'))
	    i++;
	  // End of string.
	  if (i >= len)
	    break;
	  options = new Option();
	  options.next = next;
	  options.value = 1;
	  while (i < len && 
		 (('A' <= optionString[i] && optionString[i] <= 'Z') ||
		  ('a' <= optionString[i] && optionString[i] <= 'z') ||
		  ('0' <= optionString[i] && optionString[i] <= '9') ||
		  (optionString[i] == '_') || (optionString[i] == '.') ||
		  (optionString[i] == '-') || (optionString[i] == '/')))
	    name.Append (optionString[i++]);
	  options.name = name.ToString();
	  // Trim whitespace.
	  while (i < len && (optionString[i] == ' ' || optionString[i] == '\t'))
	    i++;
	  if (i < len && optionString[i] == '=') {
	    name = new StringBuilder();
	    i++;
	    // Trim whitespace.
	    while (i < len && (optionString[i] == ' ' || optionString[i] == '\t'))
	      i++;
	    // Sign.
	    if (i < len && (optionString[i] == '+' || optionString[i] == '-'))
	      name.Append (optionString[i++]);
	    // Decimal digits.
	    while (i < len && ('0' <= optionString[i] && optionString[i] <= '9'))
	      name.Append (optionString[i++]);
	    // A missing, unparsable or out-of-range number leaves the default 1, so "a=" yields a with
	    // value 1.
	    try {
	      options.value = int.Parse (name.ToString(), CultureInfo.InvariantCulture);
	    }
	    catch (System.Exception) {}
	  }
	  if (i >= len || optionString[i] == ',')
	    break;
	  if (!('A' <= optionString[i] && optionString[i] <= 'Z') &&
	      !('a' <= optionString[i] && optionString[i] <= 'z') &&
	      !('0' <= optionString[i] && optionString[i] <= '9') &&
	      optionString[i] != '_' && optionString[i] != '.' &&
	      optionString[i] != '-' && optionString[i] != '/' &&
	      optionString[i] != '+' && optionString[i] != ' ' &&
	      optionString[i] != '\t')
	    throw new System.FormatException();
	  // '+' separates two options: step over it.
	  if (optionString[i] == '+')
	    i++;
	}
	return options;
      }
    }
    /// <summary>
    /// Finds "options" preceded, past blanks, by a comma and followed, past blanks, by a colon, and
    /// returns the text after the colon up to the next comma. For an evaluation key the optional
    /// key is prefixed, because the parser split the first word after the code off into it: ",
    /// options: duration=30" after a word "x" gives "x , options: duration=30" and returns
    /// "duration=30". With no match it returns an empty string.
    /// </summary>
    private string GetOptionString()
    {
      string opt;
      if (_keyType == KeyType.ILM_EVALKEY)
	opt = _optionalKey + " " + _optionalArg;
      else
	opt = _optionalArg;
      int p = 0;
      while ((p = opt.IndexOf ("options", p)) != -1) {
	int q = p;
	for (q--; q >= 0 && (opt[q] == ' ' || opt[q] == '\t'); q--);
	if (q >= 0 && opt[q] == ',') {
	  q = p + 7;
	  for (; opt[q] == ' ' || opt[q] == '\t'; q++);
	  if (opt[q] == ':') {
	    int h,i;
	    StringBuilder builder = new StringBuilder();
	    q++;
	    for (; opt[q] == ' ' || opt[q] == '\t'; q++);
	    for (h=0, i=q; i<opt.Length && opt[i] != ','; i++, h++)
	      (builder).Append (opt[i]);
	    return builder.ToString();
	  }
	}
	p++;
      }
      return string.Empty;
    }

    public override string ToString ()
    {
      return _licenseText;
    }
    /// <summary>
    /// Each line becomes one entry of a registry multi-string; LicenseDatabase.GetLicenseKey joins
    /// them back with '\n'.
    /// </summary>
    public string[] ToStrings ()
    {
      return _licenseText.Split ('\n');
    }
    public string Type
    {
      get {
	switch (_keyType) {
	case KeyType.ILM_EVALKEY: 
	  return "EVAL";
	case KeyType.ILM_NODEKEY: 
	  return "NODE";
	case KeyType.ILM_SITEKEY: 
	  return "SITE";
	default: 
	  return "XXX";
	}
      }
    }      

    /// <summary>
    /// Returns the first node that matches, which is the last occurrence in the options text; when
    /// absent, value is 1 and the result is false.
    /// </summary>
    public bool HasOption (string name, out int value)
    {
      for (Option i = _options; i != null; i = i.next)
	if (i.name.Equals (name)) {
	  value = i.value;
	  return true;
	}
      value = 1;
      return false;
    }
    public bool Expires
    {
      get {
	return _expires;
      }
    }
    public DateTime ExpirationDate
    {
      get {
	return _expirationDate;
      }
    }
    public string KeyCode
    {
      get {
	return _code;
      }
    }
    public string SiteName
    {
      get {
	return _siteName;
      }
    }
    public string Product
    {
      get {
	return _feature;
      }
    }
    public double ProductVersion
    {
      get {
	return _version;
      }
    }
    public string OptionalArg
    {
      get {
	return _optionalArg;
      }
    }
    public string OptionalKey
    {
      get {
	return _optionalKey;
      }
    }
    public bool IsEvaluation
    {
      get {
	return _keyType == KeyType.ILM_EVALKEY;
      }
    }
    public bool IsEnterprise
    {
      get {
	int projectManagement;
	return HasOption ("projectManagementEnabled", out projectManagement);
      }
    }
    public bool Expired
    {
      get {
	// For a date parsed from text, which has no time part, the key counts as expired on that day
	// itself.
	return _expires && DateTime.Today >= _expirationDate;
      }
    }
    public bool ValidHostID
    {
      get {
	// A site key is valid on any host, a node key only where its optional key matches GetHostID
	// ignoring case, and an evaluation key on none.
	return 
	  _keyType == KeyType.ILM_SITEKEY || 
	  (_keyType == KeyType.ILM_NODEKEY &&
	   _optionalKey.ToUpper (CultureInfo.InvariantCulture).Equals (UnsafeNativeMethods.GetHostID().ToUpper (CultureInfo.InvariantCulture)));
      }
    }

    static string[] months = new string[] {"Jan", "Feb", "Mar", "Apr", 
					   "May", "Jun", "Jul", "Aug", 
					   "Sep", "Oct", "Nov", "Dec"};
    /// <summary>
    /// Parses "day-Mon-year": day and year are decimal digits, and Mon must exactly match an
    /// abbreviation in months, so "Mar" has index 2 and becomes month 3. A non-digit day, a missing
    /// dash or an unknown month throws FormatException; the year stops at its first non-digit.
    /// </summary>
    private static DateTime StringToDate (string str)
    {
      int p = 0, q, y, m, d;
      int number = 0;
      string month = string.Empty;
      int l = str.Length;
      for (p=0; p<l; p++) {
	if (str[p] == '-') break;
	if (!char.IsDigit (str[p])) 
	  throw new System.FormatException();
	number = number * 10 + (str[p] - '0');
      }
      d = number;
      if (str[p] != '-') throw new System.FormatException();
      p++;
      for (q=0; p<l; p++) {
	if (str[p] == '-') break;
	month = month + str[p];
	++q;
      }
      m = MonthToInt (month);
      if (str[p] != '-') throw new System.FormatException();
      number = 0;
      p++;
      for (; p<l; p++) {
	if (!char.IsDigit (str[p])) break;
	number = number * 10 + (str[p] - '0');
      }
      y = number;
      return new System.DateTime (y, m+1, d);
    }

    static int MonthToInt (string str)
    {
      for (int i=0; i<months.Length; i++)
	if (months [i].Equals (str)) return i;
      throw new System.FormatException();
    }

    /// <summary>
    /// Packs the expiry into one ordinal with 31-day months and 372-day years, so later dates get
    /// larger numbers: year 1, month 2, day 3 gives 372+31+3 = 406. Zero when the key never
    /// expires.
    /// </summary>
    int DateQuantieme
    {
      get {
	if (!_expires) return 0;
	return (_expirationDate.Year * 372 +
		(_expirationDate.Month-1) * 31 + 
		_expirationDate.Day);
      }
    }
    private static KeyType KeyTypeFromString (string type)
    {
      if (type.Equals ("EVAL")) return KeyType.ILM_EVALKEY;
      if (type.Equals ("NODE")) return KeyType.ILM_NODEKEY;
      if (type.Equals ("SITE")) return KeyType.ILM_SITEKEY;
      throw new System.FormatException();
    }
    /// <summary>
    /// Builds an evaluation key from fields, calls Crypt() once every field is set, and writes text
    /// in the layout the parsing constructor reads, with the version to three decimals and the date
    /// as day-Mon-year.
    /// </summary>
    internal Key (string siteName, string product, double version,
		  DateTime date, string options)
    {
      _expirationDate = date;
      _expires = true;
      _feature = product;
      _keyType = KeyType.ILM_EVALKEY;
      _optionalKey = string.Empty;
      _optionalArg = options;
      _options = null;
      _siteName = siteName;
      _version = version;
      _code = Crypt();
      string v = _version.ToString("0.000", CultureInfo.InvariantCulture);
      _licenseText = ("LICENSE " + _siteName + "\n" +
		      "EVAL " + _feature + " " + v + " " +
		      date.Day + "-" + months[date.Month-1] + "-" +
		      date.Year + " " + 
		      _code + " " + _optionalArg + " " + _optionalKey);
    }
    /// <summary>
    /// Needs an unexpired evaluation license with a "duration" option; the new key expires that
    /// many days from now and carries no options, so it has no duration of its own. Otherwise
    /// ArgumentException is thrown.
    /// </summary>
    public static Key MakeEvalKey (Key eval)
    {
      int days;
      if (eval.IsEvaluation && 
	  eval.HasOption ("duration", out days) &&
	  !eval.Expired) {
	DateTime exp = DateTime.Now + new TimeSpan (days, 0, 0, 0, 0);
	Key k = new Key (eval.SiteName, eval.Product, eval.ProductVersion, exp, "");
	return k;
      }
      else 
	throw new System.ArgumentException ("Key has expired");
    }

    private string _licenseText;
    private string _siteName = string.Empty;
    private KeyType _keyType;
    private string _optionalKey = string.Empty;
    private string _optionalArg = string.Empty;
    /// <summary>
    /// DateTime.MinValue when the key never expires.
    /// </summary>
    private DateTime _expirationDate;
    private bool _expires = true;
    private string _feature = string.Empty;
    private double _version;
    private string _code = string.Empty;
    private Option _options;

    private enum KeyType
    {
      ILM_SITEKEY,
      ILM_EVALKEY,
      ILM_NODEKEY
    }
  }
}
