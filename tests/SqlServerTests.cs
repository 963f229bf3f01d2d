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
	/// <summary>Makes the database of app.config's ConnectionString from data/SqlServerTests.sql, through the SQL Server stand-in.</summary>
	public class SqlServerDatabase
	{
		public const string Master = "Data Source=127.0.0.1;Initial Catalog=master;User ID=pm;Password=pm";

		public SqlServerDatabase()
		{
			// Pooled connections left open to pmtest would stop the drop below.
			SqlConnection.ClearAllPools();
			Run(Master, "drop database if exists pmtest; create database pmtest");
			Run(ConfigurationManager.AppSettings["ConnectionString"],
				File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "SqlServerTests.sql")));
		}

		public static object Run(string connection, string sql)
		{
			using (var cn = new SqlConnection(connection))
			{
				cn.Open();
				// ExecuteScalar returns the first column of the first row, or null when there is
				// none.
				return new SqlCommand(sql, cn).ExecuteScalar();
			}
		}
	}

	/// <summary>
	/// The fixture rebuilds the database once for the whole class, before its first test.
	/// </summary>
	public class SqlServerTests : IClassFixture<SqlServerDatabase>
	{
		[Fact]
		public void EmpRightComesBackInTheOutputParameterAndNoRightGivesMinusOne()
		{
			var check = new CheckEmpRight();
			Assert.Equal(3, check.GetEmpRight(7, "schedule"));
			Assert.Equal(-1, check.GetEmpRight(7, "message"));
		}

		[Fact]
		public void InsertedRoleCountsAsARowAndADuplicateReachesTheCallerAsSqlException()
		{
			var admin = new AdminDB();
			Assert.True(admin.InsertRoleInfo("审核", "checks"));
			// The unique rolename constraint is not caught, so it reaches the caller.
			var e = Assert.Throws<SqlException>(() => admin.InsertRoleInfo("审核", "again"));
			Assert.Contains("roles_rolename_key", e.Message);
			var names = new List<string>();
			using (SqlDataReader r = admin.GetAllRoles())
				while (r.Read())
					names.Add((string)r["rolename"]);
			// The script's role comes first, then the inserted one.
			Assert.Equal(new[] { "manager", "审核" }, names);
		}

		[Fact]
		public void SentMessageTakesItsIdFromTheReturnValueAndGetsAnIndexRowPerRecipient()
		{
			var sent = new DateTime(2024, 5, 6, 7, 8, 9);
			var msg = new MsgCont { SendTo = "Zhao; dept 12", SendToID = "e*9,12", Title = "t", Content = "c", SendTime = sent, Important = true };
			// Person 9 directly, department 12 (persons 7 and 8) through Msg_GetEmpByDep; the rows go in by SqlCommandBuilder.
			new MsgObj().InsertMessage(msg, "发送", 7);
			// The new message is the one with the highest id.
			string id = SqlServerDatabase.Run(ConfigurationManager.AppSettings["ConnectionString"], "select max(messageid) from messages").ToString();

			DataTable rows = new MsgObj().SeeAllMessage(id, "4").Tables["messages"];
			Assert.Equal(3, rows.Rows.Count);
			for (int i = 0; i < 3; i++)
			{
				DataRow row = rows.Rows[i];
				// The index rows come back ordered by recipient: 7 and 8 from the department, then
				// 9.
				Assert.Equal(new[] { 7, 8, 9 }[i], row["ResivePersonID"]);
				Assert.Equal("Li", row["MsgPerson"]);
				Assert.Equal(sent, row["SendDate"]);
				Assert.Equal((short)0, row["SendLevel"]);
				Assert.Equal(true, row["Important"]);
			}
		}

		[Fact]
		public void ProcedureNamedAloneInATextCommandFillsThePlaceList()
		{
			DataTable places = new ScheduleDA().dropPlacebind().Tables["tablename"];
			Assert.Equal(new object[] { "room 1", "room 2" }, new[] { places.Rows[0][0], places.Rows[1][0] });
		}

		[Fact]
		public void CreateDataBaseRunsTheAddScriptThroughOsqlUnderTheGivenName()
		{
			// The folder ends in '/' because the paths below are joined by concatenation.
			string target = Path.Combine(Path.GetTempPath(), "pmsetup-" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(target + "DateBase");
			// <<PMDB>> stands for the database name given to DataBase.
			File.WriteAllText(target + "DateBase/CreateDataBase.sql", "create database <<PMDB>>");
			File.WriteAllText(target + "DateBase/DropDataBase.sql", "drop database <<PMDB>>");
			// count(*) comes back as a long, hence 1L and 0L below.
			string exists = "select count(*) from pg_database where datname = 'pmosqltest'";
			// A database left by a failed run would make the create fail.
			SqlServerDatabase.Run(SqlServerDatabase.Master, "drop database if exists pmosqltest");

			var setup = new DataBase("127.0.0.1", "pmosqltest", "pm", "pm", target);
			Assert.True(setup.CreateDataBase());
			Assert.Equal(1L, SqlServerDatabase.Run(SqlServerDatabase.Master, exists));
			Assert.True(setup.DropDataBase());
			Assert.Equal(0L, SqlServerDatabase.Run(SqlServerDatabase.Master, exists));
			Directory.Delete(target, true);
		}
	}
}
