/*
 * A small PostgreSQL data layer over Npgsql. StreamCommand holds SQL text and positional @pN
 * parameters. Condition and CriteriaRetrieve write WHERE, ORDER BY and LIMIT text into one shared
 * command, so parameter numbers stay in step. StreamContext runs commands on a per-call or kept
 * connection, caches primary keys read from the catalog, and maps EntityObject subclasses to
 * tables by reflection for select, insert, update and delete. QueryRows walks a fully read result
 * as a cursor.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using Npgsql;

namespace Dot.StreamObject
{
	/// <summary>
	/// Base of the entities: property name = column name, table = class name less "Entity".
	/// </summary>
	public class EntityObject
	{
		/// <summary>
		/// Set true after a load or save, and false after a delete or a key lookup that finds no
		/// row. SaveChanges uses it to choose UPDATE over INSERT.
		/// </summary>
		public bool Verified { get; set; }
	}

	/// <summary>
	/// ZZQLite and Wxf also use this as a plain holder for one result column: its table, its column
	/// and the name its value is stored under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; } = "";
		public string ColumnName { get; set; } = "";
		public string Name { get; set; } = "";
	}

	public static class Util
	{
		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}
	}

	/// <summary>
	/// SQL text with its parameters (@p0, @p1, ...).
	/// </summary>
	public class StreamCommand
	{
		public string Text = "";
		/// <summary>
		/// Index i of this list is bound as parameter pi, so the list is only ever appended to.
		/// </summary>
		public List<object> Parameters = new List<object>();

		public StreamCommand(string text, params object[] values)
		{
			Text = text;
			Parameters.AddRange(values);
		}

		public string Add(object value)
		{
			Parameters.Add(value);
			// Returns the placeholder for the value just added; with two values already present,
			// the third becomes @p2.
			return "@p" + (Parameters.Count - 1);
		}

		/// <summary>
		/// A column name, each dotted part quoted as PostgreSQL folds it (lower case).
		/// </summary>
		public static string Column(string name)
		{
			// Trims, lower-cases, doubles any embedded double quote and quotes each dotted part,
			// so " Zz.Code" becomes "zz"."code".
			return "\"" + name.Trim().ToLower().Replace("\"", "\"\"").Replace(".", "\".\"") + "\"";
		}
	}

	/// <summary>
	/// Its expressions are ANDed; the groups opened by NewCondition() are ORed together.
	/// </summary>
	public class Condition
	{
		StreamCommand _Command;
		List<string> _Terms = new List<string>();
		List<Condition> _Groups = new List<Condition>();

		internal Condition(StreamCommand command)
		{
			_Command = command;
		}

		public Condition NewCondition()
		{
			// The group is returned empty and filled by the caller. Its text is only read when
			// Text() runs, so it may be filled at any point before then.
			Condition group = new Condition(_Command);
			_Groups.Add(group);
			return group;
		}

		public void Equals(string column, object value)
		{
			// Adds "column" = @pN. An empty or null column adds neither a term nor a parameter, as
			// with the other comparisons.
			Add(column, " = ", value);
		}

		public void GreaterThan(string column, object value)
		{
			Add(column, " > ", value);
		}

		public void LessThan(string column, object value)
		{
			Add(column, " < ", value);
		}

		/// <summary>
		/// The column contains the value, case-insensitively.
		/// </summary>
		public void Expression(string column, object value)
		{
			if (!Util.IsNullOrEmpty(column))
			{
				// Uses strpos on lower-cased text rather than LIKE, so % and _ in the value match
				// literally, and ::text lets number and date columns be searched. The value 'ab'
				// matches 'xABy'.
				_Terms.Add("strpos(lower(" + StreamCommand.Column(column) + "::text), lower(" + _Command.Add(value) + ")) > 0");
			}
		}

		void Add(string column, string op, object value)
		{
			if (!Util.IsNullOrEmpty(column))
			{
				_Terms.Add(StreamCommand.Column(column) + op + _Command.Add(value));
			}
		}

		public string Text()
		{
			// Works on a copy, so adding the OR group leaves this condition unchanged and repeated
			// calls return the same text.
			List<string> terms = new List<string>(_Terms);
			List<string> groups = new List<string>();
			foreach (Condition group in _Groups)
			{
				string text = group.Text();
				// A group that added no terms would give "()", so it is skipped; if every group is
				// empty, no OR term is added.
				if (text != "")
				{
					groups.Add("(" + text + ")");
				}
			}
			if (groups.Count > 0)
			{
				terms.Add("(" + string.Join(" OR ", groups) + ")");
			}
			// Terms a and b with groups g1 and g2 give a AND b AND ((g1) OR (g2)). With nothing at
			// all the result is "", which Make reads as no WHERE.
			return string.Join(" AND ", terms);
		}
	}

	public class CriteriaRetrieve
	{
		public Type EntityType;
		/// <summary>
		/// Zero or less means no LIMIT; 1 gives LIMIT 1.
		/// </summary>
		public int Top = 0;
		public StreamCommand Command = new StreamCommand("");
		Condition _Condition;
		List<string> _Orders = new List<string>();

		public CriteriaRetrieve(Type entityType)
		{
			EntityType = entityType;
		}

		public Condition NewCondition()
		{
			// One top-level condition per criteria, created on first call and returned on every
			// later one. Its parameters go into Command, whose text Make fills in.
			return _Condition ?? (_Condition = new Condition(Command));
		}

		public void OrderBy(string column, bool asc)
		{
			// Keys sort in the order they are added. Descending appends DESC.
			_Orders.Add(StreamCommand.Column(column) + (asc ? "" : " DESC"));
		}

		/// <summary>
		/// The select of the entity's columns with the condition, order and Top.
		/// </summary>
		public StreamCommand Make(string columns, string table)
		{
			// Only the text is rewritten; the parameters the condition already added to Command
			// are kept, so they still match the placeholders in the rebuilt text.
			string where = _Condition == null ? "" : _Condition.Text();
			Command.Text = "SELECT " + columns + " FROM " + table
				+ (where == "" ? "" : " WHERE " + where)
				+ (_Orders.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _Orders))
				+ (Top > 0 ? " LIMIT " + Top : "");
			return Command;
		}
	}

	/// <summary>
	/// A connection to the database named in the config's connection strings. Writeable: one
	/// transaction until Commit, RollBack or Close; otherwise each call opens and closes its own.
	/// </summary>
	public class StreamContext
	{
		/// <summary>
		/// Shared by every context and keyed only by the lower-cased table name. PrimaryKeys locks
		/// it.
		/// </summary>
		static Dictionary<string, List<string>> _PrimaryKeys = new Dictionary<string, List<string>>();
		// Read once: the config does not change while the application runs.
		static ConnectionStringSettingsCollection _Settings;
		string _ConnectionString;
		NpgsqlConnection _Connection;
		NpgsqlTransaction _Transaction;

		/// <summary>
		/// Decides whether the connection and transaction live on between calls, so it must be set
		/// before the first query.
		/// </summary>
		public bool Writeable { get; set; }

		public StreamContext(string dbName)
		{
			_Settings = _Settings ?? ConfigurationManager.ConnectionStrings;
			ConnectionStringSettings setting = _Settings[dbName];
			_ConnectionString = setting == null ? "" : setting.ConnectionString;
		}

		public void Commit()
		{
			if (_Transaction != null)
			{
				// The connection stays open after a commit; the next command on a writeable
				// context starts a new transaction on it.
				_Transaction.Commit();
				_Transaction = null;
			}
		}

		public void RollBack()
		{
			if (_Transaction != null)
			{
				_Transaction.Rollback();
				_Transaction = null;
			}
		}

		public void Close()
		{
			if (_Connection != null)
			{
				// Closes the kept connection. PostgreSQL discards a transaction that was not
				// committed when its session ends.
				_Connection.Dispose();
			}
			_Connection = null;
			_Transaction = null;
		}

		T Run<T>(StreamCommand command, Func<NpgsqlCommand, T> work)
		{
			// A writeable context reuses its kept connection; otherwise each call opens a fresh
			// one.
			NpgsqlConnection connection = _Connection;
			if (connection == null)
			{
				connection = new NpgsqlConnection(_ConnectionString);
				connection.Open();
				// Only a writeable context keeps the connection. A read-only one disposes it in
				// the finally block, even when the work throws.
				if (Writeable)
				{
					_Connection = connection;
				}
			}
			try
			{
				if (Writeable && _Transaction == null)
				{
					// The first command of a writeable context opens the transaction that all
					// later commands join until Commit, RollBack or Close.
					_Transaction = connection.BeginTransaction();
				}
				using (NpgsqlCommand objCommand = new NpgsqlCommand(command.Text, connection, _Transaction))
				{
					for (int i = 0; i < command.Parameters.Count; i++)
					{
						// Bound by name p0, p1, … to match StreamCommand.Add's placeholders. A
						// null is sent as DBNull, that is, SQL NULL.
						objCommand.Parameters.AddWithValue("p" + i, command.Parameters[i] ?? DBNull.Value);
					}
					// The work runs inside the using, so the reader is fully read before the
					// command, and a read-only connection, are disposed.
					return work(objCommand);
				}
			}
			finally
			{
				if (!Writeable)
				{
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// The rows of a query, DBNull as null; names, when given, gets the column names.
		/// </summary>
		public List<object[]> Query(StreamCommand command, List<string> names = null)
		{
			return Run(command, objCommand =>
			{
				List<object[]> rows = new List<object[]>();
				using (NpgsqlDataReader reader = objCommand.ExecuteReader())
				{
					// Names are appended, so the caller passes an empty list. They are filled even
					// when no row comes back.
					for (int i = 0; names != null && i < reader.FieldCount; i++)
					{
						names.Add(reader.GetName(i));
					}
					while (reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						reader.GetValues(row);
						for (int i = 0; i < row.Length; i++)
						{
							// DBNull becomes plain null, which VContexts.Rows and Fill test for.
							row[i] = row[i] is DBNull ? null : row[i];
						}
						rows.Add(row);
					}
				}
				return rows;
			});
		}

		public int Execute(StreamCommand command)
		{
			return Run(command, objCommand => objCommand.ExecuteNonQuery());
		}

		/// <summary>
		/// The primary-key columns of a table, read from the catalog (lower case).
		/// </summary>
		public List<string> PrimaryKeys(string table)
		{
			// The catalog query runs inside the lock, so concurrent first lookups of any table
			// wait for one another. On a writeable context the query joins its transaction.
			lock (_PrimaryKeys)
			{
				if (!_PrimaryKeys.ContainsKey(table.ToLower()))
				{
					List<string> keys = new List<string>();
					// Key columns of the table in the current schema, matched on the lower-cased
					// name. A table without a primary key caches an empty list, and so does an
					// unknown table.
					foreach (object[] row in Query(new StreamCommand(
						"SELECT k.column_name FROM information_schema.table_constraints c" +
						" JOIN information_schema.key_column_usage k ON k.constraint_name = c.constraint_name" +
						" AND k.table_schema = c.table_schema AND k.table_name = c.table_name" +
						" WHERE c.constraint_type = 'PRIMARY KEY' AND c.table_schema = current_schema()" +
						" AND c.table_name = lower(@p0)", table)))
					{
						// Catalog names are lower case for unquoted identifiers; callers compare
						// them against ToLower() of their own names.
						keys.Add(row[0].ToString());
					}
					_PrimaryKeys[table.ToLower()] = keys;
				}
				return _PrimaryKeys[table.ToLower()];
			}
		}

		static string Table(Type type)
		{
			// ZULABELMEntity gives ZULABELM. The name goes into SQL unquoted, so PostgreSQL reads
			// it as zulabelm.
			return type.Name.EndsWith("Entity") ? type.Name.Substring(0, type.Name.Length - 6) : type.Name;
		}

		static PropertyInfo[] Columns(Type type)
		{
			// DeclaredOnly leaves out the base's Verified. Fill pairs row[i] with the i-th
			// property of a second call, so both calls must list the properties in the same order.
			return type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			// Entities are created as criteria.EntityType, so the cast throws if T is not that
			// type or a base of it.
			return RetrieveEntitys(criteria).ConvertAll(entity => (T)entity);
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			List<string> names = new List<string>();
			foreach (PropertyInfo property in Columns(criteria.EntityType))
			{
				names.Add(property.Name);
			}
			List<EntityObject> entitys = new List<EntityObject>();
			// Property names go unquoted into the select list, in the order Fill expects.
			foreach (object[] row in Query(criteria.Make(string.Join(", ", names), Table(criteria.EntityType))))
			{
				// Needs a public parameterless constructor.
				EntityObject entity = (EntityObject)Activator.CreateInstance(criteria.EntityType);
				Fill(entity, row);
				entitys.Add(entity);
			}
			return entitys;
		}

		static void Fill(EntityObject entity, object[] row)
		{
			PropertyInfo[] properties = Columns(entity.GetType());
			for (int i = 0; i < properties.Length; i++)
			{
				// A NULL column leaves the property at its initial value ("" for these entities'
				// strings, MinValue for dates). ChangeType converts otherwise, for example a
				// bigint into an int property.
				if (row[i] != null)
				{
					properties[i].SetValue(entity, Convert.ChangeType(row[i], properties[i].PropertyType));
				}
			}
			entity.Verified = true;
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			List<EntityObject> entitys = RetrieveEntitys(criteria);
			return entitys.Count == 0 ? null : entitys[0];
		}

		CriteriaRetrieve ByKey(EntityObject entity)
		{
			CriteriaRetrieve criteria = new CriteriaRetrieve(entity.GetType());
			Condition condition = criteria.NewCondition();
			List<string> keys = PrimaryKeys(Table(entity.GetType()));
			foreach (PropertyInfo property in Columns(entity.GetType()))
			{
				// Only properties whose lower-cased name is a key column become conditions, all
				// joined by AND. A table without a primary key gives no condition.
				if (keys.Contains(property.Name.ToLower()))
				{
					condition.Equals(property.Name, property.GetValue(entity));
				}
			}
			return criteria;
		}

		/// <summary>
		/// Fills the entity from the row of its primary key; Verified tells whether one was found.
		/// </summary>
		public void RetrieveEntity(EntityObject entity)
		{
			CriteriaRetrieve criteria = ByKey(entity);
			// LIMIT 1. The found row's values are copied property by property into the caller's
			// own object, which keeps its identity.
			criteria.Top = 1;
			List<EntityObject> entitys = RetrieveEntitys(criteria);
			// Cleared first, so when no row is found it stays false and the properties keep
			// whatever the caller set.
			entity.Verified = false;
			if (entitys.Count > 0)
			{
				foreach (PropertyInfo property in Columns(entity.GetType()))
				{
					property.SetValue(entity, property.GetValue(entitys[0]));
				}
				entity.Verified = true;
			}
		}

		/// <summary>
		/// Inserts an entity that is not verified, updates one that is by its primary key.
		/// </summary>
		public void SaveChanges(EntityObject entity)
		{
			string table = Table(entity.GetType());
			StreamCommand command = new StreamCommand("");
			List<string> keys = PrimaryKeys(table);
			List<string> columns = new List<string>(), values = new List<string>(), sets = new List<string>(), where = new List<string>();
			foreach (PropertyInfo property in Columns(entity.GetType()))
			{
				object value = property.GetValue(entity);
				// MinValue, the unset DateTime, is sent as NULL. Each property gets a single
				// parameter used in both forms; a key CODE at @p0 appears in SET and in WHERE.
				string parameter = command.Add(value is DateTime && (DateTime)value == DateTime.MinValue ? null : value);
				columns.Add(property.Name);
				values.Add(parameter);
				sets.Add(property.Name + " = " + parameter);
				if (keys.Contains(property.Name.ToLower()))
				{
					where.Add(property.Name + " = " + parameter);
				}
			}
			// Verified chooses the statement: true updates the row by its key, false inserts every
			// declared property.
			command.Text = entity.Verified
				? "UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + string.Join(" AND ", where)
				: "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", values) + ")";
			Execute(command);
			// After an insert the entity counts as stored, so a second SaveChanges updates it.
			entity.Verified = true;
		}

		public void DeleteEntity(EntityObject entity)
		{
			CriteriaRetrieve criteria = ByKey(entity);
			// NewCondition returns the key condition ByKey already built, whose parameters are
			// already in criteria.Command.
			criteria.Command.Text = "DELETE FROM " + Table(entity.GetType()) + " WHERE " + criteria.NewCondition().Text();
			Execute(criteria.Command);
			entity.Verified = false;
		}
	}

	/// <summary>
	/// The rows of a command, read at Open, Top rows at most (0: all).
	/// </summary>
	public class QueryRows
	{
		StreamContext _Trans;
		List<object[]> _Rows = new List<object[]>();
		int _Index = 0;

		public StreamCommand CommandText;
		public int Top = 0;

		public QueryRows(StreamContext trans)
		{
			_Trans = trans;
		}

		public void Open()
		{
			// The whole result is read here and Top trims it afterwards; Top 10 of 25 rows keeps
			// the first 10.
			_Rows = _Trans.Query(CommandText);
			if (Top > 0 && _Rows.Count > Top)
			{
				_Rows.RemoveRange(Top, _Rows.Count - Top);
			}
			_Index = 0;
		}

		public bool EOF
		{
			// True at once for an empty result. The indexer must not be read while this is true.
			get { return _Index >= _Rows.Count; }
		}

		public object this[int column]
		{
			// A zero-based column of the current row, in select-list order; the value is null for
			// SQL NULL.
			get { return _Rows[_Index][column]; }
		}

		public void MoveNext()
		{
			_Index++;
		}

		public void Close()
		{
			// Empties the rows, so EOF turns true.
			_Rows.Clear();
		}
	}
}
