/*
 * Data access for an internal messaging feature, where every call runs a SQL Server stored
 * procedure over the one connection held in the conn field. Sending or saving a message writes the
 * message record first. For a send, AddMsgIndex then expands the recipient ID lists into one
 * MsgAdd row per recipient, looking up departments through SelectPersonByDepart. The other methods
 * read message lists, folder counts and notice counts, or change a message's status for one
 * person. Each method opens and closes conn itself, so calls must not overlap on one instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using zenvirix.Common.Data;

namespace zenvirix.DA
{
	/// <summary>
	/// Holds no state besides the connection, so an instance can be reused for any sequence of
	/// calls as long as they run one after another.
	/// </summary>
	public class MsgObj
	{
		/// <summary>
		/// Shared by every method; each call expects it closed on entry, because opening an already
		/// open SqlConnection throws InvalidOperationException.
		/// </summary>
		SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);

		public MsgObj()
		{
			
		}

		/// <summary>
		/// Personid is the sender; Type chooses between sending and saving as a draft.
		/// </summary>
		public void InsertMessage(MsgCont msgobj,string Type,int personid)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.CommandText="Msg_SendSave";
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Connection=conn;
			SqlParameter[] myParameter=
				{
								   new SqlParameter("@MessagePersonID",SqlDbType.Int),
								   new SqlParameter("@SendTo",SqlDbType.NVarChar,200),
								   new SqlParameter("@SecretTo",SqlDbType.NVarChar,200),
								   new SqlParameter("@SendToID",SqlDbType.NVarChar,200),
								   new SqlParameter("@SecretToID",SqlDbType.NVarChar,200),
								   new SqlParameter("@Title",SqlDbType.NVarChar,50),
								   new SqlParameter("@Content",SqlDbType.Text),
								   new SqlParameter("@SendDate",SqlDbType.DateTime),
								   new SqlParameter("@Accessory",SqlDbType.NVarChar,200),
								   new SqlParameter("@AccessoryID",SqlDbType.NVarChar,200),
								   new SqlParameter("@Status",SqlDbType.Int),
								   new SqlParameter("@Important",SqlDbType.Bit),
								   new SqlParameter("@RetValue",SqlDbType.Int)
							   };
			myParameter[0].Value=personid;
			myParameter[1].Value=msgobj.SendTo;
			myParameter[2].Value=msgobj.SecretTo;
			myParameter[3].Value=msgobj.SendToID;
			myParameter[4].Value=msgobj.SecretToID;
			myParameter[5].Value=msgobj.Title;
			myParameter[6].Value=msgobj.Content;
			myParameter[7].Value=msgobj.SendTime;
			myParameter[8].Value=msgobj.Accessory;
			myParameter[9].Value=msgobj.AccessoryID;
			// The first literal sets Status 0 and the second sets Status 2; any other Type assigns
			// no Status value and also skips the recipient index below.
			if("发送"==Type)
				myParameter[10].Value=0;
			else if("保存"==Type)
				myParameter[10].Value=2;
			myParameter[11].Value=msgobj.Important;
			// The procedure's RETURN value arrives here and is read as the new message's ID.
			myParameter[12].Direction=ParameterDirection.ReturnValue;

			foreach(SqlParameter aParameter in myParameter)
				myCommand.Parameters.Add(aParameter);
			conn.Open();
			myCommand.ExecuteNonQuery();
			// Read before Close, right after execution; the ID becomes MessageID on every index
			// row.
			int messageid= Convert.ToInt32(myCommand.Parameters["@RetValue"].Value.ToString(),10);
			conn.Close();
			// Only a send creates per-recipient rows; a saved draft gets them later through
			// InsertAgain with status 0.
			if ("发送"==Type)
				AddMsgIndex(messageid, msgobj.SendToID, msgobj.SecretToID, msgobj.SendTime, msgobj.Important);
		}

		/// <summary>
		/// SendToID and SecretToID are comma-separated tokens. A token containing '*' names one
		/// person by the text after the first '*', and any other token is a department ID. For
		/// example, SendToID "5,x*17" adds every employee of department 5 plus person 17. Rows from
		/// SendToID get SendLevel 0 and rows from SecretToID get SendLevel 1.
		/// </summary>
		public void AddMsgIndex(int MsgKey, string SendToID,string SecretToID, DateTime senddate , bool Important)
		{
			char[] delchar = {','};
			char[] delDe = {'*'};
			// Typed DataSet that collects every new row in memory so they can all be written in
			// the single Update at the end.
			MsgAdd msgobj = new MsgAdd();					
			// An empty or null list adds no rows; if both are empty, the final Update inserts
			// nothing.
			if(SendToID !=""&& SendToID!=null)
			{
				//得到收件人的ID数组。
				string[] sendtoarr = SendToID.Split(delchar);
				for(int i=0;i<sendtoarr.Length;i++)
				{
					// Only whether a '*' exists matters here; the text before it is ignored.
					int starIndex = sendtoarr[i].IndexOf("*");
					// The count of 2 splits only at the first '*', so "*17" gives parts ["", "17"]
					// and parts[1] is the person ID.
					string[] parts = sendtoarr[i].Split(delDe,2);
					if(starIndex != -1)  //表示是配置表中的单条记录，由于个人的权限特殊性，个人插入。
					{
						// Each new row starts with Times 0, Status 4 and DelFlag 0. The same
						// values are used in the SecretToID branch and in SelectPersonByDepart.
						DataRow drAdd = msgobj.Tables["MsgAdd"].NewRow();
						drAdd["MessageID"]=MsgKey;
						drAdd["MsgPersonID"]=Convert.ToInt32(parts[1],10);
						drAdd["SendLevel"]=0;
						drAdd["Times"]=0;
						drAdd["Status"]=4;
						drAdd["DelFlag"]=0;
						drAdd["SendDate"]=senddate;
						drAdd["Important"]=Important;
						msgobj.Tables["MsgAdd"].Rows.Add(drAdd);
					}				
					else
					{
						//得到收件人ID，试着按部门查人。
						int departId = Convert.ToInt32(sendtoarr[i],10);
						// Rows are added with no duplicate check, so a person named directly and
						// also through a department gets two rows.
						SelectPersonByDepart(departId,msgobj,MsgKey,senddate,0,Important);
					}
				}
			}
			//对抄送的人做同样的工作。
			if(SecretToID !="" && SecretToID!=null)
			{
				//得到收件人的ID数组。
				string[] secrettoarr = SecretToID.Split(delchar);
				for(int i=0;i<secrettoarr.Length;i++)
				{
					int starIndex = secrettoarr[i].IndexOf("*");
					string[] parts = secrettoarr[i].Split(delDe,2);
					if(starIndex != -1)  //表示是配置表中的单条记录，由于个人的权限特殊性，个人插入。
					{
						DataRow drAdd = msgobj.Tables["MsgAdd"].NewRow();
						drAdd["MessageID"]=MsgKey;
						drAdd["MsgPersonID"]=Convert.ToInt32(parts[1],10);
						// SendLevel 1 marks the copy recipients, in contrast to 0 for direct
						// recipients.
						drAdd["SendLevel"]=1;
						drAdd["Times"]=0;
						drAdd["Status"]=4;
						drAdd["DelFlag"]=0;
						drAdd["SendDate"]=senddate;
						drAdd["Important"]=Important;
						msgobj.Tables["MsgAdd"].Rows.Add(drAdd);
					}				
					else
					{
						//得到收件人ID，试着按部门查人。
						int departId = Convert.ToInt32(secrettoarr[i],10);
						SelectPersonByDepart(departId,msgobj,MsgKey,senddate,1,Important);
					}
				}
			}

			// SqlCommandBuilder derives the INSERT command from this SELECT's schema, so the
			// MsgAdd table's columns must match the DataSet's columns.
			SqlDataAdapter myDataAdapter = new SqlDataAdapter();
			myDataAdapter.SelectCommand=new SqlCommand("select * from MsgAdd");
			myDataAdapter.SelectCommand.Connection=conn;
			SqlCommandBuilder myCommandBuilder = new SqlCommandBuilder(myDataAdapter);
			// Inserts every row added above. The adapter opens conn itself if it is closed and
			// closes it again afterwards.
			myDataAdapter.Update(msgobj, "MsgAdd");
		}

		/// <summary>
		/// Appends one row to msgobj for each employee the procedure returns for DepartID. Those
		/// rows are written later by AddMsgIndex's Update, not here.
		/// </summary>
		public void SelectPersonByDepart(int DepartID,MsgAdd msgobj,int MsgKey,DateTime senddate,int send_level,bool Important)
		{
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.CommandText="Msg_GetEmpByDep";
			SqlParameter sqlpar = new SqlParameter("@DepartID",SqlDbType.Int);
			sqlcmd.CommandType=CommandType.StoredProcedure;
			sqlpar.Value=DepartID;
			sqlcmd.Parameters.Add(sqlpar);
			sqlcmd.Connection=conn;
            // Opens only when closed; the connection is closed again at the end, so each call in
            // AddMsgIndex's loop leaves it closed.
            if(conn.State.Equals(ConnectionState.Closed))
				conn.Open();
			SqlDataReader sqlread = sqlcmd.ExecuteReader();
			while(sqlread.Read())
			{
				DataRow drAdd = msgobj.Tables["MsgAdd"].NewRow();
				drAdd["MessageID"]=MsgKey;
				// EmpID is converted through its string form, so a NULL EmpID becomes an empty
				// string and cannot be converted.
				drAdd["MsgPersonID"]=Convert.ToInt32(sqlread["EmpID"].ToString(),10);
				drAdd["SendLevel"]=send_level;
				drAdd["Times"]=0;
				drAdd["Status"]=4;
				drAdd["DelFlag"]=0;
				drAdd["SendDate"]=senddate;
				drAdd["Important"]=Important;
				msgobj.Tables["MsgAdd"].Rows.Add(drAdd);
			}
			sqlread.Close();
			conn.Close();
		}

		/// <summary>
		/// Fill opens and closes conn by itself, so no explicit Open is needed.
		/// </summary>
		public DataSet SeeMessage(string type,int PersonID)
		{			
			DataSet msgobj = new DataSet();
			SqlDataAdapter simpleobj = new SqlDataAdapter();
			SqlCommand seecommand = new SqlCommand();
			simpleobj.SelectCommand=seecommand;
			seecommand.CommandText="Msg_GetMsgById";
			seecommand.CommandType=CommandType.StoredProcedure;
			SqlParameter[] seepara=
							   {
								   new SqlParameter("@Type",SqlDbType.Int),
								   new SqlParameter("@PersonID",SqlDbType.Int)
							   };
			// Maps the folder name to the procedure's code: "recnote" 0, "sendnote" 1, "caonote"
			// 2, and any other string, including null, 3.
			if("recnote" == type)
				seepara[0].Value=0;
			else if ("sendnote" == type)
				seepara[0].Value=1;
			else if ("caonote" == type)
				seepara[0].Value=2;
			else
				seepara[0].Value=3;
			seepara[1].Value=PersonID;
			foreach(SqlParameter aParameter in seepara)
				seecommand.Parameters.Add(aParameter);
			simpleobj.SelectCommand.Connection=conn;
			simpleobj.Fill(msgobj,"simpleobj");
			return msgobj;
		}
		/// <summary>
		/// Returns the rows of one message, with the MsgPerson column of every row replaced by the
		/// sender name that the procedure returns as an output.
		/// </summary>
		public MessageData SeeAllMessage(string messageid,string status)
		{
			MessageData msgobj = new MessageData();
			SqlDataAdapter simpleobj = new SqlDataAdapter();
			SqlCommand seecommand = new SqlCommand();
			simpleobj.SelectCommand=seecommand;
			seecommand.CommandText="Msg_GetAllMsg";
			seecommand.CommandType=CommandType.StoredProcedure;
			SqlParameter[] seepara=
							   {
								   new SqlParameter("@MessageID",SqlDbType.Int),
								   new SqlParameter("@sendperson",SqlDbType.NVarChar,50),
								   new SqlParameter("@Status",SqlDbType.Int)
							   };
			// Both string arguments are parsed here; a non-numeric value throws before any
			// database work is done.
			seepara[0].Value=Convert.ToInt32(messageid,10);
			seepara[1].Direction = ParameterDirection.Output;
			seepara[2].Value=Convert.ToInt32(status,10);
			foreach(SqlParameter aParameter in seepara)
				seecommand.Parameters.Add(aParameter);
			simpleobj.SelectCommand.Connection=conn;
			simpleobj.Fill(msgobj,"messages");
			int count = msgobj.Tables["messages"].Rows.Count;
			// Output parameters can be read only after the reader is closed; Fill has closed it by
			// this point, so the value is available.
			string realsend = seecommand.Parameters["@sendperson"].Value.ToString();
			// Every row gets the same value, for example "Li" when the output parameter returns
			// it; a NULL output becomes an empty string.
			for(int i=0;i<count;i++)
				msgobj.Tables["messages"].Rows[i]["MsgPerson"]=realsend;
			return msgobj;
		}

		/// <summary>
		/// Runs the procedure for one numeric ID taken from a string; its effect is defined by the
		/// procedure itself.
		/// </summary>
		public void WatchTimesAdd(string reid)
		{
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.CommandText="Mag_AddTimes";
			sqlcmd.CommandType=CommandType.StoredProcedure;
			sqlcmd.Connection=conn;
			SqlParameter sqlpara = new SqlParameter("@reID",SqlDbType.Int);
			sqlpara.Value=Convert.ToInt32(reid,10);
			sqlcmd.Parameters.Add(sqlpara);
			conn.Open();
			sqlcmd.ExecuteNonQuery();
			conn.Close();
		}

		public int[] MsgNotice(int personid)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText="Msg_Notice";
			myCommand.CommandType=CommandType.StoredProcedure;
			SqlParameter[] myPara =
								  {
									  new SqlParameter("@personid",SqlDbType.Int),
									  new SqlParameter("@seen",SqlDbType.Int),
									  new SqlParameter("@unseen",SqlDbType.Int)
								  };
			myPara[0].Value=personid;
			myPara[1].Direction=ParameterDirection.Output;
			myPara[2].Direction=ParameterDirection.Output;
			foreach(SqlParameter pr in myPara)
				myCommand.Parameters.Add(pr);
			myCommand.Connection=conn;
			conn.Open();
			myCommand.ExecuteNonQuery();
			int[] resout = new int[2];
			// A NULL output turns into an empty string here, and that string cannot be converted.
			resout[0] = Convert.ToInt32(myCommand.Parameters["@seen"].Value.ToString(),10);
			resout[1] = Convert.ToInt32(myCommand.Parameters["@unseen"].Value.ToString(),10);
			conn.Close();
			return resout;
		}
		/// <summary>
		/// The IDs stay strings and are assigned to Int parameters; SqlClient converts them when
		/// the command runs, so bad input fails inside Fill rather than here.
		/// </summary>
		public DataSet SeeDraft(string msgid,string personid)
		{
			SqlDataAdapter anyDA = new SqlDataAdapter ();
			SqlCommand seecommand = new SqlCommand();
			seecommand.CommandType=CommandType.StoredProcedure;
			seecommand.CommandText="Msg_GetDraft";
			SqlParameter[] seepara=
							   {
								   new SqlParameter("@personid",SqlDbType.Int),
								   new SqlParameter("@msgid",SqlDbType.Int)
							   };
			seepara[0].Value=personid;
			seepara[1].Value=msgid;
			foreach(SqlParameter aParameter in seepara)
				seecommand.Parameters.Add(aParameter);
			anyDA.SelectCommand=seecommand;
			anyDA.SelectCommand.Connection=conn;
			DataSet draftmsg = new DataSet();
			anyDA.Fill(draftmsg,"draftmsg");
			return draftmsg;
		}

		/// <summary>
		/// Rewrites an existing message, such as a draft, under its existing ID; _status takes the
		/// place of the Type mapping used in InsertMessage.
		/// </summary>
		public void InsertAgain(string msgid,MsgCont msgobj,int _status)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.CommandText="Msg_SendAgain";
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Connection=conn;
			SqlParameter[] myParameter=
				{
								   new SqlParameter("@msgid",SqlDbType.Int),
								   new SqlParameter("@SendTo",SqlDbType.NVarChar,200),
								   new SqlParameter("@SecretTo",SqlDbType.NVarChar,200),
								   new SqlParameter("@SendToID",SqlDbType.NVarChar,200),
								   new SqlParameter("@SecretToID",SqlDbType.NVarChar,200),
								   new SqlParameter("@Title",SqlDbType.NVarChar,50),
								   new SqlParameter("@Content",SqlDbType.Text),
								   new SqlParameter("@SendDate",SqlDbType.DateTime),
								   new SqlParameter("@Accessory",SqlDbType.NVarChar,200),
								   new SqlParameter("@AccessoryID",SqlDbType.NVarChar,200),
								   new SqlParameter("@Status",SqlDbType.Int),
								   new SqlParameter("@Important",SqlDbType.Bit)
							   };
			myParameter[0].Value=Convert.ToInt32(msgid,10);
			myParameter[1].Value=msgobj.SendTo;
			myParameter[2].Value=msgobj.SecretTo;
			myParameter[3].Value=msgobj.SendToID;
			myParameter[4].Value=msgobj.SecretToID;
			myParameter[5].Value=msgobj.Title;
			myParameter[6].Value=msgobj.Content;
			myParameter[7].Value=msgobj.SendTime;
			myParameter[8].Value=msgobj.Accessory;
			myParameter[9].Value=msgobj.AccessoryID;
			// Passed through unchanged, so callers must supply the procedure's own codes; 0 is the
			// one that triggers indexing below.
			myParameter[10].Value=_status;
			myParameter[11].Value=msgobj.Important;

			foreach(SqlParameter aParameter in myParameter)
				myCommand.Parameters.Add(aParameter);
			conn.Open();
			myCommand.ExecuteNonQuery();
			conn.Close();
			// Indexes recipients under the same msgid, mirroring the send path of InsertMessage.
			if(0==_status)
			{
				int messageid= Convert.ToInt32(msgid,10);
				AddMsgIndex(messageid, msgobj.SendToID, msgobj.SecretToID, msgobj.SendTime, msgobj.Important);
			}
		}

		/// <summary>
		/// DeleteMessage, MoveMessage and RemainMsg share one shape: they parse three strings into
		/// Int parameters and run one procedure with no result.
		/// </summary>
		public void DeleteMessage(string msgid,string personid,string status)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.CommandText="Msg_DelMsg";
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Connection=conn;
			SqlParameter[] myParameter=
				{
								   new SqlParameter("@msgid",SqlDbType.Int),
								   new SqlParameter("@personid",SqlDbType.Int),
								   new SqlParameter("@status",SqlDbType.Int)
							   };
			// Convert.ToInt32(string) without a base parses decimal like the base-10 calls
			// elsewhere, and returns 0 for null.
			myParameter[0].Value=Convert.ToInt32(msgid);
			myParameter[1].Value=Convert.ToInt32(personid);
			myParameter[2].Value=Convert.ToInt32(status);

			foreach(SqlParameter aParameter in myParameter)
				myCommand.Parameters.Add(aParameter);
			conn.Open();
			myCommand.ExecuteNonQuery();
			conn.Close();
		}

		public void MoveMessage(string msgid,string personid,string status)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.CommandText="Msg_MoveMsg";
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Connection=conn;
			SqlParameter[] myParameter=
							   {
								   new SqlParameter("@msgid",SqlDbType.Int),
								   new SqlParameter("@personid",SqlDbType.Int),
								   new SqlParameter("@status",SqlDbType.Int)
							   };
			myParameter[0].Value=Convert.ToInt32(msgid);
			myParameter[1].Value=Convert.ToInt32(personid);
			myParameter[2].Value=Convert.ToInt32(status);

			foreach(SqlParameter aParameter in myParameter)
				myCommand.Parameters.Add(aParameter);
			conn.Open();
			myCommand.ExecuteNonQuery();
			conn.Close();
		}

		/// <summary>
		/// Returns the six folder counts as strings in this order: send, new received, old
		/// received, draft, and the two rubbish counts.
		/// </summary>
		public string[] MsgFolder(string personid)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.CommandText="Msg_Folder";
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Connection=conn;
			SqlParameter[] myParameter=
							   {
								   new SqlParameter("@personid",SqlDbType.Int),
								   new SqlParameter("@send",SqlDbType.Int),
								   new SqlParameter("@resive_new",SqlDbType.Int),
								   new SqlParameter("@resive_old",SqlDbType.Int),
								   new SqlParameter("@draft",SqlDbType.Int),
								   new SqlParameter("@rubbish_1",SqlDbType.Int),
								   new SqlParameter("@rubbish_2",SqlDbType.Int)
							   };
			myParameter[0].Value=Convert.ToInt32(personid,10);
			myParameter[1].Direction=ParameterDirection.Output;
			myParameter[2].Direction=ParameterDirection.Output;
			myParameter[3].Direction=ParameterDirection.Output;
			myParameter[4].Direction=ParameterDirection.Output;
			myParameter[5].Direction=ParameterDirection.Output;
			myParameter[6].Direction=ParameterDirection.Output;

			foreach(SqlParameter aParameter in myParameter)
				myCommand.Parameters.Add(aParameter);
			conn.Open();
			myCommand.ExecuteNonQuery();
		
			// The strings are taken straight from the outputs, so a NULL count arrives as an empty
			// string rather than "0".
			string[] count = new string[6];
			count[0] = myCommand.Parameters["@send"].Value.ToString();
			count[1] = myCommand.Parameters["@resive_new"].Value.ToString();
			count[2] = myCommand.Parameters["@resive_old"].Value.ToString();
			count[3] = myCommand.Parameters["@draft"].Value.ToString();
			count[4] = myCommand.Parameters["@rubbish_1"].Value.ToString();
			count[5] = myCommand.Parameters["@rubbish_2"].Value.ToString();
			conn.Close();
			return count;
		}
		
		/// <summary>
		/// Same parameter shape as DeleteMessage and MoveMessage, but runs Msg_RemainMsg.
		/// </summary>
		public void RemainMsg(string msgid,string personid,string status)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.CommandText="Msg_RemainMsg";
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Connection=conn;
			SqlParameter[] myParameter=
							   {
								   new SqlParameter("@msgid",SqlDbType.Int),
								   new SqlParameter("@personid",SqlDbType.Int),
								   new SqlParameter("@status",SqlDbType.Int)
							   };
			myParameter[0].Value=Convert.ToInt32(msgid);
			myParameter[1].Value=Convert.ToInt32(personid);
			myParameter[2].Value=Convert.ToInt32(status);

			foreach(SqlParameter aParameter in myParameter)
				myCommand.Parameters.Add(aParameter);
			conn.Open();
			myCommand.ExecuteNonQuery();
			conn.Close();
		}
	}
}
