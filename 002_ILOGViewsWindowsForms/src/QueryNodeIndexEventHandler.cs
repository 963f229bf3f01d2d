using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// A delegate type for handling QueryNodeIndex events.
  /// </summary>
  public delegate void QueryNodeIndexEventHandler(object sender, QueryNodeIndexEventArgs e);
}
