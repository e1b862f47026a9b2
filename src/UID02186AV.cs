/*
 * Builds and renders one web page over records whose columns are ZNCSSTBM.THEME_CODE, CLASS_NAME,
 * Attribute_NAME and Attribute_DATA, plus a class remark. OnInit reads request status, language
 * and logon, creates one shared StreamContext, then assembles a form and registers it, a quick
 * lookup and a paged grid with a single Window. The form holds fixed text boxes, custom fields
 * from ZZCDF and permission-gated audit captions. setValue copies control text, or link parameters
 * on the first request, into the entity, and getValue pushes the entity back into the panels and
 * controls. Render builds toolbars, turns the lookup option and text into a grid where clause,
 * processes the grid and has the Window write the HTML. OnInit has to run first, because the other
 * methods use the Trans, status data and controls it sets up.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
	public class UID02186AV 
	{
        /// <summary>
        /// ZFILE_NAME is the tag passed to ZZTrace in OnInit and Render, so log lines from this
        /// class can be found by it.
        /// </summary>
        private const string ZFILE_NAME = "UID02186AV";
        /// <summary>
        /// IXLELIN_EDITION is handed to the grid as ZZMUKI_EDITION in OnInit, which is the only
        /// place it is read here.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// objWebPanels starts as an empty set, but OnInit replaces it with the panels loaded by
        /// dbTab, so anything stored in it before OnInit is dropped.
        /// </summary>
        WebPanels objWebPanels = new WebPanels();
        XEventArgs objXEventArgs = new XEventArgs();

        /// <summary>
        /// Trans is created once in OnInit from DbName. It is then shared by the converter, the
        /// permission check, dbTab, the window, the lookup, the form helpers, the toolbars and the
        /// grid, and every method after OnInit relies on it being set.
        /// </summary>
        private StreamContext Trans;
        /// <summary>
        /// Exceptions is handed to the window just before rendering, so entries a caller adds
        /// before Render travel with the page.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        #region  private processor object
        private XForm oXForm;
        ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// _STATUS_DATA holds request status keys. OnInit loads it from the HttpContext and writes
        /// ZZXUID_CODE and ZZUSQL_CODE into it; Render writes the view status and stage back before
        /// the window receives it as WindowsStatus.
        /// </summary>
        XStatus _STATUS_DATA = new XStatus();
        /// <summary>
        /// _WebLookup and _WebOption together form the quick search: the option names the column or
        /// columns and the lookup holds the text to match.
        /// </summary>
        WebLookup _WebLookup = new WebLookup();
        WebOption _WebOption = new WebOption();
        Window oWindow = new Window();
        WebBTNS objWebBTNS = new WebBTNS();
        WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        /// <summary>
        /// These captions show the security codes and the add/change audit data. getValue always
        /// fills them, but OnInit places them on the form only when AccessRight grants
        /// SECURITY_CODE.
        /// </summary>
        private WebCaption objZNCSSTBM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objZNCSSTBM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objZNCSSTBM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objZNCSSTBM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objZNCSSTBM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objZNCSSTBM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objZNCSSTBM_UZADD_DATE = new WebCaption();
        private WebCaption objZNCSSTBM_UZADD_USER = new WebCaption();
        private WebCaption objZNCSSTBM_UZCHG_DATE = new WebCaption();
        private WebCaption objZNCSSTBM_UZCHG_USER = new WebCaption();
        private WebCaption objZNCSSTBM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objZNCSSTBM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// This hidden box is added to the form with STATUS_CODE "HIDDEN" whatever the user's
        /// permissions.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objZNCSSTBM_XUID_CODE = new WebCaption();

        /// <summary>
        /// _ZZCDFElect collects every custom field control built in OnInit, in the order ZZCDF
        /// returns them.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();
        private string _ATVT_CODE = "";
        
         //variable who identify the page call me come from where 
        private string UID_CODE = "UID02186A";

        private string _DbName = "";
        /// <summary>
        /// _DATA_STATUS_CODE defaults to "NONE". Render takes the toolbar status from the entity's
        /// own DATA_STATUS_CODE, not from this field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";

        /// <summary>
        /// These strings mirror status keys that OnInit copies from _STATUS_DATA; an empty value
        /// means the key was blank or absent.
        /// </summary>
        private string _LOGON_LANG = "";
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";

        XConvert  _Convert     = new XConvert();
        ZZCaptions _Captions    = new ZZCaptions();

        #endregion

        #region  public property area ==========================
        /// <summary>
        /// The entity is the in-memory record exchanged with the controls. setValue writes into it
        /// and getValue and Render read from it, so replacing it through Entity between those calls
        /// changes which record they see.
        /// </summary>
        private UID02186AE _UID02186AEntity = new UID02186AE();

        public UID02186AE Entity
        {
            get
            {
                return _UID02186AEntity;
            }
            set
            {
                _UID02186AEntity = value;
            }
        }

        /// <summary>
        /// Render filters the grid only when both ZZLookup and ZZWebOption are non-empty.
        /// </summary>
        public string ZZLookup
        {
            get
            {
                return _WebLookup.Text;
            }
            set
            {
                _WebLookup.Text = value;
            }
        }
        /// <summary>
        /// A ZZWebOption value containing ";" is treated as a column list. The literal
        /// "ZZLOOKUP_ANY_COLUMN" expands to the four default columns, and any other value is used
        /// as one column.
        /// </summary>
        public string ZZWebOption
        {
            get
            {
                return _WebOption.Text;
            }
            set
            {
                _WebOption.Text = value;
            }
        }
        /// <summary>
        /// Assigning ZZPanels before OnInit has no lasting effect, because OnInit overwrites the
        /// field with the dbTab panels.
        /// </summary>
        public WebPanels ZZPanels
        {
            get
            {
                return objWebPanels;
            }
            set
            {
                objWebPanels = value;
            }
        }
        /// <summary>
        /// OnInit sets DbName from ZZGeneral.DbName(), overriding any value assigned earlier, and
        /// then passes it to every helper.
        /// </summary>
        public string DbName
        {
            get
            {
                return _DbName;
            }
            set
            {
                _DbName = value;
            }
        }
        public string ZZLiveBlock
        {
            get
            {
                return _ZZLiveBlock;
            }
            set
            {
                _ZZLiveBlock = value;
            }
        }
		/// <summary>
		/// ZZLOGON_ID is read from the live block in OnInit and is the user that AccessRight checks
		/// before the audit captions are shown.
		/// </summary>
		public string ZZLOGON_ID
        {
            get
            {
                return _ZZLOGON_ID;
            }
            set
            {
                _ZZLOGON_ID = value;
            }
        }
        public string ZZEventOpts
        {
            get
            {
                return _ZZEventOpts;
            }
            set
            {
                _ZZEventOpts = value;
            }
        }

        /// <summary>
        /// OnInit takes ZZVIEW_STATUS_CODE and ZZVIEW_STAGEU_CODE from the status data. Render
        /// passes them to the window, the grid and the print buttons, and writes them back into the
        /// status data.
        /// </summary>
        public string ZZVIEW_STATUS_CODE
        {
            get
            {
                return _ZZVIEW_STATUS_CODE;
            }
            set
            {
                _ZZVIEW_STATUS_CODE = value;
            }
        }

        public string ZZVIEW_STAGEU_CODE
        {
            get
            {
                return _ZZVIEW_STAGEU_CODE;
            }
            set
            {
                _ZZVIEW_STAGEU_CODE = value;
            }
        }

        public string ZZEventStatus
        {
            get
            {
                return _ZZEventStatus;
            }
            set
            {
                _ZZEventStatus = value;
            }
        }

        public string ZZEventStage
        {
            get
            {
                return _ZZEventStage;
            }
            set
            {
                _ZZEventStage = value;
            }
        }

        public string ZZEventArgs
        {
            get
            {
                return _ZZEventArgs;
            }
            set
            {
                _ZZEventArgs = value;
            }
        }

        public string LOGON_LANG
        {
            get
            {
                return _LOGON_LANG;
            }
            set
            {
                _LOGON_LANG = value;
            }
        }

        public string ATVT_CODE
        {
            get
            {
                return _ATVT_CODE;
            }
            set
            {
                _ATVT_CODE = value;
            }
        }

        public string DATA_STATUS_CODE
        {
            get
            {
                return _DATA_STATUS_CODE;
            }
            set
            {
                _DATA_STATUS_CODE = value;
            }
        }
        #endregion
        /// <summary>
        /// The five editable text boxes get their names and layout in OnInit, and setValue and
        /// getValue move their Text to and from the entity.
        /// </summary>
        private WebTextBox objZNCSSTBM_THEME_CODE = new WebTextBox();
        private WebTextBox objZNCSSTBM_CLASS_NAME = new WebTextBox();
        private WebTextBox objVARIABLE_CLASS_RMKS = new WebTextBox();
        private WebTextBox objZNCSSTBM_Attribute_NAME = new WebTextBox();
        private WebTextBox objZNCSSTBM_Attribute_DATA = new WebTextBox();

        #region  public method area ============================

        ///<summary>
        ///触发此函数的时候,将内存中的实体宏进行值转换,并存储到内存中
        ///</summary>
        public void setValue()
        {
            //带值直接传入
            _UID02186AEntity.THEME_CODE = _Convert.ToString(objZNCSSTBM_THEME_CODE.Text); 
            
            // Each key field first takes its text box value. Only when IsPostBack is empty does a
            // non-empty lnk_ request value replace it. For example, with the box empty and
            // lnk_ZNCSSTBM_CLASS_NAME set to "A1" on the first request, CLASS_NAME becomes "A1";
            // on a later post back the box text wins.
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ZNCSSTBM_THEME_CODE") != "")
                {
                    _UID02186AEntity.THEME_CODE = ZZGeneral.XRequest("lnk_ZNCSSTBM_THEME_CODE");
                }
            }
            //带值直接传入
            _UID02186AEntity.CLASS_NAME = _Convert.ToString(objZNCSSTBM_CLASS_NAME.Text); 
            
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ZNCSSTBM_CLASS_NAME") != "")
                {
                    _UID02186AEntity.CLASS_NAME = ZZGeneral.XRequest("lnk_ZNCSSTBM_CLASS_NAME");
                }
            }
            //带值直接传入
            _UID02186AEntity.CLASS_RMKS = _Convert.ToString(objVARIABLE_CLASS_RMKS.Text);
            //带值直接传入
            _UID02186AEntity.Attribute_NAME = _Convert.ToString(objZNCSSTBM_Attribute_NAME.Text); 
            
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ZNCSSTBM_Attribute_NAME") != "")
                {
                    _UID02186AEntity.Attribute_NAME = ZZGeneral.XRequest("lnk_ZNCSSTBM_Attribute_NAME");
                }
            }
            //带值直接传入
            _UID02186AEntity.Attribute_DATA = _Convert.ToString(objZNCSSTBM_Attribute_DATA.Text);
        }

        ///<summary>
        ///触发此函数的时候,将内存中的实体宏进行恢复到控件中
        ///</summary>
        public void getValue()
        {
            // The three key fields are also stored in the UID02186A panel as XTHEME_CODE,
            // XCLASS_NAME and XAttribute_NAME. These writes go into whatever objWebPanels holds,
            // so getValue must follow OnInit for them to reach the loaded panels.
            objWebPanels["UID02186A", "XTHEME_CODE"] = _Convert.ToString(_UID02186AEntity.THEME_CODE);
            objWebPanels["UID02186A", "XCLASS_NAME"] = _Convert.ToString(_UID02186AEntity.CLASS_NAME);
            objWebPanels["UID02186A", "XAttribute_NAME"] = _Convert.ToString(_UID02186AEntity.Attribute_NAME);
            
            //带值直接传入
            objZNCSSTBM_THEME_CODE.Text = _Convert.ToString(_UID02186AEntity.THEME_CODE);
            //带值直接传入
            objZNCSSTBM_CLASS_NAME.Text = _Convert.ToString(_UID02186AEntity.CLASS_NAME);
            //带值直接传入
            objVARIABLE_CLASS_RMKS.Text = _Convert.ToString(_UID02186AEntity.CLASS_RMKS);
            //带值直接传入
            objZNCSSTBM_Attribute_NAME.Text = _Convert.ToString(_UID02186AEntity.Attribute_NAME);
            //带值直接传入
            objZNCSSTBM_Attribute_DATA.Text = _Convert.ToString(_UID02186AEntity.Attribute_DATA);
            
            // The security and audit captions are filled here even when the permission check in
            // OnInit left them off the form.
            objZNCSSTBM_USECURITY_CODE1.Text = _UID02186AEntity.USECURITY_CODE1;
            objZNCSSTBM_USECURITY_CODE2.Text = _UID02186AEntity.USECURITY_CODE2;
            objZNCSSTBM_USECURITY_CODE3.Text = _UID02186AEntity.USECURITY_CODE3;
            objZNCSSTBM_USECURITY_CODE4.Text = _UID02186AEntity.USECURITY_CODE4;
            objZNCSSTBM_USECURITY_CODE5.Text = _UID02186AEntity.USECURITY_CODE5;
            objZNCSSTBM_USECURITY_CODE6.Text = _UID02186AEntity.USECURITY_CODE6;
            objZNCSSTBM_USECURITY_RIGHT.Text = _UID02186AEntity.USECURITY_RIGHT.ToString();
            objZNCSSTBM_UZADD_DATE.Text = _UID02186AEntity.UZADD_DATE;
            objZNCSSTBM_UZADD_USER.Text = _UID02186AEntity.UZADD_USER;
            objZNCSSTBM_UZCHG_DATE.Text = _UID02186AEntity.UZCHG_DATE;
            objZNCSSTBM_UZCHG_USER.Text = _UID02186AEntity.UZCHG_USER;
        }

        ///<summary>
        ///触发此函数的时候,在OnInit之前进行相关数据的配置
        ///如权限过滤,条件数据过滤等
        ///</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            // UID_CODE is reset to the same literal the field starts with. Every caption lookup,
            // panel, form and permission call below is keyed by it.
            UID_CODE = "UID02186A"; 
            DbName = ZZGeneral.DbName();
            // The status data must be loaded from the context before the reads that follow, and
            // each ZZ property below is copied from one of its keys.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            // "QID02186A" stored as ZZUSQL_CODE is the same query code given to the grid's
            // USQL_CODE further down.
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02186A"; 
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            // Trans is created here, before any helper that needs it is configured.
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            XLiveManagement oXLiveManagement = XLiveManagement.getInstance();
            oXLiveManagement.DbName = DbName;
            // The logon id comes from the live block named by ZZLiveBlock, and so does the logon
            // language when the status data carried none.
            ZZLOGON_ID = oXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
            if (LOGON_LANG == "")
            {
				LOGON_LANG = oXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
            }
            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            _DocsPermission.Trans = Trans;

            // 获取数据库中面板信息
            dbTab oDbTab = new dbTab();
            oDbTab.UID_CODE = UID_CODE;
            oDbTab.Trans = Trans;
            // dbTab.Create runs before its Panels are read. Those panels replace the field, so
            // getValue and Render write into them.
            oDbTab.Create();
            objWebPanels= oDbTab.Panels;
            
            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG  = LOGON_LANG;

			ZZSetting oZZSetting = new ZZSetting();
			oZZSetting.Trans = Trans;
            // Captions are loaded here, before the first _Captions.Caption call below.
            _Captions.LoadCaption();

            #region 查询条件
            //************并列查询选项************
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";

            //查询存在内容
			bool lookUpAnyColumn = oZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (lookUpAnyColumn)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }


            // These four column names are the same ones Render joins into the default any-column
            // list.
            _WebOption.Add("ZNCSSTBM.THEME_CODE", _Captions.Caption(UID_CODE, "lbl_THEME_CODE"));
            _WebOption.Add("ZNCSSTBM.CLASS_NAME", _Captions.Caption(UID_CODE, "lbl_CLASS_NAME"));
            _WebOption.Add("ZNCSSTBM.Attribute_NAME", _Captions.Caption(UID_CODE, "lbl_Attribute_NAME"));
            _WebOption.Add("ZNCSSTBM.Attribute_DATA", _Captions.Caption(UID_CODE, "lbl_Attribute_DATA"));

            //************执行查询操作************
            _WebLookup.UGET_CODE = "QDD02186A";
            // The lookup is bound to query code QDD02186A and to the option list, then registered
            // on the window.
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);
            #endregion

            #region 基本信息栏
			XOption objXOption = new XOption();
			objXOption.UID_CODE = UID_CODE;
			objXOption.Trans    = Trans;

			XDepend objXDepend = new XDepend();
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans    = Trans;
            
            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = UID_CODE;
            objZZCDF.Trans = Trans;
            
            //读取数据库定义的方法字段
            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;
            // The fixed fields take Index values 1000 apart, from 102000 to 106000. The three key
            // fields are compulsory with STATUS_CODE "ADDNEW", Attribute_DATA is optional with
            // "ADDNEW,UPDATE", and the remark box has an empty STATUS_CODE.
            objZNCSSTBM_THEME_CODE.Name = "Txt_ZNCSSTBM_THEME_CODE";
            objZNCSSTBM_THEME_CODE.OnBlurEvents = "";
            // THEME_CODE has Length 10; CLASS_NAME and Attribute_NAME use 20, the remark 40 and
            // Attribute_DATA 80.
            objZNCSSTBM_THEME_CODE.Length = 10;
            objZNCSSTBM_THEME_CODE.Height = 0;
            objZNCSSTBM_THEME_CODE.Decimal_Point = 0;
            objZNCSSTBM_THEME_CODE.STATUS_CODE = "ADDNEW";
            objZNCSSTBM_THEME_CODE.Compulsory = true;
            objZNCSSTBM_THEME_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_THEME_CODE");
            objZNCSSTBM_THEME_CODE.COLSPAN = 1;
            objZNCSSTBM_THEME_CODE.ROWSPAN = 1;
            objZNCSSTBM_THEME_CODE.Index = 102000;
            objZNCSSTBM_THEME_CODE.NEW_LINE = true;
            objZNCSSTBM_THEME_CODE.NEW_CELL = true;
            objZNCSSTBM_THEME_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objZNCSSTBM_THEME_CODE);
            
            objZNCSSTBM_CLASS_NAME.Name = "Txt_ZNCSSTBM_CLASS_NAME";
            objZNCSSTBM_CLASS_NAME.OnBlurEvents = "";
            objZNCSSTBM_CLASS_NAME.Length = 20;
            objZNCSSTBM_CLASS_NAME.Height = 0;
            objZNCSSTBM_CLASS_NAME.Decimal_Point = 0;
            objZNCSSTBM_CLASS_NAME.STATUS_CODE = "ADDNEW";
            objZNCSSTBM_CLASS_NAME.Compulsory = true;
            objZNCSSTBM_CLASS_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_CLASS_NAME");
            objZNCSSTBM_CLASS_NAME.COLSPAN = 1;
            objZNCSSTBM_CLASS_NAME.ROWSPAN = 1;
            objZNCSSTBM_CLASS_NAME.Index = 103000;
            objZNCSSTBM_CLASS_NAME.NEW_LINE = true;
            objZNCSSTBM_CLASS_NAME.NEW_CELL = true;
            objZNCSSTBM_CLASS_NAME.LINE_REVEAL = false;
            oXForm.AddObject(objZNCSSTBM_CLASS_NAME);
            // The blur handler is assigned after AddObject, replacing the empty value set above.
            // It calls RefreshData with UGET0042A, VIEW and this box's name.
            objZNCSSTBM_CLASS_NAME.OnBlurEvents = "RefreshData('UGET0042A','VIEW','Txt_ZNCSSTBM_CLASS_NAME');";
            
            objVARIABLE_CLASS_RMKS.Name = "Txt_VARIABLE_CLASS_RMKS";
            objVARIABLE_CLASS_RMKS.OnBlurEvents = "";
            objVARIABLE_CLASS_RMKS.Length = 40;
            objVARIABLE_CLASS_RMKS.Height = 0;
            objVARIABLE_CLASS_RMKS.Decimal_Point = 0;
            objVARIABLE_CLASS_RMKS.STATUS_CODE = "";
            objVARIABLE_CLASS_RMKS.Compulsory = false;
            objVARIABLE_CLASS_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_CLASS_RMKS");
            objVARIABLE_CLASS_RMKS.COLSPAN = 1;
            objVARIABLE_CLASS_RMKS.ROWSPAN = 1;
            objVARIABLE_CLASS_RMKS.Index = 104000;
            objVARIABLE_CLASS_RMKS.NEW_LINE = true;
            objVARIABLE_CLASS_RMKS.NEW_CELL = true;
            objVARIABLE_CLASS_RMKS.LINE_REVEAL = false;
            oXForm.AddObject(objVARIABLE_CLASS_RMKS);
            
            objZNCSSTBM_Attribute_NAME.Name = "Txt_ZNCSSTBM_Attribute_NAME";
            objZNCSSTBM_Attribute_NAME.OnBlurEvents = "";
            objZNCSSTBM_Attribute_NAME.Length = 20;
            objZNCSSTBM_Attribute_NAME.Height = 0;
            objZNCSSTBM_Attribute_NAME.Decimal_Point = 0;
            objZNCSSTBM_Attribute_NAME.STATUS_CODE = "ADDNEW";
            objZNCSSTBM_Attribute_NAME.Compulsory = true;
            objZNCSSTBM_Attribute_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_Attribute_NAME");
            objZNCSSTBM_Attribute_NAME.COLSPAN = 1;
            objZNCSSTBM_Attribute_NAME.ROWSPAN = 1;
            objZNCSSTBM_Attribute_NAME.Index = 105000;
            objZNCSSTBM_Attribute_NAME.NEW_LINE = true;
            objZNCSSTBM_Attribute_NAME.NEW_CELL = true;
            objZNCSSTBM_Attribute_NAME.LINE_REVEAL = false;
            oXForm.AddObject(objZNCSSTBM_Attribute_NAME);
            
            objZNCSSTBM_Attribute_DATA.Name = "Txt_ZNCSSTBM_Attribute_DATA";
            objZNCSSTBM_Attribute_DATA.OnBlurEvents = "";
            objZNCSSTBM_Attribute_DATA.Length = 80;
            objZNCSSTBM_Attribute_DATA.Height = 0;
            objZNCSSTBM_Attribute_DATA.Decimal_Point = 0;
            objZNCSSTBM_Attribute_DATA.STATUS_CODE = "ADDNEW,UPDATE";
            objZNCSSTBM_Attribute_DATA.Compulsory = false;
            objZNCSSTBM_Attribute_DATA.Caption = _Captions.Caption(UID_CODE, "lbl_Attribute_DATA");
            objZNCSSTBM_Attribute_DATA.COLSPAN = 1;
            objZNCSSTBM_Attribute_DATA.ROWSPAN = 1;
            objZNCSSTBM_Attribute_DATA.Index = 106000;
            objZNCSSTBM_Attribute_DATA.NEW_LINE = true;
            objZNCSSTBM_Attribute_DATA.NEW_CELL = true;
            objZNCSSTBM_Attribute_DATA.LINE_REVEAL = false;
            oXForm.AddObject(objZNCSSTBM_Attribute_DATA);
            
            // Process must run before ZZCDFS is read, and each entry it yields becomes one control
            // below.
            objZZCDF.Process();
            
            foreach (VContexts objVContexts in objZZCDF.ZZCDFS)
            {
                AComponent tmpWebControl;
                // The control type follows CDF_TP_CODE: "D" gives a date box, "L" a check box and
                // "N" a float box. Any other code, including an empty one, gives a plain text box.
                if (objVContexts.getValue("CDF_TP_CODE") == "D")
                {
                    tmpWebControl = new WebDateBox();
                }
                else if (objVContexts.getValue("CDF_TP_CODE") == "L")
                {
                    tmpWebControl = new WebCheckBox();
                }
                else if (objVContexts.getValue("CDF_TP_CODE") == "N")
                {
                    tmpWebControl = new WebFloatBox();
                }
                else
                {
                    tmpWebControl = new WebTextBox();
                }

                // For example, CDF_CODE "X1" yields the control name "Txt_CDF_X1". Custom fields
                // take Height 1, unlike the fixed boxes' 0.
                tmpWebControl.Name = "Txt_CDF_" + objVContexts.getValue("CDF_CODE");
                tmpWebControl.Length = objVContexts.getInteger("CDF_LENGTH");
                tmpWebControl.Height = 1;
                tmpWebControl.Decimal_Point = objVContexts.getInteger("DECIMAL_POINT");
                tmpWebControl.STATUS_CODE = objVContexts.getValue("STATUS_CODE");
                // COLUMN_NULLABLE true makes the control optional; false makes it compulsory.
                tmpWebControl.Compulsory = !objVContexts.getBoolean("COLUMN_NULLABLE");                

                // A non-empty LABEL_ID is looked up as a caption key; otherwise CDF_NAME01 is
                // shown as it is.
                if (objVContexts.getValue("LABEL_ID") != "")
                {
                    tmpWebControl.Caption =  _Captions.Caption(UID_CODE, objVContexts.getValue("LABEL_ID"));
                }
                else
                {
                    tmpWebControl.Caption = objVContexts.getValue("CDF_NAME01");
                }

                tmpWebControl.COLSPAN = 1;
                tmpWebControl.ROWSPAN = 1;
                // ORDINAL becomes the Index, the same numbering the fixed fields use with 102000
                // to 106000.
                tmpWebControl.Index = objVContexts.getInteger("ORDINAL");
                tmpWebControl.NEW_LINE = true;
                tmpWebControl.NEW_CELL = true;
                tmpWebControl.LINE_REVEAL = false;

                _ZZCDFElect.Add(tmpWebControl);
                oXForm.AddObject(tmpWebControl);

            }//foreach loop on _ZZCDFElects ends here....
            #region Privilege Right Block..................

            #region  权限关联
            // Only a user granted SECURITY_CODE on this page gets the security code, right, stage
            // and audit captions. These are added through AuthObject, not AddObject.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                // NEW_LINE is true on codes 1, 3 and 5, on the right caption and on the two date
                // captions, and false on the stage caption. It is not set on codes 2, 4 and 6 or
                // on the two user captions.
                objZNCSSTBM_USECURITY_CODE1.NEW_LINE = true;

                objZNCSSTBM_USECURITY_CODE1.Name = "Txt_ZNCSSTBM_USECURITY_CODE1";
                objZNCSSTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objZNCSSTBM_USECURITY_CODE1);

                objZNCSSTBM_USECURITY_CODE2.Name = "Txt_ZNCSSTBM_USECURITY_CODE2";
                objZNCSSTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objZNCSSTBM_USECURITY_CODE2);

                objZNCSSTBM_USECURITY_CODE3.NEW_LINE = true;
                objZNCSSTBM_USECURITY_CODE3.Name = "Txt_ZNCSSTBM_USECURITY_CODE3";
                objZNCSSTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objZNCSSTBM_USECURITY_CODE3);

                objZNCSSTBM_USECURITY_CODE4.Name = "Txt_ZNCSSTBM_USECURITY_CODE4";
                objZNCSSTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objZNCSSTBM_USECURITY_CODE4);

                objZNCSSTBM_USECURITY_CODE5.NEW_LINE = true;
                objZNCSSTBM_USECURITY_CODE5.Name = "Txt_ZNCSSTBM_USECURITY_CODE5";
                objZNCSSTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objZNCSSTBM_USECURITY_CODE5);

                objZNCSSTBM_USECURITY_CODE6.Name = "Txt_ZNCSSTBM_USECURITY_CODE6";
                objZNCSSTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objZNCSSTBM_USECURITY_CODE6);

                objZNCSSTBM_USECURITY_RIGHT.NEW_LINE = true;
                objZNCSSTBM_USECURITY_RIGHT.Name = "Txt_ZNCSSTBM_USECURITY_RIGHT";
                objZNCSSTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objZNCSSTBM_USECURITY_RIGHT);

                objZNCSSTBM_USTAGE_CODE.NEW_LINE = false;
                objZNCSSTBM_USTAGE_CODE.Name = "Txt_ZNCSSTBM_USTAGE_CODE";
                objZNCSSTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objZNCSSTBM_USTAGE_CODE);

                objZNCSSTBM_UZADD_DATE.NEW_LINE = true;
                objZNCSSTBM_UZADD_DATE.Name = "Txt_ZNCSSTBM_UZADD_DATE";
                objZNCSSTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objZNCSSTBM_UZADD_DATE);

                objZNCSSTBM_UZADD_USER.Name = "Txt_ZNCSSTBM_UZADD_USER";
                objZNCSSTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objZNCSSTBM_UZADD_USER);

                objZNCSSTBM_UZCHG_DATE.NEW_LINE = true;
                objZNCSSTBM_UZCHG_DATE.Name = "Txt_ZNCSSTBM_UZCHG_DATE";
                objZNCSSTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objZNCSSTBM_UZCHG_DATE);

                objZNCSSTBM_UZCHG_USER.Name = "Txt_ZNCSSTBM_UZCHG_USER";
                objZNCSSTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objZNCSSTBM_UZCHG_USER);
            }

            #endregion

            #region  工作区明细数据
            // The hidden box takes Index 102002, which falls numerically between THEME_CODE's
            // 102000 and CLASS_NAME's 103000.
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            #endregion

            #region  系统数据
            // The XUID_CODE caption is added for every user, outside the permission check, and
            // always shows "UID02186A".
            objZNCSSTBM_XUID_CODE.NEW_LINE = true;
            objZNCSSTBM_XUID_CODE.Name = "Txt_ZNCSSTBM_XUID_CODE";
            objZNCSSTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objZNCSSTBM_XUID_CODE.Text = "UID02186A";
            oXForm.AuthObject(objZNCSSTBM_XUID_CODE);
            #endregion Data Block Ends................................................EndBlock

            #endregion RightBlock Ends Here...........................................EndBlock

            // Dependencies are processed and attached only after all fixed, custom and permission
            // controls are on the form, and the finished form is then registered on the window.
            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends);

            oWindow.AddWebForm(oXForm);
            #endregion
            //表格
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf"; 
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02186A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            // The grid reads query QID02186A, shows 15 rows per page, and is initialised with the
            // context before it is registered.
            _WebCellsPanel.PageSize = 15;
            
            _WebCellsPanel.OnInit(objHttpContext);
            //lookUP注册到window中
            _WebCellsPanel.WxfLook_Up = true;
            // USQL_CODE was set to a non-empty literal above, and Render repeats the same test
            // before adding filters.
            if (_WebCellsPanel.USQL_CODE != "")
            {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }

            oWindow.DbName = DbName;
            // The window is initialised last, after the panels, lookup, form and grid have all
            // been added.
            oWindow.OnInit(objHttpContext);


        }

        ///<summary>
        ///触发此函数的时候,将前台宏数据配置到应用中
        ///</summary>
        public void Render(HtmlTextWriter objTextWriter)
        {
            // The grid's VIEW_STATUS and the view stage are recorded in the UID02186A panel before
            // the page is built.
            objWebPanels.setValue("UID02186A", "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels["UID02186A", "stage"] = ZZVIEW_STAGEU_CODE;
            #region 界面

            //-----------------------------
            dbToolbar oTools = new dbToolbar();
            // Three button sets are processed here: the BASIC toolbar, the FUNS buttons and the
            // PRINT buttons, each given the entity's DATA_STATUS_CODE. Only the BASIC toolbar's
            // XWebBTNS is added to the window.
            oTools.BTNS_CODE = "BASIC;";
            oTools.UID_CODE = UID_CODE;
            oTools.Trans = Trans;
            oTools.DATA_STATUS_CODE = _UID02186AEntity.DATA_STATUS_CODE;
            oTools.Process();
            objWebBTNS = oTools.XWebBTNS;
            ZZBTNS objZZBTNS = new ZZBTNS();
            objZZBTNS.BTNS_CODE = "UID02186A_FUNS;Basic_VFS";
            objZZBTNS.UID_CODE = UID_CODE;
            objZZBTNS.BTN_CLASS_CODE = "FUNS";
            objZZBTNS.Trans = Trans;
            objZZBTNS.DATA_STATUS_CODE = _UID02186AEntity.DATA_STATUS_CODE;
            objZZBTNS.Process();

            ZZBTNS objZZPrintedBTNS = new ZZBTNS();
            objZZPrintedBTNS.BTNS_CODE = "ADVANCE;UID02186A";
            objZZPrintedBTNS.UID_CODE = UID_CODE;
            objZZPrintedBTNS.BTN_CLASS_CODE = "PRINT";
            objZZPrintedBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objZZPrintedBTNS.Trans = Trans;
            objZZPrintedBTNS.DATA_STATUS_CODE = _UID02186AEntity.DATA_STATUS_CODE;
            objZZPrintedBTNS.Process();

            oWindow.AddToolBar(objWebBTNS);
            // The stage caption shows the current view stage. The view codes are written back into
            // the status data that the window receives as WindowsStatus at the end.
            objZNCSSTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;

            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            #endregion

            #region 調入表格
            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;//事件参数
            // Pointer_Value takes the entity's PK_DATA, so the grid receives the key of the record
            // the form holds.
            _WebCellsPanel.Pointer_Value = _UID02186AEntity.PK_DATA;

            if (_WebCellsPanel.USQL_CODE != "")
            {
                // Filtering needs both an option and search text; if either is empty, the grid is
                // processed with no where clause.
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
					string _User_Default_Lookup = "";
          
					// The built default list begins with a separator:
					// ";ZNCSSTBM.THEME_CODE;ZNCSSTBM.CLASS_NAME;ZNCSSTBM.Attribute_NAME;ZNCSSTBM.Attribute_DATA".
					_User_Default_Lookup += (";" + "ZNCSSTBM.THEME_CODE");
					_User_Default_Lookup += (";" + "ZNCSSTBM.CLASS_NAME");
					_User_Default_Lookup += (";" + "ZNCSSTBM.Attribute_NAME");
					_User_Default_Lookup += (";" + "ZNCSSTBM.Attribute_DATA");
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // An option containing ";" is already a column list and is matched as any
                    // column. For example, option "ZNCSSTBM.CLASS_NAME" with text "abc" has no
                    // ";", so it reaches AddXWhereClause("", "ZNCSSTBM.CLASS_NAME", "abc").
                    if (_WebOption.Text.IndexOf(";") >= 0) //多樣式查詢
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    }
                    else //單一樣式查詢  WebOption等於ZZLOOKUP_ANY_COLUMN，預設TagName=顯示欄位；反之，亦然
                    {
                        // The bare ZZLOOKUP_ANY_COLUMN value names no columns, so the default list
                        // built above is supplied instead.
                        if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                        {
							_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _User_Default_Lookup, _WebLookup.Text);
                        }
                        else
                        {
							_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                        }
                    }
                }
            }
            
            // Process runs only after the view codes, event arguments, pointer and any where
            // clause have been set on the grid.
            _WebCellsPanel.Process();
            #endregion
            oWindow.WindowsStatus = _STATUS_DATA;
            
            oWindow.UID_CODE = "UID02186A";
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            // The window writes the whole page, using the status data, Trans and Exceptions
            // assigned just before.
            oWindow.Render(objTextWriter);

        }
        #endregion
	}
}
