/*
 * Loads one department's people into a new DataSet table named "person" through a stored
 * procedure. It uses one adapter, command and connection that are built once per instance and
 * reused on every call.
 */
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace zenvirix.DA
{
	public class ResiveModule
	{
		
		private SqlDataAdapter adapter;
		private SqlConnection conn;

		public ResiveModule()
		{

			adapter = new SqlDataAdapter();
			adapter.SelectCommand = new SqlCommand();
			conn = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);

		}

		public DataSet FillPerson(int DepartID)
		{
			// SQL ¸í·ÉÀ» ¼³Á¤ÇÕ´Ï´Ù.
			SqlCommand selectCMD = adapter.SelectCommand;
			selectCMD.CommandText = "Msg_GetEmpByDep";
			selectCMD.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterDepartID = new SqlParameter("@DepartID", SqlDbType.Int);
			parameterDepartID.Value = DepartID;
			// The same SelectCommand persists between calls, so clearing it first keeps a second
			// call from holding two @DepartID parameters.
			selectCMD.Parameters.Clear();
			selectCMD.Parameters.Add(parameterDepartID);

			// ¿¬°áÀ» ¼³Á¤ÇÕ´Ï´Ù.		
			selectCMD.Connection = conn;

			DataSet ds = new DataSet();

			adapter.Fill(ds, "person");

			return ds;
		}


	}
}
