namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Represents the method that handles the
  /// NodeStateChange event of a hierarchy row controller.
  /// </summary>
  public delegate void NodeStateChangeEventHandler(object sender, NodeStateChangeEventArgs e);
}
