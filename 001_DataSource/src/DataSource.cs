/*
 * Reads connection settings from a data_source table through one shared static connection and
 * turns them into ConnectionInfo objects or usable connections. GetConnection does the main work.
 * It builds a dictionary with "master" and "slave" entries, plus "internet" and "intranet" entries
 * when those columns are filled in. The read, write, intranet and internet helpers each pick one
 * entry from that dictionary. Every helper call runs the lookup query again and calls
 * ConnectionFactory.Create again. AddConnection inserts new rows, and GetTagConn lists row names
 * by tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbevan;
using System.Data;
using Veldavio;
using DataSource.model;


namespace DataSource
{
    /// <summary>
    /// 数据库连接
    /// </summary>
    public class DataSource
    {
        /// <summary>
        /// Shared registry connection used by every method here; the host comes from the
        /// DATASOURCE_HOST environment variable when it is set, otherwise from a built-in default.
        /// </summary>
        private static InterfaceConnection conn = ConnectionFactory.Create("mysql", Environment.GetEnvironmentVariable("DATASOURCE_HOST") ?? "203.0.113.10", "migrater", "<password>", 3306, "migrater", "mysql", 3600);
        /// <summary>
        /// 返回所有的数据库连接信息
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<ConnectionInfo> GetConnections()
        {
            // Because this is an iterator method, the query runs only when enumeration starts, and
            // it runs again each time the returned sequence is enumerated anew.
            List<DataRow> list = conn.GetDataList("select * from data_source");
            foreach (DataRow dr in list)
            {
                ConnectionInfo info = new ConnectionInfo(dr);
                yield return info;
            }
            yield break;
        }

        /// <summary>
        /// 根据数据库连接名称取连接
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Dictionary<string, InterfaceConnection> GetConnection(string name)
        {
            string sql = "select * from data_source where name=?name";
            List<DataRow> list = conn.GetDataList(sql, name);
            // Exactly one row must match; no match or a duplicate name both give null rather than
            // picking a row.
            if (list.Count == 1)
            {
                ConnectionInfo info = new ConnectionInfo(list[0]);
                Dictionary<string, InterfaceConnection> conns = new Dictionary<string, InterfaceConnection>();
                InterfaceConnection master = null;
                // The Host column always becomes the read-side slave connection.
                InterfaceConnection slave = ConnectionFactory.Create("", info.Host, info.User, info.Password, info.Port, info.Catalog, "mysql", 3600);
                if (info.Master.IsNotEmpty())
                {
                    master = ConnectionFactory.Create("", info.Master, info.User, info.Password, info.Port, info.Catalog, "mysql", 3600);
                }
                else
                {
                    // Without a Master host, the same slave object is stored under both keys, so
                    // reads and writes share one connection.
                    master = slave;
                }

                conns.Add("master", master);
                conns.Add("slave", slave);
                // The optional entries are added only when their column holds text; a NULL column
                // arrives here as an empty string and is skipped.
                if (info.Internet.IsNotEmpty())
                {
                    conns.Add("internet", ConnectionFactory.Create("", info.Internet, info.User, info.Password, info.Port, info.Catalog, "mysql", 3600));
                }
                if (info.Intranet.IsNotEmpty())
                {
                    conns.Add("intranet", ConnectionFactory.Create("", info.Intranet, info.User, info.Password, info.Port, info.Catalog, "mysql", 3600));
                }
                return conns;
            }
            return null;
        }

        /// <summary>
        /// 取只读连接，返回从库
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static InterfaceConnection GetConnectionForRead(string name)
        {
            Dictionary<string, InterfaceConnection> dic = GetConnection(name);
            // The null check covers an unknown or duplicated name.
            if (dic != null && dic.ContainsKey("slave"))
            {
                return dic["slave"];
            }
            return null;
        }

        /// <summary>
        /// 取主库连接
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static InterfaceConnection GetConnectionForWrite(string name)
        {
            Dictionary<string, InterfaceConnection> dic = GetConnection(name);
            if (dic != null && dic.ContainsKey("master"))
            {
                return dic["master"];
            }
            return null;
        }
        /// <summary>
        /// 取得内部库信息，有内部库返回内部库，否则返回从库
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static InterfaceConnection GetConnectionForIntranet(string name)
        {
            Dictionary<string, InterfaceConnection> dic = GetConnection(name);
            if (dic == null)
            {
                return null;
            }
            // Falls back to the slave connection, which GetConnection always adds, so the lookup
            // in the else branch cannot miss.
            if (dic.ContainsKey("intranet"))
            {
                return dic["intranet"];
            }
            else
            {
                return dic["slave"];
            }
        }

        /// <summary>
        /// 取得通用网络连接信息，有通用返回通用，否则返回从库
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static InterfaceConnection GetConnectionForInternet(string name)
        {
            Dictionary<string, InterfaceConnection> dic = GetConnection(name);
            if (dic == null)
            {
                return null;
            }
            // Same fallback as the intranet lookup: without an internet host the slave connection
            // is returned.
            if (dic.ContainsKey("internet"))
            {
                return dic["internet"];
            }
            else
            {
                return dic["slave"];
            }
        }

        /// <summary>
        /// 添加连接
        /// </summary>
        /// <param name="host"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <param name="port"></param>
        /// <param name="catalog"></param>
        public static void AddConnection(string host, string user, string password, int port, string catalog)
        {
            // When the registry connection is null, nothing is inserted and no error is raised.
            if (conn != null)
            {
                // Only the host is lowercased, so host "Db1" with catalog "Orders" gives the name
                // "db1-Orders", which is the key GetConnection later looks up.
                string name = host.ToLower() + "-" + catalog;
                conn.Add("insert into data_source (name, host, user, password, port, catalog) values (?name, ?host, ?user, ?password, ?port, ?catalog)", name, host, user, password, port, catalog);
            }
        }

        /// <summary>
        /// 取指定服务的所有连接名称
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static List<string> GetTagConn(string tag)
        {
            string sql = "select * from data_source where tag like ?tag";
            // Substring match: tag "pay" also matches a row tagged "payroll", and any % or _ in
            // the tag act as wildcards.
            List<DataRow> list = conn.GetDataList(sql, "%" + tag + "%");
            List<string> ret = new List<string>();
            list.ForEach(r =>
            {
                ret.Add(r["name"].ToString());
            });
            return ret;
        }

        /// <summary>
        /// Returns the stored settings without creating any connection, using the same
        /// exactly-one-row rule as GetConnection.
        /// </summary>
        public static ConnectionInfo GetInfoByConnectionName(string name)
        {
            return getByName(name);
        }

        private static ConnectionInfo getByName(string name)
        {
            string sql = "select * from data_source where name=?name";
            List<DataRow> list = conn.GetDataList(sql, name);
            if (list.Count == 1)
            {
                return new ConnectionInfo(list[0]);
            }
            return null;
        }
    }
}
