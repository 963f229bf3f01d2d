// Stands in for osql.exe, SQL Server's command-line query tool, which can't be had here. It takes the arguments
// 007_PMSetup's DataBase builds:
//     osql -S server -d database (-U user -P password | -E) -i "script" -o "output"
// sends the script to the server (the SQL Server stand-in) through System.Data.SqlClient, batch by batch (a line
// holding only GO ends a batch), and writes what comes back (result sets, row counts, errors) to the -o file, or
// to standard output without -o. As osql does, it goes on with the next batch after an error and exits with 0;
// a login that fails exits with 1.
// -E (a trusted connection) logs in as the operating-system user (Environment.UserName) with the password in the
// PGPASSWORD environment variable (empty when unset): the SQL Server stand-in takes no Windows logins, and its
// logins are PostgreSQL roles.
// It is started as "osql.exe" from PATH: scripts/test and scripts/start put its build folder on PATH.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace osql
{
	internal class Program
	{
		static int Main(string[] args)
		{
			string server = "127.0.0.1", database = null, user = null, password = "", input = null, output = null;
			bool trusted = false;
			for(int i = 0; i < args.Length; i++)
			{
				string next = i + 1 < args.Length ? args[i + 1] : "";
				switch(args[i])
				{
					case "-S": server = next; i++; break;
					case "-d": database = next; i++; break;
					case "-U": user = next; i++; break;
					case "-P": password = next; i++; break;
					case "-i": input = next; i++; break;
					case "-o": output = next; i++; break;
					case "-E": trusted = true; break;
				}
			}
			var b = new SqlConnectionStringBuilder { DataSource = server, Pooling = false };
			if(database != null)
				b.InitialCatalog = database;
			b.UserID = trusted || user == null ? Environment.UserName : user;
			b.Password = trusted || user == null ? Environment.GetEnvironmentVariable("PGPASSWORD") ?? "" : password;
			TextWriter w = output != null ? new StreamWriter(output, false) : Console.Out;
			try
			{
				using(var cn = new SqlConnection(b.ConnectionString))
				{
					try
					{
						cn.Open();
					}
					catch(SqlException e)
					{
						Write(w, e);
						return 1;
					}
					string script = input != null ? File.ReadAllText(input) : Console.In.ReadToEnd();
					foreach(string batch in Regex.Split(script, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
						if(batch.Trim().Length > 0)
							Run(cn, batch, w);
				}
			}
			finally
			{
				w.Flush();
				if(output != null)
					w.Close();
			}
			return 0;
		}

		static void Run(SqlConnection cn, string batch, TextWriter w)
		{
			using(var cmd = new SqlCommand(batch, cn) { CommandTimeout = 0 })
			{
				cmd.StatementCompleted += (s, e) => w.WriteLine("(" + e.RecordCount + " row" + (e.RecordCount == 1 ? "" : "s") + " affected)");
				try
				{
					using(SqlDataReader r = cmd.ExecuteReader())
						do
						{
							if(r.FieldCount == 0)
								continue;
							var line = new string[r.FieldCount];
							for(int i = 0; i < line.Length; i++)
								line[i] = r.GetName(i);
							w.WriteLine(" " + string.Join(" ", line));
							for(int i = 0; i < line.Length; i++)
								line[i] = new string('-', Math.Max(1, line[i].Length));
							w.WriteLine(" " + string.Join(" ", line));
							while(r.Read())
							{
								for(int i = 0; i < line.Length; i++)
									line[i] = r.IsDBNull(i) ? "NULL" : Convert.ToString(r.GetValue(i));
								w.WriteLine(" " + string.Join(" ", line));
							}
							w.WriteLine();
						}
						while(r.NextResult());
				}
				catch(SqlException e)
				{
					Write(w, e);
				}
			}
		}

		static void Write(TextWriter w, SqlException e)
		{
			foreach(SqlError x in e.Errors)
				w.WriteLine("Msg " + x.Number + ", Level " + x.Class + ", State " + x.State + ", Server " + x.Server + ", Line " + x.LineNumber
					+ Environment.NewLine + x.Message);
		}
	}
}
