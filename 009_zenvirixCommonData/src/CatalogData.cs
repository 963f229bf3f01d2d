using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for Catalog data
	/// Catalog data is a system data, it has six columns - pkid, tabID, indexID, name, description, url
	/// </summary>
	public class CatalogData : DataSet
	{

		/// <summary>
		/// Callers look the table up with Tables[CATALOG_TABLE_NAME], so this name and the table
		/// name must stay equal.
		/// </summary>
		public const string CATALOG_TABLE_NAME = "CatalogData";

		public const string PK_FIELD = "pkid";  //primary key
		public const string TABID_FIELD = "tabid";
		public const string INDEXID_FIELD = "indexid";
		public const string NAME_FIELD = "name";
		public const string DESCRIPTION_FIELD = "description";
		public const string URL_FIELD = "url";
	
		// Constructor.

		public CatalogData()
		{
			BuildTable();
		}

		// Build the table.
		private void BuildTable()
		{
			DataTable catalogTable = new DataTable( CATALOG_TABLE_NAME );
			DataColumnCollection dataColumns;
			dataColumns = catalogTable.Columns;

			// pkid is Int16, so keys are limited to -32768..32767; a larger value cannot be stored
			// in this column.
			dataColumns.Add( PK_FIELD, typeof( System.Int16 ) );
			// tabid and indexid are strings, so they compare as text: "10" sorts before "9".
			dataColumns.Add( TABID_FIELD, typeof( System.String ) );
			dataColumns.Add( INDEXID_FIELD, typeof( System.String ) );
			dataColumns.Add( NAME_FIELD, typeof( System.String ) );
			dataColumns.Add( DESCRIPTION_FIELD, typeof( System.String ) );
			dataColumns.Add( URL_FIELD, typeof( System.String ) );
			
			Tables.Add( catalogTable );
		}
	}
}
