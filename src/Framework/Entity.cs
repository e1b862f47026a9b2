/*
 * Declares two entities for StreamContext's reflection mapping. Each property a class declares is
 * a column, in declaration order, of the table named by the class name less "Entity": ZNCSSTBM and
 * ZULABELM.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	public class ZNCSSTBMEntity : EntityObject
	{
		public string THEME_CODE { get; set; } = "";
		public string CLASS_NAME { get; set; } = "";
		public string Attribute_NAME { get; set; } = "";
		public string Attribute_DATA { get; set; } = "";
		/// <summary>
		/// Left at DateTime.MinValue, this is saved as NULL by SaveChanges, and a NULL column
		/// leaves it at MinValue when loaded.
		/// </summary>
		public DateTime ZADD_DATE { get; set; }
		public string ZADD_USER { get; set; } = "";
		public DateTime ZCHG_DATE { get; set; }
		public string ZCHG_USER { get; set; } = "";
		public string ZSECURITY_CODE1 { get; set; } = "";
		public string ZSECURITY_CODE2 { get; set; } = "";
		public string ZSECURITY_CODE3 { get; set; } = "";
		public string ZSECURITY_CODE4 { get; set; } = "";
		public string ZSECURITY_CODE5 { get; set; } = "";
		public string ZSECURITY_CODE6 { get; set; } = "";
		/// <summary>
		/// ZZDataPermission's update and delete conditions keep rows below the user's
		/// SECURITY_RIGHT plus one; a right of 3 adds ZSECURITY_RIGHT &lt; 4.
		/// </summary>
		public int ZSECURITY_RIGHT { get; set; }
	}

	public class ZULABELMEntity : EntityObject
	{
		public string LABEL_ID { get; set; } = "";
		public string LANG_CODE { get; set; } = "";
		public string LANG_NAME { get; set; } = "";
	}
}
