using System.Web;
using System.Windows.Forms;
using System.Web.SessionState;
using System.Web.UI;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Web.UI;

namespace ILOG.Views.Web.UI {
    /// <summary>
    /// Specifies the flat style for a control.
    /// </summary>
    public enum FlatStyle {
        /// <summary>
        /// The table is flat.
        /// </summary>
        Flat,
        /// <summary>
        /// The table appears as a flat table until the user
        /// moves the mouse over it, at which time it appears
        /// as a standard table.
        /// </summary>
        Popup,
        /// <summary>
        /// The table or button will appear as a standard table.
        /// </summary>
        Standard,
        /// <summary>
        /// The table or button will be drawn based on the user's
        /// system settings.
        /// </summary>
        System
    }
}
