/*
 * Wraps two stored procedures for employee accounts: checking a login and replacing a password.
 * Each method builds its own connection from the "ConnectionString" app setting, binds typed
 * parameters, runs the procedure once and closes the connection, so no state is shared between
 * calls. Login turns the procedure's @reason output into a message and, on failure, replaces the
 * id with a marker string, giving callers a two-element array. ChangePassword takes the employee
 * id as text and converts it to a number before calling the procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace zenvirix.DA
{
	/// <summary>
	/// Summary description for EmpDB.
	/// </summary>
	public class EmpDB
	{
        /// <summary>
        /// 用户登陆验证
        /// </summary>
        /// <param name="loginid"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public string[] Login(string loginid, string password)
        {
            // A new connection is made for each call and is opened only just before the procedure
            // runs.
            SqlConnection sqlconn = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCommand sqlcmd = new SqlCommand("sysEmpLogin", sqlconn);
            sqlcmd.CommandType = CommandType.StoredProcedure;

            SqlParameter paramLoginId = new System.Data.SqlClient.SqlParameter("@loginid", System.Data.SqlDbType.VarChar, 50);
            paramLoginId.Value = loginid;
            sqlcmd.Parameters.Add(paramLoginId);

            SqlParameter paramPassword = new System.Data.SqlClient.SqlParameter("@password", System.Data.SqlDbType.VarChar, 50);
            paramPassword.Value = password;
            sqlcmd.Parameters.Add(paramPassword);

            // Output parameter that the procedure fills in; its value can be read only after
            // ExecuteNonQuery has run.
            SqlParameter paramEmpid = new System.Data.SqlClient.SqlParameter("@empid", System.Data.SqlDbType.Int, 4);
            paramEmpid.Direction = System.Data.ParameterDirection.Output;
            sqlcmd.Parameters.Add(paramEmpid);

            SqlParameter paramReason = new System.Data.SqlClient.SqlParameter("@reason", System.Data.SqlDbType.VarChar, 50);
            paramReason.Direction = System.Data.ParameterDirection.Output;
            sqlcmd.Parameters.Add(paramReason);

            sqlconn.Open();
            sqlcmd.ExecuteNonQuery();
            sqlconn.Close();
            // Once the command has executed, output values are available even though the
            // connection is closed; a returned id of 17 becomes "17".
            string empid = paramEmpid.Value.ToString();
            string reason;
            // Only "access" keeps the numeric id, so a caller can tell success by whether the
            // first element parses as a number.
            if (paramReason.Value.ToString() == "access")
            {
                reason = "成功登录";
            }
            else if(paramReason.Value.ToString() == "noEmp")
            {
                reason = "用户名错误";
                // On failure the id slot holds a marker instead, for example a "noEmp" reason
                // returns {"usererror", message}.
                empid = "usererror";
            }
            else if(paramReason.Value.ToString()=="pError")
            {
                reason = "密码错误";
                empid = "pwderror";
            }
            else
            {
                reason = "帐号被禁用";
                empid = "noacount";
            }
            return new string[] { empid, reason};
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="empid"></param>
        /// <param name="newpassword"></param>
        /// <returns></returns>
        public bool ChangePassword(string empid, string newpassword)
        {
            SqlConnection sqlconn = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCommand sqlcmd = new SqlCommand("sysEmpChangePassword", sqlconn);
            sqlcmd.CommandType = CommandType.StoredProcedure;

            SqlParameter paramempid = new System.Data.SqlClient.SqlParameter("@empid", System.Data.SqlDbType.Int);
            // A non-numeric id such as "pwderror" throws a FormatException here, before the try
            // block, so it reaches the caller instead of becoming false.
            paramempid.Value = Convert.ToInt32(empid);
            sqlcmd.Parameters.Add(paramempid);

            SqlParameter paramnewpassword = new System.Data.SqlClient.SqlParameter("@password", System.Data.SqlDbType.VarChar, 50);
            paramnewpassword.Value = newpassword;
            sqlcmd.Parameters.Add(paramnewpassword);
            
            // Any exception while opening or executing is reported as false; true means only that
            // the procedure ran, not that a row was changed.
            try
            {
                sqlconn.Open();
                sqlcmd.ExecuteNonQuery();
                sqlconn.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
	}
}
