using System.Drawing.Printing;
using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms.Printing {
  /// <summary>
  /// Represents a function that handles one of the
  /// print manager events.
  /// </summary>
  public delegate void PrintPageContentEventHandler(object sender,
                                                    PrintPageEventArgs e);
}
