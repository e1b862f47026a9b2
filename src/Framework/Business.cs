using System;
using System.Collections.Generic;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// Base of the models and of the helpers that work for a user in a transaction.
	/// </summary>
	public class BLogic
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
		public string LOGON_LANG { get; set; } = "";
	}

	/// <summary>
	/// The screen's default of a column (ZZDEFAULT), else the value given.
	/// </summary>
	public class ZZDefault : BLogic
	{
		public string UID_CODE = "";

		public string getDefault(string column, string value)
		{
			VContexts row = VContexts.Row(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
			return row.Count == 0 ? value : row["DEFAULT_VALUE"];
		}
	}

	/// <summary>
	/// The user's security codes and right on a table (ZZDATAAUTH), as conditions on its rows.
	/// </summary>
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME = "";
		public VContexts ACCESS_AUTH = new VContexts();

		VContexts Auth()
		{
			return VContexts.Row(Trans, "SELECT * FROM ZZDATAAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
		}

		public void DataAccessRight()
		{
			ACCESS_AUTH = Auth();
		}

		public void AccessCondition(Condition condition)
		{
			Restrict(condition, false);
		}

		public void UpdateCondition(Condition condition)
		{
			Restrict(condition, true);
		}

		public void DeleteCondition(Condition condition)
		{
			Restrict(condition, true);
		}

		void Restrict(Condition condition, bool right)
		{
			VContexts auth = Auth();
			if (auth.Count == 0)
			{
				return;
			}
			for (int i = 1; i <= 6; i++)
			{
				if (auth["SECURITY_CODE" + i] != "")
				{
					condition.Equals("ZSECURITY_CODE" + i, auth["SECURITY_CODE" + i]);
				}
			}
			if (right)
			{
				condition.LessThan("ZSECURITY_RIGHT", auth.getInteger("SECURITY_RIGHT") + 1);
			}
		}
	}

	/// <summary>
	/// A user's rights on a screen (ZZDOCSRIGHT).
	/// </summary>
	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string uid, string logonId, string right)
		{
			return VContexts.Rows(Trans, "SELECT RIGHT_CODE FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logonId, right).Count > 0;
		}
	}

	/// <summary>
	/// A setting (ZZSETTING): the user's row, else the system row (LOGON_ID ''), else the default.
	/// </summary>
	public class ZZSetting : BLogic
	{
		public bool getBoolean(string code, string value)
		{
			VContexts row = VContexts.Row(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0 AND LOGON_ID IN (@p1, '') ORDER BY LOGON_ID DESC LIMIT 1", code, ZZLOGON_ID);
			return (row.Count == 0 ? value : row["SETTING_VALUE"]).ToUpper() == "YES";
		}
	}

	/// <summary>
	/// Loads a stored query (ZZUSQL) into oZZQLite, Restrict rows at most (0: all).
	/// </summary>
	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE = "";
		public int Restrict = 0;
		public ZZQLite oZZQLite;

		public void Process(string usqlCode)
		{
			VContexts row = VContexts.Row(Trans, "SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", usqlCode);
			oZZQLite = new ZZQLite(row["SQL_TEXT"], Restrict);
		}
	}

	/// <summary>
	/// A stored query with where clauses added; its select list names each column TABLE.COLUMN.
	/// </summary>
	public class ZZQLite
	{
		string _Text;
		int _Restrict;
		List<Condition> _Clauses = new List<Condition>();

		public StreamCommand SQLStatement = new StreamCommand("");
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();

		public ZZQLite(string text, int restrict)
		{
			_Text = text;
			_Restrict = restrict;
			int from = text.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
			foreach (string item in text.Substring(7, Math.Max(from - 7, 0)).Split(','))
			{
				string[] names = item.Trim().Split('.');
				AttributeMappings.Add(new AttributeMapping
				{
					TableName = names.Length > 1 ? names[0] : "",
					ColumnName = names[names.Length - 1],
					Name = names[names.Length - 1]
				});
			}
		}

		/// <summary>
		/// The rows whose column contains the value; with the tag ZZLOOKUP_ANY_COLUMN, whose
		/// columns of the ';'-list any contains it. An empty column or value adds nothing.
		/// </summary>
		public void AddXWhereClause(string tag, string columns, string value)
		{
			if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(value))
			{
				return;
			}
			Condition clause = new Condition(SQLStatement);
			if (tag == "ZZLOOKUP_ANY_COLUMN")
			{
				foreach (string column in columns.Split(';'))
				{
					clause.NewCondition().Expression(column, value);
				}
			}
			else
			{
				clause.Expression(columns, value);
			}
			_Clauses.Add(clause);
		}

		public void Make()
		{
			List<string> where = _Clauses.ConvertAll(clause => "(" + clause.Text() + ")");
			string text = _Text, order = "";
			int at = text.LastIndexOf(" ORDER BY ", StringComparison.OrdinalIgnoreCase);
			if (at >= 0)
			{
				order = text.Substring(at);
				text = text.Substring(0, at);
			}
			if (where.Count > 0)
			{
				text += (text.IndexOf(" WHERE ", StringComparison.OrdinalIgnoreCase) >= 0 ? " AND " : " WHERE ") + string.Join(" AND ", where);
			}
			SQLStatement.Text = text + order + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
		}
	}

	/// <summary>
	/// Rows of named values, each with its PK_DATA.
	/// </summary>
	public class Wxf
	{
		VContexts _Current = new VContexts();
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<VContexts> Rows = new List<VContexts>();

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping mapping)
		{
			Columns.Add(mapping);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Current = new VContexts();
		}

		public object this[string name]
		{
			get { return _Current[name]; }
			set { _Current[name] = Convert.ToString(value); }
		}

		public string PK_DATA
		{
			get { return _Current["PK_DATA"]; }
			set { _Current["PK_DATA"] = value; }
		}

		public void Update()
		{
			Rows.Add(_Current);
		}
	}

	/// <summary>
	/// A column's definition; PK_COLUMN_BIT tells whether it is in its table's primary key.
	/// </summary>
	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT = false;

		public void getDefault(string table, string column)
		{
			PK_COLUMN_BIT = Trans.PrimaryKeys(table).Contains(column.ToLower());
		}
	}

	public class ZZHDKeyLib : BLogic
	{
	}

	/// <summary>
	/// The signed-in users by live block (ZZLIVEBLOCK); an unknown block has no user.
	/// </summary>
	public class XLiveManagement
	{
		static XLiveManagement _Instance = new XLiveManagement();
		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string liveBlock]
		{
			get { return VContexts.Row(new StreamContext(DbName), "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", liveBlock); }
		}
	}

	/// <summary>
	/// The captions of the labels (ZULABELM); a label without one shows its id.
	/// </summary>
	public class ZZCaptions
	{
		VContexts _Captions = new VContexts();
		public string DbName = "";

		public void LoadCaption()
		{
			foreach (VContexts row in VContexts.Rows(new StreamContext(DbName), "SELECT LABEL_ID, LANG_NAME FROM ZULABELM"))
			{
				_Captions[row["LABEL_ID"]] = row["LANG_NAME"];
			}
		}

		public string Caption(string uid, string labelId)
		{
			return _Captions.ContainsKey(labelId) ? _Captions[labelId] : labelId;
		}
	}

	/// <summary>
	/// The screen's custom fields (ZZCDF), by ORDINAL.
	/// </summary>
	public class ZZCDF : BLogic
	{
		public string UID_CODE = "";
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = VContexts.Rows(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	/// <summary>
	/// The screen's field dependencies (ZZDEPEND): DEPEND_NAME is cleared when CONTROL_NAME changes.
	/// </summary>
	public class XDepend : BLogic
	{
		public string UID_CODE = "";
		public List<VContexts> Depends = new List<VContexts>();

		public void Process()
		{
			Depends = VContexts.Rows(Trans, "SELECT CONTROL_NAME, DEPEND_NAME FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
		}
	}

	public class XOption : BLogic
	{
		public string UID_CODE = "";
	}
}

namespace Ixlelin.Framework.Util
{
	public class XConvert : Ixlelin.Framework.Business.BLogic
	{
		public string ToString(string value)
		{
			return value ?? "";
		}

		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss");
		}
	}

	/// <summary>
	/// Splits "a=1|b=2" (each part Base64 when DecodeBase64) into its named values.
	/// </summary>
	public class Spliter
	{
		string _Text;
		VContexts _Values = new VContexts();
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64 = false;

		public Spliter(string text)
		{
			_Text = text ?? "";
		}

		public void Split()
		{
			foreach (string part in _Text.Split(Separator))
			{
				string text = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
				int at = text.IndexOf(Separatorb);
				if (at > 0)
				{
					_Values[text.Substring(0, at)] = text.Substring(at + 1);
				}
			}
		}

		public string this[string name]
		{
			get { return _Values[name]; }
		}
	}
}
