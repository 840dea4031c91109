/*
 * Runs SQL on a MySQL server, either as text with ?name markers and positional arguments or built
 * by reflection from an Entity. Every call that reaches the server gets a fresh connection from
 * open and its parameters from command, which binds arguments to the distinct markers in the order
 * they first appear. The Entity forms take the table from [TableName], the columns from public
 * properties without [NotMapping] and the key from [Primary].
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MySqlConnector;
using Telbevan.Attribute;
using Veldavio;

namespace Telbevan
{
    /// <summary>
    /// InterfaceConnection over MySqlConnector. Each call opens its own connection and closes it,
    /// but GetReader, whose reader closes it when disposed.
    /// </summary>
    public class MySQL : InterfaceConnection
    {
        public string Name { get; set; }

        public string Host { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        public string Catalog { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// 命令超时，秒
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Settings are read at each call, so a changed property takes effect on the next call
        /// only.
        /// </summary>
        private MySqlConnection open()
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder
            {
                Server = Host,
                UserID = User,
                Password = Password,
                Port = (uint)Port,
                Database = Catalog,
                DefaultCommandTimeout = (uint)Timeout
            };
            MySqlConnection conn = new MySqlConnection(builder.ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// The ?name markers take paramList in their order; a name used again keeps its first value.
        /// </summary>
        private static MySqlCommand command(MySqlConnection conn, string sql, object[] paramList)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            // Example: "where a=?x or b=?y or c=?x" with (1, 2) gives the names ?x and ?y and
            // binds ?x=1 and ?y=2; a ?word inside a quoted literal counts as a marker too.
            List<string> names = Regex.Matches(sql, @"\?\w+").Cast<Match>().Select(m => m.Value).Distinct().ToList();
            // Arguments past the number of distinct markers are dropped, and with fewer arguments
            // the later markers get no parameter.
            for (int i = 0; i < names.Count && i < paramList.Length; i++)
            {
                cmd.Parameters.AddWithValue(names[i], paramList[i]);
            }
            return cmd;
        }

        private int execute(string sql, params object[] paramList)
        {
            using (MySqlConnection conn = open())
            {
                return command(conn, sql, paramList).ExecuteNonQuery();
            }
        }

        #region Entity
        /// <summary>
        /// [TableName] 的值，没有时用类名
        /// </summary>
        private static string tableOf(Entity entity)
        {
            TableName name = entity.GetType().GetCustomAttributes(typeof(TableName), true).FirstOrDefault() as TableName;
            return name != null ? name.GetValue() : entity.GetType().Name;
        }

        /// <summary>
        /// 公共属性，除去 [NotMapping]
        /// </summary>
        private static List<PropertyInfo> columnsOf(Entity entity)
        {
            // GetProperties returns public instance and static properties, inherited and get-only
            // ones included, so a computed property becomes a column unless marked [NotMapping].
            return entity.GetType().GetProperties().Filter(p => !p.IsDefined(typeof(NotMapping), true)).ToList();
        }

        private static PropertyInfo primaryOf(List<PropertyInfo> columns)
        {
            // First throws InvalidOperationException when no mapped property carries [Primary], so
            // Update and Delete need a key; with several, the first in the list is used.
            return columns.First(p => p.IsDefined(typeof(Primary), true));
        }

        public int Add(Entity entity)
        {
            List<PropertyInfo> columns = columnsOf(entity);
            string sql = string.Format("insert into `{0}` ({1}) values ({2})", tableOf(entity),
                columns.Map(p => "`" + p.Name + "`").Join(", "), columns.Map(p => "?" + p.Name).Join(", "));
            return execute(sql, columns.Map(p => p.GetValue(entity, null)).ToArray());
        }

        public int Update(Entity entity)
        {
            List<PropertyInfo> columns = columnsOf(entity);
            PropertyInfo primary = primaryOf(columns);
            List<PropertyInfo> values = columns.Filter(p => p != primary).ToList();
            string sql = string.Format("update `{0}` set {1} where `{2}`=?{2}", tableOf(entity),
                values.Map(p => "`" + p.Name + "`=?" + p.Name).Join(", "), primary.Name);
            // Binding is by position, so the key goes after the set values to meet ?Id, the last
            // marker; for Person { Id = 7, Name = "Bob" } that is set `Name`=?Name where `Id`=?Id
            // bound to "Bob", 7.
            values.Add(primary);
            return execute(sql, values.Map(p => p.GetValue(entity, null)).ToArray());
        }

        public int Delete(Entity entity)
        {
            PropertyInfo primary = primaryOf(columnsOf(entity));
            // Only the key is read, so an entity with just its key set is enough.
            string sql = string.Format("delete from `{0}` where `{1}`=?{1}", tableOf(entity), primary.Name);
            return execute(sql, primary.GetValue(entity, null));
        }
        #endregion

        /// <summary>
        /// All three text forms run their SQL with ExecuteNonQuery; the name does not limit the
        /// statement, and the tests run create table through Update.
        /// </summary>
        public int Add(string sql, params object[] paramList)
        {
            return execute(sql, paramList);
        }

        public int Delete(string sql, params object[] paramList)
        {
            return execute(sql, paramList);
        }

        public int Update(string sql, params object[] paramList)
        {
            return execute(sql, paramList);
        }

        public object GetScalar(string sql, params object[] paramList)
        {
            using (MySqlConnection conn = open())
            {
                // ExecuteScalar gives the first column of the first row, or null when no row comes
                // back.
                return command(conn, sql, paramList).ExecuteScalar();
            }
        }

        public List<DataRow> GetDataList(string sql, params object[] paramList)
        {
            return GetDataSet(sql, paramList).Tables[0].Rows.Cast<DataRow>().ToList();
        }

        public DataRow GetOne(string sql, params object[] paramList)
        {
            return GetDataList(sql, paramList).FirstOrDefault();
        }

        /// <summary>
        /// The page's rows, the count of all rows without the limit, and the SQL that counted them.
        /// </summary>
        public Tuple<List<DataRow>, int, string> GetPageDataList(string sql, params object[] paramList)
        {
            List<DataRow> rows = GetDataList(sql, paramList);
            // The cut is at the last " limit " in lower case, so the limit must be the final
            // clause with single spaces around it. Example: "select id from t3_page where id >
            // ?min order by id desc limit 2,2" is counted as select count(*) from (select id from
            // t3_page where id > ?min order by id desc) as page, with the same arguments.
            int limit = sql.ToLower().LastIndexOf(" limit ");
            string countSql = string.Format("select count(*) from ({0}) as page", limit > -1 ? sql.Substring(0, limit) : sql);
            int total = Convert.ToInt32(GetScalar(countSql, paramList));
            return Tuple.Create(rows, total, countSql);
        }

        /// <summary>
        /// The parts are joined as given; wheres and orderby are added only when IsNotEmpty holds,
        /// which is false for null, while limits is always appended.
        /// </summary>
        public string GetPageSqlString(string tablename, string fields, string wheres, string orderby, string limits)
        {
            string sql = string.Format("select {0} from {1}", fields, tablename);
            if (wheres.IsNotEmpty())
            {
                sql += " where " + wheres;
            }
            if (orderby.IsNotEmpty())
            {
                sql += " order by " + orderby;
            }
            return sql + " limit " + limits;
        }

        public IDataReader GetReader(string sql, params object[] paramList)
        {
            MySqlConnection conn = open();
            // The reader owns the connection through CloseConnection, so the caller must dispose
            // the reader, as the tests do with using, or the connection stays open.
            return command(conn, sql, paramList).ExecuteReader(CommandBehavior.CloseConnection);
        }

        public DataSet GetDataSet(string sql, params object[] paramList)
        {
            using (MySqlConnection conn = open())
            {
                DataSet ds = new DataSet();
                // Fill copies every row while the connection is open, so the DataSet stays usable
                // after the using block closes it.
                new MySqlDataAdapter(command(conn, sql, paramList)).Fill(ds);
                return ds;
            }
        }
    }
}
