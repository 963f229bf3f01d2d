/*
 * Builds a fresh database once for the test class and drives the data-access classes against it,
 * checking their answers through the fixture's own SQL helpers. xunit creates PMDatabase before
 * the first DataLayerTests test and shares that one instance, so every test sees the same database
 * and rows one test inserts stay visible to the next. Scalar opens a connection per call from the
 * app settings' ConnectionString. AddEmployee wraps Scalar to insert an employee and return the
 * new id. Column drains and disposes a reader into a list of one column's values.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using PMSetup;
using zenvirix.Common.Data;
using zenvirix.DA;
using zenvirix.DA.Schedule;
using Xunit;

namespace Tests
{
	/// <summary>The database of app.config's ConnectionString, made by 007 DataBase from Web/DateBase's scripts through osql.</summary>
	public class PMDatabase
	{
		public PMDatabase()
		{
			// Connections left in the pool by earlier use in this process are discarded before the
			// database is dropped and made again.
			SqlConnection.ClearAllPools();
			// A unique temporary folder for each fixture; the trailing "/" is needed because the
			// paths below are built by plain concatenation, as in target + "DateBase".
			string target = Path.Combine(Path.GetTempPath(), "pmdb-" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(target + "DateBase");
			// Copies the scripts shipped beside the test assembly, so DataBase works on copies
			// inside the temporary folder.
			foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DateBase")))
				File.Copy(file, target + "DateBase/" + Path.GetFileName(file));
			var setup = new DataBase("127.0.0.1", "pmtest", "pm", "pm", target);
			// Dropping first replaces a database left by an earlier run; InsertDate then loads the
			// seed rows the tests rely on, such as employee 1 who logs in as admin/admin.
			setup.DropDataBase();
			setup.CreateDataBase();
			setup.InsertDate();
		}

		/// <summary>Runs one SQL text with its values as @p0, @p1 ... and returns the first column of the first row.</summary>
		public static object Scalar(string sql, params object[] values)
		{
			// The using block disposes the connection at the end of each call, so no connection is
			// held between calls.
			using (var cn = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
			{
				var cmd = new SqlCommand(sql, cn);
				// Values bind by position: values[0] becomes @p0, values[1] becomes @p1, matching
				// the placeholders in the SQL text.
				for (int i = 0; i < values.Length; i++)
					cmd.Parameters.AddWithValue("@p" + i, values[i]);
				cn.Open();
				// ExecuteScalar gives null when the query returns no row.
				return cmd.ExecuteScalar();
			}
		}

		/// <summary>
		/// Inserts an employee with Bid 1 and password "pw" and returns the EmpID the insert hands
		/// back; dep fills the "id" column, which the message test sets to a department id, and
		/// callers then log in with loginId and "pw".
		/// </summary>
		public static int AddEmployee(string name, string loginId, int dep, bool allowLogin)
		{
			return Convert.ToInt32(Scalar("insert into mrbaseinf(\"Bid\", \"id\", \"Name\", \"LoginID\", \"Password\", \"AllowLogin\") " +
				"values (1, @p0, @p1, @p2, 'pw', @p3) returning \"EmpID\"", dep, name, loginId, allowLogin));
		}

		/// <summary>
		/// Reads to the end and then disposes the reader, which closes it, together with its
		/// connection when it was opened with CommandBehavior.CloseConnection; with no rows the
		/// list is empty.
		/// </summary>
		public static List<object> Column(SqlDataReader reader, string column)
		{
			var values = new List<object>();
			using (reader)
				while (reader.Read())
					values.Add(reader[column]);
			return values;
		}
	}

	public class DataLayerTests : IClassFixture<PMDatabase>
	{
		[Fact]
		public void LoginAnswersEachCaseAndAChangedPasswordTakesEffect()
		{
			var emp = new EmpDB();
			// Login answers with a code and a message; on success the code is the employee id, "1"
			// for the seeded admin.
			Assert.Equal(new[] { "1", "成功登录" }, emp.Login("admin", "admin"));
			Assert.Equal(new[] { "pwderror", "密码错误" }, emp.Login("admin", "wrong"));
			Assert.Equal(new[] { "usererror", "用户名错误" }, emp.Login("nobody", "admin"));
			PMDatabase.AddEmployee("停用", "off", 1, false);
			// The right password of an account with AllowLogin false still gets the
			// disabled-account answer.
			Assert.Equal(new[] { "noacount", "帐号被禁用" }, emp.Login("off", "pw"));

			int id = PMDatabase.AddEmployee("改密", "change", 1, true);
			Assert.True(emp.ChangePassword(id.ToString(), "new"));
			Assert.Equal("pwderror", emp.Login("change", "pw")[0]);
			Assert.Equal(id.ToString(), emp.Login("change", "new")[0]);
		}

		[Fact]
		public void RightsFlowFromFunctionsThroughRolesToEmployeesUntilTheLinksGo()
		{
			var admin = new AdminDB();
			Assert.True(admin.InsertRoleInfo("审核", "r"));
			Assert.True(admin.InsertFuncInfo("报表", "f"));
			// Index 2 is the role just added, after the two seeded roles that are counted again
			// once it is deleted; index 3 picks the added function in the same way.
			int role = (int)PMDatabase.Column(admin.GetAllRoles(), "roleid")[2];
			int func = (int)PMDatabase.Column(admin.GetAllFuncs(), "funcid")[3];
			Assert.True(admin.UpdateRoleInfo(role, "审核员", "r2"));
			admin.UpdateFuncInfo(func, "报表库", "f2");
			Assert.Equal("审核员", PMDatabase.Column(admin.GetRoleInfo(role), "rolename")[0]);
			Assert.Equal("报表库", PMDatabase.Column(admin.GetFuncInfo(func), "funcname")[0]);

			int emp = PMDatabase.AddEmployee("权限", "rights", 1, true);
			admin.AddUserRole(emp, role);
			admin.AddFuncRole(func, role);
			// GetEmpRight follows employee to role to function, found by function name, and
			// returns that link's flag: 3 here, and -1 once the function-role link is deleted.
			admin.UpdateFuncRoleRight(func, role, 3);
			var check = new CheckEmpRight();
			Assert.Equal(3, check.GetEmpRight(emp, "报表库"));
			Assert.Equal(new object[] { 3 }, PMDatabase.Column(admin.GetFuncRole(func), "rightflag"));
			Assert.Equal(new object[] { func }, PMDatabase.Column(admin.GetRoleFunc(role), "funcid"));
			Assert.Equal(new object[] { emp }, PMDatabase.Column(admin.GetRoleUser(role), "EmpID"));
			// The "description" column of the user entry holds the login id, which UpdateUserInfo
			// then replaces.
			Assert.Equal(new object[] { "rights" }, PMDatabase.Column(admin.GetEmpInfo(emp, "user"), "description"));
			admin.UpdateUserInfo(emp, "rights2");
			Assert.Equal(emp.ToString(), new EmpDB().Login("rights2", "pw")[0]);

			Assert.True(admin.DeleteFuncRole(func, role));
			Assert.Equal(-1, check.GetEmpRight(emp, "报表库"));
			Assert.True(admin.DeleteRoleUser(emp, role));
			Assert.Empty(PMDatabase.Column(admin.GetUserRoles(emp), "roleid"));
			// With "role", DeleteFuncRoleUser removes the role itself, so the role list is back to
			// its two seeded rows.
			Assert.True(admin.DeleteFuncRoleUser(role, "role"));
			Assert.Empty(PMDatabase.Column(admin.GetRoleInfo(role), "roleid"));
			Assert.Equal(2, PMDatabase.Column(admin.GetAllRoles(), "roleid").Count);
		}

		[Fact]
		public void MessageGoesToAPersonAndADepartmentThroughItsFoldersAndADraftIsSentAgain()
		{
			// The insert returns the new department's id.
			int dep = Convert.ToInt32(PMDatabase.Scalar("insert into mrdep(\"Bid\", \"DepName\") values (1, @p0) returning \"id\"", "工程部"));
			int direct = PMDatabase.AddEmployee("甲", "jia", 1, true);
			int first = PMDatabase.AddEmployee("乙", "yi", dep, true);
			PMDatabase.AddEmployee("丙", "bing", dep, true);
			var persons = new ResiveModule();
			Assert.Equal(2, persons.FillPerson(dep).Tables["person"].Rows.Count);
			Assert.Equal("乙", persons.FillPerson(dep).Tables["person"].Rows[0]["Name"]);
			// In SendToID, an entry with the "e*" prefix names an employee and a bare number names
			// a department, so this message reaches 甲 plus both members of the new department:
			// three recipients.
			var msg = new MsgCont { SendTo = "甲;工程部", SendToID = "e*" + direct + "," + dep, Title = "周报", Content = "c", SendTime = DateTime.Now, Important = true };
			new MsgObj().InsertMessage(msg, "发送", 1);
			// The "sendnote" list of employee 1, the sender, has the new message first.
			string id = new MsgObj().SeeMessage("sendnote", 1).Tables["simpleobj"].Rows[0]["MessageID"].ToString();

			DataTable recipients = new MsgObj().SeeAllMessage(id, "0").Tables["messages"];
			Assert.Equal(3, recipients.Rows.Count);
			Assert.Equal("系统管理员", recipients.Rows[0]["MsgPerson"]);
			// MsgNotice returns a pair of counts for the recipient; reading the message through
			// WatchTimesAdd moves it from the second slot to the first, {0, 1} becoming {1, 0}.
			Assert.Equal(new[] { 0, 1 }, new MsgObj().MsgNotice(first));
			// The first of the six folder counts is the sender's sent messages: 1 now, and 2 once
			// the draft is sent again.
			Assert.Equal(new[] { "1", "0", "0", "0", "0", "0" }, new MsgObj().MsgFolder("1"));

			DataRow inbox = new MsgObj().SeeMessage("recnote", first).Tables["simpleobj"].Rows[0];
			new MsgObj().WatchTimesAdd(inbox["reID"].ToString());
			Assert.Equal(new[] { 1, 0 }, new MsgObj().MsgNotice(first));

			// Each call moves the recipient's copy between folders, shifting the single count from
			// index 4 to index 2, and DeleteMessage then removes it from the inbox list.
			new MsgObj().MoveMessage(id, first.ToString(), "0");
			Assert.Equal(new[] { "0", "0", "0", "0", "1", "0" }, new MsgObj().MsgFolder(first.ToString()));
			new MsgObj().RemainMsg(id, first.ToString(), "0");
			Assert.Equal(new[] { "0", "0", "1", "0", "0", "0" }, new MsgObj().MsgFolder(first.ToString()));
			new MsgObj().DeleteMessage(id, first.ToString(), "0");
			Assert.Equal(0, new MsgObj().SeeMessage("recnote", first).Tables["simpleobj"].Rows.Count);

			// Saving rather than sending keeps the message as a draft, so 甲's counts stay {0, 1}
			// until InsertAgain sends it and they become {0, 2}.
			new MsgObj().InsertMessage(new MsgCont { SendTo = "甲", SendToID = "e*" + direct, Title = "草稿", Content = "d", SendTime = DateTime.Now }, "保存", 1);
			string draft = new MsgObj().SeeMessage("caonote", 1).Tables["simpleobj"].Rows[0]["MessageID"].ToString();
			Assert.Equal("草稿", new MsgObj().SeeDraft(draft, "1").Tables["draftmsg"].Rows[0]["Title"]);
			Assert.Equal(new[] { 0, 1 }, new MsgObj().MsgNotice(direct));
			new MsgObj().InsertAgain(draft, new MsgCont { SendTo = "甲", SendToID = "e*" + direct, Title = "定稿", Content = "d", SendTime = DateTime.Now }, 0);
			Assert.Equal(new[] { "2", "0", "0", "0", "0", "0" }, new MsgObj().MsgFolder("1"));
			Assert.Equal(new[] { 0, 2 }, new MsgObj().MsgNotice(direct));

			// A message copied to more than ten people reaches the last of them too.
			var copies = new List<string>();
			for (int i = 0; i < 11; i++)
				copies.Add("e*" + PMDatabase.AddEmployee("丁" + i, "ding" + i, 1, true));
			new MsgObj().InsertMessage(new MsgCont { SendTo = "甲", SendToID = "e*" + direct, SecretToID = string.Join(",", copies), Title = "通知", Content = "n", SendTime = DateTime.Now }, "发送", 1);
			// Substring(2) strips the "e*" prefix to get the eleventh employee's id.
			Assert.Equal(1, new MsgObj().SeeMessage("recnote", int.Parse(copies[10].Substring(2))).Tables["simpleobj"].Rows.Count);
		}

		[Fact]
		public void ScheduleIsAddedReadUpdatedSharedAndDeletedAndNotesAreKept()
		{
			var da = new ScheduleDA();
			DateTime start = DateTime.Today.AddDays(1).AddHours(9);
			var data = new ScheduleData();
			// The row must already exist in the table, so the field assignments below mark it
			// Modified.
			DataRow row = Modified(data);
			row["EmpID"] = 1; row["Subject"] = "例会"; row["SchType"] = "会议"; row["Place"] = "会议室"; row["Content"] = "c";
			row["PrivFlag"] = false; row["RepeatFlag"] = false; row["RequenCate"] = "d"; row["UpToDate"] = start;
			row["RemindFlag"] = true; row["RemindDay"] = (short)2; row["FDate"] = start; row["TDate"] = start.AddHours(1);
			// ScheduleAdd returns the new SchID, which the later calls use.
			int id = da.ScheduleAdd(data);
			Assert.True(id > 0);

			// SchRead hands back a command whose connection is not yet open; the caller opens it,
			// and CloseConnection lets Column's dispose close it again.
			SqlCommand read = da.SchRead(1, start.Date);
			read.Connection.Open();
			Assert.Equal(new object[] { id }, PMDatabase.Column(read.ExecuteReader(CommandBehavior.CloseConnection), "SchID"));
			// 0 means the schedule belongs to the employee; another employee or an unknown id
			// gives -1.
			Assert.Equal(0, da.IsMySchedule(1, id));
			Assert.Equal(-1, da.IsMySchedule(2, id));
			Assert.Equal(-1, da.IsMySchedule(1, id + 1));
			Assert.Equal(id, da.cpScheduleTip(1).Tables[0].Rows[0]["SchID"]);
			Assert.Equal(id, da.cpdepschread(start.Date, 1).Rows[0]["SchID"]);
			Assert.Equal("系统管理员", da.cpdepempread("", "办公室", "管理").Rows[0]["Name"]);

			var changed = new ScheduleData();
			DataRow edit = Modified(changed);
			// Copies every value of the added row, then sets the id and the new subject, so the
			// update has a complete Modified row.
			edit.ItemArray = row.ItemArray;
			edit["SchID"] = id; edit["Subject"] = "周会";
			Assert.True(da.ScheduleUpdate(changed));
			Assert.Equal("周会", da.cpMySch(id).Tables[0].Rows[0]["Subject"]);

			da.cpOtherManAddUp(id, "2,3");
			SqlCommand others = da.cpOtherManRead(id);
			others.Connection.Open();
			Assert.Equal(new object[] { "2,3" }, PMDatabase.Column(others.ExecuteReader(CommandBehavior.CloseConnection), "OtherMan"));
			da.cpDelOtherMan(id);
			// count(*) comes back boxed as a long, so the expected value is 0L; a boxed int 0
			// would not equal it.
			Assert.Equal(0L, PMDatabase.Scalar("select count(*) from cpotherman where \"SchID\" = @p0", id));
			da.cpSchDel(id);
			Assert.Equal(0, da.cpMySch(id).Tables[0].Rows.Count);
			Assert.Equal(2, da.dropPlacebind().Tables["tablename"].Rows.Count);
			Assert.Equal(3, da.dropTypebind().Tables["tablename"].Rows.Count);

			var notes = new NoteDA();
			// Id 0 adds a note; the existing NoteID passed next updates that same note.
			notes.noteaddup(0, 1, "买票", DateTime.Today);
			object note = notes.noteread(1).Tables["note5"].Rows[0]["NoteID"];
			notes.noteaddup((int)note, 1, "退票", DateTime.Today);
			SqlCommand fill = notes.notefill((int)note);
			fill.Connection.Open();
			Assert.Equal(new object[] { "退票" }, PMDatabase.Column(fill.ExecuteReader(CommandBehavior.CloseConnection), "Content"));
			notes.notedelete((int)note);
			Assert.Equal(0, notes.noteread(1).Tables["note5"].Rows.Count);
		}

		/// <summary>A row as ScheduleDA's UpdateCommand takes it: added, accepted, then edited.</summary>
		static DataRow Modified(ScheduleData data)
		{
			DataTable table = data.Tables[ScheduleData.SCHEDULE_TABLE];
			DataRow row = table.NewRow();
			table.Rows.Add(row);
			// AcceptChanges turns the Added row into Unchanged, so the caller's edits make it
			// Modified; without this call the row would stay Added.
			row.AcceptChanges();
			return row;
		}

		[Fact]
		public void CatalogsGoThroughTheAdapterAndBothLogsAreWrittenReadAndDeleted()
		{
			var catalogs = new CatalogsDB();
			Assert.Equal("系统管理", catalogs.GetTab("sys").Rows[0]["name"]);
			Assert.Equal(3, catalogs.GetCatalogsData().Tables["Table"].Rows.Count);
			var added = new CatalogData();
			// The null first value leaves pkid unset on the new row.
			added.Tables["CatalogData"].Rows.Add(null, "doc", "1", "文档", "d", "doc.aspx");
			Assert.True(catalogs.CreateCatalog(added));
			DataRow stored = new CatalogsDB().GetTabtop("doc").Rows[0];

			var edited = new CatalogData();
			// The same added, accepted, then edited sequence as Modified, keyed by the stored
			// pkid.
			DataRow row = edited.Tables["CatalogData"].Rows.Add(Convert.ToInt16(stored["pkid"]), "doc", "1", "文档", "d", "doc.aspx");
			row.AcceptChanges();
			row["name"] = "文档库";
			Assert.True(new CatalogsDB().UpdateCatalog(edited));
			Assert.Equal("文档库", new CatalogsDB().GetTab("doc").Rows[0]["name"]);
			Assert.True(new CatalogsDB().DeleteCatalog((int)stored["pkid"]));
			// The second delete finds no row and returns false.
			Assert.False(new CatalogsDB().DeleteCatalog((int)stored["pkid"]));

			var log = new LogDB();
			log.WriteOperationLog(new LogData { OperatorID = "1", OperatorName = "系统管理员", OperateTime = "2024-01-02", FuncName = "系统管理", OperationDescription = "登录" });
			DataRow entry = log.ReadOperationLog().Rows[0];
			Assert.Equal("登录", entry["OperationDescription"]);
			log.DelOptLog((int)entry["LogID"]);
			// Zero rows left means the new entry was the only one in the log.
			Assert.Equal(0, log.ReadOperationLog().Rows.Count);

			var logins = new DbManagerLogininfo();
			// The login entry is six strings, with the IP at index 4.
			logins.insertLoginUser(new[] { "admin", "2024-01-02 08:00", "1", "", "127.0.0.1", "" });
			logins.insertLoginUser(new[] { "admin", "2024-01-03 08:00", "1", "", "127.0.0.2", "" });
			DataRow login = logins.Getalllogininfo().Rows[0];
			Assert.Equal("127.0.0.1", login["IP"]);
			logins.dellogininfo(login["LoginID"].ToString());
			DataTable left = logins.Getalllogininfo();
			Assert.Equal(1, left.Rows.Count);
			Assert.Equal("127.0.0.2", left.Rows[0]["IP"]);
			// An instance holds no connection between calls, so more live instances than the pool's 100 connections still read.
			var held = new List<DbManagerLogininfo>();
			for (int i = 0; i <= 100; i++)
				held.Add(new DbManagerLogininfo());
			// held[100] is the 101st live instance.
			Assert.Equal(1, held[100].Getalllogininfo().Rows.Count);
		}
	}
}
