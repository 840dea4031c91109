// The libraries' example: registers the local server's catalog in the data_source registry, lists
// the registry, then prints each table of that catalog with its row count.
using System;
using Telbevan.use;
using Registry = DataSource.DataSource;

namespace Example
{
    class Program
    {
        static void Main()
        {
            Registry.AddConnection("127.0.0.1", "migrater", "<password>", 3306, "migrater");
            foreach (var info in Registry.GetConnections())
            {
                Console.WriteLine("{0}: {1}@{2}:{3}/{4}", info.Name, info.User, info.Host, info.Port, info.Catalog);
            }
            var conn = Registry.GetConnectionForRead("127.0.0.1-migrater");
            foreach (string table in Table.GetAllTables(conn))
            {
                Console.WriteLine("{0}\t{1} rows", table, Table.Count(conn, table));
            }
        }
    }
}
