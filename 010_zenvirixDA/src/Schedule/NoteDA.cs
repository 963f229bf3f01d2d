/*
 * Reads, fetches, deletes and saves notes for an employee through stored procedures, each call
 * building its own connection from the ConnectionString app setting. Reads share one adapter field
 * whose SelectCommand every read replaces, so parameters never pile up between calls. The list
 * read fills a fresh DataSet, while the single-note read hands back an unexecuted command for the
 * caller to run. Deletes and saves open, execute and close their connection within the call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace zenvirix.DA.Schedule
{
	public class NoteDA
	{
		string conn = ConfigurationSettings.AppSettings.Get("ConnectionString");
		SqlDataAdapter objadapter = new SqlDataAdapter();
		DataSet objdataset = new DataSet();

		public NoteDA()
		{
		}

		public DataSet noteread(int EmpID)
		{

			SqlCommand sqlc = new SqlCommand();
			
			objadapter.SelectCommand = new SqlCommand(); 
			objadapter.SelectCommand.Connection = new SqlConnection(conn); 

			sqlc = objadapter.SelectCommand;
			sqlc.CommandText = "cpNoteBind";
			sqlc.CommandType = CommandType.StoredProcedure; 

			SqlParameter paramEmpID = new SqlParameter("@EmpID", SqlDbType.Int);
			paramEmpID.Value = EmpID; 
			sqlc.Parameters.Add(paramEmpID);

			objdataset = new DataSet();
			objadapter.Fill(objdataset, "note5");

			return objdataset;
		}


		/// <summary>
		/// The command's connection is returned closed, so the caller must open it before executing
		/// and close it afterwards. A later read replaces the adapter's SelectCommand without
		/// affecting this returned object.
		/// </summary>
		public SqlCommand notefill(int NoteID)
		{
			SqlCommand objfsqlc = new SqlCommand();
			
			objadapter.SelectCommand = new SqlCommand(); 
			objadapter.SelectCommand.Connection = new SqlConnection(conn);  
			objfsqlc = objadapter.SelectCommand;
			objfsqlc.CommandText = "cpNoteRead";
			objfsqlc.CommandType = CommandType.StoredProcedure; 

			objfsqlc.Parameters.Add(new SqlParameter("@NoteID", SqlDbType.Int));
			objfsqlc.Parameters["@NoteID"].Value = NoteID; 

			return objfsqlc;
		}


		public void notedelete(int NoteID)
		{
			SqlCommand objdsqlc = new SqlCommand(); 
			objdsqlc.Connection = new SqlConnection(conn);
			objdsqlc.CommandText = "cpNoteDel";
			objdsqlc.CommandType = CommandType.StoredProcedure;

			objdsqlc.Parameters.Add(new SqlParameter("@NoteID", SqlDbType.Int));
			objdsqlc.Parameters["@NoteID"].Value = NoteID;

			objdsqlc.Connection.Open();
			objdsqlc.ExecuteNonQuery();
			objdsqlc.Connection.Close();
		}

		public void noteaddup(int NoteID, int EmpID,string Content,DateTime CDate)
		{
			SqlCommand objusqlc = new SqlCommand();
			objusqlc.Connection = new SqlConnection(conn);
			objusqlc.CommandText = "cpNoteAddUp";
			objusqlc.CommandType = CommandType.StoredProcedure;

			objusqlc.Parameters.Add(new SqlParameter("@NoteID", SqlDbType.Int));
			objusqlc.Parameters["@NoteID"].Value = NoteID;

			objusqlc.Parameters.Add(new SqlParameter("@EmpID", SqlDbType.Int));
			objusqlc.Parameters["@EmpID"].Value = EmpID;

			// SqlClient truncates Content longer than the declared 100 characters when sending it.
			objusqlc.Parameters.Add(new SqlParameter("@Content", SqlDbType.NVarChar,100));
			objusqlc.Parameters["@Content"].Value = Content;

			objusqlc.Parameters.Add(new SqlParameter("@CDate", SqlDbType.DateTime));
			objusqlc.Parameters["@CDate"].Value = CDate;

			objusqlc.Connection.Open();
			objusqlc.ExecuteNonQuery();
			objusqlc.Connection.Close();
		}
	}
}
