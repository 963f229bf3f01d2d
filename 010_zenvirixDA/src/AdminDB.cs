/*
 * Wraps a set of stored procedures that maintain roles, functions, role-to-function rights and
 * employee-to-role links, and that read these back along with branch and department lists. Every
 * method builds its own SqlConnection from the ConnectionString app setting, sets its command to
 * StoredProcedure, binds typed parameters and runs it. No state is shared between calls, so they
 * can be made in any order. Write methods either return nothing, return whether rows were
 * affected, or return false only when an exception was caught. Read methods hand back an open
 * SqlDataReader whose connection closes when the caller closes the reader.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;


namespace zenvirix.DA
{
	/// <summary>
	/// Has no fields, so each method is independent and an instance can be created wherever a call
	/// is needed.
	/// </summary>
	public class AdminDB
	{
		//user role
		public  bool InsertRoleInfo(string RoleName,string RoleDescription)
		{
			// The connection string is read from configuration on every call; a missing key leaves
			// the connection string null, and Open then throws.
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysInsertRoleInfo",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			// Declared as VarChar(20), so SqlParameter sends at most 20 characters of the name,
			// while UpdateRoleInfo binds its role name as NVarChar(50).
			SqlParameter prmRoleName = new SqlParameter("@rolename",SqlDbType.VarChar,20);
			prmRoleName.Value = RoleName;
			cmd.Parameters.Add(prmRoleName);
			SqlParameter prmRoleDescription = new SqlParameter("@roledescription",SqlDbType.VarChar,100);
			prmRoleDescription.Value = RoleDescription;
			cmd.Parameters.Add(prmRoleDescription);
			
			Connection.Open();
			// ExecuteNonQuery returns the affected row count, or -1 when the procedure reports
			// none; one inserted row gives 1 and true, while 0 or -1 both give false.
			int i = cmd.ExecuteNonQuery();
			Connection.Close();
			if(i > 0)return true;
			else return false;

		}

		//function
		public bool InsertFuncInfo(string FuncName,string FuncDescription)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysInsertFuncInfo",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			// Same shape as InsertRoleInfo: the name is capped at 20 characters, the description
			// at 100, and the result is true only for a positive row count.
			SqlParameter prmFuncName = new SqlParameter("@Funcname",SqlDbType.VarChar,20);
			prmFuncName.Value = FuncName;
			cmd.Parameters.Add(prmFuncName);
			SqlParameter prmFuncDescription = new SqlParameter("@Funcdescription",SqlDbType.VarChar,100);
			prmFuncDescription.Value = FuncDescription;
			cmd.Parameters.Add(prmFuncDescription);
			
			Connection.Open();
			int i = cmd.ExecuteNonQuery();
			Connection.Close();
			if(i > 0)return true;
			else return false;

		}

		/// <summary>
		/// Unlike the insert methods, success here means no exception: a call that matches no role
		/// still returns true, and any failure in Open or in the procedure is caught and reported
		/// as false.
		/// </summary>
		public bool UpdateRoleInfo(int roleid,string rolename,string roledes)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysUpdateRoleInfo",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = roleid;
			cmd.Parameters.Add(prmRoleID);

			// Name and description are both NVarChar(50), so longer text is cut to 50 characters
			// before it is sent.
			SqlParameter prmRoleName = new SqlParameter("@rolename",SqlDbType.NVarChar,50);
			prmRoleName.Value = rolename;
			cmd.Parameters.Add(prmRoleName);

			SqlParameter prmRoleDes = new SqlParameter("@roledes",SqlDbType.NVarChar,50);
			prmRoleDes.Value = roledes;
			cmd.Parameters.Add(prmRoleDes);
			
			try
			{
				Connection.Open();
				cmd.ExecuteNonQuery();
				Connection.Close();
			}

			catch
			{
				return false;
			}
            return true;
		}

		/// <summary>
		/// The three ints are passed through unchanged to sysUpdateFuncRoleRight; nothing is
		/// caught, so SQL errors reach the caller.
		/// </summary>
		public  void UpdateFuncRoleRight(int funcid,int roleid,int rightflag)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysUpdateFuncRoleRight",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmFuncID = new SqlParameter("@funcid",SqlDbType.Int,4);
			prmFuncID.Value = funcid;
			cmd.Parameters.Add(prmFuncID);

			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = roleid;
			cmd.Parameters.Add(prmRoleID);

			SqlParameter prmrightflag = new SqlParameter("@rightflag",SqlDbType.Int,4);
			prmrightflag.Value = rightflag;
			cmd.Parameters.Add(prmrightflag);
			
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
			
		}

		/// <summary>
		/// Returns nothing, so the caller learns of a failure only through an exception; loginid is
		/// capped at 50 characters.
		/// </summary>
		public void UpdateUserInfo(int empid,string loginid)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysUpdateEmpInfo",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmEmpID = new SqlParameter("@empid",SqlDbType.Int,4);
			prmEmpID.Value = empid;
			cmd.Parameters.Add(prmEmpID);

			SqlParameter prmLoginID = new SqlParameter("@loginid",SqlDbType.NVarChar,50);
			prmLoginID.Value = loginid;
			cmd.Parameters.Add(prmLoginID);
			
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
		}

		/// <summary>
		/// Uses the same parameter shapes as UpdateRoleInfo but has no catch, so errors propagate
		/// instead of becoming false.
		/// </summary>
		public void UpdateFuncInfo(int funcid,string funcname,string funcdes)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysUpdateFuncInfo",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmFuncID = new SqlParameter("@funcid",SqlDbType.Int,4);
			prmFuncID.Value = funcid;
			cmd.Parameters.Add(prmFuncID);

			SqlParameter prmFuncName = new SqlParameter("@funcname",SqlDbType.NVarChar,50);
			prmFuncName.Value = funcname;
			cmd.Parameters.Add(prmFuncName);

			SqlParameter prmFuncDes = new SqlParameter("@funcdes",SqlDbType.NVarChar,50);
			prmFuncDes.Value = funcdes;
			cmd.Parameters.Add(prmFuncDes);
			
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
		}

		/// <summary>
		/// CommandBehavior.CloseConnection ties the connection to the returned reader, so the
		/// caller must close or dispose the reader, or the connection stays open.
		/// </summary>
		public SqlDataReader GetUserRoles(int UserId)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetEmpRoles",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmEmpID = new SqlParameter("@empid",SqlDbType.Int,4);
			prmEmpID.Value = UserId;
			cmd.Parameters.Add(prmEmpID);
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Same reader contract as GetUserRoles: closing the reader releases the connection.
		/// </summary>
		public SqlDataReader GetFuncRole(int funcid)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetFuncRoles",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmFuncID = new SqlParameter("@funcid",SqlDbType.Int,4);
			prmFuncID.Value = funcid;
			cmd.Parameters.Add(prmFuncID);
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		public SqlDataReader GetRoleFunc(int roleid)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetRoleFunc",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = roleid;
			cmd.Parameters.Add(prmRoleID);
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		public SqlDataReader GetRoleUser(int roleid)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetRoleEmp",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = roleid;
			cmd.Parameters.Add(prmRoleID);
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// No check is made here for an existing pair; what happens on a repeat is left to the
		/// procedure, and SQL errors propagate.
		/// </summary>
		public void AddUserRole(int EmpId,int RoleId)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysAddEmpRole",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmEmpID = new SqlParameter("@empid",SqlDbType.Int,4);
			prmEmpID.Value = EmpId;
			cmd.Parameters.Add(prmEmpID);

			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = RoleId;
			cmd.Parameters.Add(prmRoleID);
			
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
		}

		public void AddFuncRole(int funcid,int roleid)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysAddFuncRole",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmFuncID = new SqlParameter("@funcid",SqlDbType.Int,4);
			prmFuncID.Value = funcid;
			cmd.Parameters.Add(prmFuncID);

			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = roleid;
			cmd.Parameters.Add(prmRoleID);
			
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
		}

		/// <summary>
		/// Returns true whenever the procedure ran without throwing, even if no link matched, and
		/// false for any exception; the row count is not read.
		/// </summary>
		public bool DeleteRoleUser(int EmpId,int RoleId)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysDeleteRoleUser",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmEmpID = new SqlParameter("@empid",SqlDbType.Int,4);
			prmEmpID.Value = EmpId;
			cmd.Parameters.Add(prmEmpID);

			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = RoleId;
			cmd.Parameters.Add(prmRoleID);
			
			try			
			{
				Connection.Open();
				cmd.ExecuteNonQuery();
				Connection.Close();
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same contract as DeleteRoleUser, but keyed on a function id instead of an employee id.
		/// </summary>
		public bool DeleteFuncRole(int FuncID,int RoleId)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysDeleteFuncRole",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmFuncID = new SqlParameter("@funcid",SqlDbType.Int,4);
			prmFuncID.Value = FuncID;
			cmd.Parameters.Add(prmFuncID);

			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = RoleId;
			cmd.Parameters.Add(prmRoleID);
			
			try
			{
				Connection.Open();
				cmd.ExecuteNonQuery();
				Connection.Close();
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// pkid and type are passed through as they are, with type capped at 10 characters; how
		/// they are interpreted is left to sysGetEmpByType.
		/// </summary>
		public SqlDataReader GetEmpInfo(int pkid,string type)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetEmpByType",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmpkid = new SqlParameter("@pkid",SqlDbType.Int,4);
			prmpkid.Value = pkid;
			cmd.Parameters.Add(prmpkid);

			SqlParameter prmtype = new SqlParameter("@type",SqlDbType.VarChar,10);
			prmtype.Value = type;
			cmd.Parameters.Add(prmtype);
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Takes the same pkid and type pair as GetEmpInfo, and like the other delete methods it
		/// returns false only on a caught exception.
		/// </summary>
		public bool DeleteFuncRoleUser(int pkid,string type)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysDeleteFuncRoleUser",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmpkid = new SqlParameter("@pkid",SqlDbType.Int,4);
			prmpkid.Value = pkid;
			cmd.Parameters.Add(prmpkid);

			SqlParameter prmtype = new SqlParameter("@type",SqlDbType.VarChar,10);
			prmtype.Value = type;
			cmd.Parameters.Add(prmtype);
			
			try
			{
				Connection.Open();
				cmd.ExecuteNonQuery();
				Connection.Close();
			}
			catch
			{
				return false;
			}
			return true;
		}

		public SqlDataReader GetFuncInfo(int funcid)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetFuncInfo",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmFuncID = new SqlParameter("@funcid",SqlDbType.Int,4);
			prmFuncID.Value = funcid;
			cmd.Parameters.Add(prmFuncID);
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		public SqlDataReader GetRoleInfo(int roleid)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetRoleInfo",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmRoleID = new SqlParameter("@roleid",SqlDbType.Int,4);
			prmRoleID.Value = roleid;
			cmd.Parameters.Add(prmRoleID);
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Takes no parameters; the reader streams every row the procedure returns and must be
		/// closed by the caller.
		/// </summary>
		public SqlDataReader GetAllFuncs()
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetAllFuncs",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		public SqlDataReader GetAllRoles()
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetAllRoles",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		public SqlDataReader GetAllBranch()
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetAllBranch",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Despite the name, no branch is passed; the procedure is called with no parameters.
		/// </summary>
		public SqlDataReader GetDepByBranch()
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			SqlCommand cmd = new SqlCommand("sysGetDepByBranch",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			
			Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}
	}
}
