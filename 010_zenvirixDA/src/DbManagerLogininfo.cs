/*
 * Reads, inserts and deletes login records through three stored procedures, all run by one reused
 * SqlCommand that also serves as the adapter's select command. Each method sets the command text,
 * then clears and rebuilds the parameters before running. Calls on one instance can therefore come
 * in any order, but they all share that one command.
 */
using System.Data.SqlClient;
using System.Configuration;
using System.Data;


namespace zenvirix.DA
{
	/// <summary>
	/// The connection is opened only around each insert and delete; the adapter opens and closes
	/// it around each read, so an instance holds no pooled connection between calls.
	/// </summary>
	public class DbManagerLogininfo
	{
		private	SqlCommand mycm;
		private	DataSet myds;
		private	SqlDataAdapter myda;
		#region init  data connection
		/// <summary>
		/// This is a field initializer, so it runs before the constructor body that uses it.
		/// </summary>
		private string STRCON=System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];

		public DbManagerLogininfo()
		{
			//init DataConnection --- Instance
			mycm=new SqlCommand();
			mycm.Connection=new SqlConnection(STRCON);
			mycm.CommandType=CommandType.StoredProcedure;
			//init Dataset ---Instance
			myds=new DataSet();
			//init DataAdapter ---Instance
			myda=new SqlDataAdapter();
			myda.SelectCommand=mycm;
		}
		#endregion 
		public  DataTable Getalllogininfo()
		{
			mycm.CommandText="GetLogInfo";
			mycm.Parameters.Clear();
			// A new DataSet is made on each call, so tables returned by earlier calls are not
			// refilled.
			myds=new DataSet();
			myda.Fill(myds,"GetLogInfo");
			return myds.Tables["GetLogInfo"];
		}

		public  void  insertLoginUser(string[] Newlogin)
		{
			mycm.CommandText="insert_LogInfo";
			mycm.Parameters.Clear();
			mycm.Parameters.Add(new SqlParameter("@UserID_1",SqlDbType.VarChar,50));
			mycm.Parameters.Add(new SqlParameter("@Logintime_2",SqlDbType.VarChar,50));
			mycm.Parameters.Add(new SqlParameter("@Valid_3",SqlDbType.VarChar,50));
			mycm.Parameters.Add(new SqlParameter("@Logofftime_4",SqlDbType.VarChar,50));
			mycm.Parameters.Add(new SqlParameter("@IP_5",SqlDbType.VarChar,50));
			mycm.Parameters.Add(new SqlParameter("@Reason_6",SqlDbType.VarChar,50));

			// Values are assigned by position, so Newlogin must follow the order of the six
			// parameters above; more than six entries throw, and fewer leave the remaining
			// parameters without values.
			for(int i=0;i<Newlogin.Length;i++)
				mycm.Parameters[i].Value=Newlogin[i];
			mycm.Connection.Open();
			try
			{
				mycm.ExecuteNonQuery();
			}
			finally
			{
				mycm.Connection.Close();
			}

		}
		public void dellogininfo(string LoginID)
		{
			mycm.CommandText="delete_LogInfo";
			mycm.Parameters.Clear();
			// Parameters are cleared first because the same command was last used for a different
			// procedure.
			mycm.Parameters.Add(new SqlParameter("@LoginID_1",SqlDbType.VarChar,50));
			mycm.Parameters[0].Value=LoginID;
			mycm.Connection.Open();
			try
			{
				mycm.ExecuteNonQuery();
			}
			finally
			{
				mycm.Connection.Close();
			}

		}
	}
}
