/*
 * Stores, lists and deletes operation-log entries through three stored procedures.
 * WriteOperationLog copies the five fields of a LogData into the parameters of sysAddOptLog.
 * ReadOperationLog fills a table named "GetLogInfo" from sysReadOptLog, and DelOptLog removes one
 * entry by its key. Each call opens and closes its own connection from the "ConnectionString" app
 * setting, and any database error passes straight to the caller.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using zenvirix.Common.Data;

namespace zenvirix.DA
{
	/// <summary>
	/// Summary description for LogDB.
	/// </summary>
	public class LogDB
	{
        public LogDB()
        {
        }
        /// <summary>
        /// 写入操作日志
        /// </summary>
        /// <param name="mylogdata"></param>
        public void WriteOperationLog(LogData mylogdata)
        {
            SqlConnection sqlCon = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCommand sqlInst = new SqlCommand("sysAddOptLog", sqlCon);
            sqlInst.CommandType = CommandType.StoredProcedure;

            // OperatorID is sent as VarChar(10), so values longer than ten characters are cut to
            // that size by SqlClient before they reach the procedure.
            SqlParameter opid = new System.Data.SqlClient.SqlParameter("@OperatorID", System.Data.SqlDbType.VarChar, 10);
            opid.Value = mylogdata.OperatorID;
            sqlInst.Parameters.Add(opid);

            SqlParameter opname = new System.Data.SqlClient.SqlParameter("@OperatorName", System.Data.SqlDbType.VarChar, 50);
            opname.Value = mylogdata.OperatorName;
            sqlInst.Parameters.Add(opname);

            // The time is passed as text rather than as a datetime, so the stored format is
            // whatever string LogData holds.
            SqlParameter optime = new System.Data.SqlClient.SqlParameter("@OperateTime", System.Data.SqlDbType.VarChar, 50);
            optime.Value = mylogdata.OperateTime;
            sqlInst.Parameters.Add(optime);

            SqlParameter funcname = new System.Data.SqlClient.SqlParameter("@FuncName", System.Data.SqlDbType.VarChar, 50);
            funcname.Value = mylogdata.FuncName;
            sqlInst.Parameters.Add(funcname);

            SqlParameter opdescription = new System.Data.SqlClient.SqlParameter("@OperationDescription", System.Data.SqlDbType.VarChar, 50);
            opdescription.Value = mylogdata.OperationDescription;
            sqlInst.Parameters.Add(opdescription);

            sqlCon.Open();
            sqlInst.ExecuteNonQuery();
            sqlCon.Close();
        }
        /// <summary>
        /// 读取操作日志
        /// </summary>
        /// <returns></returns>
        public DataTable ReadOperationLog()
        {
            SqlConnection sqlCon = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCommand sqlInst = new SqlCommand("sysReadOptLog", sqlCon);
            sqlInst.CommandType = CommandType.StoredProcedure;

            // The adapter reuses the command and its connection, and Fill places the rows into the
            // DataSet under the given table name.
            DataSet dataset = new DataSet();
            SqlDataAdapter sqlDA = new SqlDataAdapter();
            sqlDA.SelectCommand = sqlInst;

            sqlCon.Open();
            sqlDA.Fill(dataset, "GetLogInfo");
            sqlCon.Close();
            // The name looked up here must match the one passed to Fill; if the procedure returns
            // no result set, no table is added and this returns null.
            return dataset.Tables["GetLogInfo"];
        }
        /// <summary>
        /// 删除操作日志
        /// </summary>
        public void DelOptLog(int pkid)
        {
            SqlConnection sqlCon = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCommand sqlInst = new SqlCommand("sysDelOptLog", sqlCon);
            sqlInst.CommandType = CommandType.StoredProcedure;

            // Identifies the single log row to remove; the value is passed through unchanged to
            // sysDelOptLog.
            SqlParameter paramPkid = new System.Data.SqlClient.SqlParameter("@pkid", System.Data.SqlDbType.Int);
            paramPkid.Value = pkid;
            sqlInst.Parameters.Add(paramPkid);

            sqlCon.Open();
            sqlInst.ExecuteNonQuery();
            sqlCon.Close();
        }
    }
}
