using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using ILOG.Views;

using ILOG.Views.Gantt;

namespace ILOG.Views.Gantt.Windows.Forms {
   // <summary>
   // The <tt>ScrollActivitySheet</tt> class.  This is derived from <tt>ScrollGanttSheet</tt> and displays activities (Gantt bars).
   // </summary>
   // <seealso cref="ILOG.Gantt.Windows.Forms.ScrollColumnHeadingSheet"/>
   // <seealso cref="ILOG.Gantt.Windows.Forms.ScrollGanttSheet"/>
   // <seealso cref="ILOG.Gantt.Windows.Forms.ScrollRowHeadingSheet"/>
   // <seealso cref="ILOG.Gantt.Windows.Forms.ActivitySheet"/>
   // <seealso cref="ILOG.Gantt.Windows.Forms.ColumnGanttSheet"/>
   // <seealso cref="ILOG.Gantt.Windows.Forms.GanttSheet"/>
   // <seealso cref="ILOG.Gantt.Windows.Forms.RowHeadingSheet"/>
    [ LicenseProvider(typeof(ILOGWinFormsLicenseProvider)) ]
    [ Designer("ILOG.Views.Gantt.Windows.Forms.Design.ScrollActivitySheetDesigner") ]
    public class ScrollActivitySheet : ScrollGanttSheet {
        public ScrollActivitySheet() : this(true) {}

        /// <summary>
        /// The internal overload lets code in this assembly build the control without a license
        /// check; the public constructor always checks.
        /// </summary>
        internal ScrollActivitySheet(bool checkLicense) : base(checkLicense) {
        }

   // <summary>
   // Retrieves the associated ActivitySheet.
   // </summary>
        [ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
        [ ReadOnly(true), Browsable(false) ]
        public ActivitySheet GanttSheet {
            get {
                // The cast holds because CreateGanttSheet always builds an ActivitySheet; a
                // subclass that overrides CreateGanttSheet with a sheet not derived from
                // ActivitySheet makes this getter throw InvalidCastException, and every member
                // below goes through it.
                return (ActivitySheet) base.GanttSheet;
            }
        }

        protected override GanttSheet CreateGanttSheet() {
            // Passes false so the inner sheet skips its own license check; the outer control has
            // already run the check in its constructor, unless it was built through the internal
            // constructor with checkLicense false.
            return new ActivitySheet(false);
        }

   // <summary>
   // Occurs when a constraint is interactively created with the mouse.
   // This event corresponds to the display list command <tt>beforeCreateConstraint</tt>.
   // </summary>
        [ Description("Event fired before a constraint is created using the mouse."), Category("Behavior") ]
        public event BeforeCreateConstraintEventHandler BeforeCreateConstraint {
            add {
                // Handlers are stored on the inner sheet, not on this control, so the inner sheet
                // is the sender and owner of the subscription; removing must go through the same
                // accessor to find the delegate.
                GanttSheet.BeforeCreateConstraint += value;
            }
            remove {
                GanttSheet.BeforeCreateConstraint -= value;
            }
        }

   // <summary>
   // Defines how constraints are displayed between activities.
   // </summary>
   // <values>
   // This property can hold any of the values defined in enum <tt>ConstraintLinkStyle</tt>.
   // </values>
   // <defaultValue>
   // The default value depends on the Look and Feel.
   // </defaultValue>
        [ Category("Appearance"), Description("The style of constraint links between activities."), DefaultValue(ILOG.Views.Gantt.Windows.Forms.ConstraintLinkStyle.Direct) ]
        public ConstraintLinkStyle ConstraintLinkStyle {
            // No value is kept here; the inner sheet owns the style and raises
            // ConstraintLinkStyleChanged, so setting it through either object gives the same
            // result.
            get { return GanttSheet.ConstraintLinkStyle; }
            set { GanttSheet.ConstraintLinkStyle = value; }
        }

   // <summary>
   // Occurs when the ConstraintLinkStyle property has changed.
   // </summary>
        [ Description("Occurs when the ConstraintLinkStyle property is changed on the control."), Category("Property Changed") ]
        public event System.EventHandler ConstraintLinkStyleChanged {
            add {
                GanttSheet.ConstraintLinkStyleChanged += value;
            }
            remove {
                GanttSheet.ConstraintLinkStyleChanged -= value;
            }
        }

   // <summary>
   // Indicates the color used to display constraint links.
   // </summary>
   // <values>
   // A <tt>Color</tt> object.  The recommended way of setting a <tt>Color</tt> property
   // is to call the method <tt>Color.FromArgb()</tt>.
   // </values>
   // <defaultValue>
   // The default value depends on the Look and Feel.
   // </defaultValue>
        [ Category("Colors"), Description("The color of constraint links."), AmbientValue(typeof(Color), "") ]
        public Color ConstraintsColor {
            get { return GanttSheet.ConstraintsColor; }
            set { GanttSheet.ConstraintsColor = value; }
        }

        /// <summary>
        /// Found by name by the designer; deferring to the inner sheet keeps an ambient colour out
        /// of generated code, since only the inner sheet knows whether the value was set
        /// explicitly.
        /// </summary>
        bool ShouldSerializeConstraintsColor() {
            return GanttSheet.ShouldSerializeConstraintsColor();
        }

        [ Category("Property Changed"), Description("Occurs when the ConstraintsColor property is changed on the control.") ]
        public event System.EventHandler ConstraintsColorChanged {
            add {
                GanttSheet.ConstraintsColorChanged += value;
            }
            remove {
                GanttSheet.ConstraintsColorChanged -= value;
            }
        }

   // <summary>
   // Indicates if constraint links are drawn in owner draw mode.
   // </summary>
   // <defaultValue>
   // <tt>false</tt>
   // </defaultValue>
        [ Category("Behavior"), Description("Indicates if the user will handle the painting of constraint links."), Localizable(true), DefaultValue(false) ]
        public bool ConstraintsOwnerDraw {
            get { return GanttSheet.ConstraintsOwnerDraw; }
            // When true, links are painted and hit-tested only through DrawConstraintLink and
            // HitTestConstraintLink, so handlers should be attached to both.
            set { GanttSheet.ConstraintsOwnerDraw = value; }
        }

        [ Description("Occurs when the ConstraintsOwnerDraw property is changed on the control."), Category("Property Changed") ]
        public event System.EventHandler ConstraintsOwnerDrawChanged {
            add {
                GanttSheet.ConstraintsOwnerDrawChanged += value;
            }
            remove {
                GanttSheet.ConstraintsOwnerDrawChanged -= value;
            }
        }

   // <summary>
   // Occurs when a constraint needs to be drawn with owner draw set to true.
   // This event corresponds to the command <tt>drawConstraintLink</tt>.
   // </summary>
        [ Description("Occurs when the activity sheet draws constraint links in owner draw mode."), Category("Behavior") ]
        public event DrawConstraintLinkEventHandler DrawConstraintLink {
            add {
                GanttSheet.DrawConstraintLink += value;
            }
            remove {
                GanttSheet.DrawConstraintLink -= value;
            }
        }

   // <summary>
   // Occurs when the <tt>ConstraintsOwnerDraw</tt> property is set,
   // and when information is required to determine which constraint, if any, is shown at a given point.
   // This event corresponds to the display list command <tt>hitTestConstraintLink</tt>.
   // The handler can set the <tt>HitTestInfo.Activity</tt> and <tt>HitTestInfo.Constraint</tt>
   // properties, so the hit test info contains the hit constraint.
   // </summary>
        [ Description("Occurs when the activity sheet does hit testing on constraint links in owner draw mode."), Category("Behavior") ]
        public event HitTestConstraintLinkEventHandler HitTestConstraintLink {
            add {
                GanttSheet.HitTestConstraintLink += value;
            }
            remove {
                GanttSheet.HitTestConstraintLink -= value;
            }
        }

   // <summary>
   // When <tt>CanCreateConstraint</tt> is <tt>true</tt>,
   // the user can interactively create constraints
   // by clicking on the left button on the mouse and dragging the mouse between two activities.
   // </summary>
   // <value>
   // The default value is <tt>true</tt>.
   // </value>
        [ Description("Indicates whether constraints can be created using the mouse."), Category("Behavior"), DefaultValue(true) ]
        public bool CanCreateConstraint {
            get { return GanttSheet.CanCreateConstraint; }
            // Turning this off stops creation with the mouse, so BeforeCreateConstraint is not
            // expected to fire until it is turned back on.
            set { GanttSheet.CanCreateConstraint = value; }
        }

        [ Category("Property Changed"), Description("Occurs when the CanCreateConstraint property is changed on the control.") ]
        public event System.EventHandler CanCreateConstraintChanged {
            add {
                GanttSheet.CanCreateConstraintChanged += value;
            }
            remove {
                GanttSheet.CanCreateConstraintChanged -= value;
            }
        }

   // <summary>
   // The cursor used when creating a constraint interactively.
   // </summary>
   // <defaultValue>
   // Depends on the Look and Feel.
   // </defaultValue>
   // <seealso cref="ILOG.Gantt.Windows.Forms.GanttSheet.CanCreateConstraint"/>
        [ Category("Appearance"), Browsable(true), Description("The Cursor used when creating a constraint.") ]
        public Cursor CreateConstraintCursor {
            get { return GanttSheet.CreateConstraintCursor; }
            set { GanttSheet.CreateConstraintCursor= value; }
        }

        /// <summary>
        /// Called by the designer through reflection when the user resets the property; the inner
        /// sheet restores its look-dependent default, which a DefaultValue attribute could not
        /// express.
        /// </summary>
        void ResetCreateConstraintCursor() {
            GanttSheet.ResetCreateConstraintCursor();
        }

        /// <summary>
        /// Paired with ResetCreateConstraintCursor, so the designer writes the cursor to code only
        /// when it differs from the inner sheet's default.
        /// </summary>
        bool ShouldSerializeCreateConstraintCursor() {
            return GanttSheet.ShouldSerializeCreateConstraintCursor();
        }

        [ Category("Property Changed"), Description("Occurs when the CreateConstraintCursor property is changed on the control.") ]
        public event System.EventHandler CreateConstraintCursorChanged {
            add {
                GanttSheet.CreateConstraintCursorChanged += value;
            }
            remove {
                GanttSheet.CreateConstraintCursorChanged -= value;
            }
        }

   // <summary>
   // Indicates the tooltip format for the constraints.
   // </summary>
   // <values>
   // A string, which may contain any of the values following values, which can appear
   // at any location in the string and any number of times: "$activity", "$from", "$to",
   // and "$delay".  When showing the tooltip, this value will be set to the activity at that
   // position, to the source activity of the constraint, to the destination activity of the
   // constraint, and to the constraint's delay, respectively.
   // </values>
   // <defaultValue>
   // <tt>null</tt>
   // </defaultValue>
        [ Category("Behavior"), Description("The format of tooltip for constraints.") ]
        public string ConstraintToolTip {
            get { return GanttSheet.ConstraintToolTip; }
            set { GanttSheet.ConstraintToolTip = value; }
        }

        /// <summary>
        /// Lets the inner sheet decide whether the format string is written to designer code, since
        /// its default is null.
        /// </summary>
        bool ShouldSerializeConstraintToolTip() {
            return GanttSheet.ShouldSerializeConstraintToolTip();
        }

        /// <summary>
        /// Restores the inner sheet's default format so the designer can undo a user edit.
        /// </summary>
        void ResetConstraintToolTip() {
            GanttSheet.ResetConstraintToolTip();
        }

        [ Category("Property Changed"), Description("Occurs when the ConstraintToolTip property is changed on the control.") ]
        public event System.EventHandler ConstraintToolTipChanged {
            add {
                GanttSheet.ConstraintToolTipChanged += value;
            }
            remove {
                GanttSheet.ConstraintToolTipChanged -= value;
            }
        }

   // <summary>
   // Specifies the controller that will be used for this sheet.
   // </summary>
   // <value>
   // A <tt>IActivityRowController</tt> object, or <tt>null</tt>
   // </value>
        [ Description("The row controller for this activity sheet."), DefaultValue(null), Category("Data") ]
        public new IActivityRowController RowController {
            // The cast assumes the base holds an IActivityRowController; the setter here only
            // accepts that type, but anything stored through the base member directly makes this
            // getter throw InvalidCastException. A null controller casts to null without error.
            get { return (IActivityRowController) base.RowController; }
            // Stores the controller in the base member, so the base and this property share one
            // value.
            set { base.RowController = value; }
        }
    }
}
