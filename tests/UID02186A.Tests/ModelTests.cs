/*
 * Runs UID02186AM directly, outside the page, for search, reversed browse order, data permission
 * and add-new. Model() builds each model the way the class summary describes: it gives it its own
 * writeable StreamContext, sets the admin block and logon, and calls Initialize last. Every
 * context it opens is kept in _Transactions, and Dispose closes them all after the test. The
 * Screen base constructor reloads the schema and seed first, so every test sees the same rows.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02186A.Tests
{
	/// <summary>
	/// The model's jobs that the page does not reach, set up as UID02186AUI.Process sets it up.
	/// </summary>
	public class ModelTests : Screen, IDisposable
	{
		/// <summary>
		/// Holds every context Model() opens, so a test may leave a model's context open and
		/// Dispose still closes it.
		/// </summary>
		List<StreamContext> _Transactions = new List<StreamContext>();

		public void Dispose()
		{
			_Transactions.ForEach(trans => trans.Close());
		}

		UID02186AM Model()
		{
			UID02186AM model = new UID02186AM();
			model.Trans = new StreamContext("UID02186A");
			_Transactions.Add(model.Trans);
			model.Trans.Writeable = true;
			model.ZZLiveBlock = "admin-block";
			model.ZZLOGON_ID = "ADMIN";
			model.LOGON_LANG = "EN";
			model.Initialize();
			return model;
		}

		/// <summary>
		/// Only the three key fields and the data are set; PK_DATA is built from these fields.
		/// </summary>
		static UID02186AE Entity(string theme, string name, string attribute, string data)
		{
			UID02186AE entity = new UID02186AE();
			entity.THEME_CODE = theme;
			entity.CLASS_NAME = name;
			entity.Attribute_NAME = attribute;
			entity.Attribute_DATA = data;
			return entity;
		}

		[Fact]
		public void Search_GivesTheRowsOfTheConditionsWithTheirPkData()
		{
			// T1/V1 and T2/V2 pair a table-qualified column with a value to match; 'size' is lower
			// case, yet the SIZE rows are expected to match it.
			XEventArgs args = new XEventArgs();
			args.Top = 10;
			args.Data["T1"] = "ZNCSSTBM.THEME_CODE";
			args.Data["V1"] = "size";
			args.Data["T2"] = "ZNCSSTBM.CLASS_NAME";
			args.Data["V2"] = "SMALL";
			Wxf wxf = Model().Search(args, new UID02186AE()).Wxf;
			Assert.Equal(2, wxf.Rows.Count);
			Assert.Equal("XSMALL", wxf.Rows[1]["CLASS_NAME"]);
			// The row's PK_DATA equals one built from the key fields with empty data, so data
			// plays no part in PK_DATA.
			Assert.Equal(Entity("SIZE", "XSMALL", "CM", "").PK_DATA, wxf.Rows[1]["PK_DATA"]);
			args = new XEventArgs();
			args.Top = 12;
			// With no conditions, Top 12 gives 13 rows, one more than Top.
			Assert.Equal(13, Model().Search(args, new UID02186AE()).Wxf.Rows.Count);
		}

		[Fact]
		public void OrderByAscNo_ReversesTheBrowseOrder()
		{
			// Ascending browse puts XSMALL just before YELLOW by CLASS_NAME. With this setting,
			// FIRST gives YELLOW and NEXT from YELLOW gives XSMALL.
			Sql("INSERT INTO ZZSETTING VALUES ('ADMIN', 'ZZOrderByAsc', 'NO')");
			XEventArgs args = new XEventArgs();
			args.UDEF_CODE = "FIRST";
			Assert.Equal("YELLOW", Model().Retrieves(args, new UID02186AE()).CLASS_NAME);
			args.UDEF_CODE = "NEXT";
			Assert.Equal("XSMALL", Model().Retrieves(args, Entity("COLOR", "YELLOW", "RGB", "")).CLASS_NAME);
		}

		[Fact]
		public void DataPermission_HidesRowsAndRefusesChangesAboveTheUsersRight()
		{
			XEventArgs args = new XEventArgs();
			args.UDEF_CODE = "LOOKUP";
			args.Data["LOOKUP_DATA"] = "HUGE";
			args.Data["LOOKUP_COLUMN_NAME"] = "CLASS_NAME";
			Assert.Equal("Unproven", Model().Retrieves(args, new UID02186AE()).DATA_STATUS_CODE);
			args.Data["LOOKUP_DATA"] = "SILVER";
			Assert.Equal("Verified", Model().Retrieves(args, new UID02186AE()).DATA_STATUS_CODE);
			// SILVER can be retrieved but not changed, so Update and Delete report DataNotFd, not
			// a rights message.
			Assert.Equal("DataNotFd", Model().Update(Entity("COLOR", "SILVER", "RGB", "x")).Exceptions[0].Logistic);
			Assert.Equal("DataNotFd", Model().Delete(Entity("COLOR", "SILVER", "RGB", "")).Exceptions[0].Logistic);
		}

		[Fact]
		public void AddNew_SplitsNameAndDataStampsTheUserAndKeepsOnlyWhatIsCommitted()
		{
			UID02186AM model = Model();
			model.AddNew(Entity("COLOR", "TEAL", "", "HEX:#008080;"));
			// Closing without Commit must leave no TEAL row, so AddNew never commits on its own.
			model.Trans.Close();
			Assert.Equal(0, Row("SELECT count(*) AS n FROM ZNCSSTBM WHERE CLASS_NAME = 'TEAL'").getInteger("n"));

			model = Model();
			UID02186AE entity = model.AddNew(Entity("COLOR", "TEAL", "", "HEX:#008080;"));
			model.Trans.Commit();
			model.Trans.Close();
			// With Attribute_NAME empty, 'HEX:#008080;' is split into name HEX and data #008080,
			// with the trailing ';' dropped.
			Assert.Equal("HEX", entity.Attribute_NAME);
			VContexts row = Row("SELECT * FROM ZNCSSTBM WHERE CLASS_NAME = 'TEAL'");
			Assert.Equal("#008080", row["Attribute_DATA"]);
			Assert.Equal("ADMIN", row["ZADD_USER"]);
			Assert.Equal("HQ", row["ZSECURITY_CODE1"]);
			Assert.Equal(50, row.getInteger("ZSECURITY_RIGHT"));
		}
	}
}
