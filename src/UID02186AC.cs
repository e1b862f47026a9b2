/*
 * Drives a web page that looks up, shows, adds, updates and deletes records keyed by theme code,
 * class name and attribute name. UID02186AUI passes each page event between a view object
 * (_UID02186AV) and a business object (_UID02186AM). OnInit copies the database name, event
 * arguments and logon details out of the view. Process opens one writable StreamContext, shares it
 * with the business object and calls base.Process(), and Render writes the view back out. Each
 * handler sends the view's UID02186AE entity to the business object and adopts the returned entity
 * only when it has no exceptions or, for retrieves, is marked Verified. The returned exception
 * list always goes to the view.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dot.StreamObject;

using System.Data.OleDb;
using System.Collections.Generic;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
    public class UID02186AUI : BaseAction
    {
        /// <summary>
        /// Tag passed as the first argument of every ZZTrace call in this class, so log lines from
        /// this page can be picked out.
        /// </summary>
        private const string ZFILE_NAME = "UID02186AC";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Reused by OnRetrieve and OnUserDef within one instance; values set by one call, such as
        /// Data entries from a LOOKUP, are still present for the next because nothing clears them.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        /// <summary>
        /// Receives its Trans, ZZLiveBlock and Initialize call in Process, and its logon id and
        /// language in OnInit, before any handler uses it.
        /// </summary>
        private UID02186AM _UID02186AM = new UID02186AM();

        private WebLookup objWebLookup = new WebLookup();

        private WebOption objWebOption = new WebOption();

        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();        

        private ZZCaptions _Captions = new ZZCaptions();

        /// <summary>
        /// Source of the entity, lookup settings, panel store and event options, and target of
        /// every response and exception list.
        /// </summary>
        private UID02186AV _UID02186AV = new UID02186AV();

        public UID02186AUI() 
        {
        }

        /// <summary>
        /// Prepares the entity and _XEventArgs for Retrieves according to cDefined_Code. LOOKUP
        /// passes search text and column, while PICKUP and ACTIVETAB set the three key fields. Any
        /// other code, such as NEXT from OnDelete, goes to Retrieves with no changes made here.
        /// </summary>
        public override void OnRetrieve(String cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;

            UID02186AE oCurrent = _UID02186AV.Entity;

            if (cDefined_Code == "LOOKUP")
            {
                // A non-empty ZZWebOption names the column to search; an empty one falls to the
                // last branch, which searches CLASS_NAME.
                if (_UID02186AV.ZZWebOption !=
                    "")
                {
                    if (_UID02186AV.ZZWebOption !=
                        "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02186AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02186AV.ZZWebOption;

                        // Storing lookup text and column in the panel store lets the ACTIVETAB
                        // branch put them back into the view on a later call.
                        _UID02186AV.ZZPanels["UID02186A", "lookup"] = _UID02186AV.ZZLookup;
                        _UID02186AV.ZZPanels["UID02186A", "column"] = _UID02186AV.ZZWebOption;
                    }
                    else
                    {
                        // Builds
                        // ";ZNCSSTBM.THEME_CODE;ZNCSSTBM.CLASS_NAME;ZNCSSTBM.Attribute_NAME;ZNCSSTBM.Attribute_DATA",
                        // four qualified columns each preceded by a semicolon, so the list begins
                        // with a separator.
                        String cWebOption = "";

                        cWebOption = cWebOption + ";" + "ZNCSSTBM.THEME_CODE";
                        cWebOption = cWebOption + ";" + "ZNCSSTBM.CLASS_NAME";
                        cWebOption = cWebOption + ";" + "ZNCSSTBM.Attribute_NAME";
                        cWebOption = cWebOption + ";" + "ZNCSSTBM.Attribute_DATA";

                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02186AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cWebOption;

                        _UID02186AV.ZZPanels["UID02186A", "lookup"] = _UID02186AV.ZZLookup;
                        // The panel keeps the marker rather than the built list, so ACTIVETAB
                        // restores ZZLOOKUP_ANY_COLUMN and the next LOOKUP builds the list again.
                        _UID02186AV.ZZPanels["UID02186A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02186AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "CLASS_NAME";

                    _UID02186AV.ZZPanels["UID02186A", "lookup"] = _UID02186AV.ZZLookup;
                    // The column searched is stored, so ACTIVETAB copies it back into ZZWebOption.
                    _UID02186AV.ZZPanels["UID02186A", "column"] = "CLASS_NAME";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts is split on '|' with base64 decoding on and '=' between key and
                // value, the same layout PK_DATA builds, so a PK_DATA string returned as
                // ZZEventOpts names the record to fetch.
                Spliter spliter = new Spliter(_UID02186AV.ZZEventOpts);
                spliter.Separator = '|';
                spliter.Separatorb = '=';
                spliter.DecodeBase64 = true;
                spliter.Split();

                // Only the three key fields are set; Attribute_DATA and CLASS_RMKS keep whatever
                // the entity already held.
                oCurrent.THEME_CODE = spliter["THEME_CODE"];
                oCurrent.CLASS_NAME = spliter["CLASS_NAME"];
                oCurrent.Attribute_NAME = spliter["Attribute_NAME"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // Reads lookup text, column, stage and view status back from the UID02186A panel
                // entries, then the key fields from XTHEME_CODE, XCLASS_NAME and XAttribute_NAME,
                // so the retrieve runs against the stored key.
                _UID02186AV.ZZLookup = _UID02186AV.ZZPanels[
                            "UID02186A", "lookup"];
                _UID02186AV.ZZWebOption = _UID02186AV.ZZPanels[
                            "UID02186A", "column"];
                _UID02186AV.ZZEventStage = _UID02186AV.ZZPanels[
                            "UID02186A", "stage"];

                oWebWxfPanel.VIEW_STATUS = _UID02186AV.ZZPanels.getVContexts(
                            "UID02186A", "view_status");

                oCurrent.THEME_CODE = _UID02186AV.ZZPanels[
                            "UID02186A", "XTHEME_CODE"];
                oCurrent.CLASS_NAME = _UID02186AV.ZZPanels[
                            "UID02186A", "XCLASS_NAME"];
                oCurrent.Attribute_NAME = _UID02186AV.ZZPanels[
                            "UID02186A", "XAttribute_NAME"];
            }

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
            // Runs for every code, including codes with no branch above; Retrieves receives the
            // code through _XEventArgs.UDEF_CODE.
            UID02186AE oResponse = _UID02186AM.Retrieves(
                _XEventArgs, oCurrent);

            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " +
                    oResponse.DATA_STATUS_CODE);

            foreach (LogisticException oException in oResponse.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " +
                        oException.Name + " - " + oException.Logistic + " - " + oException.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " +
                    oResponse.Exceptions.Count);

			
			ZZTrace.Debug(ZFILE_NAME, oResponse.THEME_CODE);
			ZZTrace.Debug(ZFILE_NAME, oResponse.CLASS_NAME);
			ZZTrace.Debug(ZFILE_NAME, oResponse.Attribute_NAME);


            // The response replaces the view's entity only when DATA_STATUS_CODE is "Verified". A
            // new UID02186AE starts as "Unproven", so any other status leaves the current entity
            // shown while the response's exceptions still reach the view. The LOOKUP and other
            // branches apply the same rule.
            if (cDefined_Code == "LOOKUP")
            {
                if (oResponse.DATA_STATUS_CODE == "Verified")
                {
                    _UID02186AV.Entity = oResponse;
                    // for View Only
                    _UID02186AV.ZZVIEW_STATUS_CODE = _UID02186AV.ZZEventStatus;
                    _UID02186AV.ZZVIEW_STAGEU_CODE = _UID02186AV.ZZEventStage;
                    // for View Only
                }
            }
            else
            {
                if (oResponse.DATA_STATUS_CODE == "Verified")
                {
                    _UID02186AV.Entity = oResponse;

                    // for View Only
                    _UID02186AV.ZZVIEW_STATUS_CODE = _UID02186AV.ZZEventStatus;
                    _UID02186AV.ZZVIEW_STAGEU_CODE = _UID02186AV.ZZEventStage;
                    // for View Only
                }
            }

            // for View Only
            _UID02186AV.Exceptions = oResponse.Exceptions;
            // for View Only
        }

		/// <summary>
		/// Asks the business object for default values for the current entity. With no exceptions
		/// it commits the context Process opened and shows the result; otherwise the view keeps its
		/// entity and only the exception list changes.
		/// </summary>
		public override void OnDefault()
		{
            UID02186AE oResponse = _UID02186AM.Default(_UID02186AV.Entity);

			if (oResponse.Exceptions.Count == 0)
			{
                base.Trans.Commit();

				_UID02186AV.Entity = oResponse;
				// for View Only
				_UID02186AV.ZZVIEW_STATUS_CODE = _UID02186AV.ZZEventStatus;
				_UID02186AV.ZZVIEW_STAGEU_CODE = _UID02186AV.ZZEventStage;
				// for View Only
			}

			// for View Only
			_UID02186AV.Exceptions = oResponse.Exceptions;
			// for View Only
		}

		/// <summary>
		/// Follows OnDefault's pattern with Update, tracing the status, each exception and the
		/// count first; any exception skips both the commit and the entity swap.
		/// </summary>
		public override void OnUpdate()
		{
			UID02186AE oResponse = _UID02186AM.Update(_UID02186AV.Entity);

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " +
				oResponse.DATA_STATUS_CODE);

            foreach (LogisticException oException in oResponse.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " +
                    oException.Name + " - " + oException.Logistic + " - " + oException.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + oResponse.Exceptions.Count);

			if (oResponse.Exceptions.Count == 0)
			{
                base.Trans.Commit();

				_UID02186AV.Entity = oResponse;
				// for View Only
				_UID02186AV.ZZVIEW_STATUS_CODE = _UID02186AV.ZZEventStatus;
				_UID02186AV.ZZVIEW_STAGEU_CODE = _UID02186AV.ZZEventStage;
				// for View Only
			}

			// for View Only
			_UID02186AV.Exceptions = oResponse.Exceptions;
			// for View Only
		}

		/// <summary>
		/// Sends the current entity to AddNew and applies the same rule as OnUpdate: commit and
		/// show the response only when its exception list is empty.
		/// </summary>
		public override void OnAddNew()
		{
            UID02186AE oResponse = _UID02186AM.AddNew(_UID02186AV.Entity);

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " +
				oResponse.DATA_STATUS_CODE);

            foreach (LogisticException oException in oResponse.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " +
                    oException.Name + " - " + oException.Logistic + " - " + oException.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + oResponse.Exceptions.Count);

			if (oResponse.Exceptions.Count == 0)
			{
                base.Trans.Commit();

				_UID02186AV.Entity = oResponse;
				// for View Only
				_UID02186AV.ZZVIEW_STATUS_CODE = _UID02186AV.ZZEventStatus;
				_UID02186AV.ZZVIEW_STAGEU_CODE = _UID02186AV.ZZEventStage;
				// for View Only
			}

			// for View Only
			_UID02186AV.Exceptions = oResponse.Exceptions;
			// for View Only
		}

		/// <summary>
		/// Deletes the current entity; with no exceptions it commits and then moves on through
		/// OnRetrieve with code NEXT.
		/// </summary>
		public override void OnDelete()
		{
			UID02186AE oResponse = _UID02186AM.Delete(_UID02186AV.Entity);

			if (oResponse.Exceptions.Count == 0)
			{
                base.Trans.Commit();

                // NEXT has no branch in OnRetrieve, so the view's entity goes to Retrieves as is
                // and is replaced only by a Verified response. OnRetrieve sets the view's
                // exceptions from its own response, and the assignment after this block then
                // replaces them with the delete response's list, which is empty on this path.
                OnRetrieve("NEXT");

				// for View Only
				_UID02186AV.ZZVIEW_STATUS_CODE = _UID02186AV.ZZEventStatus;
				_UID02186AV.ZZVIEW_STAGEU_CODE = _UID02186AV.ZZEventStage;
				// for View Only
			}

			// for View Only
			_UID02186AV.Exceptions = oResponse.Exceptions;
			// for View Only

		}

		/// <summary>
		/// Passes a custom action to UserDefine, with action code, defined code, current view
		/// status and sender "UID02186A" in the event args. On an empty exception list it adopts
		/// the entity and copies status and stage but calls no Commit.
		/// </summary>
		public override void OnUserDef(string cAction_Code,
						string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02186AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02186A";

            UID02186AE oResponse = _UID02186AM.UserDefine(
                _XEventArgs, _UID02186AV.Entity);

			if (oResponse.Exceptions.Count == 0)
			{
				_UID02186AV.Entity = oResponse;

				_UID02186AV.ZZVIEW_STATUS_CODE = _UID02186AV.ZZEventStatus;
				_UID02186AV.ZZVIEW_STAGEU_CODE = _UID02186AV.ZZEventStage;
			
				ZZTrace.Debug(ZFILE_NAME,cAction_Code + "," + cDefined_Code);
            }
			// for View Only
			_UID02186AV.Exceptions = oResponse.Exceptions;
			// for View Only
		}

        /// <summary>
        /// Opens one writable StreamContext on DbName, which OnInit sets, and gives it to the
        /// business object before Initialize. The business object's work and the handlers' Commit
        /// calls therefore use the same context.
        /// </summary>
        public override void Process()
        {
            try
            {
                base.Trans = new StreamContext(DbName);
                base.Trans.Writeable = true;

                _UID02186AM.Trans = base.Trans;

                _UID02186AM.ZZLiveBlock = _UID02186AV.ZZLiveBlock;

                _UID02186AM.Initialize(); 

                base.Process();
                ZZTrace.Debug(ZFILE_NAME,"Process");
            }
            catch (LogisticException e)
            {
                // for View Only
                _UID02186AV.Exceptions.Add(e);

                // A LogisticException reaches the view unchanged; a rollback failure is logged but
                // not rethrown, so the finally block still closes the context.
                ZZTrace.Error(ZFILE_NAME,e);

                try
                {
                    base.Trans.RollBack();
                }
                catch (Exception e1)
                {
                    ZZTrace.Error(ZFILE_NAME,e1);
                }
            }
            catch (Exception e)
            {
                // for View Only
                _UID02186AV.Exceptions.Add(new LogisticException("UID02186A", "SystemError", e.Message));

                // Any other exception is shown as a SystemError LogisticException carrying only
                // its message; errors from this rollback are swallowed without logging.
                ZZTrace.Error(ZFILE_NAME,e);
                try
                {
                    base.Trans.RollBack();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs on every path, so the context opened at the start of Process is closed
                // whether the handlers succeed, fail or roll back.
                base.Trans.Close();
                ZZTrace.Debug(ZFILE_NAME,"Finally");
            }
        }

		/// <summary>
		/// The view reads the HttpContext first; only then are its DbName, event args, view status,
		/// logon id and language copied to the base class and business object. Process opens its
		/// context on DbName, so OnInit has to run before it. setValue is called last, after those
		/// copies.
		/// </summary>
		public override void OnInit(HttpContext objHttpContext)
		{
			_UID02186AV.OnInit(objHttpContext);

			base.DbName = _UID02186AV.DbName;
			base.ZZEventArgs = _UID02186AV.ZZEventArgs;
			base.ZZVIEW_STATUS_CODE = _UID02186AV.ZZVIEW_STATUS_CODE;
			_UID02186AM.ZZLOGON_ID = _UID02186AV.ZZLOGON_ID;
			_UID02186AM.LOGON_LANG = _UID02186AV.LOGON_LANG;

			_UID02186AV.setValue();
		}

		/// <summary>
		/// getValue is called on the view just before it renders; this method writes nothing to
		/// objTextWriter itself.
		/// </summary>
		public override void Render(HtmlTextWriter objTextWriter)
		{
			_UID02186AV.getValue();
                       
			_UID02186AV.Render(objTextWriter);
		}

    }

    /// <summary>
    /// Holds one record's mapped columns plus status, security and audit values. Every string
    /// starts as an empty string, so unset fields read as empty rather than null.
    /// </summary>
    public class UID02186AE : EntityObject
    {
        private String _THEME_CODE = "";
        private String _CLASS_NAME = "";
        private String _CLASS_RMKS = "";
        private String _Attribute_NAME = "";
        private String _Attribute_DATA = "";
        /// <summary>
        /// A public list that every handler hands to the view. An empty list is the success test in
        /// OnDefault, OnUpdate, OnAddNew, OnDelete and OnUserDef.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        private String _DATA_ATVT_CODE = "";
        /// <summary>
        /// Starts as "Unproven"; OnRetrieve adopts a response only once the business object has set
        /// this to "Verified".
        /// </summary>
        private String _DATA_STATUS_CODE = "Unproven";
        private String _ATVT_CODE = "";
        private String _P_DATA = "";

        private Wxf _Wxf = new Wxf();

        private String _USECURITY_CODE1 = "";
        private String _USECURITY_CODE2 = "";
        private String _USECURITY_CODE3 = "";
        private String _USECURITY_CODE4 = "";
        private String _USECURITY_CODE5 = "";
        private String _USECURITY_CODE6 = "";
        private Int32 _USECURITY_RIGHT = 50;
        private String _UZADD_DATE = "";
        private String _UZADD_USER = "";
        private String _UZCHG_DATE = "";
        private String _UZCHG_USER = "";

        /// <summary>
        /// Each AttributeMapping ties a property to a table and column; THEME_CODE, CLASS_NAME and
        /// Attribute_NAME are the three values PK_DATA encodes and PICKUP reads back.
        /// </summary>
        [AttributeMapping(TableName = "ZNCSSTBM", ColumnName = "THEME_CODE")]
        public String THEME_CODE
        {
            get { return _THEME_CODE; }
            set { this._THEME_CODE = value; }
        }

        [AttributeMapping(TableName = "ZNCSSTBM", ColumnName = "CLASS_NAME")]
        public String CLASS_NAME
        {
            get { return _CLASS_NAME; }
            set { this._CLASS_NAME = value; }
        }

        /// <summary>
        /// Mapped to table VARIABLE rather than ZNCSSTBM, and absent from both PK_DATA and the
        /// any-column lookup list.
        /// </summary>
        [AttributeMapping(TableName = "VARIABLE", ColumnName = "CLASS_RMKS")]        
        public String CLASS_RMKS
        {
            get { return _CLASS_RMKS; }
            set { this._CLASS_RMKS = value; }
        }

        [AttributeMapping(TableName = "ZNCSSTBM", ColumnName = "Attribute_NAME")]
        public String Attribute_NAME
        {
            get { return _Attribute_NAME; }
            set { this._Attribute_NAME = value; }
        }

        [AttributeMapping(TableName = "ZNCSSTBM", ColumnName = "Attribute_DATA")]
        public String Attribute_DATA
        {
            get { return _Attribute_DATA; }
            set { this._Attribute_DATA = value; }
        }

        public String DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }

            set { _DATA_STATUS_CODE = value; }
        }

        public String DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        public String ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        public String P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// Read-only key string: each "KEY=value" part is passed through ZZGeneral.Base64Encoder
        /// and the parts are joined with '|'. For example, THEME_CODE "T", CLASS_NAME "C" and
        /// Attribute_NAME "N" give encoded "THEME_CODE=T", then '|', encoded "CLASS_NAME=C", '|',
        /// encoded "Attribute_NAME=N". OnRetrieve's PICKUP branch splits this layout back.
        /// </summary>
        public String PK_DATA
        {
            get
            {
                return ZZGeneral.Base64Encoder(
                    "THEME_CODE=" + this.THEME_CODE) + "|" +
                ZZGeneral.Base64Encoder("CLASS_NAME=" + this.CLASS_NAME) + "|" +
                ZZGeneral.Base64Encoder("Attribute_NAME=" + this.Attribute_NAME);
            }
        }

        public String USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }

            set { _USECURITY_CODE1 = value; }
        }

        public String USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }

            set { _USECURITY_CODE2 = value; }
        }

        public String USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }

            set { _USECURITY_CODE3 = value; }
        }

        public String USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }

            set { _USECURITY_CODE4 = value; }
        }

        public String USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }

            set { _USECURITY_CODE5 = value; }
        }

        public String USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }

            set { _USECURITY_CODE6 = value; }
        }

        public Int32 USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }

            set { _USECURITY_RIGHT = value; }
        }

        public String UZADD_DATE
        {
            get { return _UZADD_DATE; }

            set { _UZADD_DATE = value; }
        }

        public String UZADD_USER
        {
            get { return _UZADD_USER; }

            set { _UZADD_USER = value; }
        }

        public String UZCHG_DATE
        {
            get { return _UZCHG_DATE; }

            set { _UZCHG_DATE = value; }
        }

        public String UZCHG_USER
        {
            get { return _UZCHG_USER; }

            set { _UZCHG_USER = value; }
        }

    }
}
