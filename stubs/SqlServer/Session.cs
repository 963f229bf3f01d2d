// Part of the SQL Server stand-in (see Program.cs): one client connection, from PRELOGIN to its requests.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;
using StatementType = Npgsql.StatementType;

namespace SqlServer
{
	/// <summary>
	/// Serves one client connection: Run reads each TDS message, answers PRELOGIN and LOGIN7, then
	/// passes SQL batches and RPC requests to PostgreSQL over the connection that Login opens, and
	/// writes the results back as TDS tokens. Unlike SQL Server, it refuses Windows logins, never
	/// encrypts, and reports every PostgreSQL error as error 50000, class 16.
	/// </summary>
	internal class Session
	{
		class Param
		{
			public string Name;
			public bool Output, Default;
			public TdsType Type;
			public object Value;
		}

		readonly TcpClient client;
		readonly Stream stream;
		readonly NpgsqlConnectionStringBuilder server;
		NpgsqlConnection pg;
		int packetSize = 4096;
		byte packetId;
		bool fmtOnly, browse;

		public Session(TcpClient client, NpgsqlConnectionStringBuilder server)
		{
			this.client = client;
			this.server = server;
			stream = client.GetStream();
		}

		public void Run()
		{
			try
			{
				for(;;)
				{
					byte type;
					bool reset;
					byte[] msg = Receive(out type, out reset);
					if(msg == null)
						break;
					if(reset)
						fmtOnly = browse = false;
					// Only PRELOGIN, LOGIN7, attention, SQL batch and RPC requests are handled
					// here; transaction-manager and bulk-load requests, which SQL Server carries
					// out, get an error instead.
					if(type == 0x12)
						Send(PreLogin());
					else if(type == 0x10)
					{
						if(!Login(msg))
							break;
					}
					else if(type == 0x06)
					{
						var t = new TokenWriter();
						t.Done(TokenWriter.DoneToken, TokenWriter.Attention, 0, 0);
						Send(t.ToArray(0));
					}
					else if(pg == null)
						break;
					else if(type == 0x01)
						Send(Batch(msg));
					else if(type == 0x03)
						Send(Rpc(msg));
					else
					{
						var t = new TokenWriter();
						t.Message(true, 50000, 16, "The SQL Server stand-in does not support TDS request type " + type, "");
						t.Done(TokenWriter.DoneToken, TokenWriter.Error, 0, 0);
						Send(t.ToArray(0));
					}
				}
			}
			catch(IOException)
			{
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(e);
			}
			finally
			{
				if(pg != null)
					pg.Dispose();
				client.Close();
			}
		}

		byte[] ReadExact(int n)
		{
			var b = new byte[n];
			for(int got = 0, r; got < n; got += r)
				if((r = stream.Read(b, got, n - got)) <= 0)
					return null;
			return b;
		}

		/// <summary>Reads one message (its packets up to end-of-message); null at end of stream.</summary>
		byte[] Receive(out byte type, out bool reset)
		{
			var ms = new MemoryStream();
			type = 0;
			reset = false;
			for(;;)
			{
				byte[] h = ReadExact(8);
				if(h == null)
					return null;
				type = h[0];
				reset |= (h[1] & 0x08) != 0;
				byte[] body = ReadExact((h[2] << 8 | h[3]) - 8);
				if(body == null)
					return null;
				ms.Write(body, 0, body.Length);
				if((h[1] & 0x01) != 0)
					return ms.ToArray();
			}
		}

		/// <summary>Sends a tabular-result message in packets of the negotiated size.</summary>
		void Send(byte[] data)
		{
			int chunk = packetSize - 8;
			for(int off = 0; off < data.Length || off == 0; off += chunk)
			{
				int n = Math.Min(chunk, data.Length - off);
				var h = new byte[] { 0x04, (byte)(off + n >= data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, ++packetId, 0 };
				stream.Write(h, 0, 8);
				stream.Write(data, off, n);
				if(n == 0)
					break;
			}
		}

		/// <summary>PRELOGIN answer: version 15.0.2000, encryption not supported, no MARS.</summary>
		static byte[] PreLogin()
		{
			return new byte[] {
				0, 0, 26, 0, 6,  1, 0, 32, 0, 1,  2, 0, 33, 0, 1,  3, 0, 34, 0, 0,  4, 0, 34, 0, 1,  0xFF,
				15, 0, 0x07, 0xD0, 0, 0,  2,  0,  0 };
		}

		static string LoginString(byte[] m, int at, bool password)
		{
			int off = BitConverter.ToUInt16(m, at), len = BitConverter.ToUInt16(m, at + 2) * 2;
			var b = new byte[len];
			Array.Copy(m, off, b, 0, len);
			if(password)
				for(int i = 0; i < len; i++)
				{
					int x = b[i] ^ 0xA5;
					b[i] = (byte)(x << 4 | x >> 4);
				}
			return Encoding.Unicode.GetString(b);
		}

		/// <summary>LOGIN7: opens the PostgreSQL connection with the login's user and password.</summary>
		bool Login(byte[] m)
		{
			int requested = BitConverter.ToInt32(m, 8);
			string user = LoginString(m, 40, false), password = LoginString(m, 44, true), database = LoginString(m, 68, false);
			var t = new TokenWriter();
			try
			{
				if(BitConverter.ToUInt16(m, 80) != 0 || BitConverter.ToInt32(m, 90) != 0)
					throw new NotSupportedException("Windows authentication is not supported by the SQL Server stand-in; use a SQL login.");
				var b = new NpgsqlConnectionStringBuilder(server.ConnectionString);
				b.Username = user;
				b.Password = password;
				b.PersistSecurityInfo = true;
				b.Pooling = false;
				// In SQL Server, master is a real database; here master, or no catalog at all,
				// means the database named in the server's own connection string.
				if(database.Length > 0 && !database.Equals("master", StringComparison.OrdinalIgnoreCase))
					b.Database = database;
				pg = new NpgsqlConnection(b.ConnectionString);
				pg.Open();
			}
			catch(Exception e)
			{
				var pe = e as PostgresException;
				bool noDb = pe != null && pe.SqlState == "3D000";
				t.Message(true, noDb ? 4060 : 18456, 14, (noDb ? "Cannot open database \"" + database + "\" requested by the login. " : "")
					+ "Login failed for user '" + user + "'. " + (pe != null ? pe.MessageText : e.Message), "");
				t.Done(TokenWriter.DoneToken, TokenWriter.Error, 0, 0);
				Send(t.ToArray(0));
				pg = null;
				return false;
			}
			t.EnvChange(1, database.Length > 0 ? database : "master", "master");
			t.EnvChangeCollation();
			t.LoginAck();
			if(requested >= 512 && requested <= 32767)
				t.EnvChange(4, requested.ToString(CultureInfo.InvariantCulture), packetSize.ToString(CultureInfo.InvariantCulture));
			Send(t.ToArray(TokenWriter.DoneToken));
			if(requested >= 512 && requested <= 32767)
				packetSize = requested;
			return true;
		}

		/// <summary>Skips ALL_HEADERS (TDS 7.2+) at the start of a batch or RPC request.</summary>
		static int SkipHeaders(byte[] m)
		{
			return m.Length >= 4 && BitConverter.ToInt32(m, 0) <= m.Length && BitConverter.ToInt32(m, 0) >= 4 ? BitConverter.ToInt32(m, 0) : 0;
		}

		static readonly Regex SetOption = new Regex(@"\bSET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)\b\s*;?", RegexOptions.IgnoreCase);
		static readonly Regex ProcOnly = new Regex(@"^\s*(?:exec(?:ute)?\s+(?<x>))?(?<name>[\w\[\]\.""]+)\s*;?\s*$", RegexOptions.IgnoreCase);

		/// <summary>SQL batch: the text runs on PostgreSQL, split at the SET options SqlClient adds.</summary>
		byte[] Batch(byte[] m)
		{
			int start = SkipHeaders(m);
			string text = Encoding.Unicode.GetString(m, start, m.Length - start);
			var t = new TokenWriter();
			try
			{
				int at = 0;
				foreach(Match o in SetOption.Matches(text + " "))
				{
					Statements(t, text.Substring(at, Math.Min(o.Index, text.Length) - at), null, TokenWriter.DoneToken);
					bool on = o.Groups[2].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
					if(o.Groups[1].Value.Equals("FMTONLY", StringComparison.OrdinalIgnoreCase))
						fmtOnly = on;
					else
						browse = on;
					at = Math.Min(o.Index + o.Length, text.Length);
				}
				Statements(t, text.Substring(at), null, TokenWriter.DoneToken);
			}
			catch(Exception e)
			{
				Fail(t, e, "", TokenWriter.DoneToken);
			}
			return t.ToArray(TokenWriter.DoneToken);
		}

		static void Fail(TokenWriter t, Exception e, string proc, byte done)
		{
			var pe = e as PostgresException;
			t.Message(true, 50000, 16, pe != null ? pe.MessageText : e.Message, proc);
			t.Done(done, TokenWriter.Error, 0, 0);
		}

		/// <summary>
		/// Splits SQL text at the semicolons outside quotes, dollar quotes and comments: each statement runs on its
		/// own, as in SQL Server, so CREATE DATABASE may stand in a batch and a failing statement undoes no other.
		/// </summary>
		static List<string> Split(string sql)
		{
			var list = new List<string>();
			int start = 0;
			for(int i = 0; i < sql.Length; i++)
			{
				char c = sql[i];
				string end = null;
				if(c == '\'' || c == '"')
					end = c.ToString();
				else if(c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
					end = "\n";
				else if(c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
					end = "*/";
				else if(c == '$')
				{
					Match tag = Regex.Match(sql.Substring(i), @"^\$[A-Za-z_]*\$");
					if(tag.Success && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_'))
					{
						end = tag.Value;
						i += end.Length - 1;
					}
				}
				else if(c == ';')
				{
					list.Add(sql.Substring(start, i - start));
					start = i + 1;
				}
				if(end != null)
				{
					int close = sql.IndexOf(end, i + 1, StringComparison.Ordinal);
					i = close < 0 ? sql.Length : close + end.Length - 1;
				}
			}
			list.Add(sql.Substring(start));
			return list.Where(x => x.Trim().Length > 0).ToList();
		}

		/// <summary>Runs SQL text (one or more statements) and writes its results.</summary>
		void Statements(TokenWriter t, string sql, List<Param> parameters, byte done)
		{
			foreach(string statement in Split(sql))
				try
				{
					Statement(t, statement, parameters, done);
				}
				catch(Exception e)
				{
					// As SQL Server does after an error in a statement, the batch goes on with the next one.
					Fail(t, e, "", done);
				}
		}

		void Statement(TokenWriter t, string statement, List<Param> parameters, byte done)
		{
			Match p = ProcOnly.Match(statement);
			if(p.Success && parameters == null && (p.Groups["x"].Success || IsFunction(ProcName(p.Groups["name"].Value))))
			{
				Procedure(t, p.Groups["name"].Value, new List<Param>(), done);
				return;
			}
			using(var cmd = new NpgsqlCommand(statement, pg))
			{
				if(parameters != null)
					foreach(Param a in parameters)
						cmd.Parameters.Add(Untyped(a.Name.TrimStart('@'), a.Value));
				using(NpgsqlDataReader r = cmd.ExecuteReader(fmtOnly ? CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo : CommandBehavior.Default))
				{
					if(r.FieldCount > 0)
					{
						TdsColumn[] cols = Columns(r, Enumerable.Range(0, r.FieldCount).ToList());
						t.ColMetadata(cols, browse || fmtOnly);
						long rows = 0;
						var values = new object[cols.Length];
						while(!fmtOnly && r.Read())
						{
							for(int i = 0; i < cols.Length; i++)
								values[i] = r.IsDBNull(i) ? DBNull.Value : r.GetValue(i);
							t.Row(cols, values);
							rows++;
						}
						t.Done(done, fmtOnly ? (ushort)0 : TokenWriter.Count, TokenWriter.CmdSelect, rows);
					}
					r.Close();
					StatementType type = r.Statements[0].StatementType;
					if(type == StatementType.Insert || type == StatementType.Update || type == StatementType.Delete)
						t.Done(done, TokenWriter.Count, type == StatementType.Insert ? TokenWriter.CmdInsert
							: type == StatementType.Update ? TokenWriter.CmdUpdate : TokenWriter.CmdDelete, r.RecordsAffected);
				}
			}
		}

		/// <summary>A parameter sent as an untyped literal, so PostgreSQL casts it to what the context needs.</summary>
		static NpgsqlParameter Untyped(string name, object v)
		{
			var p = new NpgsqlParameter(name, NpgsqlDbType.Unknown);
			if(v is DBNull)
				p.Value = DBNull.Value;
			else if(v is bool)
				p.Value = (bool)v ? "true" : "false";
			else if(v is DateTime)
				p.Value = ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
			else if(v is byte[])
				p.Value = "\\x" + BitConverter.ToString((byte[])v).Replace("-", "");
			else
				p.Value = Convert.ToString(v, CultureInfo.InvariantCulture);
			return p;
		}

		/// <summary>Column metadata; with browse or FMTONLY on, nullability, key, identity and base table from the catalog.</summary>
		TdsColumn[] Columns(NpgsqlDataReader r, List<int> fields)
		{
			var cols = new TdsColumn[fields.Count];
			var schema = browse || fmtOnly ? r.GetColumnSchema() : null;
			for(int j = 0; j < cols.Length; j++)
			{
				int i = fields[j];
				var c = new TdsColumn { Name = r.GetName(i) };
				int size = 0;
				if(schema != null)
				{
					var s = schema[i];
					size = s.ColumnSize ?? 0;
					c.BaseTable = s.BaseTableName;
					c.BaseColumn = s.BaseColumnName;
					c.Nullable = s.AllowDBNull ?? true;
					c.Identity = s.IsAutoIncrement ?? false;
					c.Key = s.IsKey ?? false;
					c.ReadOnly = c.Identity;
				}
				c.Type = TdsType.ForColumn(r.GetFieldType(i), size);
				cols[j] = c;
			}
			return cols;
		}

		static string ProcName(string name)
		{
			name = name.Split('.').Last().Trim('[', ']', '"');
			return name.ToLowerInvariant();
		}

		bool IsFunction(string name)
		{
			using(var cmd = new NpgsqlCommand("select count(*) from pg_proc where proname = @n", pg))
			{
				cmd.Parameters.AddWithValue("n", name);
				return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
			}
		}

		/// <summary>RPC request: a stored procedure (a PostgreSQL function) or sp_executesql.</summary>
		byte[] Rpc(byte[] m)
		{
			var r = new BinaryReader(new MemoryStream(m), Encoding.Unicode);
			r.BaseStream.Position = SkipHeaders(m);
			var t = new TokenWriter();
			while(r.BaseStream.Position < m.Length)
			{
				int len = r.ReadUInt16();
				// Of the procedures sent by number, only sp_executesql is recognized; SQL Server
				// also runs the others, such as sp_prepexec, which here get an empty name and
				// fail.
				string name = len == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(r.ReadBytes(len * 2));
				r.ReadUInt16();
				var ps = new List<Param>();
				try
				{
					while(r.BaseStream.Position < m.Length && m[r.BaseStream.Position] != 0x80 && m[r.BaseStream.Position] != 0xFF)
					{
						var p = new Param { Name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)) };
						byte status = r.ReadByte();
						p.Output = (status & 1) != 0;
						p.Default = (status & 2) != 0;
						p.Type = TdsType.Read(r);
						p.Value = p.Type.ReadValue(r);
						ps.Add(p);
					}
					if(name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
					{
						string sql = Regex.Replace((string)ps[0].Value, @"\[([^\]]*)\]", b => "\"" + b.Groups[1].Value + "\"");
						Statements(t, sql, ps.Skip(2).Where(p => !p.Default).ToList(), TokenWriter.DoneInProc);
						t.ReturnStatus(0);
						t.Done(TokenWriter.DoneProc, 0, TokenWriter.CmdExecute, 0);
					}
					else
						Procedure(t, name, ps, TokenWriter.DoneInProc);
				}
				catch(Exception e)
				{
					Fail(t, e, name, TokenWriter.DoneProc);
					break;
				}
				if(r.BaseStream.Position < m.Length)
					r.ReadByte();
			}
			return t.ToArray(TokenWriter.DoneProc);
		}

		/// <summary>
		/// Calls the function standing for a stored procedure (the mapping is described in Program.cs): inputs
		/// by name; result columns named like OUTPUT parameters, "return_value" and "rows_affected" are taken
		/// out of the result set.
		/// </summary>
		void Procedure(TokenWriter t, string name, List<Param> ps, byte done)
		{
			var sql = new StringBuilder("select * from \"" + ProcName(name) + "\"(");
			var inputs = ps.Where(p => !p.Output && !p.Default).ToList();
			for(int i = 0; i < inputs.Count; i++)
				sql.Append((i > 0 ? ", " : "") + "\"" + inputs[i].Name.TrimStart('@').ToLowerInvariant() + "\" => @a" + i);
			sql.Append(")");
			var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			using(var cmd = new NpgsqlCommand(sql.ToString(), pg))
			{
				for(int i = 0; i < inputs.Count; i++)
					cmd.Parameters.Add(Untyped("a" + i, inputs[i].Value));
				using(NpgsqlDataReader r = cmd.ExecuteReader(fmtOnly ? CommandBehavior.SchemaOnly : CommandBehavior.Default))
				{
					var keep = new List<int>();
					for(int i = 0; i < r.FieldCount; i++)
					{
						string col = r.GetName(i);
						if(r.GetDataTypeName(i) == "void")
							continue;
						if(col.Equals("return_value", StringComparison.OrdinalIgnoreCase) || col.Equals("rows_affected", StringComparison.OrdinalIgnoreCase)
							|| ps.Any(p => p.Output && p.Name.TrimStart('@').Equals(col, StringComparison.OrdinalIgnoreCase)))
							outputs[col] = DBNull.Value;
						else
							keep.Add(i);
					}
					TdsColumn[] cols = Columns(r, keep);
					if(cols.Length > 0)
						t.ColMetadata(cols, browse || fmtOnly);
					long rows = 0;
					var values = new object[cols.Length];
					while(!fmtOnly && r.Read())
					{
						if(rows == 0)
							foreach(string col in outputs.Keys.ToList())
								outputs[col] = r[col];
						if(cols.Length == 0)
							break;
						for(int i = 0; i < cols.Length; i++)
							values[i] = r.IsDBNull(keep[i]) ? DBNull.Value : r.GetValue(keep[i]);
						t.Row(cols, values);
						rows++;
					}
					if(cols.Length > 0)
						t.Done(done, fmtOnly ? (ushort)0 : TokenWriter.Count, TokenWriter.CmdSelect, rows);
				}
			}
			object v;
			if(outputs.TryGetValue("rows_affected", out v) && !(v is DBNull))
				t.Done(done, TokenWriter.Count, TokenWriter.CmdExecute, Convert.ToInt64(v));
			t.ReturnStatus(outputs.TryGetValue("return_value", out v) && !(v is DBNull) ? Convert.ToInt32(v) : 0);
			for(int i = 0; i < ps.Count; i++)
				if(ps[i].Output)
					t.ReturnValue(i, ps[i].Name, ps[i].Type, outputs.TryGetValue(ps[i].Name.TrimStart('@'), out v) ? v : DBNull.Value);
			if(done == TokenWriter.DoneInProc)
				t.Done(TokenWriter.DoneProc, 0, TokenWriter.CmdExecute, 0);
		}
	}
}
