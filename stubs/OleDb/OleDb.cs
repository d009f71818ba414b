// Stand-in for System.Data.OleDb over the site's MS Access (Jet) database, written for this project.
// Mono's OleDb is not implemented and Jet is Windows-only, so these classes (only the members
// PrideRix.Net calls) hand on to SQLite through Mono.Data.Sqlite and give the code Jet's behaviour:
// @name and ? placeholders bound by position (a repeated name is one parameter), "top N" in any
// select, #date# literals in the server's culture, day()/month()/year()/hour(), integers as Int32,
// dates stored in one sortable form, ExecuteScalar null for no row.
// Compiled into the site assembly: these types win over System.Data.dll's (warning CS0436).
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : IDisposable
	{
		internal SqliteConnection inner;

		static OleDbConnection()
		{
			SqliteFunction.RegisterFunction(typeof(JetDay));
			SqliteFunction.RegisterFunction(typeof(JetMonth));
			SqliteFunction.RegisterFunction(typeof(JetYear));
			SqliteFunction.RegisterFunction(typeof(JetHour));
		}

		/// <summary>
		/// Only the Data Source value is read; Provider and every other keyword are ignored. The
		/// real OleDbConnection uses Provider to choose the OLE DB provider.
		/// </summary>
		public OleDbConnection(string connectionString)
		{
			Match m = Regex.Match(connectionString, @"data source=([^;]+)", RegexOptions.IgnoreCase);
			// As in Jet, a reader left open (a page that ends the response before closing it) does not
			// lock out other writers: WAL journal mode (Mono.Data.Sqlite sets the mode at every Open).
			inner = new SqliteConnection("Data Source=" + m.Groups[1].Value.Trim() + ";Version=3;Journal Mode=WAL");
		}

		public void Open() { inner.Open(); }
		public void Close() { inner.Close(); }
		public void Dispose() { inner.Dispose(); }
	}

	public sealed class OleDbParameter
	{
		public string ParameterName;
		public object Value;
		public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
	}

	public sealed class OleDbParameterCollection : IEnumerable
	{
		internal List<OleDbParameter> items = new List<OleDbParameter>();

		public OleDbParameter Add(string name, object value)
		{
			OleDbParameter p = new OleDbParameter(name, value);
			items.Add(p);
			return p;
		}

		/// <summary>
		/// The OleDbType is ignored and the value is left null, whereas the real Add gives the new
		/// parameter that type.
		/// </summary>
		public OleDbParameter Add(string name, OleDbType type) { return Add(name, (object)null); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public sealed class OleDbCommand : IDisposable
	{
		OleDbConnection connection;
		string text;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string cmdText, OleDbConnection conn) { text = cmdText; connection = conn; }

		static readonly Regex DateText = new Regex(@"^\s*\d{4}[-/.]\d{1,2}[-/.]\d{1,2}(\s+\d{1,2}:\d{1,2}(:\d{1,2})?)?\s*$");
		static readonly Regex Top = new Regex(@"\bselect\s+(distinct\s+)?top\s+(\d+)\s+", RegexOptions.IgnoreCase);

		internal static string DbDate(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

		// Jet SQL to SQLite: literals are set aside, then #date#, placeholders and top N are rewritten.
		SqliteCommand Build()
		{
			List<string> literals = new List<string>();
			string sql = Regex.Replace(text, @"'(?:[^']|'')*'", delegate(Match m) { literals.Add(m.Value); return "\u0001" + (literals.Count - 1) + "\u0001"; });
			sql = Regex.Replace(sql, @"#([^#]+)#", delegate(Match m) { literals.Add("'" + DbDate(DateTime.Parse(m.Groups[1].Value, CultureInfo.CurrentCulture)) + "'"); return "\u0001" + (literals.Count - 1) + "\u0001"; });
			// Jet binds by position: the n-th distinct name takes the n-th parameter.
			List<string> names = new List<string>();
			List<int> order = new List<int>();
			sql = Regex.Replace(sql, @"@\w+|\?", delegate(Match m)
			{
				string name = m.Value == "?" ? "?" + names.Count : m.Value.ToLowerInvariant();
				if (!names.Contains(name)) names.Add(name);
				order.Add(names.IndexOf(name));
				return "?";
			});
			for (Match t = Top.Match(sql); t.Success; t = Top.Match(sql))
			{
				int depth = 0, end = t.Index + t.Length;
				while (end < sql.Length && depth >= 0)
				{
					if (sql[end] == '(') depth++;
					if (sql[end] == ')') depth--;
					if (depth >= 0) end++;
				}
				sql = sql.Substring(0, end) + " limit " + t.Groups[2].Value + sql.Substring(end);
				sql = sql.Substring(0, t.Index) + "select " + t.Groups[1].Value + sql.Substring(t.Index + t.Length);
			}
			sql = Regex.Replace(sql, "\u0001(\\d+)\u0001", delegate(Match m) { return literals[int.Parse(m.Groups[1].Value)]; });

			SqliteCommand cmd = new SqliteCommand(sql, connection.inner);
			foreach (int i in order)
				cmd.Parameters.Add(new SqliteParameter(null, i < Parameters.items.Count ? ToDb(Parameters.items[i].Value) : DBNull.Value));
			return cmd;
		}

		static object ToDb(object v)
		{
			if (v == null) return DBNull.Value;
			if (v is DateTime) return DbDate((DateTime)v);
			if (v is bool) return (bool)v ? 1 : 0;
			string s = v as string;
			if (s != null && DateText.IsMatch(s)) return DbDate(DateTime.Parse(s, CultureInfo.InvariantCulture));
			if (s == "True" || s == "False") return s == "True" ? 1 : 0;
			return v;
		}

		public int ExecuteNonQuery() { using (SqliteCommand c = Build()) return c.ExecuteNonQuery(); }

		public object ExecuteScalar()
		{
			using (OleDbDataReader r = ExecuteReader())
				return r.Read() ? r.GetValue(0) : null;
		}

		public OleDbDataReader ExecuteReader() { return new OleDbDataReader(Build().ExecuteReader()); }
		public void Dispose() { }
	}

	public sealed class OleDbDataReader : DbDataReader
	{
		SqliteDataReader inner;
		internal OleDbDataReader(SqliteDataReader r) { inner = r; }

		// Jet's Long: every integer comes back as Int32.
		internal static object Jet(object v)
		{
			if (v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue) return (int)(long)v;
			return v;
		}

		public override object GetValue(int i) { return Jet(inner.GetValue(i)); }
		public override Type GetFieldType(int i) { Type t = inner.GetFieldType(i); return t == typeof(long) ? typeof(int) : t; }
		public override object this[int i] { get { return GetValue(i); } }
		public override object this[string name] { get { return GetValue(inner.GetOrdinal(name)); } }
		public override bool Read() { return inner.Read(); }
		public override void Close() { inner.Close(); }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override string GetName(int i) { return inner.GetName(i); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
		public override int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
		public override string GetString(int i) { return Convert.ToString(GetValue(i)); }
		public override DateTime GetDateTime(int i) { return Convert.ToDateTime(GetValue(i)); }
		public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
		public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++) values[i] = GetValue(i);
			return n;
		}
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override int Depth { get { return 0; } }
		/// <summary>
		/// Always false in this stub, so a batch yields only its first result set; the real reader
		/// moves on to the next one.
		/// </summary>
		public override bool NextResult() { return false; }
		public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
		public override byte GetByte(int i) { return Convert.ToByte(GetValue(i)); }
		public override long GetBytes(int i, long o, byte[] b, int bo, int l) { return inner.GetBytes(i, o, b, bo, l); }
		public override char GetChar(int i) { return Convert.ToChar(GetValue(i)); }
		public override long GetChars(int i, long o, char[] b, int bo, int l) { return inner.GetChars(i, o, b, bo, l); }
		public override decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i)); }
		public override double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
		public override float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
		public override Guid GetGuid(int i) { return inner.GetGuid(i); }
		public override short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
		public override long GetInt64(int i) { return Convert.ToInt64(GetValue(i)); }
	}

	public sealed class OleDbDataAdapter : IDisposable
	{
		public OleDbCommand SelectCommand;
		public OleDbDataAdapter(OleDbCommand cmd) { SelectCommand = cmd; }
		public OleDbDataAdapter(string sql, OleDbConnection conn) { SelectCommand = new OleDbCommand(sql, conn); }

		public int Fill(DataSet ds) { return Fill(ds, 0, int.MaxValue, "Table"); }

		/// <summary>
		/// A max of 0 adds no rows here, while the real Fill treats a maxRecords of 0 as no limit.
		/// </summary>
		public int Fill(DataSet ds, int start, int max, string table)
		{
			DataTable dt = ds.Tables.Contains(table) ? ds.Tables[table] : ds.Tables.Add(table);
			int n = 0;
			using (OleDbDataReader r = SelectCommand.ExecuteReader())
			{
				if (dt.Columns.Count == 0)
					for (int i = 0; i < r.FieldCount; i++)
					{
						// as the DataAdapter does, a repeated column name gets a number: Author, Author1, ...
						string name = r.GetName(i), unique = name;
						for (int k = 1; dt.Columns.Contains(unique); k++) unique = name + k;
						// Every column is typed object here, unlike the real adapter, which gives
						// each column the reader's field type.
						dt.Columns.Add(unique, typeof(object));
					}
				for (int row = 0; n < max && r.Read(); row++)
				{
					if (row < start) continue;
					object[] values = new object[r.FieldCount];
					r.GetValues(values);
					dt.Rows.Add(values);
					n++;
				}
			}
			return n;
		}

		public void Dispose() { }
	}

	public abstract class JetDatePart : SqliteFunction
	{
		protected abstract int Part(DateTime d);
		public override object Invoke(object[] args)
		{
			if (args[0] == null || args[0] is DBNull) return null;
			return Part(Convert.ToDateTime(args[0], CultureInfo.InvariantCulture));
		}
	}

	[SqliteFunction(Name = "day", Arguments = 1, FuncType = FunctionType.Scalar)]
	public sealed class JetDay : JetDatePart { protected override int Part(DateTime d) { return d.Day; } }

	[SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
	public sealed class JetMonth : JetDatePart { protected override int Part(DateTime d) { return d.Month; } }

	[SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
	public sealed class JetYear : JetDatePart { protected override int Part(DateTime d) { return d.Year; } }

	[SqliteFunction(Name = "hour", Arguments = 1, FuncType = FunctionType.Scalar)]
	public sealed class JetHour : JetDatePart { protected override int Part(DateTime d) { return d.Hour; } }
}
