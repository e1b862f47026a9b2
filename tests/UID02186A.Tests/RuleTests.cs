/*
 * Tests the framework pieces the page relies on, each in isolation: the SQL text and parameters
 * CriteriaRetrieve builds, the conditions ZZDataPermission adds per table, how BaseAction.Process
 * maps an event to a hook, how WebTextBox renders in each status, and PK_DATA read back through
 * Spliter.
 */
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02186A.Tests
{
	/// <summary>
	/// The rules the jobs rest on: conditions, data permission, event dispatch, editable by status, PK_DATA.
	/// </summary>
	public class RuleTests : Screen
	{
		[Fact]
		public void Condition_IsParameterisedAndOrsItsGroups()
		{
			CriteriaRetrieve criteria = new CriteriaRetrieve(typeof(ZNCSSTBMEntity));
			criteria.Top = 1;
			Condition condition = criteria.NewCondition();
			// A quoted value is bound as @p0 and never written into the SQL text.
			condition.Equals("THEME_CODE", "x'y");
			condition.NewCondition().Expression("ZNCSSTBM.CLASS_NAME", "re");
			// An expression with an empty column adds nothing. That is why there are only three
			// parameters, with @p2 going to Attribute_DATA.
			condition.NewCondition().Expression("", "re");
			condition.NewCondition().Expression("Attribute_DATA", "re");
			criteria.OrderBy("CLASS_NAME", false);
			StreamCommand command = criteria.Make("*", "ZNCSSTBM");
			// Identifiers are lower-cased and quoted. An expression becomes a case-insensitive
			// substring test through strpos and lower on ::text. Sibling sub-conditions are ORed,
			// and the group is ANDed with the parent. OrderBy with false gives DESC, and Top 1
			// gives LIMIT 1.
			Assert.Equal("SELECT * FROM ZNCSSTBM WHERE \"theme_code\" = @p0 AND ((strpos(lower(\"zncsstbm\".\"class_name\"::text), lower(@p1)) > 0)"
				+ " OR (strpos(lower(\"attribute_data\"::text), lower(@p2)) > 0)) ORDER BY \"class_name\" DESC LIMIT 1", command.Text);
			Assert.Equal(new object[] { "x'y", "re", "re" }, command.Parameters);
		}

		[Theory]
		[InlineData("ZNCSSTBM", false, "\"zsecurity_code1\" = @p0")]
		[InlineData("ZNCSSTBM", true, "\"zsecurity_code1\" = @p0 AND \"zsecurity_right\" < @p1")]
		[InlineData("ZULABELM", true, "")]
		public void DataPermission_ConditionsComeFromTheUsersRowOfTheTable(string table, bool update, string text)
		{
			// For ADMIN, ZNCSSTBM access filters on zsecurity_code1; update also needs
			// zsecurity_right below a bound. ZULABELM gets no condition.
			ZZDataPermission permission = new ZZDataPermission();
			permission.Trans = new StreamContext("UID02186A");
			permission.ZZLOGON_ID = "ADMIN";
			permission.TABLE_NAME = table;
			Condition condition = new CriteriaRetrieve(typeof(ZNCSSTBMEntity)).NewCondition();
			if (update)
			{
				permission.UpdateCondition(condition);
			}
			else
			{
				permission.AccessCondition(condition);
			}
			Assert.Equal(text, condition.Text());
		}

		/// <summary>
		/// Each hook appends a mark with its arguments, so the test sees both which hook ran and
		/// what it was given.
		/// </summary>
		class Recorder : BaseAction
		{
			public string Calls = "";
			public override void OnRetrieve(string code) { Calls += "R(" + code + ")"; }
			public override void OnDefault() { Calls += "D"; }
			public override void OnAddNew() { Calls += "A"; }
			public override void OnUpdate() { Calls += "U"; }
			public override void OnDelete() { Calls += "X"; }
			public override void OnUserDef(string action, string code) { Calls += "F(" + action + "," + code + ")"; }
		}

		[Theory]
		[InlineData("RETRIEVE:NEXT", "VIEW", "R(NEXT)")]
		[InlineData("RETRIEVE:", "ADDNEW", "R()")]
		[InlineData("DEFAULT", "VIEW", "D")]
		[InlineData("SAVE", "ADDNEW", "A")]
		[InlineData("SAVE", "UPDATE", "U")]
		[InlineData("SAVE", "VIEW", "")]
		[InlineData("DELETE", "VIEW", "X")]
		[InlineData("USERDEF:EDIT:X", "VIEW", "F(EDIT,X)")]
		[InlineData("", "VIEW", "")]
		public void Process_DispatchesTheEvent(string args, string viewStatus, string calls)
		{
			// SAVE goes by view status: ADDNEW runs OnAddNew, UPDATE runs OnUpdate, and VIEW runs
			// nothing. RETRIEVE: passes an empty code, USERDEF:EDIT:X splits into action EDIT and
			// code X, and empty args call no hook.
			Recorder action = new Recorder();
			action.ZZEventArgs = args;
			action.ZZVIEW_STATUS_CODE = viewStatus;
			action.Process();
			Assert.Equal(calls, action.Calls);
		}

		[Theory]
		[InlineData("ADDNEW,UPDATE", "UPDATE", "<input type=\"text\" name=\"T\" value=\"a&amp;b\">")]
		[InlineData("ADDNEW", "VIEW", "<input type=\"text\" name=\"T\" value=\"a&amp;b\" readonly>")]
		[InlineData("", "", "<input type=\"text\" name=\"T\" value=\"a&amp;b\" readonly>")]
		[InlineData("HIDDEN", "HIDDEN", "<input type=\"hidden\" name=\"T\" value=\"a&amp;b\">")]
		public void Control_IsEditableOnlyInItsStatuses(string statusCodes, string viewStatus, string html)
		{
			// STATUS_CODE lists the statuses in which the box is editable. Any other status, or an
			// empty list, renders it readonly, and HIDDEN renders a hidden input. In every case
			// 'a&b' is HTML-encoded.
			WebTextBox box = new WebTextBox();
			box.Name = "T";
			box.Text = "a&b";
			box.STATUS_CODE = statusCodes;
			Assert.Equal(html, box.Html(viewStatus));
		}

		[Fact]
		public void PkData_RoundTripsThroughSpliter()
		{
			// THEME_CODE holds '|' and a non-ASCII letter, and CLASS_NAME holds '='. They still
			// read back unchanged because each value in PK_DATA is Base64-encoded between the '|'
			// and '=' separators. The unset Attribute_NAME reads back as empty.
			UID02186AE entity = new UID02186AE();
			entity.THEME_CODE = "Ä|1";
			entity.CLASS_NAME = "A=B";
			Spliter spliter = new Spliter(entity.PK_DATA);
			spliter.Separator = '|';
			spliter.Separatorb = '=';
			spliter.DecodeBase64 = true;
			spliter.Split();
			Assert.Equal("Ä|1", spliter["THEME_CODE"]);
			Assert.Equal("A=B", spliter["CLASS_NAME"]);
			Assert.Equal("", spliter["Attribute_NAME"]);
		}
	}
}
