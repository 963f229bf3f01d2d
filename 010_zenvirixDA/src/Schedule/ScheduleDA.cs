/*
 * Wraps schedule stored procedures for reading, checking ownership, adding, updating and deleting
 * schedules and the extra people attached to them, plus lookup lists. Every call builds a new
 * connection from the ConnectionString app setting, and no other state is shared. Reads either
 * fill a new DataSet or DataTable, where the adapter opens and closes the connection itself, or
 * return an unexecuted command. Writes either open, execute and close directly, or push changed
 * ScheduleData rows through a DataAdapter whose parameters are bound by column name via paramChg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using zenvirix.Common.Data;

namespace zenvirix.DA.Schedule
{
	public class ScheduleDA
	{
		string conn = ConfigurationSettings.AppSettings.Get("ConnectionString");

		public ScheduleDA()
		{
		}

		/// <summary>
		/// Returns the command unexecuted with its connection closed; the caller opens the
		/// connection, executes the command and closes the connection, as with SchRead below.
		/// </summary>
		public SqlCommand cpOtherManRead(int schid)  // 같이보는사람추가 및 수정기능
		{
			SqlConnection objconn = new SqlConnection(conn);
			SqlCommand objsqlc = new SqlCommand(); 

			objsqlc.Connection = objconn;
			objsqlc.CommandText = "cpOtherManRead";
			objsqlc.CommandType = CommandType.StoredProcedure;
			objsqlc.Parameters.Add(new SqlParameter("@schid", SqlDbType.Int));
			objsqlc.Parameters["@schid"].Value = schid;
			return objsqlc;
		}

		public SqlCommand SchRead(int EmpID, DateTime FDate)
		{
			SqlConnection objconn = new SqlConnection(conn);
			SqlCommand objsqlc = new SqlCommand(); 

			objsqlc.Connection=objconn;
			objsqlc.CommandText="cpMyAllSch";
			objsqlc.CommandType = CommandType.StoredProcedure;

			objsqlc.Parameters.Add(new SqlParameter("@EmpID", SqlDbType.Int));
			objsqlc.Parameters["@EmpID"].Value=EmpID;

			objsqlc.Parameters.Add(new SqlParameter("@FDate", SqlDbType.DateTime));
			objsqlc.Parameters["@FDate"].Value=FDate;

			return objsqlc;
		}

		/// <summary>
		/// Only the schedule id goes to cpIsMySchedule, and EmpID is compared in code with the
		/// first column of the first row returned. The method returns 0 on a match and -1
		/// otherwise; for example, a row holding 42 gives 0 for EmpID 42 and -1 for EmpID 7.
		/// </summary>
		public int IsMySchedule(int EmpID, int id)
		{
			int intCheck =-1;

			SqlCommand objsqlc = new SqlCommand(); 
			SqlDataReader objread;
			SqlConnection objSqlConn = new SqlConnection(conn);

			objsqlc.Connection=objSqlConn;
			objsqlc.CommandText="cpIsMySchedule";
			objsqlc.CommandType = CommandType.StoredProcedure;

			objsqlc.Parameters.Add(new SqlParameter("@SchID", SqlDbType.Int));
			objsqlc.Parameters["@SchID"].Value=id; 

			objsqlc.Connection.Open();
			objread = objsqlc.ExecuteReader();
			// With no row for the id, the owner check is skipped and -1 is returned.
			bool hasRow = objread.Read();

			// The column is parsed as Int16, so a value outside -32768 to 32767 throws
			// OverflowException, and a DBNull, which turns into an empty string, throws
			// FormatException instead of yielding -1.
			if(hasRow && EmpID== Int16.Parse(objread.GetValue(0).ToString()))
				intCheck=0;

			objread.Close();

			objsqlc.Connection.Close();

			return intCheck;
		}

		/// <summary>
		/// Fills a new DataSet with whatever tables cpMySchByID returns for one schedule id, named
		/// by the adapter's default Table, Table1 scheme.
		/// </summary>
		public DataSet cpMySch(int SchID)
		{
			SqlCommand objsqlc = new SqlCommand(); 
			objsqlc.CommandText = "cpMySchByID";
			objsqlc.CommandType = CommandType.StoredProcedure; 
			objsqlc.Connection=new SqlConnection(conn);

			SqlParameter p1=new SqlParameter(paramChg("SchID"), SqlDbType.Int);
			p1.Value=SchID;
			objsqlc.Parameters.Add(p1);

			SqlDataAdapter objrdsadapter = new SqlDataAdapter();
			objrdsadapter.SelectCommand = objsqlc;
			DataSet objdataset = new DataSet();

			try
			{
				objrdsadapter.Fill(objdataset);
			}
			catch(Exception ex)
			{
				// Any failure is rethrown as an ApplicationException whose message is the full
				// original exception text, stack trace included; the original is not attached as
				// InnerException.
				throw new ApplicationException(ex.ToString());
			}

			return objdataset;
		}

		/// <summary>
		/// Same fill-and-wrap pattern as cpMySch, keyed by employee instead of schedule.
		/// </summary>
		public DataSet cpScheduleTip(int empID)
		{
			SqlCommand objsqlc = new SqlCommand(); 
			objsqlc.CommandText = "cpScheduleTip";
			objsqlc.CommandType = CommandType.StoredProcedure;
			objsqlc.Connection = new SqlConnection(conn);

			SqlParameter p1=new SqlParameter("@EmpID", SqlDbType.Int);
			p1.Value=empID;
			objsqlc.Parameters.Add(p1);

			SqlDataAdapter objrdsadapter = new SqlDataAdapter();
			objrdsadapter.SelectCommand = objsqlc;
			DataSet objdataset = new DataSet();

			try
			{
				objrdsadapter.Fill(objdataset);
			}
			catch(Exception ex)
			{
				throw new ApplicationException(ex.ToString());
			}

			return objdataset;
		}

		public void  cpSchDel(int schid)
		{
			SqlConnection objconn = new SqlConnection(conn);
			SqlCommand objsqlc = new SqlCommand(); 

			objsqlc.Connection = objconn;
			objsqlc.CommandText = "cpSchDel";
			objsqlc.CommandType = CommandType.StoredProcedure;
			objsqlc.Parameters.Add(new SqlParameter("@schid", SqlDbType.Int));
			objsqlc.Parameters["@schid"].Value = schid;
			objsqlc.Connection.Open();
			objsqlc.ExecuteNonQuery();
			objsqlc.Connection.Close();
			
		}
		/// <summary>
		/// Removes the extra people stored for one schedule id through cpDelOtherMan, opening and
		/// closing its own connection.
		/// </summary>
		public void cpDelOtherMan(int schid) // 같이보는사람추가 및 수정기능
		{
			SqlConnection objconn = new SqlConnection(conn);
			SqlCommand objsqlc = new SqlCommand(); 

			objsqlc.Connection = objconn;
			objsqlc.CommandText = "cpDelOtherMan";
			objsqlc.CommandType = CommandType.StoredProcedure;
			objsqlc.Parameters.Add(new SqlParameter("@schid", SqlDbType.Int));
			objsqlc.Parameters["@schid"].Value = schid;
			objsqlc.Connection.Open();
			objsqlc.ExecuteNonQuery();
			objsqlc.Connection.Close();
		}

		/// <summary>
		/// Stores the otherman string for a schedule; because no size is set, the VarChar parameter
		/// takes its size from the value passed.
		/// </summary>
		public void cpOtherManAddUp(int schid, string otherman) // 같이보는사람추가 및 수정기능
		{
			SqlConnection objconn = new SqlConnection(conn);
			SqlCommand objsqlc = new SqlCommand(); 

			objsqlc.Connection = objconn;
			objsqlc.CommandText = "cpOtherManAddUp";
			objsqlc.CommandType = CommandType.StoredProcedure;
			objsqlc.Parameters.Add(new SqlParameter("@schid", SqlDbType.Int));
			objsqlc.Parameters["@schid"].Value = schid;
			objsqlc.Parameters.Add(new SqlParameter("@otherman", SqlDbType.VarChar));
			objsqlc.Parameters["@otherman"].Value = otherman;
			objsqlc.Connection.Open();
			objsqlc.ExecuteNonQuery();
			objsqlc.Connection.Close();
		}

		public int ScheduleAdd(ScheduleData schdata)
		{
			SqlCommand objsqlc = new SqlCommand(); 
			objsqlc.CommandType= CommandType.StoredProcedure;
			objsqlc.Connection=new SqlConnection(conn);
			objsqlc.CommandText="cpScheduleAdd";

			SqlParameter p1=new SqlParameter("@Identify", SqlDbType.Int);
			// ReturnValue direction captures the procedure's RETURN result; because the one
			// command is reused for every row, the value read afterwards comes from the last row
			// executed.
			p1.Direction=ParameterDirection.ReturnValue;
			objsqlc.Parameters.Add(p1);
			objsqlc.Parameters.Add(paramChg("EmpID"), SqlDbType.Int);
			objsqlc.Parameters.Add(paramChg("Subject"), SqlDbType.VarChar);
			objsqlc.Parameters.Add(paramChg("SchType"), SqlDbType.VarChar);
			objsqlc.Parameters.Add(paramChg("Place"), SqlDbType.VarChar);
			objsqlc.Parameters.Add(paramChg("Content"), SqlDbType.Text);
			objsqlc.Parameters.Add(paramChg("PrivFlag"), SqlDbType.Bit);
			objsqlc.Parameters.Add(paramChg("RepeatFlag"), SqlDbType.Bit);
			objsqlc.Parameters.Add(paramChg("RequenCate"), SqlDbType.Char);
			objsqlc.Parameters.Add(paramChg("UpToDate"), SqlDbType.DateTime);
			objsqlc.Parameters.Add(paramChg("RemindFlag"), SqlDbType.Bit);
			objsqlc.Parameters.Add(paramChg("RemindDay"), SqlDbType.SmallInt);
			objsqlc.Parameters.Add(paramChg("FDate"), SqlDbType.DateTime);
			objsqlc.Parameters.Add(paramChg("TDate"), SqlDbType.DateTime);
		
			// SourceColumn binds each parameter to the same-named column, so for a row whose
			// Subject is 'Meeting' the adapter sets @Subject to 'Meeting' before executing.
			objsqlc.Parameters[paramChg("EmpID")].SourceColumn = "EmpID";
			objsqlc.Parameters[paramChg("Subject")].SourceColumn = "Subject";
			objsqlc.Parameters[paramChg("SchType")].SourceColumn = "SchType";
			objsqlc.Parameters[paramChg("Place")].SourceColumn = "Place";
			objsqlc.Parameters[paramChg("Content")].SourceColumn = "Content";
			objsqlc.Parameters[paramChg("PrivFlag")].SourceColumn = "PrivFlag";
			objsqlc.Parameters[paramChg("RepeatFlag")].SourceColumn = "RepeatFlag";
			objsqlc.Parameters[paramChg("RequenCate")].SourceColumn = "RequenCate";
			objsqlc.Parameters[paramChg("UpToDate")].SourceColumn = "UpToDate";
			objsqlc.Parameters[paramChg("RemindFlag")].SourceColumn = "RemindFlag";
			objsqlc.Parameters[paramChg("RemindDay")].SourceColumn = "RemindDay";
			objsqlc.Parameters[paramChg("FDate")].SourceColumn = "FDate";
			objsqlc.Parameters[paramChg("TDate")].SourceColumn = "TDate";	
		
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.UpdateCommand=objsqlc;
            int updatedRows= adapter.Update(schdata, "ScheduleTable");
			
			// For example, one changed row whose procedure returns 15 gives updatedRows 1 and a
			// result of 15; with no changed rows nothing runs and 0 is returned.
			if(updatedRows>0)
				return (int)adapter.UpdateCommand.Parameters["@Identify"].Value;
			else
				return 0;

		}
		/// <summary>
		/// Sends changed ScheduleTable rows through cpScheduleUpdate with the same column binding
		/// as ScheduleAdd, plus SchID to identify the row, and reports success as a bool instead of
		/// an id.
		/// </summary>
		public bool ScheduleUpdate(ScheduleData schdata)
		{
			SqlCommand objsqlc = new SqlCommand(); 
			objsqlc.CommandType= CommandType.StoredProcedure;
			objsqlc.Connection=new SqlConnection(conn);

			objsqlc.CommandText="cpScheduleUpdate";

			objsqlc.Parameters.Add(paramChg("SchID"), SqlDbType.Int);
			objsqlc.Parameters.Add(paramChg("EmpID"), SqlDbType.Int);
			objsqlc.Parameters.Add(paramChg("Subject"), SqlDbType.VarChar);
			objsqlc.Parameters.Add(paramChg("SchType"), SqlDbType.VarChar);
			objsqlc.Parameters.Add(paramChg("Place"), SqlDbType.VarChar);
			objsqlc.Parameters.Add(paramChg("Content"), SqlDbType.Text);
			objsqlc.Parameters.Add(paramChg("PrivFlag"), SqlDbType.Bit);
			objsqlc.Parameters.Add(paramChg("RepeatFlag"), SqlDbType.Bit);
			objsqlc.Parameters.Add(paramChg("RequenCate"), SqlDbType.Char);
			objsqlc.Parameters.Add(paramChg("UpToDate"), SqlDbType.DateTime);
			objsqlc.Parameters.Add(paramChg("RemindFlag"), SqlDbType.Bit);
			objsqlc.Parameters.Add(paramChg("RemindDay"), SqlDbType.SmallInt);
			objsqlc.Parameters.Add(paramChg("FDate"), SqlDbType.DateTime);
			objsqlc.Parameters.Add(paramChg("TDate"), SqlDbType.DateTime);
		
			objsqlc.Parameters[paramChg("SchID")].SourceColumn = "SchID";
			objsqlc.Parameters[paramChg("EmpID")].SourceColumn = "EmpID";
			objsqlc.Parameters[paramChg("Subject")].SourceColumn = "Subject";
			objsqlc.Parameters[paramChg("SchType")].SourceColumn = "SchType";
			objsqlc.Parameters[paramChg("Place")].SourceColumn = "Place";
			objsqlc.Parameters[paramChg("Content")].SourceColumn = "Content";
			objsqlc.Parameters[paramChg("PrivFlag")].SourceColumn = "PrivFlag";
			objsqlc.Parameters[paramChg("RepeatFlag")].SourceColumn = "RepeatFlag";
			objsqlc.Parameters[paramChg("RequenCate")].SourceColumn = "RequenCate";
			objsqlc.Parameters[paramChg("UpToDate")].SourceColumn = "UpToDate";
			objsqlc.Parameters[paramChg("RemindFlag")].SourceColumn = "RemindFlag";
			objsqlc.Parameters[paramChg("RemindDay")].SourceColumn = "RemindDay";
			objsqlc.Parameters[paramChg("FDate")].SourceColumn = "FDate";
			objsqlc.Parameters[paramChg("TDate")].SourceColumn = "TDate";	
		
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.UpdateCommand=objsqlc;
			adapter.Update(schdata, "ScheduleTable");

			// When the DataSet reports errors, only the first erroring row of ScheduleTable is
			// cleared and false is returned without accepting changes. Otherwise AcceptChanges
			// marks every row Unchanged, so the same rows are not sent again.
			if (schdata.HasErrors)
			{
				schdata.Tables["ScheduleTable"].GetErrors()[0].ClearErrors();
				return false;
			}
			else 
			{
				schdata.AcceptChanges();
				return true;
			}

		}
		private string paramChg(string str)
		{
			str="@"+str;
			return str;
		}

		#region ñö»Çò«ó Åõ·ÏÈü á¡çûû¼³©
		/// <summary>
		/// This adapter constructor leaves the command as text, so the procedure name alone is sent
		/// as a batch, which SQL Server runs as a call to that procedure. The result goes into a
		/// table named tablename, as in dropTypebind.
		/// </summary>
		public DataSet dropPlacebind()
		{
			//ÀÏÁ¤ÁúÀÇ ÁöÁ¡¿¬°á
			DataSet ds = new DataSet();

			SqlDataAdapter objAdapterPlace =new SqlDataAdapter("cpDropPlaceBind",conn);

			objAdapterPlace.Fill(ds,"tablename");

			return ds;

		}
		public DataSet dropTypebind()
		{
			// ÀÏÁ¤Á¾·ùÀÇ ÁöÁ¡¿¬°á
			DataSet ds = new DataSet();

			SqlDataAdapter objAdapterType =new SqlDataAdapter("cpDropTypeBind",conn);

			objAdapterType.Fill(ds,"tablename");

			return ds;

		}
		#endregion

		/// <summary>
		/// Looks up employees by branch, department and name into a new DataTable; Fill opens and
		/// closes the connection itself. cpdepschread below works the same way for a date and an
		/// employee.
		/// </summary>
		public DataTable cpdepempread(string Branch, string Dep, string EmpName)
		{
			SqlDataAdapter sda = new SqlDataAdapter();
			sda.SelectCommand=new SqlCommand();
			sda.SelectCommand.Connection=new SqlConnection (conn);

			SqlCommand sqlc = sda.SelectCommand;
			sqlc.CommandText="cpDepEmpRead";
			sqlc.CommandType = CommandType.StoredProcedure; 

			sqlc.Parameters.Add(new SqlParameter("@Branch", SqlDbType.VarChar));
			sqlc.Parameters["@Branch"].Value=Branch;

			sqlc.Parameters.Add(new SqlParameter("@Dep", SqlDbType.VarChar));
			sqlc.Parameters["@Dep"].Value=Dep;

			sqlc.Parameters.Add(new SqlParameter("@EmpName", SqlDbType.VarChar));
			sqlc.Parameters["@EmpName"].Value=EmpName;

			DataTable dt= new DataTable();
			sda.Fill(dt);
			return dt;
		}
		public DataTable cpdepschread(DateTime fdate, int empid)
		{
			SqlDataAdapter sda = new SqlDataAdapter();
			sda.SelectCommand=new SqlCommand();
			sda.SelectCommand.Connection=new SqlConnection (conn);

			SqlCommand sqlc = sda.SelectCommand;
			sqlc.CommandText="cpDepSchRead";
			sqlc.CommandType = CommandType.StoredProcedure; 

			sqlc.Parameters.Add(new SqlParameter("@Fdate", SqlDbType.DateTime));
			sqlc.Parameters["@Fdate"].Value=fdate;

			sqlc.Parameters.Add(new SqlParameter("@EmpID", SqlDbType.Int));
			sqlc.Parameters["@EmpID"].Value=empid;

			DataTable dt= new DataTable();
			sda.Fill(dt);
			return dt;			

		}

	}
}
