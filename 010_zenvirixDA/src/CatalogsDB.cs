/*
 * Reads and edits rows of the sysTab catalog table through stored procedures and one direct
 * select. A single SqlConnection and a single SqlDataAdapter are created in the constructor and
 * reused by every method, so commands that one call sets on commandAdp remain for later calls on
 * the same instance. UpdateCatalog and CreateCatalog push changed rows of the CatalogData table
 * through that adapter, and its parameters take their values from the columns named in GetCommand.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using zenvirix.Common.Data;

namespace zenvirix.DA
{
	//database access layer for Catalogs
	public class CatalogsDB
	{
		//global connection strings and objects;
		private string conStr;
		private SqlConnection con;
		private SqlDataAdapter commandAdp;

		public CatalogsDB() 
		{
			conStr	=	ConfigurationSettings.AppSettings.Get("ConnectionString");
			con		=	new SqlConnection(conStr);
			commandAdp=  new SqlDataAdapter();
		}

		private string paramChg(string str)
		{
			str= "@" + str;
			return str;
		}

		public DataTable GetTab(string tabid) 
		{
			SqlDataAdapter ad =  new SqlDataAdapter();
			ad.SelectCommand = new SqlCommand();
			DataSet ds = new DataSet();

			// The shared connection is left closed here; Fill opens it for the query and closes it
			// again.
			ad.SelectCommand.Connection = con;
			ad.SelectCommand.CommandText = "GetsysTab";
			ad.SelectCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter tabidparam = new SqlParameter ("@tabid", SqlDbType.VarChar, 20);
			tabidparam.Value = tabid;
			ad.SelectCommand.Parameters.Add (tabidparam);

			ad.Fill(ds, "thisTab");
			return ds.Tables["thisTab"];
		}

		/// <summary>
		/// Identical to GetTab except that it calls GetsysTabnew.
		/// </summary>
		public DataTable GetTabtop(string tabid) 
		{
			SqlDataAdapter ad =  new SqlDataAdapter();
			ad.SelectCommand = new SqlCommand();
			DataSet ds = new DataSet();

			ad.SelectCommand.Connection = con;
			ad.SelectCommand.CommandText = "GetsysTabnew";
			ad.SelectCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter tabidparam = new SqlParameter ("@tabid", SqlDbType.VarChar, 20);
			tabidparam.Value = tabid;
			ad.SelectCommand.Parameters.Add (tabidparam);

			ad.Fill(ds, "thisTab");
			return ds.Tables["thisTab"];
		}

		//Method which gets all Catalogs	
		public DataSet GetCatalogsData() 
		{
			SqlCommand cmd = new SqlCommand();
			cmd.CommandText = "select * from sysTab order by tabid";
			cmd.Connection = con;
			commandAdp.SelectCommand = cmd;

			DataSet ds = new DataSet();
			// Fill without a table name puts the rows in a table named Table.
			commandAdp.Fill(ds);
			return ds;
		}
		
		//method to delete a row
		public bool DeleteCatalog(int pkid) 
		{
			SqlCommand cmd = new SqlCommand();
			cmd.CommandText = "DeleteCatalogs";
			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter param = new SqlParameter(paramChg("pkid"), SqlDbType.Int);
			param.Value = pkid;	
			cmd.Parameters.Add(param);
			cmd.Connection = con;
			// Open runs before the try, so a failed open has nothing to close; once the connection
			// is open, finally closes it even when the procedure throws.
			con.Open();
			int result;
			try
			{
				result = cmd.ExecuteNonQuery();
			}
			finally
			{
				con.Close();
			}
			// Only a count of exactly 0 gives false; -1, which is reported when the procedure
			// returns no row count, counts as success.
			if(result==0)
				return false;
			else
				return true;
		}

		public bool UpdateCatalog(CatalogData catalogData) 
		{
			//update the dataAdapter with the command
			commandAdp.UpdateCommand = GetCommand();
			// pkid is added only for updates and is mapped to the pkid column, so each modified
			// row's key is sent with its new values.
			commandAdp.UpdateCommand.Parameters.Add(new SqlParameter(paramChg("pkid"), SqlDbType.Int));
			commandAdp.UpdateCommand.Parameters[paramChg("pkid")].SourceColumn = "pkid";
			commandAdp.UpdateCommand.CommandText = "UpdateCatalogs";
			commandAdp.Update(catalogData, "CatalogData");
			if(catalogData.HasErrors) 
			{
				// Only the first row with errors is cleared before returning false; the changes
				// are not accepted, so a later Update sends them again.
				catalogData.Tables["CatalogData"].GetErrors()[0].ClearErrors();
				return false;
			}
			else
			{
				catalogData.AcceptChanges();
				return true;
			}
		}


		//method to create catalog
		public bool CreateCatalog(CatalogData catalogData) 
		{
			// Only InsertCommand is set here, but an UpdateCommand left on the shared adapter by
			// an earlier UpdateCatalog call stays attached, so modified rows in the same DataSet
			// would also be sent.
			commandAdp.InsertCommand = GetCommand();
			commandAdp.InsertCommand.CommandText="InsertCatalog";
			commandAdp.Update(catalogData, "CatalogData");
			//check for errors
			if(catalogData.HasErrors) 
			{
				catalogData.Tables["CatalogData"].GetErrors()[0].ClearErrors();
				return false;
			}
			else
			{
				catalogData.AcceptChanges();
				return true;
			}
		}

		/// <summary>
		/// Builds the five parameters shared by insert and update, each bound by SourceColumn so
		/// that Update fills it from the matching column of each row; no size is given for these
		/// VarChar parameters.
		/// </summary>
		private SqlCommand GetCommand() 
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = con;
			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameterCollection param=cmd.Parameters;
			param.Add(new SqlParameter(paramChg("tabid"), SqlDbType.VarChar)); 
			param.Add(new SqlParameter(paramChg("indexid"), SqlDbType.VarChar));
			param.Add(new SqlParameter(paramChg("name"), SqlDbType.VarChar));
			param.Add(new SqlParameter(paramChg("description"), SqlDbType.VarChar));
			param.Add(new SqlParameter(paramChg("url"), SqlDbType.VarChar));
			param[paramChg("tabid")].SourceColumn="tabid";
			param[paramChg("indexid")].SourceColumn="indexid";
			param[paramChg("name")].SourceColumn="name";
			param[paramChg("description")].SourceColumn="description";
			param[paramChg("url")].SourceColumn="url";
			return cmd;
		}
	}
}
