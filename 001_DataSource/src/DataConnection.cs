/*
 * Holds a connection's name, host, catalog and master strings, optionally copied from a DataRow.
 */
using Telbevan;
using Veldavio;

namespace DataSource
{
	public class DataConnection
	{
		public string name{set;get;}
		public string host{set;get;}
		public string catalog{set;get;}
		public string master{set;get;}
		public DataConnection ()
		{
		}
		/// <summary>
		/// The row's table must have all four columns or the indexer throws; a DBNull value becomes
		/// an empty string.
		/// </summary>
		public DataConnection (System.Data.DataRow dr)
		{
			name=dr["name"].ToString ();
			host=dr["host"].ToString ();
			catalog=dr["catalog"].ToString ();
			master=dr["master"].ToString ();
		}
	}
}
