using System;

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Specifies the style of a table grid line.
  /// </summary>
  /// <remarks>
  /// <para>This enumerator type is used by the
  /// <c>TreeTable.GridLineStyle</c>
  /// property.</para>
  /// </remarks>
  [Serializable]
  public enum GridLineStyle {
    /// <summary>
    /// No grid line.
    /// </summary>
    None,
    /// <summary>
    /// A solid line.
    /// </summary>
    Solid,
    /// <summary>
    /// A dashed line.
    /// </summary>
    Dash,
    /// <summary>
    /// A dotted line.
    /// </summary>
    Dot,
    /// <summary>
    /// A dash-dot line.
    /// </summary>
    DashDot,
    /// <summary>
    /// A dash-dot-dot line.
    /// </summary>
    DashDotDot,
    // The names 003 uses for the same styles.
    Hidden = None,
    Cross = Solid,
    Dashed = Dash,
    ShortDash = Dash,
    DotLine = Dot,
    LightDot = Dot,
    StippledLine = Dot
  }
}
