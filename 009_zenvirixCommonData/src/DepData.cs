using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for department data
	/// </summary>
	public class DepData : DataSet
	{

		//department table
		public const string DEP_TABLE_NAME = "mrdep"; 

		//branch table
		public const string BRANCH_TABLE_NAME = "mrbranch"; 

		//simple code
		public const string SIMPLECODE_FIELD = "SimpleCode"; 

		//branch name
		public const string BRANCHNAME_FIELD = "Name"; 

		//dep primary key
		public const string DEPID_FIELD = "id";

		//branch primary key
		public const string BRANCHID_FIELD = "Bid";

		//department name
		public const string DEPNAME_FIELD = "DepName";

		//manager id
		public const string MANAGER_FIELD = "Manager";
		 
		//tel 1
		public const string TEL1_FIELD = "Tel1";
		
		//tel 2
		public const string TEL2_FIELD = "Tel2";

		//fax
		public const string FAX_FIELD = "Fax";
		
		//province
		public const string PROVINCE_FIELD = "Province";
		
		//city
		public const string CITY_FIELD = "City";
		
		//district
		public const string DISTRICT_FIELD = "District";
		
		//street
		public const string STREET_FIELD = "Street";
		
		//post code
		public const string POSTCODE_FIELD = "PostCode";
		
		//flag means if a record is valid
		public const string DELFLAG_FIELD = "DelFlag";

		// Build the table.
		private void BuildTable()
		{
			// The column order below sets the ordinal positions used by any index-based read of
			// this table.
			DataTable depTable = new DataTable( DEP_TABLE_NAME );
			DataColumnCollection dataColumns;
			dataColumns = depTable.Columns;

			// id and Bid are Int16 (-32768..32767); EmpBaseData adds columns with these same names
			// and types, so department and employee rows line up.
			dataColumns.Add( DEPID_FIELD, typeof( System.Int16 ) );
			dataColumns.Add( BRANCHID_FIELD, typeof( System.Int16 ) );
			dataColumns.Add( DEPNAME_FIELD, typeof( System.String ) );
			// Manager is a string, while EmpID is numeric, so matching a manager to an employee
			// needs a conversion.
			dataColumns.Add( MANAGER_FIELD, typeof( System.String ) );
			dataColumns.Add( TEL1_FIELD, typeof( System.String ) );
			dataColumns.Add( TEL2_FIELD, typeof( System.String ) );
			dataColumns.Add( FAX_FIELD, typeof( System.String ) );
			dataColumns.Add( PROVINCE_FIELD, typeof( System.String ) );
			dataColumns.Add( CITY_FIELD, typeof( System.String ) );
			dataColumns.Add( DISTRICT_FIELD, typeof( System.String ) );
			dataColumns.Add( STREET_FIELD, typeof( System.String ) );
			dataColumns.Add( POSTCODE_FIELD, typeof( System.String ) );
			
			// Only the constructor calls this; a second call would add another "mrdep" table and
			// Tables.Add would throw DuplicateNameException.
			Tables.Add( depTable );
		}

		// Constructor.
		public DepData()
		{
			BuildTable();
		}
	}
}
