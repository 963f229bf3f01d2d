using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for emp photo related information
	/// </summary>
	public class EmpPhotoData : DataSet
	{

		//table name
		public const string EMPPHOTO_TABLE_NAME = "mrPhoto";

		//field for save file content
		public const string CONTENT_FIELD = "Content";

		private void BuildTable()
		{
			DataTable empTable = new DataTable( EMPPHOTO_TABLE_NAME );
			DataColumnCollection dataColumns;
			dataColumns = empTable.Columns;

			// The loop runs i = 1..5, adding Content1 through Content5; there is no Content0 or
			// Content6.
			for(int i = 1; i <6; i++)
			{
				dataColumns.Add( CONTENT_FIELD + i.ToString(), typeof( System.String ) );
			}

			Tables.Add( empTable );
		}

		// Constructor.
		public EmpPhotoData()
		{
			BuildTable();
		}
	}
}
