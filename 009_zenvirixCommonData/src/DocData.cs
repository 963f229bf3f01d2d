/*
 * Builds a DataSet of four empty, unlinked tables: sent-document records, document classes, formal
 * documents and templates. The constructor calls BuildDataTables once, and it adds the tables in
 * that order, so Tables[0] to Tables[3] follow it as well as being reachable by name. Public
 * constants name the class, doc and template tables and the doc columns for callers. Protected
 * constants and the protected column field are for this class and subclasses. No keys or relations
 * are declared, so nothing checks a value in one table against another.
 */
using System;
using System.Data;

namespace zenvirix.Common.Data
{

	/// <summary>
	/// doc is a dataset to store all documents' information
	/// </summary>
	public class DocData : DataSet
	{
		#region sendedTable
		/// <summary>
		/// Column names of the sent-information table, protected so only this class and subclasses
		/// use them; note that GOEDTIME holds the column name Days.
		/// </summary>
		protected const string DOCID = "DocID";
		protected const string TITLE = "Title";
		protected const string SUBTITLE = "SubTitle";
		protected const string DOCCLASS = "DocClass";		
		protected const string CURLINK = "CurLink";
		protected const string GOEDTIME = "Days";
		protected const string CREATETIME = "CreateTime";
		protected const string STATE = "State";
		
		protected const string SEND_TABLE = "SendedTableInfo";//the sended information
		#endregion

		#region templateTable
		/// <summary>
		/// Column names of the template table, also protected; only the table name below is public.
		/// </summary>
		protected const string TEMPLATEID = "TemplateID";
		protected const string RECORDID = "RecordID";
		protected const string FILENAEM = "FileName";
		protected const string FILETPE = "FileType";
		protected const string FILEDATE = "FileDate";
		protected const string FILEBODY = "FileBody";
		protected const string FILEPATH = "FilePath";
		protected const string USERNAME = "UserName";
		protected const string DESCRIPT = "Descript";

		public const string TEMPLATE_TABLE = "TemplateTable";//使用模版的表 
		#endregion


		#region doc template table
		/// <summary>
		/// Document-class table: an auto-numbered ClassID and a required name. CLASSNAME_FIELD is
		/// reused below as a plain text column of the doc table.
		/// </summary>
		public const string DOCCLASS_TABLE="docClass";
		public const string CLASSID_FIELD = "ClassID";
		public const string CLASSNAME_FIELD = "CLASSNAME";
		#endregion

		#region doc table
		/// <summary>
		/// Formal-document table name and the public names of its columns, in the order
		/// BuildDataTables adds them.
		/// </summary>
		public const string DOC_TABLE = "doc";//formal document table

		public const string DOCID_FIELD = "DocID";
		public const string EMPNAME_FIELD = "EName";
		public const string TITLE_FIELD = "Title";
		public const string SUBTITLE_FIELD = "SubTitle";
		public const string ROUTEID_FIELE = "RouteID";
		public const string SAVMONTHS_FIELD = "SavMonths";
		public const string CONTEXT_FIELD = "Context";
		public const string NOTE_FIELD = "Note";
		public const string STATUS_FIELD = "Status";
		public const string CONFDATE_FIELD = "ConfDate";
		public const string NEXTCONFNAME_FIELD = "NextConfName";
		public const string NEXTCONFID_FIELD = "NextConfID";
		public const string NEXTAGENTID_FIELD = "NextAgentID";
		public const string ATTFLAG_FIELD = "AttFlag";
		public const string SENDDATE_FIELD = "SendDate";
		#endregion

		#region global fields
		protected DataColumnCollection columns;
		/// <summary>
		/// Scratch reference, reassigned to each column that needs settings beyond its type. After
		/// construction it still points at the last column configured, TemplateID.
		/// </summary>
		protected DataColumn column;
		#endregion

		public DocData()
		{
			BuildDataTables();
		}


		/// <summary>
		/// Protected so a subclass can call it. A second call on the same instance would add tables
		/// whose names are already present, and DataTableCollection.Add rejects that with a
		/// DuplicateNameException.
		/// </summary>
		protected void BuildDataTables()
		{
			#region sended table
			DataTable sendedTable = new DataTable(SEND_TABLE);
			// This local shares its name with the protected field, so every columns assignment in
			// this method changes only the local.
			DataColumnCollection columns = sendedTable.Columns;

			// DocID must be non-null and auto-increments with the default seed 0 and step 1. New
			// rows without a value get 0, 1, 2 and so on.
			column = columns.Add(DOCID,typeof(string));
			column.AllowDBNull = false;
			column.AutoIncrement = true;
			
			// Title is required: adding a row whose Title is null throws NoNullAllowedException.
			column = columns.Add(TITLE,typeof(string));
			column.AllowDBNull = false;

			columns.Add(SUBTITLE,typeof(string));
			columns.Add(DOCCLASS,typeof(string));
			columns.Add(CURLINK,typeof(string));
			columns.Add(GOEDTIME,typeof(string));
			columns.Add(CREATETIME,typeof(string));
			columns.Add(STATE,typeof(string));

			Tables.Add(sendedTable);
			#endregion

			#region doc template class
			DataTable docClassTable = new DataTable(DOCCLASS_TABLE);
			columns = docClassTable.Columns;

			// ClassID auto-increments from the default seed 0, so the first class row gets 0 and
			// the next gets 1.
			column = columns.Add(CLASSID_FIELD,typeof(int));
			column.AllowDBNull=false;
			column.AutoIncrement = true;
			              
			column = columns.Add(CLASSNAME_FIELD,typeof(string));
			column.AllowDBNull = false;

			Tables.Add(docClassTable);
			#endregion

			#region logo document table
			DataTable docTable = new DataTable(DOC_TABLE);
			columns = docTable.Columns;
	
			// DocID of the doc table is an int and also auto-increments from 0. The remaining
			// columns allow null.
			column = columns.Add(DOCID_FIELD,typeof(int));
			column.AllowDBNull = false;
			column.AutoIncrement = true;

			columns.Add(EMPNAME_FIELD,typeof(string));
			columns.Add(TITLE_FIELD,typeof(string));
			columns.Add(SUBTITLE_FIELD,typeof(string));
			// RouteID, SavMonths and the two Next...ID columns are int, so string values must
			// convert to int or the assignment throws.
			columns.Add(ROUTEID_FIELE,typeof(int));
			columns.Add(SAVMONTHS_FIELD,typeof(int));
			columns.Add(CONTEXT_FIELD,typeof(string));
			columns.Add(NOTE_FIELD,typeof(string));
			columns.Add(STATUS_FIELD,typeof(string));
			columns.Add(CONFDATE_FIELD,typeof(DateTime));
			columns.Add(NEXTCONFNAME_FIELD,typeof(string));
			columns.Add(NEXTCONFID_FIELD,typeof(int));
			columns.Add(NEXTAGENTID_FIELD,typeof(int));
			// The class name is stored as text in each doc row, under the same column name as in
			// docClass, rather than as a ClassID reference.
			columns.Add(CLASSNAME_FIELD,typeof(string));
			columns.Add(ATTFLAG_FIELD,typeof(bool));
			columns.Add(SENDDATE_FIELD,typeof(DateTime));

			Tables.Add(docTable);
			#endregion

			#region templateTable
			DataTable templateTable = new DataTable(TEMPLATE_TABLE);
			columns = templateTable.Columns;

			// TemplateID is the only auto-increment column here with an explicit seed of 1 and
			// step of 1, so the first template row gets 1, then 2, then 3.
			column = columns.Add(TEMPLATEID,typeof(int));
			column.AllowDBNull = false;
			column.AutoIncrement = true;
			column.AutoIncrementSeed = 1;
			column.AutoIncrementStep =1;

			columns.Add(RECORDID,typeof(string));
			columns.Add(FILENAEM,typeof(string));
			columns.Add(FILETPE,typeof(string));
			columns.Add(FILEDATE,typeof(string));
			columns.Add(FILEBODY,typeof(string));
			columns.Add(FILEPATH,typeof(string));
			columns.Add(USERNAME,typeof(string));
			columns.Add(DESCRIPT,typeof(string));

			Tables.Add(templateTable);
			#endregion
		}
	}
}
