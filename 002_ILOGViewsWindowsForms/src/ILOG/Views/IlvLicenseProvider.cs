using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

namespace ILOG.Views {
  /// <summary>
  /// Provides a license provider specific to the Windows.Forms library.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ILOGWinFormsLicenseProvider
    : ILOG.Views.Internal.ILOGWinFormsLicenseProvider {
    /// <summary>
    /// Public parameterless constructor, so the provider can be created through reflection.
    /// </summary>
    public ILOGWinFormsLicenseProvider() { }
  }

  /// <summary>
  /// Provides a license provider specific to the Web.UI library.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ILOGWebFormsLicenseProvider
    : ILOG.Views.Internal.ILOGWebFormsLicenseProvider {
    /// <summary>
    /// Public parameterless constructor, so the provider can be created through reflection.
    /// </summary>
    public ILOGWebFormsLicenseProvider() { }
  }
}
