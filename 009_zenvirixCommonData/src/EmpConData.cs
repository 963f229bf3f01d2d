/*
 * Builds a DataSet with one empty table, MrContact, holding dated entries for each employee. Each
 * entry has an Int32 ConID, the employee key under EmpBaseData.EMPID_FIELD, a category, FDate and
 * TDate as DateTime, level and salary text, a status and a note. The constructor calls BuildTable
 * once to create and register it.
 */
using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for emp contact related information
	/// </summary>
	public class EmpConData : DataSet
	{

		//table name
		public const string EMPCONTACT_TABLE_NAME = "MrContact";

		//contact primary key
		public const string CONID_FIELD = "ConID";

		//catetory
		public const string CATETORY_FIELD = "Catetory";

		//fdate
		public const string FDATE_FIELD = "FDate";

		//tdate
		public const string TDATE_FIELD = "TDate";

		//posilevl
		public const string POSILEVL_FIELD = "PosiLevl";

		//salalevl
		public const string SALALEVL_FIELD = "SalaLevl";

		//anasala
		public const string ANNSALA_FIELD = "AnnSala";

		//status
		public const string STATUS_FIELD = "Status";

		//note
		public const string CONNOTE_FIELD = "ConNote";

		// Build the table.
		private void BuildTable()
		{
			DataTable empConTable = new DataTable( EMPCONTACT_TABLE_NAME );
			DataColumnCollection dataColumns;
			dataColumns = empConTable.Columns;

			dataColumns.Add( CONID_FIELD, typeof( System.Int32 ) );
			// Takes its column name from EmpBaseData so rows can be matched to employee rows on
			// EmpID. No relation enforces that match.
			dataColumns.Add( EmpBaseData.EMPID_FIELD, typeof( System.Int32 ) );
			dataColumns.Add( CATETORY_FIELD, typeof( System.String ) );			
			// FDate and TDate are DateTime, and nothing here checks that FDate comes before TDate.
			dataColumns.Add( FDATE_FIELD, typeof( System.DateTime ) );
			dataColumns.Add( TDATE_FIELD, typeof( System.DateTime ) );
			dataColumns.Add( POSILEVL_FIELD, typeof( System.String ) );
			dataColumns.Add( SALALEVL_FIELD, typeof( System.String ) );					
			// AnnSala is a string column, so amounts are kept as text and are not summed or
			// validated here.
			dataColumns.Add( ANNSALA_FIELD, typeof( System.String ) );
			dataColumns.Add( STATUS_FIELD, typeof( System.String ) );
			dataColumns.Add( CONNOTE_FIELD, typeof( System.String ) );
						
			Tables.Add( empConTable );
		}

		// Constructor.
		public EmpConData()
		{
			BuildTable();
		}
	}
}
