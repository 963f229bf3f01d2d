// Stands in for Microsoft SQL Server, which can't be had here: a TDS 7.4 server on 127.0.0.1 that runs what
// Mono's System.Data.SqlClient sends on PostgreSQL, through Npgsql. Every result comes from PostgreSQL.
//
//   mono SqlServer.exe [port, default 1433] [Npgsql connection string of the PostgreSQL server,
//                       default "Host=127.0.0.1;Port=5432;Database=postgres"]
//
// Login: a SQL login's user name and password are checked by PostgreSQL (the same role and password).
// Initial Catalog names the PostgreSQL database; "master" (or none) is the server's default database, where
// CREATE/DROP DATABASE run. Windows (trusted) logins are refused. No encryption.
//
// SQL batches: the text runs on PostgreSQL as it is (so scripts are PostgreSQL's dialect); its statements (split
// at semicolons outside quotes and comments) run one by one, each committed on its own; after one fails the
// batch goes on, as in SQL Server. "SET FMTONLY ON|OFF" and "SET NO_BROWSETABLE ON|OFF", which SqlClient adds for
// FillSchema, GetSchemaTable and SqlCommandBuilder, are taken by the stand-in: under FMTONLY only the column
// metadata comes back, under NO_BROWSETABLE (and FMTONLY) also each column's base table, key, identity and
// nullability. A statement that is only the name of a function ("name" or "exec name") runs it as a procedure.
//
// Stored procedures are PostgreSQL functions, called as
//     select * from "name"("param" => value, ...)
// - name and parameter names lower-cased (PostgreSQL folds unquoted names so), without schema, brackets, '@';
// - every input parameter is passed by name, as an untyped literal, so PostgreSQL casts it to the function's
//   parameter type; OUTPUT parameters are not passed, nor those SqlClient sends as DEFAULT (Value null), so
//   the function's default applies;
// - a result column named like an OUTPUT parameter comes back as that parameter (its value in the first row,
//   NULL without rows); a column "return_value" is the RETURN status (what a ReturnValue parameter gets, 0
//   without it); a column "rows_affected" is the count ExecuteNonQuery returns (-1 without it);
// - the other columns, if any, are the procedure's result set (a function returning void has none).
// For example: create function sysGetEmpRight(empid int, funcname varchar, out userright int) ...
// sp_executesql (SqlCommandBuilder's commands, text commands with parameters) runs its statement with its
// @parameters; [bracketed] names become "quoted" names of the same case (the case the column metadata gave).
//
// Errors reach the client as ERROR tokens (number 50000, class 16) with PostgreSQL's message, so SqlClient
// throws SqlException. Result columns: smallint/int/bigint, bit (boolean), real/float (also numeric),
// datetime (timestamp, date), varbinary (bytea), nvarchar (everything else). Collation Chinese_PRC_CI_AS.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Npgsql;

namespace SqlServer
{
	internal class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
			var server = new NpgsqlConnectionStringBuilder(args.Length > 1 ? args[1] : "Host=127.0.0.1;Port=5432;Database=postgres");
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
			for(;;)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(new Session(client, server).Run) { IsBackground = true }.Start();
			}
		}
	}
}
