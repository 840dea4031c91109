/*
 * Static helpers that query a connection with MySQL-style SQL to check whether a table exists,
 * count its rows and list all table names. Exist and GetAllTables both read the first column of
 * each "show tables" row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Veldavio;

namespace Telbevan.use
{
    public class Table
    {
        /// <summary>
        /// 检查表是否存在
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool Exist(InterfaceConnection conn, string name)
        {
            // A null connection makes the method return false instead of throwing.
            if (conn != null)
            {
                List<DataRow> rows = conn.GetDataList("show tables");
                for (int i = 0; i < rows.Count; i++)
                {
                    // Both sides are lowercased, so "Users" matches a row holding "users".
                    if (rows[i][0].ToString().ToLower() == name.ToLower())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取表数据数
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int Count(InterfaceConnection conn, string name)
        {
            // Each backtick is doubled to escape it inside the quoted identifier, so a`b becomes
            // `a``b`; a null name becomes an empty identifier.
            var sql = string.Format("select count(*) from `{0}`", (name ?? string.Empty).Replace("`", "``"));
            var count = conn.GetScalar(sql);
            if (count != null)
            {
                // If the scalar text is not an integer, TryParse sets tc to 0, so 0 is returned;
                // -1 comes back only when the scalar is null.
                int tc = -1;
                int.TryParse(count.ToString(), out tc);
                return tc;
            }
            return -1;
        }


        /// <summary>
        /// 获取所有表名称列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllTables(InterfaceConnection conn)
        {
            // A null connection yields an empty list instead of an exception.
            if (conn != null)
            {
                List<DataRow> tables = conn.GetDataList("show tables");
                return tables.Map(r => r[0].ToString()).ToList();
            }
            return new List<string>();
        }

    }
}
