/*
 * Reads and writes ZNCSSTBM rows identified by THEME_CODE, CLASS_NAME and Attribute_NAME, for the
 * screen code UID02186A. The host sets ZZLiveBlock, Trans and ZZLOGON_ID, then calls Initialize,
 * which passes that context to the helper objects before any other method runs. Search, Retrieves,
 * AddNew, Update and Delete each check a document right first. Problems are added as
 * LogisticException entries to the entity's Exceptions list rather than thrown, and the same
 * entity is returned. After a load or a write, CLASS_RMKS is filled from the ZULABELM label for
 * the logon language, using the fields objRetrieveEntity, objCondition and objEntityContainer,
 * which every method overwrites.
 */
using System;
using Ixlelin.Framework;
using Dot.StreamObject;
using System.Collections.Generic;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{		
	/// <summary>
	/// UID02186AM
	/// </summary>
	public class UID02186AM : BLogic
	{
		/// <summary>
		/// Tag passed to every ZZTrace.Debug call in this class.
		/// </summary>
		const string ZFILE_NAME = "UID02186AM";
		const string IXLELIN_EDITION = "MIN";
		
		/// <summary>
		/// Scratch state shared by Retrieves, AddNew, Update and Delete; each call replaces it, so
		/// nothing here outlives one method call.
		/// </summary>
		CriteriaRetrieve objRetrieveEntity;
		List<EntityObject> objEntityContainer;
		Condition objCondition;

		/// <summary>
		/// Holds the screen code set in the constructor; Default uses it to look up per-field
		/// default values.
		/// </summary>
		ZZDefault objDefault = new ZZDefault();
		/// <summary>
		/// TABLE_NAME on this object is switched to ZULABELM by each label lookup. Only Initialize
		/// and AddNew set it back to ZNCSSTBM, so the table seen by a later AccessCondition,
		/// UpdateCondition or DeleteCondition depends on which calls ran before it.
		/// </summary>
		ZZDataPermission _DataPermission = new ZZDataPermission();
		ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		ZZSetting _Setting = new ZZSetting();

		XConvert _Convert = new XConvert();
		
		/// <summary>
		/// UID02186AM Constructor
		/// </summary>
		public UID02186AM()
		{
			// Screen code used for default lookups; the permission checks below pass the same
			// code.
			objDefault.UID_CODE = "UID02186A";
		}
		
		/// <summary>
		/// Initialize Method
		/// </summary>
		public void Initialize()
		{			
			// Copies the host's transaction, live block and logon id into each helper. The helpers
			// have no context of their own, so this must run before any other method.
			this.objDefault.ZZLiveBlock = this.ZZLiveBlock;
			this.objDefault.Trans = this.Trans;
			this.objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
			
			this._Convert.ZZLiveBlock = this.ZZLiveBlock;
			this._Convert.Trans = this.Trans;
			
			this._DataPermission.ZZLiveBlock = this.ZZLiveBlock;
			this._DataPermission.Trans = this.Trans;
			
			this._DataPermission.TABLE_NAME = "ZNCSSTBM";
			this._DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
			// Loads the data access rights for ZNCSSTBM and this logon. AddNew reads ACCESS_AUTH
			// right after the same call, so this call is what fills it.
			this._DataPermission.DataAccessRight();
			
			this._DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
			this._DocsPermission.Trans = this.Trans;
			
			this._Setting.ZZLOGON_ID = this.ZZLOGON_ID;
			this._Setting.Trans = this.Trans;
		}
		
		/// <summary>
		/// verify method, to check the missed field's value, the invaild field's value.
		/// </summary>
		public UID02186AE Verify(UID02186AE _Entity)
		{
			// Trims first so a value of only spaces counts as missing; for example " " becomes ""
			// and then raises DataMiss. All three fields must be non-null, since Trim is called on
			// each of them.
			_Entity.THEME_CODE = _Entity.THEME_CODE.Trim();
			_Entity.CLASS_NAME = _Entity.CLASS_NAME.Trim();
			_Entity.Attribute_NAME = _Entity.Attribute_NAME.Trim();
		
			// All three checks run, so a wholly blank key produces three DataMiss entries.
			// CLASS_RMKS and Attribute_DATA are never checked here.
			if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.THEME_CODE))
			{
				_Entity.Exceptions.Add(new LogisticException("THEME_CODE", "DataMiss", ""));				
			}
			
			if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.CLASS_NAME))
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataMiss", ""));				
			}
			
			if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.Attribute_NAME))
			{
				_Entity.Exceptions.Add(new LogisticException("Attribute_NAME", "DataMiss", ""));				
			}
		
			return _Entity;
		}
		
		/// <summary>
		/// verify method, to check the missed field's value, the invaild field's value.
		/// </summary>
		public List<UID02186AE> Verify(List<UID02186AE> _Entitys)
		{
			// Returns a new list, but it holds the same entity objects, each one trimmed and
			// marked in place; an empty input gives an empty list.
			List<UID02186AE> vEntitys = new List<UID02186AE>();
			
			foreach(UID02186AE _Entity in _Entitys)
			{	
				vEntitys.Add(this.Verify(_Entity));
			}
			
			return vEntitys;
		}
		
		/// <summary>
		/// Default method, to input data
		/// </summary>
		public UID02186AE Default(UID02186AE _Entity)
		{
			// Each field is replaced by whatever getDefault returns for that field name given its
			// current value; unlike Verify, this also covers CLASS_RMKS and Attribute_DATA.
			_Entity.THEME_CODE = this.objDefault.getDefault("THEME_CODE", _Entity.THEME_CODE);
			_Entity.CLASS_NAME = this.objDefault.getDefault("CLASS_NAME", _Entity.CLASS_NAME);
			_Entity.CLASS_RMKS = this.objDefault.getDefault("CLASS_RMKS", _Entity.CLASS_RMKS);
			_Entity.Attribute_NAME = this.objDefault.getDefault("Attribute_NAME", _Entity.Attribute_NAME);
			_Entity.Attribute_DATA = this.objDefault.getDefault("Attribute_DATA", _Entity.Attribute_DATA);
			
			return _Entity;
		}
		
		/// <summary>
		/// Default method, to input data
		/// </summary>
		public List<UID02186AE> Default(List<UID02186AE> _Entitys)
		{
			List<UID02186AE> dEntitys = new List<UID02186AE>();
			
			foreach(UID02186AE _Entity in _Entitys)
			{
				dEntitys.Add(this.Default(_Entity));
			}
			
			return dEntitys;
		}
		
		/// <summary>
		/// Search Method, Make Selection List
		/// </summary>
		public UID02186AE Search(XEventArgs objEventArgs, UID02186AE _Entity)
		{			
			// Needs the ACCESS right; without it the entity comes back with NotAccessRight and no
			// grid.
			if (!this._DocsPermission.AccessRight("UID02186A", this.ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02186A", "NotAccessRight", ""));
				return _Entity;
			}

			ZZSQLStatement objSQLStatement = new ZZSQLStatement();
			objSQLStatement.Trans = this.Trans;
			objSQLStatement.UID_CODE = "UID02186A";		
			objSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
			// Both the statement and the reader below are limited to Top + 1 rows, so with Top 50
			// up to 51 rows reach the grid.
			objSQLStatement.Restrict = objEventArgs.Top + 1;
			objSQLStatement.Process("QID02186A");
			
			// The three type/value pairs T1/V1, T2/V2 and T3/V3 from the event data are added to
			// this query, and Make then rebuilds SQLStatement from them.
			ZZQLite objZZQLite = objSQLStatement.oZZQLite;
			
			//Make Search Condition
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			
			//Update SQL Statement
			objZZQLite.Make();
				
			QueryRows objQueryRow = new QueryRows(Trans);
			objQueryRow.CommandText = objZZQLite.SQLStatement;
			objQueryRow.Top = objEventArgs.Top + 1;
			objQueryRow.Open();
				
			// Declares one grid column for each AttributeMapping. The row loop reads result
			// columns by position i in that same order, so the mapping order must match the SELECT
			// order.
			Wxf wxf = new Wxf();
			wxf.XDeclareStart();
			foreach(AttributeMapping objItem in objZZQLite.AttributeMappings)
			{
				wxf.XDeclare(objItem);
			}
			wxf.XDeclareFinal();
				
			ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
			objZZCOLUMN.Trans = this.Trans;					
				
			string Key = "";
			// The iterator part of this for statement runs after each row's body: it stores the
			// row key in PK_DATA, commits the row with Update, then moves to the next result row.
			for(; !objQueryRow.EOF; wxf.PK_DATA = Key, wxf.Update(), objQueryRow.MoveNext())
			{
				Key = "";
				wxf.AddNew();
				
				int i = 0;
				foreach(AttributeMapping objItem in objZZQLite.AttributeMappings)
				{
					object Data = objQueryRow[i];
					
					wxf[objItem.Name] = Data;
						
					//左記より、プライマリーキーのデータを取得する。
					objZZCOLUMN.getDefault(objItem.TableName, objItem.ColumnName);
					// Asks ZZCOLUMN whether this column is part of its table's primary key; only
					// key columns go into the row key.
					if (objZZCOLUMN.PK_COLUMN_BIT)
					{
						if (Key != "")
						{
							Key += "|";
						}
						// Each key column becomes an encoded "COLUMN=value" part, and the parts
						// are joined with "|". For key columns THEME_CODE=A and CLASS_NAME=B, the
						// key is Encode("THEME_CODE=A") + "|" + Encode("CLASS_NAME=B").
						Key += ZZGeneral.Base64Encoder(objItem.ColumnName + "=" + Data);
					}
					
					i++;
				}
			}
			objQueryRow.Close();
			
			// The filled grid travels back to the caller on the entity.
			_Entity.Wxf = wxf;
				
			return _Entity;
		}
		
		/// <summary>
		/// BrowseKeys Method, Retrieves XCode From Database
		/// </summary>
		public UID02186AE Retrieves(XEventArgs objEventArgs, UID02186AE _Entity)
		{
			// Loads one record for record-by-record navigation, chosen by UDEF_CODE; it needs the
			// ACCESS right.
			if (!this._DocsPermission.AccessRight("UID02186A", this.ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02186A", "NotAccessRight", ""));
				return _Entity;
			}
		
			List<UID02186AE> _EntityList = new List<UID02186AE>();
			
			CriteriaRetrieve vCriteriaRetrieve = new CriteriaRetrieve(typeof(ZNCSSTBMEntity));
			// Unlike Search, no extra row is added; only the first returned row is used.
			vCriteriaRetrieve.Top = objEventArgs.Top;
			
			this.objCondition = vCriteriaRetrieve.NewCondition();
			
			// Sort direction comes from the ZZOrderByAsc setting, and every case below flips it
			// where needed to keep the wanted record first.
			Boolean ORDER_BY_ASC = this._Setting.getBoolean("ZZOrderByAsc", "YES");
				
			switch (objEventArgs.UDEF_CODE)
			{
				case "FIRST":
					// FIRST sorts in the configured direction; LAST sorts the other way, so its
					// first row is the last record.
					vCriteriaRetrieve.OrderBy("CLASS_NAME", ORDER_BY_ASC);
					break;
				case "LAST":
					vCriteriaRetrieve.OrderBy("CLASS_NAME", !ORDER_BY_ASC);
					break;
				case "NEXT":
					// Only CLASS_NAME orders and bounds navigation, so rows that share the current
					// CLASS_NAME under another THEME_CODE or Attribute_NAME are stepped over.
					// Example: ascending, P_DATA "" and CLASS_NAME "B" gives CLASS_NAME > "B"
					// sorted ascending, so the first row is the next class. A non-empty P_DATA
					// replaces CLASS_NAME as the bound.
					if (_Entity.P_DATA == "")
					{
						if (ORDER_BY_ASC)
						{
							objCondition.GreaterThan("CLASS_NAME", _Entity.CLASS_NAME);
						}
						else
						{
							objCondition.LessThan("CLASS_NAME", _Entity.CLASS_NAME);
						}
					}
					else
					{
						if (ORDER_BY_ASC)
						{
							objCondition.GreaterThan("CLASS_NAME", _Entity.P_DATA);
						}
						else
						{
							objCondition.LessThan("CLASS_NAME", _Entity.P_DATA);
						}
					}
					
					vCriteriaRetrieve.OrderBy("CLASS_NAME", ORDER_BY_ASC);
					break;
				case "PREV":
					// PREV uses the opposite comparison and the reversed order, so the first row
					// is the nearest record before the current one.
					if (ORDER_BY_ASC)
					{
						objCondition.LessThan("CLASS_NAME", _Entity.CLASS_NAME);
					}
					else
					{
						objCondition.GreaterThan("CLASS_NAME", _Entity.CLASS_NAME);
					}
					
					vCriteriaRetrieve.OrderBy("CLASS_NAME", !ORDER_BY_ASC);
					break;
				case "CANCEL":
					// CANCEL adds no filter, so the first record in the configured order is
					// loaded.
					vCriteriaRetrieve.OrderBy("CLASS_NAME", ORDER_BY_ASC);
					break;
				case "LOOKUP":
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...["+objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...["+objEventArgs.Data["LOOKUP_DATA"]);
					string lookupColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					string lookupData = objEventArgs.Data["LOOKUP_DATA"];
					
					// Adding ";" before Split always leaves an empty last element: "A;B" becomes
					// "A;B;" and splits into "A", "B" and "", so the loop runs three times, the
					// last time with an empty column name.
					lookupColumnName = lookupColumnName + ";";
					String[] ColumnName = lookupColumnName.Split(';');
					
					for(int i = 0; i < ColumnName.Length; i++)
					{
						string CN = ColumnName[i];
						// When the event data holds more than one entry, each column gets its own
						// sub-condition made by NewCondition; otherwise the expression goes
						// straight onto objCondition.
						if (objEventArgs.Data.Count > 1)
						{
							Condition xCondition = objCondition.NewCondition();
							xCondition.Expression(CN, lookupData);
						}
						else
						{
							objCondition.Expression(CN, lookupData);
						}
					}
					
					vCriteriaRetrieve.OrderBy("CLASS_NAME", ORDER_BY_ASC);
					break;
				case "ACTIVETAB":
					// An empty field adds no filter, so the entity's non-empty key fields act as
					// an exact-match search. The default case below builds the same filter.
					if (_Entity.THEME_CODE != "")
					{
						objCondition.Equals("THEME_CODE", _Entity.THEME_CODE);
					}
					if (_Entity.CLASS_NAME != "")
					{
						objCondition.Equals("CLASS_NAME", _Entity.CLASS_NAME);
					}
					if (_Entity.Attribute_NAME != "")
					{
						objCondition.Equals("Attribute_NAME", _Entity.Attribute_NAME);
					}
					
					vCriteriaRetrieve.OrderBy("CLASS_NAME", ORDER_BY_ASC);
					break;
				default:
					if (_Entity.THEME_CODE != "")
					{
						objCondition.Equals("THEME_CODE", _Entity.THEME_CODE);
					}
					if (_Entity.CLASS_NAME != "")
					{
						objCondition.Equals("CLASS_NAME", _Entity.CLASS_NAME);
					}
					if (_Entity.Attribute_NAME != "")
					{
						objCondition.Equals("Attribute_NAME", _Entity.Attribute_NAME);
					}
					
					vCriteriaRetrieve.OrderBy("CLASS_NAME", ORDER_BY_ASC);
					break;
			}
			
			// Adds the data permission filter after the mode's own conditions, in every mode,
			// using whichever table TABLE_NAME currently names.
			this._DataPermission.AccessCondition(objCondition);

			List<ZNCSSTBMEntity> objZNCSSTBMList = Trans.RetrieveEntitys<ZNCSSTBMEntity>(vCriteriaRetrieve);
			
			ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objZNCSSTBMList.Count);
			
			// Empty results: NEXT returns DataEOF, PREV returns DataBOF, and FIRST or LAST return
			// DataBlank, each returning early. LOOKUP and ACTIVETAB leave the entity as it was
			// with no exception. Any other mode changes nothing, except CANCEL, which still marks
			// the entity Verified.
			if (objZNCSSTBMList.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataEOF", "DataEOF"));
				return _Entity;					
			}
			else if (objZNCSSTBMList.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
			{		
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataBOF", "DataBOF"));
				return _Entity;					
			}
			else if (objZNCSSTBMList.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataBlank", "DataBlank"));
				return _Entity;					
			}
			else if (objZNCSSTBMList.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
			{
			}
			else if (objZNCSSTBMList.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
			{				
			}
			else if (objZNCSSTBMList.Count == 0)
			{
				if (objEventArgs.UDEF_CODE == "CANCEL")
				{
					_Entity.DATA_STATUS_CODE = "Verified";
				}
			}
			else
			{
				// Only the first row is used; the ordering chosen above makes it the wanted
				// record.
				ZNCSSTBMEntity objZNCSSTBMEntity = objZNCSSTBMList[0];
				
				// This sets a member on the ZZTrace type rather than on this instance, and nothing
				// here sets it back.
				ZZTrace.IXLELIN_DEBUG_LOG = true;
				
				_Entity.THEME_CODE = objZNCSSTBMEntity.THEME_CODE;
				_Entity.CLASS_NAME = objZNCSSTBMEntity.CLASS_NAME;
				_Entity.Attribute_NAME = objZNCSSTBMEntity.Attribute_NAME;
				_Entity.Attribute_DATA = objZNCSSTBMEntity.Attribute_DATA;

				// Audit dates are turned into display strings through _Convert, set up with the
				// transaction in Initialize.
				_Entity.UZADD_DATE = this._Convert.ToDateTimeString(objZNCSSTBMEntity.ZADD_DATE);
				_Entity.UZADD_USER = objZNCSSTBMEntity.ZADD_USER;	
				_Entity.UZCHG_DATE = this._Convert.ToDateTimeString(objZNCSSTBMEntity.ZCHG_DATE);
				_Entity.UZCHG_USER = objZNCSSTBMEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1 = objZNCSSTBMEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = objZNCSSTBMEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = objZNCSSTBMEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = objZNCSSTBMEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = objZNCSSTBMEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = objZNCSSTBMEntity.ZSECURITY_CODE6;
				
				ZZTrace.Debug(ZFILE_NAME, "_Entity.CLASS_NAME=" + _Entity.CLASS_NAME);
				// Fills CLASS_RMKS from the ZULABELM row whose LABEL_ID is "lbl_" plus the class
				// name, in the logon language; CLASS_NAME "Button" looks up "lbl_Button". If no
				// verified label is found, CLASS_RMKS keeps its earlier value.
				if(!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.CLASS_NAME))
				{
					objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
					objRetrieveEntity.Top = 1;
					objCondition = objRetrieveEntity.NewCondition();
					objCondition.Equals("LABEL_ID", "lbl_" + _Entity.CLASS_NAME);
					this._DataPermission.TABLE_NAME = "ZULABELM";
					this._DataPermission.AccessCondition(objCondition);
					objCondition.Equals("LANG_CODE", this.LOGON_LANG);
					objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);
					ZZTrace.Debug(ZFILE_NAME, "ZULABELM" + objEntityContainer.Count);
					if(objEntityContainer.Count > 0)
					{
		   				ZULABELMEntity objLabelEntity = (ZULABELMEntity) objEntityContainer[0];
		   				if(objLabelEntity.Verified)
		   				{
		   					_Entity.CLASS_RMKS = objLabelEntity.LANG_NAME;
		   				}
		   				else
		   				{
		   				}
		   			}
		   			else
		   			{
		   			}
				}
				// Verified marks that the entity now mirrors a stored row.
				_Entity.DATA_STATUS_CODE = "Verified";				
			}
		
			return _Entity;
		}
		
		/// <summary>
		/// AddNew Method, Adds a New XCode Into Database
		/// </summary>
		public UID02186AE AddNew(UID02186AE _Entity)
		{			
			// Needs the ADDNEW right.
			if (!this._DocsPermission.AccessRight("UID02186A", this.ZZLOGON_ID, "ADDNEW"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02186A", "NotAddnewRight", ""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "ADDNEW";

			//検証
			if(_Entity.Attribute_DATA.IndexOf(':') > 0)
			{
				// An Attribute_DATA of the form "name:value" is split into the two fields. For
				// "Color:Red;", Attribute_NAME becomes "Color" and Attribute_DATA becomes "Red". A
				// colon at position 0 is not split, only the second segment is kept ("a:b:c" gives
				// "b"), and Attribute_DATA must be non-null.
				string[] sDATA = _Entity.Attribute_DATA.Split(':');
				_Entity.Attribute_NAME = sDATA[0];
				_Entity.Attribute_DATA  = sDATA[1];
				_Entity.Attribute_DATA = _Entity.Attribute_DATA.Replace(";","");
			}
			// Verify runs after the split, so a name taken from Attribute_DATA is trimmed and
			// checked too.
			_Entity = this.Verify(_Entity);
			
			if (_Entity.Exceptions.Count > 0) 
			{
				return _Entity;
			}
			
			// Looks up the three key fields. A Verified result means the key already exists, so
			// the insert stops with DataExist.
			ZNCSSTBMEntity objZNCSSTBMEntity = new ZNCSSTBMEntity();
			ZZHDKeyLib objKeyLib = new ZZHDKeyLib();
			objKeyLib.Trans = this.Trans;
			objZNCSSTBMEntity.THEME_CODE = _Entity.THEME_CODE;
			objZNCSSTBMEntity.CLASS_NAME = _Entity.CLASS_NAME;
			objZNCSSTBMEntity.Attribute_NAME = _Entity.Attribute_NAME;
			Trans.RetrieveEntity(objZNCSSTBMEntity);
			if (objZNCSSTBMEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataExist", _Entity.CLASS_NAME));
				return _Entity;
			}
			
			objZNCSSTBMEntity.ZADD_DATE = DateTime.Now;
			objZNCSSTBMEntity.ZADD_USER = this.ZZLOGON_ID;

			// TABLE_NAME is set back to ZNCSSTBM before the rights are reloaded, because an
			// earlier label lookup may have left it on ZULABELM; the six security codes and the
			// right are then stamped on the new row.
			this._DataPermission.TABLE_NAME = "ZNCSSTBM";
			this._DataPermission.DataAccessRight();
			objZNCSSTBMEntity.ZSECURITY_CODE1 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objZNCSSTBMEntity.ZSECURITY_CODE2 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objZNCSSTBMEntity.ZSECURITY_CODE3 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objZNCSSTBMEntity.ZSECURITY_CODE4 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objZNCSSTBMEntity.ZSECURITY_CODE5 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objZNCSSTBMEntity.ZSECURITY_CODE6 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objZNCSSTBMEntity.ZSECURITY_RIGHT = this._DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			
			// ZCHG_DATE and ZCHG_USER are never set for a new row, so the UZCHG fields show
			// whatever a new ZNCSSTBMEntity holds.
			_Entity.UZADD_DATE = this._Convert.ToDateTimeString(objZNCSSTBMEntity.ZADD_DATE);
			_Entity.UZADD_USER = objZNCSSTBMEntity.ZADD_USER;	
			_Entity.UZCHG_DATE = this._Convert.ToDateTimeString(objZNCSSTBMEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = objZNCSSTBMEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = objZNCSSTBMEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objZNCSSTBMEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objZNCSSTBMEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objZNCSSTBMEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objZNCSSTBMEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objZNCSSTBMEntity.ZSECURITY_CODE6;
			
			//check end			
			objZNCSSTBMEntity.THEME_CODE = _Entity.THEME_CODE;
			// Key and data are copied again right before SaveChanges, so the saved row carries the
			// split and trimmed values.
			objZNCSSTBMEntity.CLASS_NAME = _Entity.CLASS_NAME;
			objZNCSSTBMEntity.Attribute_NAME = _Entity.Attribute_NAME;
			objZNCSSTBMEntity.Attribute_DATA = _Entity.Attribute_DATA;
			
			// Only this call writes the row; every earlier return leaves the table untouched.
			Trans.SaveChanges(objZNCSSTBMEntity);
			
			ZZTrace.Debug(ZFILE_NAME, "_Entity.CLASS_NAME=" + _Entity.CLASS_NAME);
			// Same label lookup as in Retrieves, so CLASS_RMKS is current after the insert.
			if(!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.CLASS_NAME))
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("LABEL_ID", "lbl_" + _Entity.CLASS_NAME);
				this._DataPermission.TABLE_NAME = "ZULABELM";
				this._DataPermission.AccessCondition(objCondition);
				objCondition.Equals("LANG_CODE", this.LOGON_LANG);
				objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);
				ZZTrace.Debug(ZFILE_NAME, "ZULABELM" + objEntityContainer.Count);
				if(objEntityContainer.Count > 0)
				{
	   				ZULABELMEntity objLabelEntity = (ZULABELMEntity) objEntityContainer[0];
	   				if(objLabelEntity.Verified)
	   				{
	   					_Entity.CLASS_RMKS = objLabelEntity.LANG_NAME;
	   				}
	   				else
	   				{
	   				}
	   			}
	   			else
	   			{
	   			}
			}
			_Entity.DATA_STATUS_CODE = "Verified";
			
			return _Entity;
		}
		
		/// <summary>
		/// Update Method, Save changes to Existing XCode into Database  
		/// </summary>
		public UID02186AE Update(UID02186AE _Entity)
		{			
			// Needs the UPDATE right.
			if (!this._DocsPermission.AccessRight("UID02186A", this.ZZLOGON_ID, "UPDATE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02186A", "NotUpdateRight", ""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "UPDATE";
			
			//検証
			if(_Entity.Attribute_DATA.IndexOf(':') > 0)
			{
				// Same "name:value" split as AddNew, done before the key checks so that a split
				// name is the one checked.
				string[] sDATA = _Entity.Attribute_DATA.Split(':');
				_Entity.Attribute_NAME = sDATA[0];
				_Entity.Attribute_DATA  = sDATA[1];
				_Entity.Attribute_DATA = _Entity.Attribute_DATA.Replace(";","");
			}		
			
			// These compare the untrimmed values with ""; Verify below then trims and checks the
			// same three fields.
			if (_Entity.THEME_CODE =="")
			{
				_Entity.Exceptions.Add(new LogisticException("THEME_CODE", "DataMiss", ""));				
			}
			
			if (_Entity.CLASS_NAME =="")
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataMiss", ""));				
			}
			
			if (_Entity.Attribute_NAME =="")
			{
				_Entity.Exceptions.Add(new LogisticException("Attribute_NAME", "DataMiss", ""));				
			}
			
			_Entity = this.Verify(_Entity);
			
			if (_Entity.Exceptions.Count > 0) 
			{
				return _Entity;
			}
			
			
			// The row is found by all three key fields, with the data permission's update filter
			// added, so the key fields written back below equal the values searched for; in effect
			// only Attribute_DATA and the change stamp change.
			this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCSSTBMEntity));
			this.objCondition = objRetrieveEntity.NewCondition();
			this.objCondition.Equals("THEME_CODE", _Entity.THEME_CODE);
			this.objCondition.Equals("CLASS_NAME", _Entity.CLASS_NAME);
			this.objCondition.Equals("Attribute_NAME", _Entity.Attribute_NAME);
			this._DataPermission.UpdateCondition(objCondition);
			
			EntityObject objEntity = Trans.RetrieveEntity(this.objRetrieveEntity);
	        if (objEntity != null)
	        {
	            ZNCSSTBMEntity objZNCSSTBMEntity = (ZNCSSTBMEntity) objEntity;
	            // A null result and an unverified result both end in DataNotFd, with nothing
	            // saved.
	            if (objEntity.Verified)
				{
					//_ZZLOG時間領域更新
					objZNCSSTBMEntity.ZCHG_DATE = DateTime.Now;
					// The change stamp is set before SaveChanges so that it is stored with the row
					// and then shown through UZCHG_DATE below.
					objZNCSSTBMEntity.ZCHG_USER = this.ZZLOGON_ID;
					
					//Get User Change        
					objZNCSSTBMEntity.THEME_CODE = _Entity.THEME_CODE;
					objZNCSSTBMEntity.CLASS_NAME = _Entity.CLASS_NAME;
					objZNCSSTBMEntity.Attribute_NAME = _Entity.Attribute_NAME;
					objZNCSSTBMEntity.Attribute_DATA = _Entity.Attribute_DATA;
					
					//Save Change
					Trans.SaveChanges(objZNCSSTBMEntity);
					
					ZZTrace.Debug(ZFILE_NAME, "_Entity.CLASS_NAME=" + _Entity.CLASS_NAME);
					if(!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.CLASS_NAME))
					{
						objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
						objRetrieveEntity.Top = 1;
						objCondition = objRetrieveEntity.NewCondition();
						objCondition.Equals("LABEL_ID", "lbl_" + _Entity.CLASS_NAME);
						this._DataPermission.TABLE_NAME = "ZULABELM";
						this._DataPermission.AccessCondition(objCondition);
						objCondition.Equals("LANG_CODE", this.LOGON_LANG);
						objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);
						ZZTrace.Debug(ZFILE_NAME, "ZULABELM" + objEntityContainer.Count);
						if(objEntityContainer.Count > 0)
						{
			   				ZULABELMEntity objLabelEntity = (ZULABELMEntity) objEntityContainer[0];
			   				if(objLabelEntity.Verified)
			   				{
			   					_Entity.CLASS_RMKS = objLabelEntity.LANG_NAME;
			   				}
			   				else
			   				{
			   				}
			   			}
			   			else
			   			{
			   			}
					}
					// The ZADD values shown come from the stored row, not from the caller's
					// entity.
					_Entity.UZADD_DATE = this._Convert.ToDateTimeString(objZNCSSTBMEntity.ZADD_DATE);
					_Entity.UZADD_USER = objZNCSSTBMEntity.ZADD_USER;	
					_Entity.UZCHG_DATE = this._Convert.ToDateTimeString(objZNCSSTBMEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = objZNCSSTBMEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = objZNCSSTBMEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = objZNCSSTBMEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = objZNCSSTBMEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = objZNCSSTBMEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = objZNCSSTBMEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = objZNCSSTBMEntity.ZSECURITY_CODE6;
					_Entity.DATA_STATUS_CODE = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataNotFd", ""));
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataNotFd", ""));
			}
			return _Entity;
		}
		
		/// <summary>
		/// Delete XCode from Database Method
		/// </summary>
		public UID02186AE Delete(UID02186AE _Entity)
		{
			// Needs the DELETE right.
			if (!this._DocsPermission.AccessRight("UID02186A", this.ZZLOGON_ID, "DELETE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02186A", "NotDeleteRight", ""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "DELETE";
			// Compares the untrimmed values and stops at the first missing key, so at most one
			// DataMiss is reported; Verify is not called here.
			if (_Entity.THEME_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("THEME_CODE", "DataMiss", ""));
				return _Entity;				
			}
			
			if (_Entity.CLASS_NAME == "")
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataMiss", ""));
				return _Entity;				
			}
			
			if (_Entity.Attribute_NAME == "")
			{
				_Entity.Exceptions.Add(new LogisticException("Attribute_NAME", "DataMiss", ""));
				return _Entity;				
			}

			// Finds the row by its full key, with the data permission's delete filter added.
			this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCSSTBMEntity));
			this.objCondition = objRetrieveEntity.NewCondition();
			this.objCondition.Equals("THEME_CODE", _Entity.THEME_CODE);
			this.objCondition.Equals("CLASS_NAME", _Entity.CLASS_NAME);
			this.objCondition.Equals("Attribute_NAME", _Entity.Attribute_NAME);
			this._DataPermission.DeleteCondition(objCondition);
			
			EntityObject objEntity = Trans.RetrieveEntity(this.objRetrieveEntity);
	        if (objEntity != null)
	        {
	        	if (objEntity.Verified)
				{
	            	// On success only the row is removed; DATA_STATUS_CODE and the entity's other
	            	// fields are left as the caller sent them.
	            	Trans.DeleteEntity(objEntity);
	            }
	            else
				{
					_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataNotFd", ""));
					return _Entity;
				}
	        }
			else
			{
				_Entity.Exceptions.Add(new LogisticException("CLASS_NAME", "DataNotFd", ""));
			}					
			return _Entity;
		}
		
		/// <summary>
		/// user define method
		/// </summary>
		public UID02186AE UserDefine(XEventArgs cMethod, UID02186AE _Entity)
		{
			// Returns the entity unchanged, whatever cMethod holds.
			return _Entity;
		}
	}
}
