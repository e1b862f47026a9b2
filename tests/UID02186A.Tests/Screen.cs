using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02186A.Tests
{
	/// <summary>
	/// Loads db/schema.sql and db/seed.sql anew before each test, and runs the screen as its host does.
	/// </summary>
	public abstract class Screen
	{
		static Screen()
		{
			// The test host reads no config of its own; what is read stays, as in the web host.
			AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", typeof(Screen).Assembly.Location + ".config");
			ZZGeneral.DbName();
			new StreamContext(ZZGeneral.DbName());
		}

		protected Screen()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			Sql(File.ReadAllText(Path.Combine(dir, "db", "schema.sql")) + File.ReadAllText(Path.Combine(dir, "db", "seed.sql")));
		}

		protected static void Sql(string sql, params object[] values)
		{
			new StreamContext("UID02186A").Execute(new StreamCommand(sql, values));
		}

		protected static VContexts Row(string sql, params object[] values)
		{
			return VContexts.Row(new StreamContext("UID02186A"), sql, values);
		}

		/// <summary>
		/// The page UID02186AUI renders for a request of the given query string.
		/// </summary>
		protected static string Page(string query)
		{
			StringWriter output = new StringWriter();
			HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/UID02186A.aspx", query), new HttpResponse(output));
			HttpContext.Current = context;
			new UID02186AUI().ProcessRequest(context);
			return output.ToString();
		}

		/// <summary>
		/// A postback of the event with its status after success, from the view status, with more fields.
		/// </summary>
		protected static string Post(string block, string args, string status, string view, string fields = "")
		{
			return Page("ZZLiveBlock=" + block + "&IsPostBack=1&ZZEventArgs=" + args + "&ZZEventStatus=" + status + "&ZZVIEW_STATUS_CODE=" + view + fields);
		}

		protected static string Record(string theme, string name, string attribute, string data)
		{
			return "&Txt_ZNCSSTBM_THEME_CODE=" + theme + "&Txt_ZNCSSTBM_CLASS_NAME=" + name + "&Txt_ZNCSSTBM_Attribute_NAME=" + attribute
				+ "&Txt_ZNCSSTBM_Attribute_DATA=" + HttpUtility.UrlEncode(data);
		}

		/// <summary>
		/// The value of the named input in the page, or null.
		/// </summary>
		protected static string Value(string html, string name)
		{
			Match match = Regex.Match(html, "name=\"" + Regex.Escape(name) + "\" value=\"([^\"]*)\"");
			return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
		}

		protected static string Span(string html, string name)
		{
			Match match = Regex.Match(html, "id=\"" + Regex.Escape(name) + "\">([^<]*)<");
			return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
		}

		protected static int GridRows(string html)
		{
			return Regex.Matches(html, "RETRIEVE:PICKUP").Count;
		}
	}
}
