/*
 * Stores license texts in the registry under SOFTWARE\ILOG\Licenses, with one subkey per product
 * and one per version formatted with three decimals below it; the version key's default value
 * holds the license lines as a multi-string. The default constructor keeps LocalMachine unless
 * opening that key for writing throws, then uses CurrentUser. AddLicense replaces an evaluation
 * license that has a duration with a generated key that has a fixed expiry, and records the pair
 * in a second registry key, so installing the same license again yields the stored key instead of
 * a new one.
 */
using System;
using System.Text;
using System.Collections;
using System.Globalization;
using System.ComponentModel;

using Microsoft.Win32;

namespace ILOG.Views.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class LicenseDatabase
  {
    public LicenseDatabase()
    {
      _root = Registry.LocalMachine;
      try {
	RegistryKey regKey = 
	  _root.OpenSubKey(ILOGLicenseRegistryKey,true);
	// A missing key gives null, not an exception, so LocalMachine is kept while the key does not
	// yet exist.
	if (regKey != null) regKey.Close();
      }
      catch (System.Exception) {
	_root = Registry.CurrentUser;
      }
    }
    public LicenseDatabase(bool local)
    {
      _root = local ? 
	Registry.LocalMachine : Registry.CurrentUser;
    }

    /// <summary>
    /// Deletes every product subtree but keeps the Licenses key itself.
    /// </summary>
    public void Clear ()
    {
      RegistryKey key = _root.OpenSubKey (ILOGLicenseRegistryKey, true);
      if (key != null) {
	try {
	  string[] names = key.GetSubKeyNames();
	  foreach (string s in names)
	    key.DeleteSubKeyTree (s);
	}
	finally {
	  key.Close();
	}
      }
    }

    /// <summary>
    /// Returns null except for an evaluation license with a duration; then it returns the recorded
    /// generated key, or a new one from MakeEvalKey, which throws if the license has expired.
    /// </summary>
    private Key GetEvalKey (Key license, out bool newKey)
    {
      newKey = false;
      int days;
      if (license.IsEvaluation && 
	  license.HasOption ("duration", out days)) {
	Key evalk = GetInstalledEvalKey (license);
	if (evalk == null) {
	  evalk = Key.MakeEvalKey (license);
	  newKey = true;
	}
	return evalk;
      }
      return null;
    }

    private string ILOGLicenseEvalRegistryKey
    {
      get {
	// The name of the evaluation store is kept encoded and decoded on each use.
	return CryptUtil.DecryptKey (EvalRegistryKey);
      }
    }

    /// <summary>
    /// Each stored value is a two-string array: encoded original text, encoded generated text.
    /// Lookup compares encoded originals, then decodes and parses the generated text of the match.
    /// </summary>
    private Key GetInstalledEvalKey (Key license)
    {
      RegistryKey evalRegistryKey = 
	_root.OpenSubKey (ILOGLicenseEvalRegistryKey);
      if (evalRegistryKey == null) 
	return null;
      try {
	string licenseString = license.ToString();
	licenseString = CryptUtil.EncryptKey (licenseString);
	string[] names = evalRegistryKey.GetValueNames();
	foreach (string name in names) {
	  object obj = evalRegistryKey.GetValue (name);
	  if (obj != null && obj is string[]) {
	    string[] strs = (string[]) obj;
	    if (strs.Length == 2) {
	      if (licenseString == strs[0]) {
		string eval = CryptUtil.DecryptKey (strs[1]);
		return new Key (eval);
	      }
	    }
	  }
	}
      }
      finally {
	evalRegistryKey.Close();
      }
      return null;
    }

    private void SetInstalledEvalKey (Key license, Key generated)
    {
      RegistryKey evalRegistryKey = 
	_root.OpenSubKey (ILOGLicenseEvalRegistryKey, true);
      if (evalRegistryKey == null) 
	evalRegistryKey = 
	  _root.CreateSubKey (ILOGLicenseEvalRegistryKey);
      try {
	string licenseString = license.ToString();
	licenseString = CryptUtil.EncryptKey (licenseString);
	string generatedString = generated.ToString();
	generatedString = CryptUtil.EncryptKey (generatedString);
	int i;
	string [] encString = new string[2] {
	  licenseString, generatedString};
	// Probes names "0", "1", ... and takes the first unused one, e.g. "2" when "0" and "1" exist.
	for (i = 0;
	     evalRegistryKey.GetValue 
	       (i.ToString (CultureInfo.InvariantCulture)) != null; i++);
	evalRegistryKey.SetValue (i.ToString(CultureInfo.InvariantCulture), 
				  encString);
      }
      finally {
	evalRegistryKey.Close();
      }
    }

    public void AddLicense (string license)
    {
      AddLicense (new Key (license));
    }

    public void AddLicense (Key key)
    {
      bool newKey;
      Key evalKey = GetEvalKey (key, out newKey);
      // The generated key, when there is one, is what gets stored under product and version.
      Key actual = (evalKey != null) ? evalKey : key;

      RegistryKey regKey = _root.OpenSubKey (ILOGLicenseRegistryKey, true);

      if (regKey == null) 
	regKey = _root.CreateSubKey (ILOGLicenseRegistryKey);
      RegistryKey subKey;
      try {
	subKey = regKey.OpenSubKey (actual.Product, true);
	if (subKey == null) 
	  subKey = regKey.CreateSubKey (actual.Product);
      }
      finally {
	regKey.Close();
      }
      try {
	string version = actual.ProductVersion.ToString 
	  ("0.000", CultureInfo.InvariantCulture);
	RegistryKey subSubKey = 
	  subKey.OpenSubKey (version, true);
	if (subSubKey == null) 
	  subSubKey = subKey.CreateSubKey (version);
	try {
	  // An existing default value means this product and version is taken; it must be removed
	  // first.
	  if (subSubKey.GetValue ("") != null)
	    throw new System.ArgumentException 
	      ("A license for the same product/version is already installed.");
	  subSubKey.SetValue ("", actual.ToStrings ());
	}
	finally {
	  subSubKey.Close();
	}
      }
      finally {
	subKey.Close();
      }
      // The evaluation record is written only after the license entry succeeded, and only for a
      // newly generated key.
      if (evalKey != null) {
	if (newKey)
	  SetInstalledEvalKey (key, evalKey);
      }
    }

    public void RemoveLicense (Key license)
    {
      RemoveLicense (license.Product, license.ProductVersion);
    }

    public void RemoveLicenses (string product)
    {
      RegistryKey regKey = _root.OpenSubKey 
	(ILOGLicenseRegistryKey, true);
      if (regKey == null) {
      }
      else {
	try {
	  regKey.DeleteSubKeyTree (product);
	}
	finally {
	  regKey.Close();
	}
      }
    }

    public void RemoveLicense (string product, double version)
    {
      // Only the product key is opened for writing, since deleting a version tree needs write
      // access on its parent alone.
      RegistryKey regKey = _root.OpenSubKey (ILOGLicenseRegistryKey);
      if (regKey == null) {
      }
      else {
	try {
	  RegistryKey subKey = regKey.OpenSubKey (product, true);
	  if (subKey == null) 
	    throw new System.ArgumentException 
	      ("Cannot remove License : Product not found.");
	  try {
	    string v = version.ToString
	      ("0.000", CultureInfo.InvariantCulture);
	    subKey.DeleteSubKeyTree (v);
	  }
	  finally {
	    subKey.Close();
	  }
	}
	finally {
	  regKey.Close();
	}
      }
    }

    /// <summary>
    /// Returns null when the root, product or version key is missing; otherwise joins the stored
    /// lines with '\n', rebuilding the text Key.ToStrings split.
    /// </summary>
    public string GetLicenseKey (string product, float version)
    {
      RegistryKey regKey = _root.OpenSubKey (ILOGLicenseRegistryKey);
      if (regKey == null) return null;
      RegistryKey subKey;
      try {
	subKey = regKey.OpenSubKey (product);
      }
      finally {
	regKey.Close();
      }
      if (subKey == null) return null;
      RegistryKey subSubKey;
      try {
	string v = version.ToString
	  ("0.000", CultureInfo.InvariantCulture);
	subSubKey = subKey.OpenSubKey (v);
      }
      finally {
	subKey.Close();
      }
      if (subSubKey == null) return null;
      StringBuilder builder = new StringBuilder();
      try {
	string[] strs = (string[]) subSubKey.GetValue ("");
	bool first = true;
	foreach (string str in strs) {
	  if (first) first = false; else builder.Append ('\n');
	  builder.Append (str);
	}
      }
      finally {
	subSubKey.Close();
      }
      return builder.ToString();
    }
    
    public Key GetLicense (string product, float version)
    {
      string licenseKey = GetLicenseKey (product, version);
      if (licenseKey == null) return null;
      return new Key (licenseKey);
    }
    
    public Key[] GetLicenses (string product)
    {
      RegistryKey regKey = _root.OpenSubKey (ILOGLicenseRegistryKey);
      if (regKey == null) return new Key [] {};
      RegistryKey subKey;
      try {
	subKey = regKey.OpenSubKey (product);
      }
      finally {
	regKey.Close();
      }
      if (subKey == null) return new Key [] {};
      ArrayList licenses = new ArrayList();
      try {
	foreach (string name in subKey.GetSubKeyNames()) {
	  // Each version key name is parsed back to a number and formatted again by GetLicense, so
	  // "6.100" gives 6.1 and then "6.100".
	  float version = float.Parse 
	    (name, CultureInfo.InvariantCulture);
	  Key license = GetLicense (product, version);
	  if (license != null)
	    licenses.Add (license);
	}
      }
      finally {
	subKey.Close();
      }
      return (Key[]) licenses.ToArray (typeof (Key));
    }
    
    /// <summary>
    /// Collects the licenses of every product; empty when the Licenses key is missing.
    /// </summary>
    public Key[] GetLicenses ()
    {
      RegistryKey regKey = _root.OpenSubKey (ILOGLicenseRegistryKey);
      if (regKey == null) return new Key [] {};
      ArrayList licenses = new ArrayList();
      try {
	foreach (string product in regKey.GetSubKeyNames()) {
	  Key[] productLicenses = GetLicenses (product);
	  licenses.AddRange (productLicenses);
	}
      }
      finally {
	regKey.Close();
      }
      return (Key[]) licenses.ToArray (typeof (Key));
    }

    private RegistryKey _root;
    private static readonly string ILOGLicenseRegistryKey = 
      @"SOFTWARE\ILOG\Licenses";
    private static readonly string EvalRegistryKey = 
      "ac ff b0 ff b9 ff ab ff a8 ff be ff ad ff ba ff a3 ff af ff 90 ff 93 ff 96 ff 9c ff 96 ff 9a ff 8c ff a3 ff bc ff ab ff ad ff b0 ff bd ff a3 ff b8 ff b1 ff ab ff";
  }
}
