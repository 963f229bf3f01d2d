using System;
using System.ComponentModel;
using System.Globalization;

namespace ILOG.Views.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class ILOGLicense : License
  {
    internal ILOGLicense (Key key)
    {
      _key = key;
    }

    public override string LicenseKey
    {
      get {
	return _key == null ? null : _key.ToString();
      }
    }

    public override void Dispose ()
    {
      _key = null;
    }

    // The license of a licensed type: the key of the product the type's
    // assembly belongs to (product = assembly name, version = its
    // major.minor), taken from the license store, neither expired nor bound
    // to another host.
    internal static License Grant (Type type, object instance, bool allowExceptions)
    {
      System.Reflection.AssemblyName name = type.Assembly.GetName();
      float version = float.Parse (name.Version.Major + "." + name.Version.Minor,
				   CultureInfo.InvariantCulture);
      Key key = null;
      try {
	key = new LicenseDatabase().GetLicense (name.Name, version);
      }
      catch (System.FormatException) {
      }
      if (key != null && !key.Expired && key.ValidHostID)
	return new ILOGLicense (key);
      if (allowExceptions)
	throw new LicenseException (type, instance,
				    "No valid license found for " + name.Name + " " +
				    version.ToString ("0.000", CultureInfo.InvariantCulture) + ".");
      return null;
    }

    private Key _key;
  }

  /// <summary>
  /// The license provider of the Windows.Forms controls.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ILOGWinFormsLicenseProvider : LicenseProvider
  {
    public ILOGWinFormsLicenseProvider ()
    {
    }

    public override License GetLicense (LicenseContext context, Type type,
					object instance, bool allowExceptions)
    {
      return ILOGLicense.Grant (type, instance, allowExceptions);
    }
  }

  /// <summary>
  /// The license provider of the Web.UI controls.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ILOGWebFormsLicenseProvider : LicenseProvider
  {
    public ILOGWebFormsLicenseProvider ()
    {
    }

    public override License GetLicense (LicenseContext context, Type type,
					object instance, bool allowExceptions)
    {
      return ILOGLicense.Grant (type, instance, allowExceptions);
    }
  }
}
