namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Changed reasons in continuously reporting slider control.
  /// </summary>
  public enum ValueChangedReason {
    /// <summary>
    /// Value changed due to the click of UITypeEditor of slider.
    /// </summary>
    UITypeEditor,
    /// <summary>
    /// Value changed due to the click of up/down button.
    /// </summary>
    UpDownButton,
    /// <summary>
    /// Value changed due to the rotation of mouse wheel.
    /// </summary>
    MouseWheel,
    /// <summary>
    /// Value changed due to the press of the arrow keys.
    /// </summary>
    ArrowKeys,
    /// <summary>
    /// Value changed due to validation in text box.
    /// </summary>
    Validated,
    /// <summary>
    /// Value changed due to the press of the return key.
    /// </summary>
    Return,
    /// <summary>
    /// Value changed due to unknown action.
    /// </summary>
    Unknown
  }

  /// <summary>
  /// Represents the method that handles the <see cref="Slider.ValueChanged"/>
  /// event.
  /// </summary>
  public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
}
