using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using ILOG.Views.Gantt.Data;
using ILOG.Views.Internal.Collections;
using IResource = ILOG.Views.Gantt.Data.IResource;
using IActivity = ILOG.Views.Gantt.Data.IActivity;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Windows.Forms.Design;

namespace ILOG.Views.Gantt.Windows.Forms
{
	/// <summary>
	/// This column class refines ImageTableColumn class
	/// and shows images of activities and resources.
	/// </summary>
	public class InfoColumn
		: ImageTableColumn
	{
		/// <summary>
		/// The embedded default images are loaded once per type and shared by every column
		/// instance, so they must not be disposed through any one column.
		/// </summary>
		private static readonly Image DefaultColumnIcon = 
			new Bitmap (typeof (InfoColumn), "Data.Images.info.gif");

		private static readonly Image DefaultInfoIcon =
			new Bitmap (typeof (InfoColumn), "Data.Images.note.gif");
		private static readonly Image DefaultViolatedConstraintIcon = 
			new Bitmap (typeof(InfoColumn), "Data.Images.violated.gif");
		private static readonly Image DefaultNotAffectedIcon = 
			new Bitmap (typeof(InfoColumn), "Data.Images.notaffected.gif");
		private static readonly Image DefaultConstraintIcon =
			new Bitmap (typeof(InfoColumn), "Data.Images.constraint.gif");
		private static readonly Image DefaultCompletedIcon =
			new Bitmap (typeof(InfoColumn), "Data.Images.completed.gif");
		private static readonly Image DefaultCalendarIcon =
			new Bitmap (typeof (InfoColumn), "Data.Images.calendar.gif");

		private string		_resourceNotAffectedTooltip;
		private string		_infoTooltip;
		private string		_constraintViolatedTooltip;
		private string		_activityNotAffectedTooltip;
		private string		_activityCompletedTooltip;
		private string		_activityCalendarTooltip;
		private string		_activityConstraintTooltip;

		private Image		_infoIcon = 
			DefaultInfoIcon;
		private int		    _infoIconIndex = -1;
		private bool		_showInfoIcon = true;
		
		private Image		_violatedConstraintIcon =
			DefaultViolatedConstraintIcon;
		private int		    _violatedConstraintIconIndex = -1;
		private bool		_showViolatedConstraintIcon = true;
  
		private Image		_notAffectedIcon = 
			DefaultNotAffectedIcon;
		private int		    _notAffectedIconIndex = -1;
		private bool		_showNotAffectedIcon = true;
		
		private Image		_constraintIcon =  
			DefaultConstraintIcon;
		private int		    _constraintIconIndex = -1;
		private bool		_showConstraintIcon = true;
		
		private Image		_completedIcon =
			DefaultCompletedIcon;
		private int		    _completedIconIndex = -1;
		private bool		_showCompletedIcon = true;
		
		private Image		_calendarIcon =
			DefaultCalendarIcon;
		private int			_calendarIconIndex = -1;
		private bool		_showCalendarIcon = true;

		/// <summary>
		/// Contructs a new instance.
		/// </summary>
		public InfoColumn()
		{
			// The column is sized to fit the header icon with a margin. For example, a
			// 16-pixel-wide icon gives a column 24 pixels wide.
			HeaderImage = DefaultColumnIcon;
			Width = DefaultColumnIcon.Width + 8;
			ShowToolTip = true;
		}
	

		///////////////////////////////////////////////////////////////////////////
		/// Property: InfoIconIndex
		/// Description:
		///   Specifies the index of the image used to indicate
		///   that an activity or a resource has info.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the index of the image used to indicate
		///   that an activity or a resource has info.
		/// </summary>
		///	<remarks>
		///  Specifies the index of the image used to indicate
		///   that a resource or a reservation has info.<br></br>
		/// This value is -1 if there is no object or object is not in the internal list of
		/// of images of the ImageList.
		/// Otherwise, it is a index is specified in the ImageList list of images.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("The image displayed to indicate that an info has been set on an activity or resource.")]
		[TypeConverter (typeof (ImageIndexConverter))]
		[Editor ( "ILOG.Views.Windows.Forms.Design.ImageIndexEditor",
			typeof (UITypeEditor))]
		public int InfoIconIndex
		{
			get
			{
				// Without an ImageList, an index cannot be resolved, so the getter reports -1
				// whatever value is stored.
				if (ImageList == null)
					return -1;
				else if (_infoIconIndex >= ImageList.Images.Count)			
					return Math.Max (0, ImageList.Images.Count - 1);
				// A stored index past the end of the list is reported as the last valid index. For
				// example, 7 with a 3-image list reads as 2, and with an empty list it reads as 0.
				// The stored field keeps the original value.
				return _infoIconIndex;
			}
			set 
			{
				// Every negative value is stored as -1, so -5 and -1 both mean "no index". This
				// keeps -1 the only unset marker that the ShouldSerialize and Reset methods test
				// for.
				if (value < 0)
				{
					value = -1;
				}
				// The column is repainted only on a real change. While the table is initializing,
				// repaints are skipped so that designer-loaded values do not each trigger a
				// redraw.
				if (_infoIconIndex != value)
				{
					_infoIconIndex = value;
					if (Table != null && !Table.IsInitializing ())
						Table.InvalidateColumn (this);
				}
			}
		}

		/// <summary>
		/// The designer persists the index only when one was set. Clamping happens on read, so the
		/// raw field is what decides this.
		/// </summary>
		private bool ShouldSerializeInfoIconIndex ()
		{
			return _infoIconIndex != -1;
		}
		
		private void ResetInfoIconIndex ()
		{
			InfoIconIndex = -1;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: InfoIcon
		/// Description: Specifies the image used to indicate that
		///   an activity or a resource has info.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the image displayed to indicate that an info has been set on an activity or resource.
		/// </summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public Image InfoIcon
		{
			get
			{
				// An ImageList entry takes precedence over the Image property only when both a
				// non-empty list and a non-negative index are set. Otherwise the directly assigned
				// or default image is used.
				if (ImageList != null 
					&& _infoIconIndex != -1 && InfoIconIndex >= 0
					&& InfoIconIndex < ImageList.Images.Count)
					return ImageList.Images[InfoIconIndex];
				return _infoIcon;
			}
			set 
			{
				// Assigning null restores the embedded default, so this property never returns
				// null when no list image applies.
				_infoIcon = 
					value != null ? value : DefaultInfoIcon;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}


		///////////////////////////////////////////////////////////////////////////
		/// Property: ShowInfoIcon
		/// Description: Specifies whether the images indicating that a resource or a
		///   reservation has info should be displayed.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Indicates if an image showing that a resource or a reservation
		/// has info should be displayed.
		/// </summary>
		///	<remarks>
		/// The default value is true.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("Indicates if an image showing that a resource or a reservation has information should be displayed.")]
		[DefaultValue (true)]
		public bool ShowInfoIcon
		{
			get
			{
				return _showInfoIcon;
			}
			set
			{
				_showInfoIcon = value;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: CompletedIconIndex
		/// Description: Specifies the index of the image used to indicate
		///   that an activity is completed
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the index of the image used to indicate
		///   that an activity is is completed
		/// </summary>
		///	<remarks>
		/// This value is -1 if there is no object or object is not in the internal list of
		/// of images of the ImageList.
		/// Otherwise, it is a index is specified in the ImageList list of images.
		/// The default value is -1.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("The image displayed to indicate that an activity is completed")]
		[TypeConverter (typeof (ImageIndexConverter))]
		[Editor ( "ILOG.Views.Windows.Forms.Design.ImageIndexEditor",
				 typeof (UITypeEditor))]
		public int CompletedIconIndex
		{
			get
			{
				if (ImageList == null)
					return -1;
				else if (_completedIconIndex >= ImageList.Images.Count)			
					return Math.Max (0, ImageList.Images.Count - 1);
				return _completedIconIndex;
			}
			set 
			{
				if (value < 0)
				{
					value = -1;
				}
				if (_completedIconIndex != value)
				{
					_completedIconIndex = value;
					if (Table != null && !Table.IsInitializing ())
						Table.InvalidateColumn (this);
				}
			}
		}

		private bool ShouldSerializeCompletedIconIndex ()
		{
			return _completedIconIndex != -1;
		}
		
		private void ResetCompletedIconIndex ()
		{
			CompletedIconIndex = -1;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: CompletedIcon
		/// Description: Specifies the image used to indicate that an activity is
		///   completed
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the image displayed to indicate that an activity is
		///   is completed
		/// </summary>
		///	<remarks>
		/// It is defined by the completed.gif image
		///	</remarks>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public Image CompletedIcon
		{
			get
			{
				if (ImageList != null 
					&& _completedIconIndex != -1 && CompletedIconIndex >= 0
					&& CompletedIconIndex < ImageList.Images.Count)
					return ImageList.Images[CompletedIconIndex];
				return _completedIcon;
			}
			set 
			{
				_completedIcon = 
					value != null ? value : DefaultCompletedIcon;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}


		///////////////////////////////////////////////////////////////////////////
		/// Property: ShowCompletedIcon
		/// Description: Specifies whether the images indicating that any
		///  activity is completed should be displayed.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Indicates if an image showing that an
		///  activity is completed should be displayed.
		/// </summary>
		///	<remarks>
		/// The default value is true.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("Indicates if an image showing that an activity is completed should be displayed.")]
		[DefaultValue (true)]
		public bool ShowCompletedIcon
		{
			get
			{
				return _showCompletedIcon;
			}
			set
			{
				_showCompletedIcon = value;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ActivityCalendarIconIndex
		/// Description: Specifies the index of the image used to indicate
		///   that an activty has a calendar
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the index of the image used to indicate
		///   that an activity has a calendar
		/// </summary>
		///	<remarks>
		/// This value is -1 if there is no object or object is not in the internal list of
		/// of images of the ImageList.
		/// Otherwise, it is a index is specified in the ImageList list of images.
		/// The default value is -1.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("The image displayed to indicate that an activity has a calendar")]
		[TypeConverter (typeof (ImageIndexConverter))]
		[Editor ( "ILOG.Views.Windows.Forms.Design.ImageIndexEditor",
				 typeof (UITypeEditor))]
		public int ActivityCalendarIconIndex
		{
			get
			{
				if (ImageList == null)
					return -1;
				else if (_calendarIconIndex >= ImageList.Images.Count)			
					return Math.Max (0, ImageList.Images.Count - 1);
				return _calendarIconIndex;
			}
			set 
			{
				if (value < 0)
				{
					value = -1;
				}
				if (_calendarIconIndex != value)
				{
					_calendarIconIndex = value;
					if (Table != null && !Table.IsInitializing ())
						Table.InvalidateColumn (this);
				}
			}
		}

		private bool ShouldSerializeActivityCalendarIconIndex ()
		{
			return _calendarIconIndex != -1;
		}
		
		private void ResetActivityCalendarIconIndex ()
		{
			ActivityCalendarIconIndex = -1;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ActivityCalendarIcon
		/// Description: Specifies the image used to indicate that an activity has
		///   a calendar
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the image displayed to indicate that an activity has
		///  a calendar
		/// </summary>
		///	<remarks>
		/// It is defined by the calendar.gif image
		///	</remarks>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public Image ActivityCalendarIcon
		{
			get
			{
				if (ImageList != null 
					&& _calendarIconIndex != -1 && ActivityCalendarIconIndex >= 0
					&& ActivityCalendarIconIndex < ImageList.Images.Count)
					return ImageList.Images[ActivityCalendarIconIndex];
				return _calendarIcon;
			}
			set 
			{
				_calendarIcon = 
					value != null ? value : DefaultCalendarIcon;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}


		///////////////////////////////////////////////////////////////////////////
		/// Property: ShowActivityCalendarIcon
		/// Description: Specifies whether the images indicating that any
		///  activity has a calendar should be displayed.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Indicates if an image showing that an
		///  activity has a calendar should be displayed.
		/// </summary>
		///	<remarks>
		/// The default value is true.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("Indicates if an image showing that an activity has a calendar should be displayed.")]
		[DefaultValue (true)]
		public bool ShowActivityCalendarIcon
		{
			get
			{
				return _showCalendarIcon;
			}
			set
			{
				_showCalendarIcon = value;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ActivityConstraintIconIndex
		/// Description: Specifies the index of the image used to indicate
		///   that an activity has a constraint
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the index of the image used to indicate
		///   that an activity has a constraint.
		/// </summary>
		///	<remarks>
		/// This value is -1 if there is no object or object is not in the internal list of
		/// of images of the ImageList.
		/// Otherwise, it is a index is specified in the ImageList list of images.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("The image displayed to indicate that an activity has a constraint")]
		[TypeConverter (typeof (ImageIndexConverter))]
		[Editor ( "ILOG.Views.Windows.Forms.Design.ImageIndexEditor",
				 typeof (UITypeEditor))]
		public int ActivityConstraintIconIndex
		{
			get
			{
				if (ImageList == null)
					return -1;
				else if (_constraintIconIndex >= ImageList.Images.Count)			
					return Math.Max (0, ImageList.Images.Count - 1);
				return _constraintIconIndex;
			}
			set 
			{
				if (value < 0)
				{
					value = -1;
				}
				if (_constraintIconIndex != value)
				{
					_constraintIconIndex = value;
					if (Table != null && !Table.IsInitializing ())
						Table.InvalidateColumn (this);
				}
			}
		}

		private bool ShouldSerializeActivityConstraintIconIndex ()
		{
			return _constraintIconIndex != -1;
		}
		
		private void ResetActivityConstraintIconIndex ()
		{
			ActivityConstraintIconIndex = -1;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ActivityConstraintIcon
		/// Description: Specifies the image used to indicate that an activity has
		///   a constraint.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the image displayed to indicate that an activity has
		///  a constraint.
		/// </summary>
		///	<remarks>
		/// It is defined by the constraint.gif image
		///	</remarks>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public Image ActivityConstraintIcon
		{
			get
			{
				if (ImageList != null 
					&& _constraintIconIndex != -1 && ActivityConstraintIconIndex >= 0
					&& ActivityConstraintIconIndex < ImageList.Images.Count)
					return ImageList.Images[ActivityConstraintIconIndex];
				return _constraintIcon;
			}
			set 
			{
				_constraintIcon = 
					value != null ? value : DefaultConstraintIcon;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}


		///////////////////////////////////////////////////////////////////////////
		/// Property: ShowActivityConstraintIcon
		/// Description: Specifies whether the images indicating that any
		///  activity has a constraint should be displayed.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Indicates if an image showing that an
		///  activity has a constraint should be displayed.
		/// </summary>
		///	<remarks>
		/// The default value is true.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("Indicates if an image showing that an activity has a constraint should be displayed.")]
		[DefaultValue (true)]
		public bool ShowActivityConstraintIcon
		{
			get
			{
				return _showConstraintIcon;
			}
			set
			{
				_showConstraintIcon = value;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}
 
 
  
		///////////////////////////////////////////////////////////////////////////
		/// Property: ViolatedConstraintIconIndex
		/// Description: Specifies the index of the image used to
		///   indicate that an activity has a constraint violated.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the index of the image used to indicate
		///   that an activity has a constraint violated.
		/// </summary>
		///	<remarks>
		/// This value is -1 if there is no object or object is not in the internal list of
		/// of images of the ImageList.
		/// Otherwise, it is a index is specified in the ImageList list of images.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("The image displayed to indicate that a constraint is being violated on an activity.")]
		[TypeConverter (typeof (ImageIndexConverter))]
		[Editor ( "ILOG.Views.Windows.Forms.Design.ImageIndexEditor",
			typeof (UITypeEditor))]
		public int ViolatedConstraintIconIndex
		{
			get
			{
				if (ImageList == null)
					return -1;
				else if (_violatedConstraintIconIndex >= ImageList.Images.Count)			
					return Math.Max (0, ImageList.Images.Count - 1);
				return _violatedConstraintIconIndex;
			}
			set 
			{
				if (value < 0)
				{
					value = -1;
				}
				if (_violatedConstraintIconIndex != value)
				{
					_violatedConstraintIconIndex = value;
					if (Table != null && !Table.IsInitializing ())
						Table.InvalidateColumn (this);
				}
			}
		}

		private bool ShouldSerializeViolatedConstraintIconIndex ()
		{
			return _violatedConstraintIconIndex != -1;
		}
		
		private void ResetViolatedConstraintIconIndex ()
		{
			ViolatedConstraintIconIndex = -1;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ViolatedConstraintIcon
		/// Description: Specifies the image used to indicate that an activity has
		///   a constraint violated.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the image displayed to indicate that an activity has
		///  a constraint violated.
		/// </summary>
		///	<remarks>
		/// It is defined by the violated.gif image
		///	</remarks>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public Image ViolatedConstraintIcon
		{
			get
			{
				if (ImageList != null 
					&& _violatedConstraintIconIndex != -1 && ViolatedConstraintIconIndex >= 0
					&& ViolatedConstraintIconIndex < ImageList.Images.Count)
					return ImageList.Images[ViolatedConstraintIconIndex];
				return _violatedConstraintIcon;
			}
			set 
			{
				_violatedConstraintIcon = 
					value != null ? value : DefaultViolatedConstraintIcon;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}


		///////////////////////////////////////////////////////////////////////////
		/// Property: ShowViolatedConstraintIcon
		/// Description: Specifies whether the images indicating that any
		///  activity has a constraint violated should be displayed.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Indicates if an image showing that an
		///  activity has a constraint violated should be displayed.
		/// </summary>
		///	<remarks>
		/// The default value is true.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("Indicates if an image showing violated constraints should be displayed.")]
		[DefaultValue (true)]
		public bool ShowViolatedConstraintIcon
		{
			get
			{
				return _showViolatedConstraintIcon;
			}
			set
			{
				_showViolatedConstraintIcon = value;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}


		///////////////////////////////////////////////////////////////////////////
		/// Property: NotAffectedIconIndex
		/// Description: Specifies the index of the image used
		///   to indicate that an resource has no reservation.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the index of the image used
		///    to indicate that an resource has no reservation.
		/// </summary>
		///	<remarks>
		/// This value is -1 if there is no object or object is not in the internal list of
		/// of images of the ImageList.
		/// Otherwise, it is a index is specified in the ImageList list of images.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("The image displayed to indicate that a resource has no reservation.")]
		[TypeConverter (typeof (ImageIndexConverter))]
		[Editor ( "ILOG.Views.Windows.Forms.Design.ImageIndexEditor",
			typeof (UITypeEditor))]
		public int NotAffectedIconIndex
		{
			get
			{
				if (ImageList == null)
					return -1;
				else if (_notAffectedIconIndex >= ImageList.Images.Count)			
					return Math.Max (0, ImageList.Images.Count - 1);
				return _notAffectedIconIndex;
			}
			set 
			{
				if (value < 0)
				{
					value = -1;
				}
				if (_notAffectedIconIndex != value)
				{
					_notAffectedIconIndex = value;
					if (Table != null && !Table.IsInitializing ())
						Table.InvalidateColumn (this);
				}
			}
		}

		private bool ShouldSerializeNotAffectedIconIndex ()
		{
			return _notAffectedIconIndex != -1;
		}
		
		private void ResetNotAffectedIconIndex ()
		{
			NotAffectedIconIndex = -1;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: NotAffectedIcon
		/// Description: Specifies the image used to indicate that an resource is
		///   not affected to any task.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Specifies the image displayed to indicate that a resource is
		///  is not affected to any task.
		/// </summary>
		///	<remarks>
		/// It is defined by the notaffected.gif image
		///	</remarks>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public Image NotAffectedIcon
		{
			get
			{
				if (ImageList != null && 
					_notAffectedIconIndex != -1 && NotAffectedIconIndex >= 0
					&& NotAffectedIconIndex < ImageList.Images.Count)
					return ImageList.Images[NotAffectedIconIndex];
				return _notAffectedIcon;
			}
			set 
			{
				_notAffectedIcon = 
					value != null ? value : DefaultNotAffectedIcon;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}


		///////////////////////////////////////////////////////////////////////////
		/// Property: ShowNotAffectedIcon
		/// Description: Specifies whether the images indicating that any
		///  resource which are not affected to any task should be displayed.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Indicates if an image showing that an
		///   resource which is not affected to any task should be displayed.
		/// </summary>
		///	<remarks>
		/// The default value is true.
		///	</remarks>
		[Category ("Appearance")]
		[Description ("Indicates if an image showing that a resource is not affected to any task should be displayed.")]
		[DefaultValue (true)]
		public bool ShowNotAffectedIcon
		{
			get
			{
				return _showNotAffectedIcon;
			}
			set
			{
				_showNotAffectedIcon = value;
				if (Table != null && !Table.IsInitializing ())
					Table.InvalidateColumn (this);
			}
		}

		/// <summary>
		/// Returns the images for the specified activity.
		/// </summary>
		/// <remarks>
		/// To change how and which are computed override this method.<p>
		/// </remarks>
		protected virtual Image[] GetActivityImages (IActivity activity)
		{
			// Images are added in a fixed order: constraint, calendar, completed, violated, not
			// affected, info. The returned array keeps this order, so reordering these checks
			// changes how the icons are arranged in the cell.
			ArrayList images = new ArrayList ();
			// if the activity has a constraint show an icon
			if (activity is SchedulingActivity)
			{
				SchedulingActivity schedulingActivity = 
					activity as SchedulingActivity;
				// As-late-as-possible and unset constraints get no constraint icon. Every other
				// constraint type gets one.
				if (ShowActivityConstraintIcon
					&& schedulingActivity.Constraint != ActivityConstraintType.AsLateAsPossible
					&& schedulingActivity.Constraint != ActivityConstraintType.NotSet)
					images.Add (ActivityConstraintIcon);
				// The calendar icon appears only when the activity has its own calendar object.
				if (ShowActivityCalendarIcon && schedulingActivity.Calendar != null)
					images.Add (ActivityCalendarIcon);
			}
			// Completion counts when WorkComplete reaches 1.0 or more, so values above 1 also show
			// as completed.
			if (ShowCompletedIcon && activity.WorkComplete >= 1.0)
				images.Add (CompletedIcon);
			// The violated-constraint icon appears when at least one violated constraint is
			// returned for this activity.
			if (ShowViolatedConstraintIcon 
				&& GanttModelUtil.GetViolatedConstraints (activity).Length > 0)
				images.Add (ViolatedConstraintIcon);
			// Only leaf activities with a non-zero duration and no reservations are flagged.
			// Zero-duration activities and activities with children never get this icon.
			if (ShowNotAffectedIcon && activity.Duration != TimeSpan.Zero
				&& activity.ChildActivities.Count == 0
				&& activity.Reservations.Count == 0)
				images.Add (NotAffectedIcon);
			// A null or empty note shows no info icon.
			if (ShowInfoIcon && activity.Info != null && activity.Info.Length > 0)
				images.Add (InfoIcon);
			// The result is an empty array, not null, when no condition matches.
			return (Image[])images.ToArray (typeof (Image));
				
		}

		/// <summary>
		/// Returns the images for the specified resource.
		/// </summary>
		/// <remarks>
		/// To change how and which are computed override this method.<p>
		/// </remarks>
		protected virtual Image[] GetResourceImages (IResource resource)
		{
			ArrayList images = new ArrayList ();
			// A resource with no reservations gets the not-affected icon. This is the only
			// condition checked for resources besides the note.
			if (ShowNotAffectedIcon && resource.Reservations.Count == 0)
			{
				images.Add (NotAffectedIcon);
			}
			if (ShowInfoIcon && resource.Info != null && resource.Info.Length > 0)
				images.Add (InfoIcon);
			return (Image[])images.ToArray (typeof (Image));
		}

		/// <summary>
		/// Returns the images to display for a resource or an activity.
		/// </summary>
		protected override Image[] GetImages (int rowIndex)
		{
			// Activities are tested before resources, so a row object implementing both interfaces
			// gets the activity icons. Any other row object yields null.
			object value = Table.GetValueAt (rowIndex);
			if (value is IActivity)
				return GetActivityImages (value as IActivity);
			else if (value is IResource)
				return GetResourceImages (value as IResource);
			else
				return null;
		}

		/// <summary>
		/// Called by the Views2 framework when objects that are being displayed by
		/// this column have changed.
		///
		/// This method is called when the client calls Table.Update.
		/// This can happen automatically if the UpdateMode property of the table
		/// is set to be automatically updated.
		/// </summary>
		/// <remarks>
		/// The InfoColumn for the gantt table.
		/// </remarks>
		protected internal override void RowsChanged (object[] nodes, int[] indexes,
			string property)
		{
			// With no node list, or more than 10 changed nodes, the whole column is repainted
			// instead of being refreshed row by row.
			if (nodes == null || nodes.Length > 10)
			{
				Table.InvalidateColumn (this);
				return;
			}
			// update any row for violated constraints
			foreach (object node in nodes)
			{
				// A change to one activity can change the violated state of the activities it is
				// linked to, so the rows at the other end of each constraint are repainted. The
				// changed row itself is not invalidated here.
				if (node is IActivity)
				{
					IActivity activity = (IActivity)node;
					// The set removes duplicates, so an activity linked by several constraints is
					// invalidated once.
					HashSet linkedActivities = new HashSet ();
					foreach (IConstraint constraint in activity.FromConstraints)
					{
						linkedActivities.Add (constraint.ToActivity);
					}
					foreach (IConstraint constraint in activity.ToConstraints)
					{
						linkedActivities.Add (constraint.FromActivity);
					}
					// The column index is looked up only when there is at least one linked
					// activity to repaint.
					if (linkedActivities.Count>0)
					{
						int columnIndex = Table.Columns.IndexOf (this);
						foreach (IActivity linkedActivity in linkedActivities)
						{
							int rowIndex = Table.IndexOfRow (linkedActivity);
							// Linked activities not shown in the table give -1 and are skipped.
							if (rowIndex!=-1)
							{
								Table.InvalidateCell (rowIndex, columnIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called by Views2 framework to check that after having
		///  specific modifications in the provider, it still has to
		/// redraw the column.
		/// </summary>
		/// <remarks>
		/// When an activity is moved, tooltips must be changed and re-displayed.
		/// </remarks>
		protected internal override bool ShouldInvalidateColumn (string property)
		{
			// Every property change repaints the column, because icons and tooltips such as
			// completion and constraint dates depend on many activity properties.
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Method: ShouldShowToolTip
		/// Description: Returns whether the object being displayed in the
		///              column should display a tooltip.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Overridden from TableColumn to return whether the object being displayed
		/// in the column should display a tooltip.
		/// </summary>
		public override bool ShouldShowToolTip (int rowIndex, Point p)
		{
			// A tooltip is requested at every point. When no image is under the point,
			// GetToolTipValue returns an empty string.
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Method: GetToolTipValue
		/// Description: Returns a string representing the tooltip for specific
		///   cell image.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Returns the tooltip for the specified cell image.
		/// </summary>
		protected virtual String GetToolTipValue (object value, Image image)
		{
			// Activities are checked first, matching the order used in GetImages. Unknown row
			// objects get an empty tooltip.
			if (value is IActivity)
				return GetActivityToolTip (value as IActivity, image);
			if (value is IResource)
				return GetResourceToolTip (value as IResource, image);
			return String.Empty;
		}

		/// <summary>
		/// Returns the tooltip to display over the specified activity image.
		/// </summary>
		/// <remarks>
		/// The activity may or may not contain violated constraints.
		/// The image shown may correspond to an icon displayed over the activity.
		/// </remarks>
		private String GetActivityToolTip (IActivity activity, Image image)
		{
			// The image under the pointer is matched by reference against each current icon
			// property, in this order. If two properties return the same image, the first match
			// decides the tooltip.
			if (image == InfoIcon)
			{
				String info = activity.Info;
				// Notes longer than 70 characters are cut to 70 characters and followed by "...".
				// For example, a 100-character note becomes 73 characters.
				if (info.Length>70)
				{
					info = info.Substring (0, 70);
					info += "...";
				}
				// The note text is appended directly to the prefix, so any separator must be part
				// of NoteToolTip.
				return NoteToolTip + info;
			}
			if (image == ViolatedConstraintIcon)
				return ConstraintViolatedToolTip;
			if (image == NotAffectedIcon)
				return ActivityNotAffectedToolTip;
			if (image == ActivityConstraintIcon)
			{
				// The format string takes the constraint display name as {0} and the constraint
				// date as {1}. This branch is reached only for images that GetActivityImages adds
				// to scheduling activities.
				return String.Format (
					ActivityConstraintToolTip, 
					SchedulingActivity.GetActivityConstraintTypeDisplayName 
					(((SchedulingActivity)activity).Constraint), 
					((SchedulingActivity)activity).ConstraintDate.ToShortDateString ());
			}
			if (image == ActivityCalendarIcon)
			{
				// The format string takes the calendar name as {0}.
				return String.Format (
					ActivityCalendarToolTip, 
					((SchedulingActivity)activity).Calendar.CalendarName);
			}
			if (image == CompletedIcon)
			{
				// The format string takes the activity end date as {0}, in the current culture's
				// short date format.
				return String.Format (
					CompletedToolTip, activity.EndTime.ToShortDateString ());
			}
			return String.Empty;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ResourceNotAffectedToolTip
		/// Description: The string used when the resource image is displayed.
		///				 It can be overridden to display a more appropriate string.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Returns the tooltip used when a resource is not affected.
		/// </summary>
		[Description ("The tooltip used when a resource is not affected to any activity.")]
		[Localizable (true)]
		[Browsable (true)]
		[Category ("Behavior")]
		public String ResourceNotAffectedToolTip
		{
			get
			{
				// A null field means "use the localized default", so assigning null restores the
				// resource string. An empty string is kept as an empty tooltip.
				if (_resourceNotAffectedTooltip == null)
					return GanttResourceManager.GetString (
						GanttResourceManager.ResourceNotAffectedIconToolTip);

				return _resourceNotAffectedTooltip;
			}
			set
			{
				_resourceNotAffectedTooltip = value;
			}
		}

		/// <summary>
		/// Resetting clears the override so the localized default applies again and the designer
		/// stops serializing it.
		/// </summary>
		private void ResetResourceNotAffectedToolTip ()
		{
			_resourceNotAffectedTooltip = null;
		}

		private bool ShouldSerializeResourceNotAffectedToolTip ()
		{
			return _resourceNotAffectedTooltip != null;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: NoteToolTip
		/// Description: The string used when the info image is displayed.
		///				 It can be overridden to display a more appropriate string.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The tooltip used to display a note.
		/// </summary>
		[Localizable (true)]
		[Description ("The tooltip used to display a note on activity or resource")]
		[Category ("Behavior")]
		[Browsable (true)]
		public String NoteToolTip
		{
			get
			{
				if (_infoTooltip == null)
					return GanttResourceManager.GetString (
						GanttResourceManager.ResourceInfoIconToolTip);

				return _infoTooltip;
			}
			set
			{
				_infoTooltip = value;
			}
		}

		private void ResetNoteToolTip ()
		{
			_infoTooltip = null;
		}

		private bool ShouldSerializeNoteToolTip ()
		{
			return _infoTooltip != null;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ConstraintViolatedToolTip
		/// Description: The string used when the "constraint violated"
		///				 icon is displayed.
		///				 It can be overridden to display a more appropriate string.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The tooltip used when a constraint is violated.
		/// </summary>
		[Description ("The tooltip used when a constraint is violated on an activity")]
		[Localizable (true)]
		[Browsable (true)]
		[Category ("Behavior")]
		public String ConstraintViolatedToolTip
		{
			get
			{
				if (_constraintViolatedTooltip == null)
					return GanttResourceManager.GetString (
						GanttResourceManager.ActivityViolatedConstraintIconToolTip);

				return _constraintViolatedTooltip;
			}
			set
			{
				_constraintViolatedTooltip = value;
			}
		}

		private void ResetConstraintViolatedToolTip ()
		{
			_constraintViolatedTooltip = null;
		}

		private bool ShouldSerializeConstraintViolatedToolTip ()
		{
			return _constraintViolatedTooltip != null;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ActivityNotAffectedToolTip
		/// Description: The string used when the activity image is displayed.
		///				 It can be overridden to display a more appropriate string.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The tooltip used when an activity is not affected.
		/// </summary>
		[Description ("The tooltip used when no resource is affected to an activity")]
		[Localizable (true)]
		[Browsable (true)]
		[Category ("Behavior")]
		public String ActivityNotAffectedToolTip
		{
			get
			{
				if (_activityNotAffectedTooltip == null)
					return GanttResourceManager.GetString (
						GanttResourceManager.ActivityNotAffectedIconToolTip);

				return _activityNotAffectedTooltip;
			}
			set
			{
				_activityNotAffectedTooltip = value;
			}
		}

		private void ResetActivityNotAffectedToolTip ()
		{
			_activityNotAffectedTooltip = null;
		}

		private bool ShouldSerializeActivityNotAffectedToolTip ()
		{
			return _activityNotAffectedTooltip != null;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: CompletedToolTip
		/// Description: The string used when an activity is completed
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The tooltip used when an activity is completed.
		/// </summary>
		[Description ("The tooltip used when an activity is completed")]
		[Localizable (true)]
		[Browsable (true)]
		[Category ("Behavior")]
		public String CompletedToolTip
		{
			get
			{
				if (_activityCompletedTooltip == null)
					return GanttResourceManager.GetString (
						GanttResourceManager.ActivityCompletedToolTip);

				return _activityCompletedTooltip;
			}
			set
			{
				_activityCompletedTooltip = value;
			}
		}

		private void ResetCompletedToolTip ()
		{
			_activityCompletedTooltip = null;
		}

		private bool ShouldSerializeCompletedToolTip ()
		{
			return _activityCompletedTooltip != null;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ActivityCalendarToolTip
		/// Description: The string used when an activity has a calendar
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The tooltip used when an activity has a calendar.
		/// </summary>
		[Description ("The tooltip used when an activity has a calendar")]
		[Localizable (true)]
		[Browsable (true)]
		[Category ("Behavior")]
		public String ActivityCalendarToolTip
		{
			get
			{
				if (_activityCalendarTooltip == null)
					return GanttResourceManager.GetString (
						GanttResourceManager.ActivityCalendarToolTip);

				return _activityCalendarTooltip;
			}
			set
			{
				_activityCalendarTooltip = value;
			}
		}

		private void ResetActivityCalendarToolTip ()
		{
			_activityCalendarTooltip = null;
		}

		private bool ShouldSerializeActivityCalendarToolTip ()
		{
			return _activityCalendarTooltip != null;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Property: ActivityConstraintToolTip
		/// Description: The string used when an activity has a constraint
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The tooltip used when an activity has a constraint.
		/// </summary>
		[Description ("The tooltip used when an activity has a constraint")]
		[Localizable (true)]
		[Browsable (true)]
		[Category ("Behavior")]
		public String ActivityConstraintToolTip
		{
			get
			{
				if (_activityConstraintTooltip == null)
					return GanttResourceManager.GetString (
						GanttResourceManager.ActivityConstraintToolTip);

				return _activityConstraintTooltip;
			}
			set
			{
				_activityConstraintTooltip = value;
			}
		}

		private void ResetActivityConstraintToolTip ()
		{
			_activityConstraintTooltip = null;
		}

		private bool ShouldSerializeActivityConstraintToolTip ()
		{
			return _activityConstraintTooltip != null;
		}
		/// <summary>
		/// Returns the tooltip to display over the specified resource image.
		/// </summary>
		private String GetResourceToolTip (IResource resource, Image image)
		{
			if (image == InfoIcon)
			{
				String info = resource.Info;
				// Resource notes use the same 70-character cut as activity notes. For example, a
				// 71-character note becomes 70 characters plus "...".
				if (info.Length>70)
				{
					info = info.Substring (0, 70);
					info += "...";
				}
				return NoteToolTip + info;
			}
			// The resource not-affected tooltip differs from the activity one even though the same
			// icon is used for both.
			if (image == NotAffectedIcon)
				return ResourceNotAffectedToolTip;
			return String.Empty;
		}

		///////////////////////////////////////////////////////////////////////////
		/// Method: GetToolTipValue
		/// Description: Overridden from TableColumn to return the tooltip string
		///   for the cell image at specified Point.
		///////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Overridden from TableColumn to return the tooltip string
		/// for the cell image at specified Point.
		/// </summary>
		public override String GetToolTipValue (int rowIndex, Point p)
		{
			// The image is resolved from the point before the row value is read, so points outside
			// any icon return an empty tooltip without touching the row.
			Image img = PointToImage (rowIndex, p);
			if (img != null)
			{
				object value = Table.GetValueAt (rowIndex);
				return GetToolTipValue (value, img);
			}
			return String.Empty;
		}
	}
}
