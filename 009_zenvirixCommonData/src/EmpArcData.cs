using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for emp archive related information
	/// </summary>
	public class EmpArcData : DataSet
	{
		//table name
		public const string EMPARCHIVE_TABLE_NAME = "mrArchive";

		//archive primary key
		public const string ARCID_FIELD = "ArcID";
		
		//category
		public const string CATETORY_FIELD = "Catetory";
		
		//begin date
		public const string FDATE_FIELD = "FDate";
		
		//end date
		public const string TDATE_FIELD = "TDate";
		
		//branch name
		public const string BRANAME_FIELD = "BraName";
		
		//department name
		public const string DEPNAME_FIELD = "DepName";

		//position
		public const string POSITION_FIELD = "Position";

		//reason
		public const string REASON_FIELD = "Reason";
		
		//note
		public const string ARCNOTE_FIELD = "ArcNote";

		// Build the table.
		private void BuildTable()
		{
			DataTable empArcTable = new DataTable( EMPARCHIVE_TABLE_NAME );
			DataColumnCollection dataColumns;
			dataColumns = empArcTable.Columns;

			// ArcID and EmpID are Int32. The EmpID column name comes from EmpBaseData, so archive
			// rows use the same key name as the employee table.
			dataColumns.Add( ARCID_FIELD, typeof( System.Int32 ) );
			dataColumns.Add( EmpBaseData.EMPID_FIELD, typeof( System.Int32 ) );
			dataColumns.Add( CATETORY_FIELD, typeof( System.String ) );			
			// FDate and TDate are DateTime and may be DBNull on a row, so check IsNull before
			// casting.
			dataColumns.Add( FDATE_FIELD, typeof( System.DateTime ) );
			dataColumns.Add( TDATE_FIELD, typeof( System.DateTime ) );
			dataColumns.Add( BRANAME_FIELD, typeof( System.String ) );
			dataColumns.Add( DEPNAME_FIELD, typeof( System.String ) );
			dataColumns.Add( POSITION_FIELD, typeof( System.String ) );
			dataColumns.Add( REASON_FIELD, typeof( System.String ) );
			dataColumns.Add( ARCNOTE_FIELD, typeof( System.String ) );
						
			Tables.Add( empArcTable );
		}

		// Constructor.
		public EmpArcData()
		{
			BuildTable();
		}
	}
}
