using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for emp visa related information
	/// </summary>
	public class EmpVisaData : DataSet
	{
		//table name
		public const string EMPVISA_TABLE_NAME = "mrVisa";

		//visa primary key
		public const string VISAID_FIELD = "VisaID";

		//begin date
		public const string FDATE_FIELD = "FDate";

		//end date
		public const string TDATE_FIELD = "TDate";

		//company
		public const string COMMPANY_FIELD = "Company";

		//department name
		public const string DEPNAME_FIELD = "DepName";

		//position
		public const string POSITION_FIELD = "Position";

		//note
		public const string VISANOTE_FIELD = "VisaNote";

		// Build the table.
		private void BuildTable()
		{
			DataTable empVisaTable = new DataTable( EMPVISA_TABLE_NAME );
			DataColumnCollection dataColumns;
			dataColumns = empVisaTable.Columns;

			// VisaID and EmpID are Int32. EmpID takes EmpBaseData's column name, the same key name
			// used by the archive and contract tables.
			dataColumns.Add( VISAID_FIELD, typeof( System.Int32 ) );
			dataColumns.Add( EmpBaseData.EMPID_FIELD, typeof( System.Int32 ) );
			// FDate and TDate are DateTime and may be DBNull; test IsNull before casting.
			dataColumns.Add( FDATE_FIELD, typeof( System.DateTime ) );
			dataColumns.Add( TDATE_FIELD, typeof( System.DateTime ) );
			dataColumns.Add( COMMPANY_FIELD, typeof( System.String ) );
			dataColumns.Add( DEPNAME_FIELD, typeof( System.String ) );
			dataColumns.Add( POSITION_FIELD, typeof( System.String ) );
			dataColumns.Add( VISANOTE_FIELD, typeof( System.String ) );
						
			Tables.Add( empVisaTable );
		}

		// Constructor.
		public EmpVisaData()
		{
			BuildTable();
		}
	}
}
