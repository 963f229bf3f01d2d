// Part of the SQL Server stand-in (see Program.cs): TDS 7.4 data types and the tokens the stand-in writes.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServer
{
	/// <summary>A TDS TYPE_INFO: the type byte and its length, precision, scale and collation.</summary>
	internal class TdsType
	{
		public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DateTimeN = 0x6F, MoneyN = 0x6E, DecimalN = 0x6A,
			NumericN = 0x6C, Guid = 0x24, DateN = 0x28, VarChar = 0xA7, Char = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
			VarBinary = 0xA5, Binary = 0xAD, Text = 0x23, NText = 0x63, Image = 0x22;

		// Chinese_PRC_CI_AS: LCID 0x0804 (code page 936), case-insensitive, sort id 0.
		public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

		public byte Type;
		public int MaxLen;
		public byte Precision, Scale;
		public byte[] Coll;

		public TdsType(byte type, int maxLen)
		{
			Type = type;
			MaxLen = maxLen;
			// Every character column gets this one fixed collation, and the collation change sent
			// at login uses it too, where a real server takes the collation from the column or the
			// database.
			if(IsChar)
				Coll = Collation;
		}

		public bool IsChar { get { return Type == VarChar || Type == Char || Type == NVarChar || Type == NChar || Type == Text || Type == NText; } }
		public bool IsUnicode { get { return Type == NVarChar || Type == NChar || Type == NText; } }
		bool IsShortLen { get { return IsChar && !IsLong || Type == VarBinary || Type == Binary; } }
		bool IsLong { get { return Type == Text || Type == NText || Type == Image; } }
		bool IsPlp { get { return IsShortLen && MaxLen == 0xFFFF; } }

		/// <summary>Code page of a collation: the sort id's (SQL collations, all Latin1) or the LCID's.</summary>
		Encoding Encoding
		{
			get
			{
				if(IsUnicode)
					return Encoding.Unicode;
				if(Coll[4] != 0)
					return Encoding.GetEncoding(1252);
				int lcid = Coll[0] | Coll[1] << 8 | (Coll[2] & 0x0F) << 16;
				return Encoding.GetEncoding(new CultureInfo(lcid).TextInfo.ANSICodePage);
			}
		}

		public static TdsType Read(BinaryReader r)
		{
			var t = new TdsType(r.ReadByte(), 0);
			switch(t.Type)
			{
				case IntN: case BitN: case FltN: case DateTimeN: case MoneyN: case Guid:
					t.MaxLen = r.ReadByte();
					break;
				case DecimalN: case NumericN:
					t.MaxLen = r.ReadByte();
					t.Precision = r.ReadByte();
					t.Scale = r.ReadByte();
					break;
				case DateN:
					break;
				case VarChar: case Char: case NVarChar: case NChar: case VarBinary: case Binary:
					t.MaxLen = r.ReadUInt16();
					break;
				case Text: case NText: case Image:
					t.MaxLen = r.ReadInt32();
					break;
				default:
					// Type bytes outside this list throw here, for example time, datetime2,
					// datetimeoffset and xml, although TDS 7.4 defines them and a real server
					// accepts them as parameters.
					throw new NotSupportedException("TDS type 0x" + t.Type.ToString("X2") + " is not supported by the stand-in");
			}
			t.Coll = t.IsChar ? r.ReadBytes(5) : null;
			return t;
		}

		public void Write(BinaryWriter w)
		{
			w.Write(Type);
			if(IsShortLen)
				w.Write((ushort)MaxLen);
			else if(IsLong)
				w.Write(MaxLen);
			else if(Type != DateN)
				w.Write((byte)MaxLen);
			if(Type == DecimalN || Type == NumericN)
			{
				w.Write(Precision);
				w.Write(Scale);
			}
			if(IsChar)
				w.Write(Coll);
		}

		/// <summary>Reads a value of this type (an RPC parameter); DBNull for NULL.</summary>
		public object ReadValue(BinaryReader r)
		{
			byte[] b;
			if(IsPlp)
			{
				ulong total = r.ReadUInt64();
				if(total == ulong.MaxValue)
					return DBNull.Value;
				var ms = new MemoryStream();
				for(uint n; (n = r.ReadUInt32()) != 0; )
					ms.Write(r.ReadBytes((int)n), 0, (int)n);
				b = ms.ToArray();
			}
			else
			{
				int len = IsShortLen ? r.ReadUInt16() : IsLong ? r.ReadInt32() : r.ReadByte();
				if(IsShortLen && len == 0xFFFF || IsLong && len == -1 || !IsShortLen && !IsLong && len == 0)
					return DBNull.Value;
				b = r.ReadBytes(len);
			}
			switch(Type)
			{
				case IntN:
					return b.Length == 1 ? (object)b[0] : b.Length == 2 ? (object)BitConverter.ToInt16(b, 0)
						: b.Length == 4 ? (object)BitConverter.ToInt32(b, 0) : BitConverter.ToInt64(b, 0);
				case BitN:
					return b[0] != 0;
				case FltN:
					return b.Length == 4 ? (object)BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
				case DateTimeN:
					if(b.Length == 4)
						return Epoch.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
					return Epoch.AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * 100000m / 3));
				case MoneyN:
					return (b.Length == 4 ? BitConverter.ToInt32(b, 0) : (long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
				case DecimalN: case NumericN:
					decimal d = 0;
					for(int i = b.Length - 1; i > 0; i--)
						d = d * 256 + b[i];
					for(int i = 0; i < Scale; i++)
						d /= 10;
					return b[0] == 1 ? d : -d;
				case Guid:
					return new Guid(b);
				case DateN:
					return DateTime.MinValue.AddDays(b[0] | b[1] << 8 | b[2] << 16);
				case VarBinary: case Binary: case Image:
					return b;
				default:
					return Encoding.GetString(b);
			}
		}

		static readonly DateTime Epoch = new DateTime(1900, 1, 1);

		/// <summary>Writes a value (a result column or an OUTPUT parameter) as this type.</summary>
		public void WriteValue(BinaryWriter w, object v)
		{
			bool isNull = v == null || v is DBNull;
			byte[] b = null;
			if(!isNull)
			{
				switch(Type)
				{
					case IntN:
						long l = Convert.ToInt64(v, CultureInfo.InvariantCulture);
						b = MaxLen == 1 ? new[] { (byte)l } : MaxLen == 2 ? BitConverter.GetBytes((short)l)
							: MaxLen == 4 ? BitConverter.GetBytes((int)l) : BitConverter.GetBytes(l);
						break;
					case BitN:
						b = new[] { (byte)(Convert.ToBoolean(v, CultureInfo.InvariantCulture) ? 1 : 0) };
						break;
					case FltN:
						double f = Convert.ToDouble(v, CultureInfo.InvariantCulture);
						b = MaxLen == 4 ? BitConverter.GetBytes((float)f) : BitConverter.GetBytes(f);
						break;
					case DateTimeN:
						DateTime t = Convert.ToDateTime(v, CultureInfo.InvariantCulture);
						long ticks = (long)Math.Round(t.TimeOfDay.Ticks * 3m / 100000m);
						int days = (t.Date - Epoch).Days;
						if(ticks >= 25920000)
						{
							days++;
							ticks = 0;
						}
						b = new byte[8];
						BitConverter.GetBytes(days).CopyTo(b, 0);
						BitConverter.GetBytes((uint)ticks).CopyTo(b, 4);
						break;
					case VarBinary: case Binary:
						b = (byte[])v;
						break;
					default:
						// Only integer, bit, float, datetime, binary and character values can be
						// written; money, decimal, numeric, guid and date values throw here,
						// although a real server returns all of them.
						if(!IsChar)
							throw new NotSupportedException("the stand-in returns no values of TDS type 0x" + Type.ToString("X2"));
						b = Encoding.GetBytes(v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture));
						break;
				}
			}
			if(IsPlp)
			{
				w.Write(isNull ? ulong.MaxValue : (ulong)b.Length);
				if(!isNull && b.Length > 0)
				{
					w.Write(b.Length);
					w.Write(b);
				}
				if(!isNull)
					w.Write(0);
			}
			else if(IsShortLen)
			{
				if(b != null && b.Length > MaxLen)
					Array.Resize(ref b, MaxLen);
				w.Write(isNull ? (ushort)0xFFFF : (ushort)b.Length);
			}
			else
				w.Write(isNull ? (byte)0 : (byte)b.Length);
			if(!isNull && !IsPlp)
				w.Write(b);
		}

		/// <summary>The TDS type a PostgreSQL result column of this CLR type is sent as (size: characters, 0 = unbounded).</summary>
		public static TdsType ForColumn(Type clr, int size)
		{
			switch(System.Type.GetTypeCode(clr))
			{
				case TypeCode.Byte: return new TdsType(IntN, 1);
				case TypeCode.Int16: return new TdsType(IntN, 2);
				case TypeCode.Int32: return new TdsType(IntN, 4);
				case TypeCode.Int64: return new TdsType(IntN, 8);
				case TypeCode.Boolean: return new TdsType(BitN, 1);
				case TypeCode.Single: return new TdsType(FltN, 4);
				// Decimal results go out as an 8-byte float, so digits beyond a double's precision
				// are lost; a real server sends a decimal column as DECIMALN with its precision
				// and scale.
				case TypeCode.Double: case TypeCode.Decimal: return new TdsType(FltN, 8);
				case TypeCode.DateTime: return new TdsType(DateTimeN, 8);
			}
			if(clr == typeof(byte[]))
				return new TdsType(VarBinary, 0xFFFF);
			return new TdsType(NVarChar, size > 0 && size <= 4000 ? size * 2 : 0xFFFF);
		}
	}

	/// <summary>One column of a result: name, type, and what COLMETADATA / COLINFO say of it.</summary>
	internal class TdsColumn
	{
		public string Name, BaseTable, BaseColumn;
		public TdsType Type;
		public bool Nullable = true, Identity, Key, ReadOnly;
	}

	/// <summary>Builds a token stream (one server message).</summary>
	internal class TokenWriter
	{
		public readonly MemoryStream Stream = new MemoryStream();
		public readonly BinaryWriter W;
		// A DONE-type token is held back until it is known whether more follows (DONE_MORE).
		byte pendingDone;
		ushort pendingStatus, pendingCmd;
		long pendingCount;

		public const ushort More = 0x01, Error = 0x02, Count = 0x10, Attention = 0x20;
		public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5, CmdExecute = 0xE0;
		public const byte DoneToken = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

		public TokenWriter()
		{
			W = new BinaryWriter(Stream, Encoding.Unicode);
		}

		public void BVarChar(string s)
		{
			s = s ?? "";
			W.Write((byte)s.Length);
			W.Write(Encoding.Unicode.GetBytes(s));
		}

		public void USVarChar(string s)
		{
			W.Write((ushort)s.Length);
			W.Write(Encoding.Unicode.GetBytes(s));
		}

		/// <summary>Starts a token with a ushort length; returns where the length goes.</summary>
		long Begin(byte token)
		{
			Flush(true);
			W.Write(token);
			W.Write((ushort)0);
			return Stream.Position;
		}

		void End(long start)
		{
			long end = Stream.Position;
			Stream.Position = start - 2;
			W.Write((ushort)(end - start));
			Stream.Position = end;
		}

		public void Token(byte token)
		{
			Flush(true);
			W.Write(token);
		}

		public void EnvChange(byte type, string newValue, string oldValue)
		{
			long p = Begin(0xE3);
			W.Write(type);
			BVarChar(newValue);
			BVarChar(oldValue);
			End(p);
		}

		public void EnvChangeCollation()
		{
			long p = Begin(0xE3);
			W.Write((byte)7);
			W.Write((byte)5);
			W.Write(TdsType.Collation);
			W.Write((byte)0);
			End(p);
		}

		public void LoginAck()
		{
			long p = Begin(0xAD);
			W.Write((byte)1);
			W.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			BVarChar("Microsoft SQL Server");
			W.Write(new byte[] { 15, 0, 0x07, 0xD0 });
			End(p);
		}

		public void Message(bool error, int number, byte cls, string text, string proc)
		{
			long p = Begin(error ? (byte)0xAA : (byte)0xAB);
			W.Write(number);
			W.Write((byte)1);
			W.Write(cls);
			USVarChar(text.Length > 32000 ? text.Substring(0, 32000) : text);
			BVarChar("127.0.0.1");
			BVarChar(proc);
			W.Write(1);
			End(p);
		}

		public void ColMetadata(TdsColumn[] cols, bool browse)
		{
			Token(0x81);
			W.Write((ushort)cols.Length);
			foreach(TdsColumn c in cols)
			{
				W.Write(0);
				W.Write((ushort)((c.Nullable ? 1 : 0) | (c.ReadOnly ? 0 : 0x08) | (c.Identity ? 0x10 : 0)));
				c.Type.Write(W);
				BVarChar(c.Name);
			}
			if(!browse)
				return;
			// Browse-mode information: TABNAME lists the base tables, COLINFO ties each column to one.
			var tables = new System.Collections.Generic.List<string>();
			foreach(TdsColumn c in cols)
				if(c.BaseTable != null && !tables.Contains(c.BaseTable))
					tables.Add(c.BaseTable);
			long p = Begin(0xA4);
			foreach(string t in tables)
			{
				W.Write((byte)1);
				USVarChar(t);
			}
			End(p);
			p = Begin(0xA5);
			for(int i = 0; i < cols.Length; i++)
			{
				TdsColumn c = cols[i];
				bool renamed = c.BaseColumn != null && c.BaseColumn != c.Name;
				W.Write((byte)(i + 1));
				W.Write((byte)(tables.IndexOf(c.BaseTable) + 1));
				W.Write((byte)((c.BaseTable == null ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (renamed ? 0x20 : 0)));
				if(renamed)
					BVarChar(c.BaseColumn);
			}
			End(p);
		}

		public void Row(TdsColumn[] cols, object[] values)
		{
			Token(0xD1);
			for(int i = 0; i < cols.Length; i++)
				cols[i].Type.WriteValue(W, values[i]);
		}

		public void ReturnStatus(int value)
		{
			Token(0x79);
			W.Write(value);
		}

		public void ReturnValue(int ordinal, string name, TdsType type, object value)
		{
			Token(0xAC);
			W.Write((ushort)ordinal);
			BVarChar(name);
			W.Write((byte)1);
			W.Write(0);
			W.Write((ushort)1);
			type.Write(W);
			type.WriteValue(W, value);
		}

		public void Done(byte token, ushort status, ushort cmd, long count)
		{
			Flush(true);
			pendingDone = token;
			pendingStatus = status;
			pendingCmd = cmd;
			pendingCount = count;
		}

		/// <summary>Writes the held DONE token, with DONE_MORE when more tokens follow.</summary>
		public void Flush(bool more)
		{
			if(pendingDone == 0)
				return;
			W.Write(pendingDone);
			W.Write((ushort)(pendingStatus | (more ? More : 0)));
			W.Write(pendingCmd);
			W.Write(pendingCount);
			pendingDone = 0;
		}

		public byte[] ToArray(byte finalDone)
		{
			if(pendingDone == 0)
				Done(finalDone, 0, 0, 0);
			Flush(false);
			return Stream.ToArray();
		}
	}
}
