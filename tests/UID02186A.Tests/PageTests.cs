/*
 * Drives the UID02186AUI page through Screen.Page and Screen.Post, then reads the rendered HTML
 * back with Value, Span and GridRows. Post takes the event, the status expected after success and
 * the current view status. Record adds the four form fields and URL-encodes the data. The
 * admin-block, guest-block and nobody blocks have different rights. Taken together, the
 * expectations fit a browse order by CLASS_NAME: BLACK and BLUE come first, and XSMALL and YELLOW
 * come last.
 */
using System.Web;
using Xunit;

namespace UID02186A.Tests
{
	public class PageTests : Screen
	{
		[Fact]
		public void Open_ShowsFormLookupToolbarTabGridAndCustomFields()
		{
			// Opening in view status renders the key field readonly. The quick field defaults to
			// ZZLOOKUP_ANY_COLUMN.
			string html = Page("ZZLiveBlock=admin-block");
			Assert.Contains("<th>Class *</th>", html);
			Assert.Contains("name=\"Txt_ZNCSSTBM_CLASS_NAME\" value=\"\" maxlength=\"20\" size=\"20\" readonly>", html);
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Value(html, "Txt_Quick_Field"));
			Assert.Contains(">First</button>", html);
			Assert.Contains("RETRIEVE:ACTIVETAB", html);
			// GridRows counts PICKUP links. Page 1 holds 15 rows, and page 2 (%3d is '=') holds
			// the last 5, which makes the 20 rows the Rights test counts.
			Assert.Equal(15, GridRows(html));
			Assert.Contains("ZZPage('Wxf',2)", html);
			Assert.Contains("<th>Note</th>", html);
			Assert.Contains("Txt_ZNCSSTBM_USECURITY_CODE1", html);
			// Only admin-block renders the security code input.
			Assert.DoesNotContain("Txt_ZNCSSTBM_USECURITY_CODE1", Page("ZZLiveBlock=guest-block"));
			Assert.Equal(5, GridRows(Page("ZZLiveBlock=admin-block&IsPostBack=1&Wxf_VIEW_STATUS=PAGE%3d2")));
		}

		[Fact]
		public void Link_OnFirstRequestOpensOneRecord()
		{
			// On a first request, without IsPostBack, the lnk_ fields give the key of the record
			// to open: SIZE/SMALL/CM, whose data is 80.
			string html = Page("ZZLiveBlock=admin-block&ZZEventArgs=RETRIEVE:&ZZEventStatus=VIEW&lnk_ZNCSSTBM_THEME_CODE=SIZE&lnk_ZNCSSTBM_CLASS_NAME=SMALL&lnk_ZNCSSTBM_Attribute_NAME=CM");
			Assert.Equal("80", Value(html, "Txt_ZNCSSTBM_Attribute_DATA"));
		}

		[Fact]
		public void Browse_FirstNextPrevLastCancel()
		{
			string html = Post("admin-block", "RETRIEVE:FIRST", "VIEW", "");
			Assert.Equal("BLACK", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Equal("VIEW", Value(html, "ZZVIEW_STATUS_CODE"));
			html = Post("admin-block", "RETRIEVE:NEXT", "VIEW", "VIEW", Record("COLOR", "BLACK", "RGB", ""));
			Assert.Equal("BLUE", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			// The remark comes from VARIABLE_CLASS_RMKS, a field outside ZNCSSTBM, loaded together
			// with the record.
			Assert.Equal("Primary blue", Value(html, "Txt_VARIABLE_CLASS_RMKS"));
			// PREV from the first record and NEXT from the last return a DataBOF or DataEOF
			// message instead of moving.
			Assert.Contains("CLASS_NAME: DataBOF", Post("admin-block", "RETRIEVE:PREV", "VIEW", "VIEW", Record("COLOR", "BLACK", "RGB", "")));
			html = Post("admin-block", "RETRIEVE:LAST", "VIEW", "");
			Assert.Equal("YELLOW", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Contains("CLASS_NAME: DataEOF", Post("admin-block", "RETRIEVE:NEXT", "VIEW", "VIEW", Record("COLOR", "YELLOW", "RGB", "")));
			// CANCEL from UPDATE ignores the posted SIZE/LARGE and shows BLACK, the first record.
			Assert.Equal("BLACK", Value(Post("admin-block", "RETRIEVE:CANCEL", "VIEW", "UPDATE", Record("SIZE", "LARGE", "CM", "")), "Txt_ZNCSSTBM_CLASS_NAME"));
			Sql("DELETE FROM ZNCSSTBM");
			// FIRST on an empty table reports DataBlank.
			Assert.Contains("CLASS_NAME: DataBlank", Post("admin-block", "RETRIEVE:FIRST", "VIEW", ""));
		}

		[Fact]
		public void Lookup_FindsTheRecordAndFiltersTheGrid()
		{
			// 'lar' searched in any column finds LARGE, and the grid narrows to the 2 matching
			// rows.
			string html = Post("admin-block", "RETRIEVE:LOOKUP", "VIEW", "", "&ZZLookup=lar&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN");
			Assert.Equal("LARGE", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Equal(2, GridRows(html));
			// %23FFC decodes to '#FFC', which is searched only in Attribute_DATA; it gives PINK
			// and a single grid row.
			html = Post("admin-block", "RETRIEVE:LOOKUP", "VIEW", "", "&ZZLookup=%23FFC&Txt_Quick_Field=ZNCSSTBM.Attribute_DATA");
			Assert.Equal("PINK", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Equal(1, GridRows(html));
			// 'hug' finds no record here. An empty quick field is stored in the panel store as
			// CLASS_NAME.
			html = Post("admin-block", "RETRIEVE:LOOKUP", "VIEW", "", "&ZZLookup=hug&Txt_Quick_Field=");
			Assert.Equal("", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Equal("CLASS_NAME", Value(html, "ZZPanels$UID02186A$column"));
		}

		[Fact]
		public void Pickup_LoadsTheClickedRowAndMarksIt()
		{
			// The key is read from the first PICKUP link on page 2. It is posted URL-encoded in
			// ZZEventOpts, and page 2 stays set so the clicked row is still on screen to be marked
			// 'sel'.
			string key = Page("ZZLiveBlock=admin-block&IsPostBack=1&Wxf_VIEW_STATUS=PAGE%3d2");
			key = System.Text.RegularExpressions.Regex.Match(key, "'RETRIEVE:PICKUP','VIEW','([^']*)'").Groups[1].Value;
			string html = Post("admin-block", "RETRIEVE:PICKUP", "VIEW", "", "&Wxf_VIEW_STATUS=PAGE%3d2&ZZEventOpts=" + HttpUtility.UrlEncode(key));
			Assert.Equal("LARGE", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Contains("class=\"sel\" onclick=\"ZZPost('RETRIEVE:PICKUP','VIEW','" + key + "')", html);
		}

		[Fact]
		public void ActiveTab_ReloadsRecordAndLookupFromThePanelStore()
		{
			// Only panel store fields are posted. Both the key (COLOR/RED/RGB) and the lookup 're'
			// on ZNCSSTBM.CLASS_NAME are restored from them, and the lookup filters the grid to 2
			// rows.
			string html = Post("admin-block", "RETRIEVE:ACTIVETAB", "VIEW", "VIEW", "&ZZPanels$UID02186A$XTHEME_CODE=COLOR&ZZPanels$UID02186A$XCLASS_NAME=RED"
				+ "&ZZPanels$UID02186A$XAttribute_NAME=RGB&ZZPanels$UID02186A$lookup=re&ZZPanels$UID02186A$column=ZNCSSTBM.CLASS_NAME");
			Assert.Equal("#FF0000", Value(html, "Txt_ZNCSSTBM_Attribute_DATA"));
			Assert.Equal("re", Value(html, "ZZLookup"));
			Assert.Equal("ZNCSSTBM.CLASS_NAME", Value(html, "Txt_Quick_Field"));
			Assert.Equal(2, GridRows(html));
		}

		[Fact]
		public void New_FillsDefaultsAndOpensTheKeyFields()
		{
			// DEFAULT from a viewed SIZE/LARGE record discards it. It fills the default theme
			// COLOR, clears the class and drops readonly from the key field.
			string html = Post("admin-block", "DEFAULT", "ADDNEW", "VIEW", Record("SIZE", "LARGE", "CM", "120"));
			Assert.Equal("ADDNEW", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("COLOR", Value(html, "Txt_ZNCSSTBM_THEME_CODE"));
			Assert.Equal("", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Contains("name=\"Txt_ZNCSSTBM_CLASS_NAME\" value=\"\" maxlength=\"20\" size=\"20\">", html);
		}

		[Fact]
		public void SaveInAddNew_AddsTheRecordOrKeepsTheFormOnError()
		{
			string html = Post("admin-block", "SAVE", "VIEW", "ADDNEW", Record("COLOR", "TEAL", "RGB", "#008080"));
			Assert.Equal("VIEW", Value(html, "ZZVIEW_STATUS_CODE"));
			// The new row is stamped with security code HQ.
			Assert.Equal("HQ", Row("SELECT * FROM ZNCSSTBM WHERE CLASS_NAME = 'TEAL'")["ZSECURITY_CODE1"]);
			// Saving the same key again reports DataExist with the class name. The form stays in
			// ADDNEW and keeps the posted '#000', so the user's input is not lost.
			html = Post("admin-block", "SAVE", "VIEW", "ADDNEW", Record("COLOR", "TEAL", "RGB", "#000"));
			Assert.Contains("CLASS_NAME: DataExist TEAL", html);
			Assert.Equal("ADDNEW", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("#000", Value(html, "Txt_ZNCSSTBM_Attribute_DATA"));
			// An empty CLASS_NAME is refused with DataMiss.
			Assert.Contains("CLASS_NAME: DataMiss", Post("admin-block", "SAVE", "VIEW", "ADDNEW", Record("COLOR", "", "RGB", "")));
			// With Attribute_NAME empty, the data is split at ':' into the name
			// ABCDEFGHIJKLMNOPQRSTUVWXYZ, and this save reports SystemError.
			Assert.Contains("UID02186A: SystemError", Post("admin-block", "SAVE", "VIEW", "ADDNEW", Record("COLOR", "TEAL", "", "ABCDEFGHIJKLMNOPQRSTUVWXYZ:1")));
		}

		[Fact]
		public void EditThenSave_ChangesTheDataAndShowsTheAudit()
		{
			// USERDEF:EDIT: moves to UPDATE and opens Attribute_DATA, with maxlength 80, for
			// typing.
			string html = Post("admin-block", "USERDEF:EDIT:", "UPDATE", "VIEW", Record("COLOR", "RED", "RGB", "#FF0000"));
			Assert.Equal("UPDATE", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Contains("name=\"Txt_ZNCSSTBM_Attribute_DATA\" value=\"#FF0000\" maxlength=\"80\" size=\"60\">", html);
			html = Post("admin-block", "SAVE", "VIEW", "UPDATE", Record("COLOR", "RED", "RGB", "#EE0000"));
			// After the save, the change user is shown in a span, not in an input.
			Assert.Equal("ADMIN", Span(html, "Txt_ZNCSSTBM_UZCHG_USER"));
			Assert.Equal("#EE0000", Row("SELECT * FROM ZNCSSTBM WHERE CLASS_NAME = 'RED'")["Attribute_DATA"]);
		}

		[Fact]
		public void Delete_RemovesTheRecordAndShowsTheNext()
		{
			// After the delete, the page shows BLUE, the record after BLACK.
			string html = Post("admin-block", "DELETE", "VIEW", "VIEW", Record("COLOR", "BLACK", "RGB", ""));
			Assert.Equal("BLUE", Value(html, "Txt_ZNCSSTBM_CLASS_NAME"));
			Assert.Equal(0, Row("SELECT count(*) AS n FROM ZNCSSTBM WHERE CLASS_NAME = 'BLACK'").getInteger("n"));
		}

		[Fact]
		public void UserDef_KeepsTheRecordMovesTheStatusAndCommitsNothing()
		{
			// A user-defined event moves the status to UPDATE and echoes the posted 'changed'
			// value. The database keeps #FF0000.
			string html = Post("admin-block", "USERDEF:CHECK:X", "UPDATE", "VIEW", Record("COLOR", "RED", "RGB", "changed"));
			Assert.Equal("UPDATE", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("changed", Value(html, "Txt_ZNCSSTBM_Attribute_DATA"));
			Assert.Equal("#FF0000", Row("SELECT * FROM ZNCSSTBM WHERE CLASS_NAME = 'RED'")["Attribute_DATA"]);
		}

		[Fact]
		public void Rights_AreRefusedWithoutThem()
		{
			// Each refused job names its missing right. The checks after it confirm that none of
			// these posts changed a row.
			Assert.Contains("UID02186A: NotAddnewRight", Post("guest-block", "SAVE", "VIEW", "ADDNEW", Record("COLOR", "TEAL", "RGB", "#008080")));
			Assert.Contains("UID02186A: NotUpdateRight", Post("guest-block", "SAVE", "VIEW", "UPDATE", Record("COLOR", "RED", "RGB", "x")));
			Assert.Contains("UID02186A: NotDeleteRight", Post("guest-block", "DELETE", "VIEW", "VIEW", Record("COLOR", "RED", "RGB", "")));
			Assert.Contains("UID02186A: NotAccessRight", Post("nobody", "RETRIEVE:FIRST", "VIEW", ""));
			Assert.Equal(20, Row("SELECT count(*) AS n FROM ZNCSSTBM").getInteger("n"));
			Assert.Equal("#FF0000", Row("SELECT * FROM ZNCSSTBM WHERE CLASS_NAME = 'RED'")["Attribute_DATA"]);
		}

		[Fact]
		public void RefreshData_ReloadsTheClassTyped()
		{
			// RETRIEVE: with an empty code, posted in ADDNEW with only the class GREEN, loads
			// GREEN and returns to VIEW.
			string html = Post("admin-block", "RETRIEVE:", "VIEW", "ADDNEW", Record("", "GREEN", "", ""));
			Assert.Equal("#00FF00", Value(html, "Txt_ZNCSSTBM_Attribute_DATA"));
			Assert.Equal("VIEW", Value(html, "ZZVIEW_STATUS_CODE"));
			// In ADDNEW the class field calls RefreshData on blur; the quotes are HTML-encoded as
			// &#39;.
			Assert.Contains("onblur=\"RefreshData(&#39;UGET0042A&#39;,&#39;VIEW&#39;,&#39;Txt_ZNCSSTBM_CLASS_NAME&#39;);\"", Post("admin-block", "DEFAULT", "ADDNEW", "VIEW"));
		}
	}
}
