// Stand-in for Interop.EAPLib, the COM interop of the PLM system, which cannot be had here: the
// members CardModal calls, over a local SQLite database through Mono.Data.Sqlite.
// - CxDalDatabase: the SQL cursor over one connection, opened on a database file. The database
//   opened last is the session the object layer works on (the factories are made with new).
// - The object layer (CxOtlObjectFactory, CxOtlLinkFactory, CxPropertySet) writes rows of the same
//   database through the same connection. Its registry is kept in the database: CxClass (class
//   name -> table, CLASS_ID), CxLink (role pair -> link table) and CxSequence (the one id sequence
//   of objects and links). Properties are columns of the class's table.
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

namespace Interop.EAPLib
{
    public interface ICxDalDatabase
    {
        void initialize_sql(string sql);
        void execute_sql();
        bool is_eof();
        void move_next();
        int get_record_count();
        object get_field(string name);
        void begin_trans();
        void commit_trans();
        void rollback_trans();
    }
    public interface ICxPropertySet
    {
        void define_property(string name, ref object value);
        bool is_property_defined(string name);
        object get_property_value(string name);
    }
    public interface ICxOtlObject { }
    public interface ICxOtlLink : ICxOtlObject { }
    public interface ICxOtlIdentifierObject { void set_id(uint id); uint get_id(); }
    public interface ICxOtlPersistObject { void store(); void update(); }
    public interface ICxOtlAttribute { ICxPropertySet info { get; set; } void set_info(CxPropertySet value); }
    public interface ICxOtlObjectFactory { object raw_create(string className); }

    /// <summary>
    /// The PLM database on a SQLite file: execute_sql runs the statement and keeps all its rows, so the
    /// record count is known before the first row and the connection stays free for object writes.
    /// SQL errors throw; get_field finds the first column of that name without regard to case and
    /// gives null for SQL NULL.
    /// </summary>
    public class CxDalDatabase : ICxDalDatabase, IDisposable
    {
        /// <summary>
        /// The session of the object layer: the database opened last.
        /// </summary>
        public static CxDalDatabase Current = null;
        private SqliteConnection _Connection = null;
        private SqliteTransaction _Transaction = null;
        private string _Sql = "";
        private List<string> _Names = new List<string>();
        private List<object[]> _Rows = new List<object[]>();
        private int _RowIndex = 0;

        /// <summary>
        /// Opens the database file (made when missing; an empty one is given its tables by running the
        /// schema text through initialize_sql/execute_sql) and makes it the session.
        /// </summary>
        public CxDalDatabase(string fileName)
        {
            this._Connection = new SqliteConnection("Data Source=" + fileName);
            this._Connection.Open();
            Current = this;
        }
        public void Dispose()
        {
            if (Current == this)
            {
                Current = null;
            }
            this._Connection.Dispose();
        }

        public void initialize_sql(string sql)
        {
            this._Sql = sql;
        }
        public void execute_sql()
        {
            this._Names = new List<string>();
            this._Rows = new List<object[]>();
            this._RowIndex = 0;
            using (SqliteCommand command = this.NewCommand(this._Sql))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    this._Names.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] == DBNull.Value)
                        {
                            values[i] = null;
                        }
                    }
                    this._Rows.Add(values);
                }
                // The statements after the first that gives rows (a schema text) run too.
                while (reader.NextResult())
                {
                }
            }
        }
        public bool is_eof()
        {
            return this._RowIndex >= this._Rows.Count;
        }
        public void move_next()
        {
            this._RowIndex++;
        }
        public int get_record_count()
        {
            return this._Rows.Count;
        }
        public object get_field(string name)
        {
            if (this.is_eof())
            {
                throw new InvalidOperationException("No current row.");
            }
            for (int i = 0; i < this._Names.Count; i++)
            {
                if (string.Compare(this._Names[i], name, true) == 0)
                {
                    return this._Rows[this._RowIndex][i];
                }
            }
            throw new ArgumentException("No column " + name + ".");
        }
        public void begin_trans()
        {
            this._Transaction = this._Connection.BeginTransaction();
        }
        public void commit_trans()
        {
            this._Transaction.Commit();
            this._Transaction = null;
        }
        public void rollback_trans()
        {
            this._Transaction.Rollback();
            this._Transaction = null;
        }

        /// <summary>
        /// A command on the connection, in the open transaction, with the values as @p0, @p1 …
        /// </summary>
        internal SqliteCommand NewCommand(string sql, params object[] values)
        {
            SqliteCommand command = this._Connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = this._Transaction;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.Add(new SqliteParameter("@p" + i, values[i] == null ? DBNull.Value : values[i]));
            }
            return command;
        }
        internal int Execute(string sql, params object[] values)
        {
            using (SqliteCommand command = this.NewCommand(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }
        internal object Scalar(string sql, params object[] values)
        {
            using (SqliteCommand command = this.NewCommand(sql, values))
            {
                return command.ExecuteScalar();
            }
        }
        /// <summary>
        /// The next id of the one sequence of objects and links.
        /// </summary>
        internal uint NewID()
        {
            this.Execute("update CxSequence set NextID=NextID+1");
            return Convert.ToUInt32(this.Scalar("select NextID from CxSequence"));
        }
    }

    /// <summary>
    /// Properties by name (without regard to case); an object holds the set it is given, not a copy.
    /// </summary>
    public class CxPropertySet : ICxPropertySet
    {
        internal Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void define_property(string name, ref object value)
        {
            this.Values[name] = value;
        }
        public bool is_property_defined(string name)
        {
            return this.Values.ContainsKey(name);
        }
        public object get_property_value(string name)
        {
            object value = null;
            this.Values.TryGetValue(name, out value);
            return value;
        }
    }

    /// <summary>
    /// An object: a row of its class's table. store() inserts the row with a new OBJ_ID and the
    /// class's CLASS_ID; update() writes the properties of the set it holds.
    /// </summary>
    public class CxOtlObject : ICxOtlObject, ICxOtlIdentifierObject, ICxOtlAttribute, ICxOtlPersistObject
    {
        internal CxDalDatabase Database;
        internal string TabName;
        internal int ClassID;
        /// <summary>
        /// Columns written with the row besides OBJ_ID and the properties.
        /// </summary>
        internal Dictionary<string, object> KeyValues = new Dictionary<string, object>();
        private uint _ID = 0;
        private ICxPropertySet _Info = new CxPropertySet();

        internal CxOtlObject(CxDalDatabase database, string tabName, int classID)
        {
            this.Database = database;
            this.TabName = tabName;
            this.ClassID = classID;
            this.KeyValues.Add("CLASS_ID", classID);
        }
        public void set_id(uint id)
        {
            this._ID = id;
        }
        public uint get_id()
        {
            return this._ID;
        }
        public ICxPropertySet info
        {
            get { return this._Info; }
            set { this._Info = value; }
        }
        public void set_info(CxPropertySet value)
        {
            this._Info = value;
        }
        public void store()
        {
            this._ID = this.Database.NewID();
            List<string> names = new List<string>();
            List<object> values = new List<object>();
            names.Add("OBJ_ID");
            values.Add(this._ID);
            foreach (KeyValuePair<string, object> pair in this.KeyValues)
            {
                names.Add(pair.Key);
                values.Add(pair.Value);
            }
            foreach (KeyValuePair<string, object> pair in ((CxPropertySet)this._Info).Values)
            {
                names.Add(pair.Key);
                values.Add(pair.Value);
            }
            StringBuilder sql = new StringBuilder("insert into " + Quote(this.TabName) + "(");
            StringBuilder valueSql = new StringBuilder(") values(");
            for (int i = 0; i < names.Count; i++)
            {
                sql.Append((i > 0 ? "," : "") + Quote(names[i]));
                valueSql.Append((i > 0 ? "," : "") + "@p" + i);
            }
            this.Database.Execute(sql.ToString() + valueSql.ToString() + ")", values.ToArray());
        }
        public void update()
        {
            List<object> values = new List<object>();
            StringBuilder sql = new StringBuilder("update " + Quote(this.TabName) + " set ");
            foreach (KeyValuePair<string, object> pair in ((CxPropertySet)this._Info).Values)
            {
                sql.Append((values.Count > 0 ? "," : "") + Quote(pair.Key) + "=@p" + values.Count);
                values.Add(pair.Value);
            }
            if (values.Count == 0)
            {
                return;
            }
            sql.Append(" where OBJ_ID=@p" + values.Count);
            values.Add(this._ID);
            this.Database.Execute(sql.ToString(), values.ToArray());
        }
        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>
    /// A link: a row of the link table of its role pair, from object a (roleA_id) to object b (roleB_id).
    /// </summary>
    public class CxOtlLink : CxOtlObject, ICxOtlLink
    {
        internal CxOtlLink(CxDalDatabase database, string tabName, CxOtlObject a, CxOtlObject b)
            : base(database, tabName, 0)
        {
            this.KeyValues.Clear();
            this.KeyValues.Add("roleA_id", a.get_id());
            this.KeyValues.Add("ROLEA_CLASS_ID", a.ClassID);
            this.KeyValues.Add("roleB_id", b.get_id());
            this.KeyValues.Add("ROLEB_CLASS_ID", b.ClassID);
        }
    }

    /// <summary>
    /// Makes a handle of a class of the registry (null for a class it does not know).
    /// </summary>
    public class CxOtlObjectFactory : ICxOtlObjectFactory
    {
        public object raw_create(string className)
        {
            CxDalDatabase database = CxDalDatabase.Current;
            if (database == null)
            {
                throw new InvalidOperationException("No PLM database is open.");
            }
            using (SqliteCommand command = database.NewCommand("select TabName,CLASS_ID from CxClass where ClassName=@p0", className))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                return new CxOtlObject(database, reader.GetString(0), Convert.ToInt32(reader.GetValue(1)));
            }
        }
    }

    /// <summary>
    /// Creates a link between two objects and writes its row at once; the role pair must be in the
    /// registry.
    /// </summary>
    public class CxOtlLinkFactory
    {
        public ICxOtlLink create(ref object reserved, ICxOtlObject a, string roleA, ICxOtlObject b, string roleB)
        {
            CxOtlObject objectA = (CxOtlObject)a;
            object tabName = objectA.Database.Scalar("select TabName from CxLink where RoleA=@p0 and RoleB=@p1", roleA, roleB);
            if (tabName == null)
            {
                throw new ArgumentException("No link " + roleA + "/" + roleB + ".");
            }
            CxOtlLink link = new CxOtlLink(objectA.Database, tabName.ToString(), objectA, (CxOtlObject)b);
            link.store();
            return link;
        }
    }
}
