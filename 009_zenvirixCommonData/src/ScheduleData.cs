/*
 * Builds an untyped DataSet holding one table of schedule entries, whose fourteen columns are
 * named by the public constants, so callers index rows by those names rather than by literal
 * strings.
 */
using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for schedule data.
	/// ScheduleDA sends the rows through an UpdateCommand, so a row reaches the adapter only
	/// when it is Modified: add it, AcceptChanges, then set its values.
	/// </summary>
	public class ScheduleData : DataSet
	{
		//table name
		public const string SCHEDULE_TABLE = "ScheduleTable";

		/// <summary>
		/// Each constant is both the column name in the table and the key callers pass to DataRow
		/// indexers, so a caller still using an old name after a rename gets an exception.
		/// </summary>
		public const string SCHID_FIELD = "SchID";
		public const string EMPID_FIELD = "EmpID";
		public const string SUBJECT_FIELD = "Subject";
		public const string SCHTYPE_FIELD = "SchType";
		public const string PLACE_FIELD = "Place";
		public const string CONTENT_FIELD = "Content";
		public const string PRIVFLAG_FIELD = "PrivFlag";
		public const string REPEATFLAG_FIELD = "RepeatFlag";
		public const string REQUENCATE_FIELD = "RequenCate";
		public const string UPTODATE_FIELD = "UpToDate";
		public const string REMINDFLAG_FIELD = "RemindFlag";
		public const string REMINDDAY_FIELD = "RemindDay";
		public const string FDATE_FIELD = "FDate";
		public const string TDATE_FIELD = "TDate";

		public ScheduleData()
		{
			// The table is built here, so a new instance already holds the empty ScheduleTable
			// with all its columns.
			BuildTable();
		}

		private void BuildTable()
		{
			DataTable schTable = new DataTable(SCHEDULE_TABLE);
			DataColumnCollection dataColumns;
			dataColumns = schTable.Columns;

			dataColumns.Add(SCHID_FIELD, typeof(System.Int32));
			dataColumns.Add(EMPID_FIELD, typeof(System.Int32));
			dataColumns.Add(SUBJECT_FIELD, typeof(System.String));
			dataColumns.Add(SCHTYPE_FIELD, typeof(System.String));
			dataColumns.Add(PLACE_FIELD, typeof(System.String));
			dataColumns.Add(CONTENT_FIELD, typeof(System.String));
			dataColumns.Add(PRIVFLAG_FIELD, typeof(System.Boolean));
			dataColumns.Add(REPEATFLAG_FIELD, typeof(System.Boolean));
			dataColumns.Add(REQUENCATE_FIELD, typeof(System.String));
			dataColumns.Add(UPTODATE_FIELD, typeof(System.DateTime));
			dataColumns.Add(REMINDFLAG_FIELD, typeof(System.Boolean));
			// RemindDay is Int16, so assigning a value above 32767 to it fails the conversion and
			// throws.
			dataColumns.Add(REMINDDAY_FIELD, typeof(System.Int16));
			dataColumns.Add(FDATE_FIELD, typeof(System.DateTime));
			dataColumns.Add(TDATE_FIELD, typeof(System.DateTime));

			// No primary key or constraint is set, so several rows with the same SchID are all
			// accepted.
			Tables.Add(schTable);
		}
	}
}
