using System;

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Specifies when a scroll bar is displayed.
  /// </summary>
  [Serializable]
  public enum ScrollBarVisibility {
    /// <summary>
    /// The scroll bar is always visible.
    /// </summary>
    Visible,
    /// <summary>
    /// The scroll bar is never visible.
    /// </summary>
    Hidden,
    /// <summary>
    /// The scroll bar is visible only when needed.
    /// </summary>
    AsNeeded,
    // The names 003 uses for the same settings.
    Always = Visible,
    Permanent = Visible,
    None = Hidden,
    Auto = AsNeeded,
    Automatic = AsNeeded,
    All = AsNeeded
  }
}
