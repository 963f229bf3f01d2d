using System.Windows.Forms;
using System.Xml.Serialization;

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Represents the method that handles the
  /// <c>DrawTableCell</c> event
  /// of a <see cref="TreeTable"/>.
  /// </summary>
  /// <remarks>
  /// <para>This delegate is used in conjunction with the 
  /// <c>DrawTableCell</c> event of the
  /// <see cref="TreeTable"/> class.<br />
  /// </para>
  /// </remarks>
  public delegate void DrawTableCellEventHandler(object sender, DrawTableCellEventArgs e);
}
