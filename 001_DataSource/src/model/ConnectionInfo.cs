/*
 * Holds one data_source row's connection settings, either set by hand after the empty constructor
 * or copied column by column from a DataRow.
 */
using System.Data;

namespace DataSource.model
{
    public class ConnectionInfo
    {
        public string Name { get; set; }

        //连接字符串组件
        public string Host { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string Catalog { get; set; }
        public string Master { get; set; }

        public string Internet { get; set; }
        public string Intranet { get; set; }

        public ConnectionInfo()
        {
            
        }

        /// <summary>
        /// Every listed column must exist in the row or the indexer throws. NULL text columns
        /// become empty strings, since DBNull converts to "".
        /// </summary>
        public ConnectionInfo(DataRow dr)
        {
            Name = dr["name"].ToString();
            Host = dr["host"].ToString();
            User = dr["user"].ToString();
            Password = dr["password"].ToString();
            Catalog = dr["catalog"].ToString();
            Master = dr["master"].ToString();
            Internet = dr["internet"].ToString();
            Intranet = dr["intranet"].ToString();
            // int.Parse throws a FormatException when the port column is NULL or not numeric.
            Port = int.Parse(dr["port"].ToString());
        }
    }
}
