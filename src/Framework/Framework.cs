/*
 * Shared helpers. VContexts is the case-insensitive string map that query rows, request status,
 * settings and panel data all travel in, with a query-string form for hidden fields.
 * LogisticException carries a named error that Window shows on the page. ZZTrace writes to
 * standard error. ZZGeneral reads request values and the configured database name, and
 * Base64-encodes text.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	/// <summary>
	/// Named values, case-insensitive; "" when absent.
	/// </summary>
	public class VContexts : Dictionary<string, string>
	{
		public VContexts() : base(StringComparer.OrdinalIgnoreCase)
		{
		}

		public new string this[string key]
		{
			// An absent or null key yields "" instead of throwing, so callers test for "". The
			// setter stores a null value as "".
			get { string value; return key != null && TryGetValue(key, out value) ? value : ""; }
			set { base[key] = value ?? ""; }
		}

		public string getValue(string key)
		{
			return this[key];
		}

		public int getInteger(string key)
		{
			int value;
			// An absent or unparsable value gives 0 ("12a" gives 0). WebCellsPanel relies on this
			// when no PAGE was posted.
			return int.TryParse(this[key], out value) ? value : 0;
		}

		public bool getBoolean(string key)
		{
			// Only "YES", "Y", "TRUE" and "1" count as true, in any case. Anything else, including
			// "", is false.
			string value = this[key].ToUpper();
			return value == "YES" || value == "Y" || value == "TRUE" || value == "1";
		}

		/// <summary>
		/// The values as a query string, read back by Parse.
		/// </summary>
		public override string ToString()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in this)
			{
				// Keys and values are URL-encoded so '&' and '=' inside them survive Parse. A map
				// holding PAGE 2 and PAGES 5 gives PAGE=2&PAGES=5 (pair order follows the
				// dictionary).
				pairs.Add(HttpUtility.UrlEncode(pair.Key) + "=" + HttpUtility.UrlEncode(pair.Value));
			}
			return string.Join("&", pairs);
		}

		public static VContexts Parse(string text)
		{
			VContexts contexts = new VContexts();
			var values = HttpUtility.ParseQueryString(text ?? "");
			foreach (string key in values.AllKeys)
			{
				// ParseQueryString gives a null key for a part without '=', and such parts are
				// dropped. A repeated key comes back with its values joined by commas.
				if (key != null)
				{
					contexts[key] = values[key];
				}
			}
			return contexts;
		}

		/// <summary>
		/// The rows of a query, each as VContexts by column name.
		/// </summary>
		public static List<VContexts> Rows(StreamContext trans, string sql, params object[] values)
		{
			List<string> names = new List<string>();
			List<VContexts> rows = new List<VContexts>();
			foreach (object[] row in trans.Query(new StreamCommand(sql, values), names))
			{
				VContexts contexts = new VContexts();
				for (int i = 0; i < names.Count; i++)
				{
					// Convert.ToString turns the null that Query returns for a NULL column into
					// "", so a NULL reads the same as an absent column.
					contexts[names[i]] = Convert.ToString(row[i]);
				}
				rows.Add(contexts);
			}
			return rows;
		}

		/// <summary>
		/// The first row of a query, empty when there is none.
		/// </summary>
		public static VContexts Row(StreamContext trans, string sql, params object[] values)
		{
			List<VContexts> rows = Rows(trans, sql, values);
			// All rows are read and only the first is kept, so the query's ORDER BY decides which
			// one. ZZSetting uses ORDER BY LOGON_ID DESC so the user's row wins over the system
			// row.
			return rows.Count == 0 ? new VContexts() : rows[0];
		}
	}

	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		/// <summary>
		/// The message joins name and logistic. Window.Render shows the three public fields, not
		/// this message.
		/// </summary>
		public LogisticException(string name, string logistic, string refx) : base(name + ": " + logistic)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE = "";
		public int Top = 0;
		public VContexts Data = new VContexts();
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string file, string message)
		{
			if (IXLELIN_DEBUG_LOG)
			{
				Console.Error.WriteLine("DEBUG " + file + ": " + message);
			}
		}

		public static void Error(string file, object error)
		{
			Console.Error.WriteLine("ERROR " + file + ": " + error);
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string XRequest(string name)
		{
			// Returns "" outside a request or when the name is in none of the request's
			// collections.
			return HttpContext.Current == null ? "" : HttpContext.Current.Request[name] ?? "";
		}

		static string _DbName;

		public static string DbName()
		{
			// Read on first call and then kept for the process. A missing DbName setting caches
			// "".
			return _DbName ?? (_DbName = ConfigurationManager.AppSettings["DbName"] ?? "");
		}
	}
}
