using System.Diagnostics;
using System.ComponentModel;
using System;
using System.Drawing;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using ILOG.Views;
using ILOG.Views.Internal;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Gantt.Data;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Gantt.Windows.Forms.Design;

namespace ILOG.Views.Gantt.Web.UI {

  /// <summary>
  /// ActivitySheet allows you to visualize a list of <see cref="IActivity">activities</see>.
  /// </summary>
  /// <remarks>
  /// The ActivitySheet is a concrete implementation of <see cref="GanttSheet"/>
  /// for displaying activities. Each <see cref="IActivity">activity</see> in a sheet is represented by one horizontal row.
  /// </remarks>
  [
  LicenseProvider(typeof(ILOGWinFormsLicenseProvider)),
  Designer("ILOG.Views.Gantt.Web.UI.Design.ActivitySheetDesigner"),
  ToolboxData("<{0}:ActivitySheet runat=server></{0}:ActivitySheet>")
  ]
  public class ActivitySheet : GanttSheet {
    /// <summary>
    /// Initializes a new instance of the ActivitySheet class.
    /// </summary>
    public ActivitySheet()
      : base(new ILOG.Views.Gantt.Windows.Forms.ActivitySheet(false)) {
    }

    /// <summary>
    /// Typed view of the same inner control, giving the activity-specific members.
    /// </summary>
    internal ILOG.Views.Gantt.Windows.Forms.ActivitySheet InnerControl {
      get {
        return (ILOG.Views.Gantt.Windows.Forms.ActivitySheet)base.InnerControl;
      }
    }

    /// <summary>
    /// Returns the row index of an activity.
    /// </summary>
    /// <param name="activity">The activity.</param>
    /// <returns>The index of the row for displaying the activity.
    /// Returns -1 if the activity is not present in this ActivitySheet.</returns>
    /// <seealso cref="GanttSheet.RowCount"/>
    public int GetRowIndex(IActivity activity) {
      return InnerControl.GetRowIndex(activity);
    }

    /// <summary>
    /// Returns the activity of the row at a given index.
    /// </summary>
    /// <param name="rowIndex">The row index.</param>
    /// <returns>The activity displayed in that row, null if there is no activity displayed.</returns>
    /// <seealso cref="GanttSheet.RowCount"/>
    public IActivity GetActivityAt(
      int rowIndex
    ) {
      return InnerControl.GetActivityAt(rowIndex);
    }

    /// <summary>
    /// Indicates if the user will handle the painting of constraint links.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(false),
    Category("Behavior"),
    Description("Indicates if the user will handle the painting of constraint links."),
    ]
    public bool ConstraintsOwnerDraw {
      get {
        return InnerControl.ConstraintsOwnerDraw;
      }
      set {
        InnerControl.ConstraintsOwnerDraw = value;
      }
    }

    /// <summary>
    /// Occurs when the activity sheet draws constraint links in owner draw mode.
    /// </summary>
    [
    Category("Behavior"),
    Description("Occurs when the activity sheet draws constraint links in owner draw mode.")
    ]
    public event DrawConstraintLinkEventHandler DrawConstraintLink {
      add {
        InnerControl.DrawConstraintLink += value;
      }
      remove {
        InnerControl.DrawConstraintLink -= value;
      }
    }

    /// <summary>
    /// Occurs when the activity sheet does hit testing on constraint links in owner draw mode.
    /// </summary>
    [
    Category("Behavior"),
    Description("Occurs when the activity sheet does hit testing on constraint links in owner draw mode."),
    ]
    public event HitTestConstraintLinkEventHandler HitTestConstraintLink {
      add {
        InnerControl.HitTestConstraintLink += value;
      }
      remove {
        InnerControl.HitTestConstraintLink -= value;
      }
    }

    /// <summary>
    /// The style of constraint links between activities.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This controls the style of constraint links when they are drawn
    /// automatically by the sheet, i.e. when <see
    /// cref="ConstraintsOwnerDraw"/> is false.
    /// </para>
    /// </remarks>
    [
    ViewStateProperty,
    DefaultValue(ConstraintLinkStyle.Direct),
    Category("Appearance"),
    Description("The style of constraint links between activities.")
    ]
    public ConstraintLinkStyle ConstraintLinkStyle {
      get {
        return InnerControl.ConstraintLinkStyle;
      }
      set {
        InnerControl.ConstraintLinkStyle = value;
      }
    }

    /// <summary>
    /// The color of constraint links.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    AmbientValue(typeof(Color), ""),
    Description("The color of constraint links.")
    ]
    public Color ConstraintsColor {
      get {
        return InnerControl.ConstraintsColor;
      }
      set {
        InnerControl.ConstraintsColor = value;
      }
    }

    /// <summary>
    /// The inner control decides whether the colour differs from its ambient value, so an empty
    /// colour is not written to markup.
    /// </summary>
    bool ShouldSerializeConstraintsColor() {
      PropertyDescriptor pd =
      TypeDescriptor.GetProperties(InnerControl)["ConstraintsColor"];
      return pd.ShouldSerializeValue(InnerControl);
    }

    /// <summary>
    /// Returns the bounds of the Activity at a given index.
    /// </summary>
    /// <param name="activity">The activity.</param>
    /// <returns>The bounds of the corresponding activity row in the
    /// sheets coordinates.</returns>
    public RectangleF GetActivityBounds(
      IActivity activity
    ) {
      return InnerControl.GetActivityBounds(activity);
    }

    /// <summary>
    /// Returns the bounds of the bar and markers of an Activity.
    /// </summary>
    /// <param name="activity">The activity.</param>
    /// <returns>The bounds of the activity bar in the
    /// sheets coordinates.</returns>
    public RectangleF GetActivityBarBounds(
      IActivity activity
    ) {
      return InnerControl.GetActivityBarBounds(activity);
    }

    /// <summary>
    /// Returns the bounding rectangle of a constraint.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If the style of the constraint also contains a symbol,
    /// the style symbol is included in this bounding rectangle.
    /// Note that in any case the constraint path is included.
    /// </para>
    /// </remarks>
    /// <param name="constraint">The constraint.</param>
    /// <returns>The bounding rectangle of the contraint path and symbol in the sheet coordinates.</returns>
    public RectangleF GetConstraintBounds(
      IConstraint constraint
    ) {
      return InnerControl.GetConstraintBounds(constraint);
    }

    /// <exclude/>
    protected override void RenderImageMapAreas(HtmlTextWriter writer) {
      // Builds one image map area per visible activity bar, starting at the first visible row and
      // stopping at the first row whose top is below the image.
      int rowCount = RowCount;
      Rectangle imageRect = TimeRectangle;
      // Rows before FirstVisibleRow are scrolled out of the image and get no areas.
      for (int index = FirstVisibleRow; index < rowCount; index++) {
        Rectangle rowBounds = GetRowBounds(index);
        // everything has been drawn => quit
        if (rowBounds.Y > imageRect.Bottom) break;
        // A row can have no activity; such rows produce no area.
        IActivity activity = GetActivityAt(index);
        if (activity != null) {
          if (EnableStyleToolTips) {
            // A graphics context is needed to measure bars and symbols; the using block disposes
            // it once the row is done.
            using (Graphics graphics = InnerControl.CreateGraphics()) {
              ActivityBarStyleCollection styles =
              InnerControl.InternalGetActivityBarStyles(activity);
              ArrayList styleList = new ArrayList(styles);
              // Styles are taken in reverse order, so their areas are written in reverse. Where
              // areas overlap, browsers use the first area listed that matches, so the style
              // listed last wins.
              styleList.Reverse();
              foreach (ActivityBarStyle style in styleList) {
                if (style.ShowToolTip) {
                  RectangleF bounds =
                  style.GetBarAndSymbolBounds(
                                              graphics,
                                              activity,
                                              InnerControl,
                                              rowBounds.Y);
                  // Ceiling rounds out to whole pixels, and the intersection clips to the time
                  // area; a bar wholly off the image ends up with zero width or height and is
                  // skipped.
                  Rectangle r = Rectangle.Ceiling(bounds);
                  r.Intersect(imageRect);
                  if (r.Width != 0 && r.Height != 0) {
                    string tooltip = InnerControl.GetStyleToolTip(activity, style);
                    // An empty tooltip makes no area, so the bar shows no tooltip and takes no
                    // click through the map.
                    if (tooltip.Length != 0) {
                      AddToolTipMapArea(writer, r, tooltip, null);
                    }
                  }
                }
              }
            }
          } else {
            // Without style tooltips, one area covers the whole bar and markers, with the
            // sheet-wide activity tooltip.
            RectangleF barBounds = GetActivityBarBounds(activity);
            Rectangle r = Rectangle.Ceiling(barBounds);
            r.Intersect(imageRect);
            if (r.Width != 0 && r.Height != 0) {
              string tooltip = InnerControl.GetActivityToolTip(activity);
              if (tooltip.Length != 0) {
                AddToolTipMapArea(writer, r, tooltip, null);
              }
            }
          }
        }
      }
    }
  }
}
