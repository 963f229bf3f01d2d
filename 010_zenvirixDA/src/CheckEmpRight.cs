/*
 * Asks the database what right an employee holds for a named function, reading the answer from an
 * output parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace zenvirix.DA
{
	public class CheckEmpRight
	{
		public CheckEmpRight()
		{
		}

		public int GetEmpRight(int EmpID, string FuncName)
		{
			SqlConnection Connection = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"].ToString());
			SqlCommand cmd = new SqlCommand("sysGetEmpRight",Connection);

			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter prmEmpID= new SqlParameter("@empid",SqlDbType.Int,4);
			prmEmpID.Value = EmpID;    
			cmd.Parameters.Add(prmEmpID);

			SqlParameter prmFuncName= new SqlParameter("@funcname",SqlDbType.VarChar,50);
			prmFuncName.Value = FuncName;    
			cmd.Parameters.Add(prmFuncName);

			// This output parameter's Value is filled only after ExecuteNonQuery returns.
			SqlParameter prmUserRight = new SqlParameter("@userright",SqlDbType.Int,4);
			prmUserRight.Direction = ParameterDirection.Output;    
			cmd.Parameters.Add(prmUserRight);

			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();

			// A NULL result maps to -1; otherwise the value goes through Convert.ToInt16, so 3
			// returns 3 but anything outside the short range throws.
			if(prmUserRight.Value != null && prmUserRight.Value !=System.DBNull.Value)
			    return Convert.ToInt16(prmUserRight.Value);
			else
				return -1;

		}
	}
}
