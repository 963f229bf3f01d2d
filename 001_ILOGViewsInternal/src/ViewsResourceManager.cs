using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ILOG.Views.Internal
{
  /// <summary>
  /// The strings of the views controls, read from the resource
  /// "ILOG.Views.Internal.ViewsResources" of this assembly.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal static class ViewsResourceManager
  {
    public static string GetString (string key)
    {
      return _resources.GetString (key, CultureInfo.CurrentUICulture);
    }

    private static readonly ResourceManager _resources =
      new ResourceManager ("ILOG.Views.Internal.ViewsResources", typeof (ViewsResourceManager).Assembly);
  }
}
