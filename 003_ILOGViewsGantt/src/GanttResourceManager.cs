/*
 * Reads localized values from the assembly's embedded "ILOG.Views.Gantt.Resources" resources
 * through one lazily created ResourceManager that all static getters share. Every typed getter
 * goes through GetObject and returns a fixed default (false, zero or a space) when the entry is
 * missing or holds another boxed type, so callers never get a cast exception. Strings are fetched
 * directly and can be run through String.Format with arguments. The public readonly fields hold
 * the key names that callers pass to these getters. A null culture means the ResourceManager uses
 * the current UI culture.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;

namespace ILOG.Views.Gantt {
	/// <summary>
	/// This class simply gets strings from the Gantt resource file.
	/// </summary>
	internal class GanttResourceManager {

		/// <summary>
		/// Holds the single shared instance; stays null until the first getter call reaches
		/// GetInstance.
		/// </summary>
		static GanttResourceManager _instance = null;
		private ResourceManager _resources;

		private GanttResourceManager()
		{
			// The base name must match the embedded resource's full name in this assembly.
			// Resource sets are located at lookup time, so a wrong name only fails when a value is
			// first requested.
			_resources = new ResourceManager("ILOG.Views.Gantt.Resources", typeof(GanttResourceManager).Assembly);
		}

		// Deserializing the resource file Resources.resx. Using lazy deserialization.
		// Thread safe double checked locking optimization to deal with concurrent access.
		private static GanttResourceManager GetInstance() {
			// The outer check skips the lock on every call once the instance exists. The inner
			// check stops two threads that both saw null from each creating an instance.
			if (_instance == null) {
				// Locks on the Type object of this class, which every caller of GetInstance
				// shares.
				lock(typeof(GanttResourceManager)) {
				if (_instance == null) {	
					_instance = new GanttResourceManager();
				}
				}
			}
			return _instance;
		}

		public static object GetObject(String name)
		{
			return GetObject(null, name);
		}

		public static object GetObject(CultureInfo culture, String name)
		{
			GanttResourceManager rm = GetInstance();
			if (rm == null)
			{
				return null;
			}
			// Lookup falls back from the requested culture through its parent cultures to the
			// neutral resources, and returns null when no culture has the name.
			return rm._resources.GetObject(name, culture);
		}

		public static bool GetBoolean(String name) {
			return GetBoolean(null, name);
		}

		public static bool GetBoolean(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			// The test is on the exact boxed type and nothing is converted: an entry stored as the
			// string "true" yields false here.
			if (o==null || !(o is Boolean))
			{
				return false;
			}
			return (Boolean)o;
		}

		public static byte GetByte(String name) {
			return GetByte(null, name);
		}

		public static byte GetByte(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			// A resource stored as an Int32, even a value such as 5, is not a boxed Byte, so this
			// returns 0.
			if (o==null || !(o is Byte))
			{
				return (byte)0;
			}
			return (Byte)o;
		}

		public static char GetChar(String name) {
			return GetChar(null, name);
		}

		public static char GetChar(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			if (o==null || !(o is char))
			{
				// The default is a space rather than '\0', so a missing character still prints as
				// blank text.
				return ' ';
			}
			return (char)o;
		}

		public static double GetDouble(String name) {
			return GetDouble(null, name);
		}

		public static double GetDouble(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			// A boxed float is not a Double, so reading a float entry here returns 0.0 instead of
			// widening it.
			if (o==null || !(o is Double))
			{
				return 0.0;
			}
			return (double)o;
		}

		public static float GetFloat(String name) {
			return GetFloat(null, name);
		}

		public static float GetFloat(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			if (o==null || !(o is float))
			{
				return 0.0f;
			}
			return (float)o;
		}

		public static int GetInt(String name) {
			return GetInt(null, name);
		}

		public static int GetInt(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			// Only a boxed Int32 passes; a long or short entry returns 0.
			if (o==null || !(o is int))
			{
				return 0;
			}
			return (int)o;
		}

		public static long GetLong(String name) {
			return GetLong(null, name);
		}

		public static long GetLong(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			// A resource stored as an Int32 is not a boxed long, so GetLong returns 0L for it.
			if (o==null || !(o is long))
			{
				return 0L;
			}
			return (long)o;
		}

		public static short GetShort(String name) {
			return GetShort(null, name);
		}

		public static short GetShort(CultureInfo culture, String name)
		{
			object o = GetObject(culture, name);
			if (o==null || !(o is Int16))
			{
				return 0;
			}
			return (short)o;
		}

		public static String GetString(String name)
		{
			return GetString(null, name);
		}

		public static String GetString(CultureInfo culture, String name)
		{
			GanttResourceManager rm = GetInstance();
			if (rm == null)
			{
				return null;
			}
			// Unlike the typed getters this has no default: a missing name gives null, and
			// ResourceManager.GetString throws InvalidOperationException if the entry is not a
			// string.
			return rm._resources.GetString(name, culture);
		}

        /// <summary>
        /// Keys used by the time scale, prefixed with "TimeScale.", are passed as the name
        /// argument, e.g. GetString(HourNotationFormat).
        /// </summary>
        public static readonly string ShortHourNotationFormat = "TimeScale.shortHourNotationFormat";

        public static readonly string HourNotationFormat = "TimeScale.hourNotationFormat";

        public static readonly string HourMinuteNotationFormat = "TimeScale.hourMinuteNotationFormat";

        public static readonly string HourMinuteSecondNotationFormat = "TimeScale.hourMinuteSecondNotationFormat";

        public static readonly string ShortDayMonthNotationFormat = "TimeScale.shortDayMonthNotationFormat";

        public static readonly string MediumDayMonthNotationFormat = "TimeScale.mediumDayMonthNotationFormat";

        public static readonly string LongDayMonthNotationFormat = "TimeScale.longDayMonthNotationFormat";

        public static readonly string FullDayMonthNotationFormat = "TimeScale.fullDayMonthNotationFormat";
		/// <summary>
		/// Keys without a prefix address top-level entries; the literals must match the resource
		/// names exactly, including case.
		/// </summary>
		public static readonly string ActivityToolTipFormat = "activityTooltipFormat";
		public static readonly string ConstraintToolTipFormat = "constraintTooltipFormat";
		
		public static readonly string ActivityNameColumnHeader = "activityNameColumnHeader";
		public static readonly string ResourceNameColumnHeader = "resourceNameColumnHeader";
		public static readonly string DurationColumnHeader = "durationColumnHeader";
		public static readonly string StartTimeColumnHeader = "startTimeColumnHeader";
		public static readonly string EndTimeColumnHeader = "endTimeColumnHeader";
		public static readonly string ResourcesColumnHeader = "resourcesColumnHeader";
		public static readonly string ResourceColumnHeader = "resourceColumnHeader";
		public static readonly string ActivityColumnHeader = "activityColumnHeader";
		public static readonly string UnitsColumnHeader = "unitsColumnHeader";
		
		public static readonly string ActivityNameColumnSize = "activityNameColumnSize";
		public static readonly string ResourceNameColumnSize = "resourceNameColumnSize";
		public static readonly string DurationColumnSize = "durationColumnSize";
		public static readonly string UnitsColumnSize = "unitsColumnSize";
		public static readonly string StartTimeColumnSize = "startTimeColumnSize";
		public static readonly string EndTimeColumnSize = "endTimeColumnSize";
		public static readonly string ResourcesColumnSize = "resourcesColumnSize";
		

		public static readonly string ResourceInfoIconToolTip = "resourceInfoIconToolTip";
		public static readonly string ResourceNotAffectedIconToolTip = "resourceNotAffectedIconToolTip";

		public static readonly string ActivityInfoIconToolTip = "activityInfoIconToolTip";

		public static readonly string ActivityConstraintToolTip = "activityConstraintToolTip";
		public static readonly string ActivityCompletedToolTip = "activityCompletedToolTip";
		public static readonly string ActivityCalendarToolTip = "activityCalendarToolTip";
		public static readonly string ActivityNotAffectedIconToolTip = "activityNotAffectedIconToolTip";
		public static readonly string ActivityViolatedConstraintIconToolTip = "activityViolatedConstraintIconToolTip";

		public static readonly string Activity = "activity";
		public static readonly string Resource = "resource";
		public static readonly string Constraint = "constraint";
		public static readonly string Reservation = "reservation";
		public static readonly string StartTime = "startTime";
		public static readonly string EndTime = "endTime";
		public static readonly string Duration = "duration";
		public static readonly string From = "from";
		public static readonly string To = "to";
		
		
		/// <summary>
		/// Dotted keys group entries by the dialog or tooltip that uses them; a renamed literal
		/// silently turns into a null lookup.
		/// </summary>
		public static readonly string ActivityDialogDateTimeFormat = "ActivityDialog.dateTimeFormat";
		public static readonly string EditingToolTipDateFormat = "EditingToolTip.DateFormat";
		public static readonly string EditingToolTipCreateTask = "EditingToolTip.createTask";
		public static readonly string ActivityDialogInvalidDuration = "ActivityDialog.invalidDuration";
		
		/// <summary>
		/// Popup menu labels; like all keys here, these readonly fields are read at call time, not
		/// inlined.
		/// </summary>
		public static readonly string PopupMenuLeftEdge = "popupMenuLeftEdge";
		public static readonly string PopupMenuRightEdge = "popupMenuRightEdge";
		public static readonly string PopupMenuPageLeft = "popupMenuPageLeft";
		public static readonly string PopupMenuPageRight = "popupMenuPageRight";
		public static readonly string PopupMenuScrollLeft = "popupMenuScrollLeft";
		public static readonly string PopupMenuScrollRight = "popupMenuScrollRight";
		

		public static String GetString(String name, object[] args)
		{
			return GetString(null, name, args);
		}

		public static String GetString(CultureInfo culture, String name, object[] args)
		{
			// A missing key returns null rather than an exception from String.Format.
			String s = GetString(culture, name);
			if (s == null)
			{
				return s;
			}
			// With null or empty args the raw text is returned without formatting, so literal
			// braces in it are left untouched.
			if (args == null || args.Length <= 0)
			{
				return s;
			}
			// Placeholders are filled in order, e.g. "From {0}" with args { "Mon" } gives "From
			// Mon". A placeholder index at or beyond args.Length throws FormatException.
			return String.Format(s, args);
		}
	}

}
