/*
 * Builds a DataSet whose single table, MsgAdd, takes its columns from the database table of the
 * same name. The SQL connection uses the ConnectionString app setting, so the database must be
 * reachable when the object is constructed.
 */
using System.Data;
using System.Configuration;


namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for MsgAdd table
	/// </summary>
	public class MsgAdd : DataSet

	{
		public const string MSGADD_TABLE = "MsgAdd";
		public const string MSGID_FIELD = "MessageID";
		public const string MSGPERSONID_FIELD = "MsgPersonID";
		public const string SENDLEVEL_FIELD = "SendLevel";
		public const string TIMES_FIELD = "Times";
		public const string STATUS_FIELD = "Status";
		public const string DELETEFLAG_FIELD = "DelFlag";
		public const string SENDDATE_FIELD = "SendDate";
		public const string IMPORTANT_FIELD = "Important";
		/// <summary>
		/// Field initializers run before the constructor body, so this is read before BuildTalbe
		/// uses it.
		/// </summary>
		public string connectionstring = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];
		private const string Sql_String = "select * from MsgAdd";
		public MsgAdd()
		{
			BuildTalbe();
		}
		public void BuildTalbe()
		{
			System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionstring);
			System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(Sql_String,conn);
			// FillSchema opens and closes the connection itself. It loads the column schema from
			// select * but no rows, and any connection or query error throws out of the
			// constructor.
			da.FillSchema(this,System.Data.SchemaType.Mapped,MSGADD_TABLE);
		
		}
	}
}
