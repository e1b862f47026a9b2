/*
 * Renders screens as HTML inside one form that posts back to itself. BaseAction is the handler: it
 * runs OnInit, maps the posted event string to a virtual handler, then renders. Window builds the
 * page from the panel store, lookup bar, toolbar, XForm controls and the WebCellsPanel grid, and
 * writes the status fields back as hidden inputs so the next post carries them. The page script
 * ZZPost fills ZZEventArgs, ZZEventStatus and ZZEventOpts and submits, which is how buttons, grid
 * rows and searches reach Process on the next request. Business classes supply the rows:
 * ZZSQLStatement and ZZQLite for the grid, ZZCOLUMN for key columns, ZZCaptions for labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The screen's HTTP handler: OnInit, Process (the event dispatch), then Render.
	/// </summary>
	public class BaseAction : IHttpHandler
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string ZZVIEW_STATUS_CODE { get; set; } = "";

		public bool IsReusable
		{
			// False, so a new handler is created for each request; its properties hold one
			// request's state.
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			// OnInit reads the request before Process dispatches, and Render runs last so it shows
			// what the handlers left.
			OnInit(context);
			Process();
			HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output);
			Render(writer);
			writer.Flush();
		}

		public virtual void OnInit(HttpContext context)
		{
		}

		/// <summary>
		/// RETRIEVE:code, DEFAULT, SAVE (by the view status), DELETE, USERDEF:action:code.
		/// </summary>
		public virtual void Process()
		{
			// "USERDEF:PRINT:A1" calls OnUserDef("PRINT", "A1"), and "RETRIEVE" with no colon
			// calls OnRetrieve(""). An empty or unknown first part does nothing, and parts beyond
			// those a case reads are ignored.
			string[] args = (ZZEventArgs ?? "").Split(':');
			switch (args[0])
			{
				case "RETRIEVE":
					OnRetrieve(args.Length > 1 ? args[1] : "");
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "SAVE":
					// SAVE under any other view status, "" included, calls no handler.
					if (ZZVIEW_STATUS_CODE == "ADDNEW")
					{
						OnAddNew();
					}
					else if (ZZVIEW_STATUS_CODE == "UPDATE")
					{
						OnUpdate();
					}
					break;
				case "DELETE":
					OnDelete();
					break;
				case "USERDEF":
					OnUserDef(args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "");
					break;
			}
		}

		public virtual void Render(HtmlTextWriter writer)
		{
		}

		public virtual void OnRetrieve(string code)
		{
		}

		public virtual void OnDefault()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnAddNew()
		{
		}

		public virtual void OnDelete()
		{
		}

		public virtual void OnUserDef(string action, string code)
		{
		}
	}

	/// <summary>
	/// The page's status fields, read from the request ("" when absent).
	/// </summary>
	public class XStatus : VContexts
	{
		/// <summary>
		/// Status fields each page writes out and reads back in this order. Window.Render clears
		/// ZZEventArgs, ZZEventOpts and ZZEventStatus when writing them, so a reload does not
		/// repeat the last event.
		/// </summary>
		public static readonly string[] Fields = { "ZZLiveBlock", "LOGON_LANG", "ZZEventArgs", "ZZEventOpts", "ZZEventStatus",
			"ZZEventStage", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack", "ZZXUID_CODE", "ZZUSQL_CODE" };

		public void OnInit(HttpContext context)
		{
			foreach (string field in Fields)
			{
				// A field missing from the request is stored as "" by VContexts' setter.
				this[field] = context.Request[field];
			}
		}
	}

	public class AComponent
	{
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public string STATUS_CODE = "";
		public int Length, Height, Decimal_Point, Index;
		public int COLSPAN = 1, ROWSPAN = 1;
		public bool Compulsory, NEW_LINE, NEW_CELL, LINE_REVEAL;

		/// <summary>
		/// Whether the view status is one of the comma-separated status codes.
		/// </summary>
		public static bool Editable(string statusCodes, string viewStatus)
		{
			// Exact match against each comma-separated code, with no trimming. "ADDNEW,UPDATE"
			// with "UPDATE" is true, "ADDNEW, UPDATE" is not, and an empty view status is never
			// editable.
			return viewStatus != "" && Array.IndexOf(statusCodes.Split(','), viewStatus) >= 0;
		}

		public static string Encode(string text)
		{
			// Escapes text for a double-quoted attribute; null becomes "".
			return HttpUtility.HtmlAttributeEncode(text ?? "");
		}

		protected virtual string Attributes(bool editable)
		{
			// Subclasses supply the type and extra attributes. The editable flag lets them add
			// handlers only where the user can edit.
			return "type=\"text\"";
		}

		/// <summary>
		/// The control's input: editable in its statuses, read-only (still posted) otherwise.
		/// </summary>
		public virtual string Html(string viewStatus)
		{
			// Every form of the input carries name and value, so read-only values are still posted
			// and Window.OnInit reads them back.
			string value = " name=\"" + Name + "\" value=\"" + Encode(Text) + "\"";
			if (STATUS_CODE == "HIDDEN")
			{
				return "<input type=\"hidden\"" + value + ">";
			}
			bool editable = Editable(STATUS_CODE, viewStatus);
			// Length 100 gives maxlength 100 and size 60, and Length 0 adds neither. Read-only
			// uses readonly rather than disabled so the value is still posted.
			return "<input " + Attributes(editable) + value + (Length > 0 ? " maxlength=\"" + Length + "\" size=\"" + Math.Min(Length, 60) + "\"" : "")
				+ (editable ? "" : " readonly") + ">";
		}
	}

	public class WebTextBox : AComponent
	{
		public string OnBlurEvents = "";

		protected override string Attributes(bool editable)
		{
			// The onblur handler is only attached while editable.
			return "type=\"text\"" + (editable && OnBlurEvents != "" ? " onblur=\"" + Encode(OnBlurEvents) + "\"" : "");
		}
	}

	public class WebDateBox : AComponent
	{
		protected override string Attributes(bool editable)
		{
			return "type=\"date\"";
		}
	}

	public class WebFloatBox : AComponent
	{
		protected override string Attributes(bool editable)
		{
			// Decimal_Point 2 gives step 0.01, and 0 gives step 1.
			return "type=\"number\" step=\"" + Math.Pow(10, -Decimal_Point) + "\"";
		}
	}

	public class WebCheckBox : AComponent
	{
		public override string Html(string viewStatus)
		{
			// Checked posts "Y"; unchecked posts nothing, and Window.OnInit then leaves Text as it
			// was. Read-only is shown by cancelling clicks.
			return "<input type=\"checkbox\" name=\"" + Name + "\" value=\"Y\"" + (Text == "Y" ? " checked" : "")
				+ (Editable(STATUS_CODE, viewStatus) ? "" : " onclick=\"return false\"") + ">";
		}
	}

	/// <summary>
	/// Shows its Text; nothing is posted.
	/// </summary>
	public class WebCaption : AComponent
	{
		public override string Html(string viewStatus)
		{
			// Has no name attribute, so nothing is posted; the id lets scripts find it.
			return "<span id=\"" + Name + "\">" + HttpUtility.HtmlEncode(Text) + "</span>";
		}
	}

	public class WebHideBox : AComponent
	{
		public WebHideBox()
		{
			// HIDDEN makes AComponent.Html write a hidden input, which XForm places outside the
			// table.
			STATUS_CODE = "HIDDEN";
		}
	}

	/// <summary>
	/// The form: its controls by Index, NEW_LINE starting a row, then the authority controls.
	/// </summary>
	public class XForm
	{
		public string UID_CODE = "";
		public string DbName = "";
		public List<AComponent> Controls = new List<AComponent>();
		public List<AComponent> AuthControls = new List<AComponent>();
		public List<VContexts> Depends = new List<VContexts>();

		public void AddObject(AComponent control)
		{
			Controls.Add(control);
		}

		public void AuthObject(AComponent control)
		{
			AuthControls.Add(control);
		}

		public void AddXDepend(List<VContexts> depends)
		{
			Depends = depends;
		}

		public void Render(HtmlTextWriter writer, string viewStatus)
		{
			// OrderBy is stable, so controls with equal Index keep their add order, and the
			// authority controls follow in their own add order. Hidden controls are written first
			// and then removed so they take no cell.
			List<AComponent> controls = Controls.OrderBy(control => control.Index).Concat(AuthControls).ToList();
			foreach (AComponent control in controls.Where(control => control.STATUS_CODE == "HIDDEN"))
			{
				writer.Write(control.Html(viewStatus));
			}
			controls.RemoveAll(control => control.STATUS_CODE == "HIDDEN");
			writer.Write("<table class=\"form\"><tr>");
			foreach (AComponent control in controls)
			{
				// The first control already sits in the opening row. Each later NEW_LINE starts a
				// row, and every control takes a caption cell and a value cell.
				if (control.NEW_LINE && control != controls[0])
				{
					writer.Write("</tr><tr>");
				}
				// A compulsory control shows " *" after its caption.
				writer.Write("<th>" + HttpUtility.HtmlEncode(control.Caption) + (control.Compulsory ? " *" : "") + "</th><td colspan=\""
					+ control.COLSPAN + "\" rowspan=\"" + control.ROWSPAN + "\">" + control.Html(viewStatus) + "</td>");
			}
			writer.Write("</tr></table>");
			foreach (VContexts depend in Depends)
			{
				// The page's ZZDepend script empties DEPEND_NAME whenever CONTROL_NAME changes,
				// and skips the pair if either field is missing.
				writer.Write("<script>ZZDepend('" + depend["CONTROL_NAME"] + "','" + depend["DEPEND_NAME"] + "');</script>");
			}
		}
	}

	/// <summary>
	/// A select of the options added, or a hidden field when HIDDEN; Text is the first option
	/// until one is set.
	/// </summary>
	public class WebOption
	{
		string _Text;
		public string Name = "";
		public string STATUS_CODE = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();

		public string Text
		{
			// When unset (null), Text falls back to the first option's key, or "" if there are no
			// options. A set "" stays "".
			get { return _Text ?? (Options.Count > 0 ? Options[0].Key : ""); }
			set { _Text = value; }
		}

		public void Add(string key, string caption)
		{
			Options.Add(new KeyValuePair<string, string>(key, caption));
		}

		public string Html()
		{
			string hidden = "<input type=\"hidden\" name=\"" + Name + "\" value=\"" + AComponent.Encode(Text) + "\">";
			if (STATUS_CODE == "HIDDEN")
			{
				return hidden;
			}
			bool editable = AComponent.Editable(STATUS_CODE, VIEW_STATUS_CODE);
			// A read-only select is disabled and has no name, since disabled fields are not
			// posted; the hidden input after it carries the value. An editable select posts under
			// Name itself.
			string html = "<select" + (editable ? " name=\"" + Name + "\"" : " disabled") + ">";
			foreach (KeyValuePair<string, string> option in Options)
			{
				html += "<option value=\"" + AComponent.Encode(option.Key) + "\"" + (option.Key == Text ? " selected" : "") + ">"
					+ HttpUtility.HtmlEncode(option.Value) + "</option>";
			}
			return html + "</select>" + (editable ? "" : hidden);
		}
	}

	/// <summary>
	/// The lookup bar: its text, its option and the search button (RETRIEVE:LOOKUP).
	/// </summary>
	public class WebLookup
	{
		public string Text = "";
		public string UGET_CODE = "";
		public string DbName = "";
		public StreamContext Trans;
		public WebOption XWebOption = new WebOption();

		public string Html()
		{
			// The search posts RETRIEVE:LOOKUP, which also sends the grid back to page 1 in
			// WebCellsPanel.Process.
			return "<div class=\"lookup\"><input type=\"text\" name=\"ZZLookup\" value=\"" + AComponent.Encode(Text) + "\">" + XWebOption.Html()
				+ "<button type=\"button\" onclick=\"ZZPost('RETRIEVE:LOOKUP','VIEW','')\">Search</button></div>";
		}
	}

	/// <summary>
	/// The grid of a stored query, PageSize rows a page; each row picks its record by PK_DATA.
	/// </summary>
	public class WebCellsPanel
	{
		/// <summary>
		/// Each entry is {tag, columns, value}, applied to the query in Process in the order added.
		/// </summary>
		List<string[]> _Clauses = new List<string[]>();
		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string STATUS_CODE = "";
		public string DbName = "";
		public string ZZMUKI_EDITION = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public bool IsRender, WxfLook_Up;
		public int PageSize = 15;
		public StreamContext Trans;
		public VContexts VIEW_STATUS = new VContexts();
		public Wxf Wxf = new Wxf();

		public void OnInit(HttpContext context)
		{
			// The grid's paging state comes back from its own hidden field, Name_VIEW_STATUS. If
			// absent, it parses to an empty map.
			VIEW_STATUS = VContexts.Parse(context.Request[Name + "_VIEW_STATUS"]);
		}

		public void AddXWhereClause(string tag, string columns, string value)
		{
			_Clauses.Add(new string[] { tag, columns, value });
		}

		public void Process()
		{
			ZZSQLStatement statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
			statement.Process(USQL_CODE);
			ZZQLite lite = statement.oZZQLite;
			foreach (string[] clause in _Clauses)
			{
				lite.AddXWhereClause(clause[0], clause[1], clause[2]);
			}
			lite.Make();
			// All matching rows are read; paging is done in memory below.
			List<object[]> rows = Trans.Query(lite.SQLStatement);
			// Rounds up, with at least one page: 31 rows at PageSize 15 give 3 pages, and 0 rows
			// give 1.
			int pages = Math.Max((rows.Count + PageSize - 1) / PageSize, 1);
			// A new search starts at page 1. Otherwise the posted page is clamped: PAGE 7 of 3
			// shows page 3, and a missing PAGE (read as 0) shows page 1.
			int page = ZZEventArgs == "RETRIEVE:LOOKUP" ? 1 : Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), pages);
			VIEW_STATUS["PAGE"] = page.ToString();
			VIEW_STATUS["PAGES"] = pages.ToString();

			// One instance is reused for every column; PrimaryKeys caches each table's keys after
			// the first lookup.
			ZZCOLUMN column = new ZZCOLUMN { Trans = Trans };
			Wxf.XDeclareStart();
			// The columns follow the stored query's select list, so row[i] pairs with
			// Wxf.Columns[i].
			lite.AttributeMappings.ForEach(Wxf.XDeclare);
			Wxf.XDeclareFinal();
			foreach (object[] row in rows.Skip((page - 1) * PageSize).Take(PageSize))
			{
				List<string> keys = new List<string>();
				Wxf.AddNew();
				for (int i = 0; i < Wxf.Columns.Count; i++)
				{
					Wxf[Wxf.Columns[i].Name] = row[i];
					// A column without a table prefix passes "" as its table, which has no key
					// columns.
					column.getDefault(Wxf.Columns[i].TableName, Wxf.Columns[i].ColumnName);
					if (column.PK_COLUMN_BIT)
					{
						// Each key part is Base64 of COLUMN=value and the parts are joined with
						// '|', the form Spliter splits back with DecodeBase64. A NULL value gives
						// "COLUMN=".
						keys.Add(ZZGeneral.Base64Encoder(Wxf.Columns[i].ColumnName + "=" + row[i]));
					}
				}
				Wxf.PK_DATA = string.Join("|", keys);
				Wxf.Update();
			}
		}

		public void Render(HtmlTextWriter writer)
		{
			ZZCaptions captions = new ZZCaptions { DbName = DbName };
			captions.LoadCaption();
			writer.Write("<table class=\"grid\"><tr>");
			foreach (AttributeMapping mapping in Wxf.Columns)
			{
				// Headers use the caption of label lbl_<column>, or that id itself when there is
				// none.
				writer.Write("<th>" + HttpUtility.HtmlEncode(captions.Caption(UID_CODE, "lbl_" + mapping.ColumnName)) + "</th>");
			}
			writer.Write("</tr>");
			foreach (VContexts row in Wxf.Rows)
			{
				// Clicking a row posts RETRIEVE:PICKUP with its PK_DATA as ZZEventOpts. The row
				// equal to Pointer_Value is highlighted.
				writer.Write("<tr" + (row["PK_DATA"] == Pointer_Value ? " class=\"sel\"" : "") + " onclick=\"ZZPost('RETRIEVE:PICKUP','VIEW','" + row["PK_DATA"] + "')\">");
				foreach (AttributeMapping mapping in Wxf.Columns)
				{
					writer.Write("<td>" + HttpUtility.HtmlEncode(row[mapping.Name]) + "</td>");
				}
				writer.Write("</tr>");
			}
			writer.Write("</table><div class=\"pages\">");
			// ZZPage overwrites the whole hidden status with PAGE=p before submitting, and Process
			// recomputes PAGES.
			for (int page = 1; page <= VIEW_STATUS.getInteger("PAGES"); page++)
			{
				writer.Write(page == VIEW_STATUS.getInteger("PAGE") ? "<b>" + page + "</b> " : "<a href=\"javascript:ZZPage('" + Name + "'," + page + ")\">" + page + "</a> ");
			}
			// Written back so the next post keeps the current page.
			writer.Write("</div><input type=\"hidden\" name=\"" + Name + "_VIEW_STATUS\" value=\"" + AComponent.Encode(VIEW_STATUS.ToString()) + "\">");
		}
	}

	/// <summary>
	/// The screen's panels (tabs) and the panel store, which round-trips through hidden fields.
	/// </summary>
	public class WebPanels
	{
		VContexts _Store = new VContexts();
		public List<VContexts> Panels = new List<VContexts>();

		public string this[string panel, string key]
		{
			// Panel and key are joined with '$': ("MAIN", "FILTER") is stored as MAIN$FILTER and
			// posted as ZZPanels$MAIN$FILTER.
			get { return _Store[panel + "$" + key]; }
			set { _Store[panel + "$" + key] = value; }
		}

		public VContexts getVContexts(string panel, string key)
		{
			// Round-trips a VContexts through its query-string form; an absent entry parses to an
			// empty map.
			return VContexts.Parse(this[panel, key]);
		}

		public void setValue(string panel, string key, VContexts value)
		{
			this[panel, key] = value.ToString();
		}

		public void OnInit(HttpContext context)
		{
			foreach (string key in context.Request.Params.AllKeys)
			{
				if (key != null && key.StartsWith("ZZPanels$"))
				{
					// Strips the nine-character "ZZPanels$" prefix to get back the store's own
					// key.
					_Store[key.Substring(9)] = context.Request[key];
				}
			}
		}

		public void Render(HtmlTextWriter writer, ZZCaptions captions)
		{
			// Every entry goes back out as a hidden field, so the store survives the next post.
			foreach (KeyValuePair<string, string> pair in _Store)
			{
				writer.Write("<input type=\"hidden\" name=\"ZZPanels$" + AComponent.Encode(pair.Key) + "\" value=\"" + AComponent.Encode(pair.Value) + "\">");
			}
			writer.Write("<div class=\"tabs\">");
			foreach (VContexts panel in Panels)
			{
				// The tab captions come from each row's LABEL_ID, with no screen code.
				writer.Write("<button type=\"button\" onclick=\"ZZPost('RETRIEVE:ACTIVETAB','VIEW','')\">" + HttpUtility.HtmlEncode(captions.Caption("", panel["LABEL_ID"])) + "</button>");
			}
			writer.Write("</div>");
		}
	}

	/// <summary>
	/// Builds the panels of the tabs defined for the screen (ZZTAB).
	/// </summary>
	public class dbTab : BLogic
	{
		public string UID_CODE = "";
		public WebPanels Panels = new WebPanels();

		public void Create()
		{
			// The replacement starts with an empty store, so anything written to the earlier
			// Panels is gone.
			Panels = new WebPanels();
			Panels.Panels = VContexts.Rows(Trans, "SELECT TAB_CODE, LABEL_ID FROM ZZTAB WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	public class WebBTNS : List<VContexts>
	{
	}

	/// <summary>
	/// Loads the buttons (ZZBTNS) of each ';'-separated BTNS_CODE, of BTN_CLASS_CODE where set,
	/// whose data status fits the record's DATA_STATUS_CODE.
	/// </summary>
	public class ZZBTNS : BLogic
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string DATA_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public WebBTNS XWebBTNS = new WebBTNS();

		public void Process()
		{
			foreach (string code in BTNS_CODE.Split(';'))
			{
				// Both uses of @p1 bind the same value, so an empty BTN_CLASS_CODE matches every
				// class. Buttons come in code order, then by ORDINAL.
				foreach (VContexts button in VContexts.Rows(Trans, "SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 AND (@p1 = '' OR BTN_CLASS_CODE = @p1) ORDER BY ORDINAL", code, BTN_CLASS_CODE))
				{
					// A button with no DATA_STATUS_CODE always shows. Otherwise the record's
					// status must equal one of its comma-separated codes, and an empty record
					// status matches none.
					if (button["DATA_STATUS_CODE"] == "" || AComponent.Editable(button["DATA_STATUS_CODE"], DATA_STATUS_CODE))
					{
						XWebBTNS.Add(button);
					}
				}
			}
		}
	}

	public class dbToolbar : ZZBTNS
	{
	}

	/// <summary>
	/// The page: one form posting back to itself with the status fields, panels, lookup bar,
	/// toolbar, form and grid.
	/// </summary>
	public class Window
	{
		/// <summary>
		/// Page script, using document.forms[0]: ZZPost fills the event fields and submits,
		/// RefreshData posts a bare RETRIEVE:, ZZPage sets a grid's page, and ZZDepend clears one
		/// field when another changes.
		/// </summary>
		const string SCRIPT = "function ZZPost(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}"
			+ "function RefreshData(c,s,n){ZZPost('RETRIEVE:',s,'');}"
			+ "function ZZPage(n,p){var f=document.forms[0];f[n+'_VIEW_STATUS'].value='PAGE='+p;f.submit();}"
			+ "function ZZDepend(c,d){var f=document.forms[0];if(f[c]&&f[d])f[c].addEventListener('change',function(){f[d].value='';});}";
		const string STYLE = "body{font-family:sans-serif}th{text-align:left}.err{color:#b00}.grid td,.grid th{border:1px solid #ccc;padding:2px 6px}"
			+ ".grid tr{cursor:pointer}.sel{background:#def}input[readonly]{background:#eee}";

		WebPanels _Panels = new WebPanels();
		WebLookup _LookUp;
		XForm _Form;
		WebCellsPanel _Wxf;
		WebBTNS _Buttons = new WebBTNS();
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string LOGON_LANG = "";
		public string DbName = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string UID_CODE = "";
		public string Template = "";
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();

		public void AddPanels(WebPanels panels)
		{
			_Panels = panels;
		}

		public void AddLookUp(WebLookup lookup)
		{
			_LookUp = lookup;
		}

		public void AddWebForm(XForm form)
		{
			_Form = form;
		}

		public void AddWxfPanel(WebCellsPanel panel)
		{
			_Wxf = panel;
		}

		public void AddToolBar(WebBTNS buttons)
		{
			_Buttons = buttons;
		}

		/// <summary>
		/// Loads the posted values into the form's controls, the lookup, its option and the panel store.
		/// </summary>
		public void OnInit(HttpContext context)
		{
			if (_Form != null)
			{
				foreach (AComponent control in _Form.Controls.Concat(_Form.AuthControls))
				{
					// A control missing from the post keeps its Text. Only attached parts are
					// filled, so AddWebForm and AddLookUp must come first.
					control.Text = context.Request[control.Name] ?? control.Text;
				}
			}
			if (_LookUp != null)
			{
				_LookUp.Text = context.Request["ZZLookup"] ?? _LookUp.Text;
				// Set only when posted, so an unposted option still falls back to its first entry.
				if (context.Request[_LookUp.XWebOption.Name] != null)
				{
					_LookUp.XWebOption.Text = context.Request[_LookUp.XWebOption.Name];
				}
			}
			_Panels.OnInit(context);
		}

		public void Render(HtmlTextWriter writer)
		{
			ZZCaptions captions = new ZZCaptions { DbName = DbName };
			captions.LoadCaption();
			writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + UID_CODE + "</title><style>" + STYLE + "</style><script>"
				+ SCRIPT + "</script></head><body><form method=\"post\" action=\"" + UID_CODE + ".aspx\">");
			// Marks the next post as a postback.
			WindowsStatus["IsPostBack"] = "1";
			foreach (string field in XStatus.Fields)
			{
				string value = field == "ZZEventArgs" || field == "ZZEventOpts" || field == "ZZEventStatus" ? "" : WindowsStatus[field];
				writer.Write("<input type=\"hidden\" name=\"" + field + "\" value=\"" + AComponent.Encode(value) + "\">");
			}
			_Panels.Render(writer, captions);
			// Errors are shown above the lookup bar and the toolbar.
			foreach (LogisticException exception in Exceptions)
			{
				writer.Write("<div class=\"err\">" + HttpUtility.HtmlEncode(exception.Name + ": " + exception.Logistic + " " + exception.Refx) + "</div>");
			}
			if (_LookUp != null)
			{
				writer.Write(_LookUp.Html());
			}
			writer.Write("<div class=\"toolbar\">");
			foreach (VContexts button in _Buttons)
			{
				// Each toolbar row's EVENT_ARGS and EVENT_STATUS are passed to ZZPost, and its
				// caption comes from its LABEL_ID.
				writer.Write("<button type=\"button\" onclick=\"ZZPost('" + button["EVENT_ARGS"] + "','" + button["EVENT_STATUS"] + "','')\">"
					+ HttpUtility.HtmlEncode(captions.Caption(UID_CODE, button["LABEL_ID"])) + "</button>");
			}
			writer.Write("</div>");
			if (_Form != null)
			{
				_Form.Render(writer, VIEW_STATUS_CODE);
			}
			// The grid is drawn only when IsRender is set, even if a grid is attached.
			if (_Wxf != null && _Wxf.IsRender)
			{
				_Wxf.Render(writer);
			}
			writer.Write("</form></body></html>");
		}
	}
}
