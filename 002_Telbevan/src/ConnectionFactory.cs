/*
 * Turns connection settings into an InterfaceConnection, copying each argument to the same-named
 * property; type is compared exactly, with case, so "MySQL" gives null.
 */
namespace Telbevan
{
    public class ConnectionFactory
    {
        /// <summary>
        /// 按类型创建连接，目前只有 mysql；timeout 是命令超时的秒数
        /// </summary>
        /// <returns>不支持的类型返回 null</returns>
        public static InterfaceConnection Create(string name, string host, string user, string password, int port, string catalog, string type, int timeout)
        {
            if (type == "mysql")
            {
                return new MySQL { Name = name, Host = host, User = user, Password = password, Port = port, Catalog = catalog, Type = type, Timeout = timeout };
            }
            return null;
        }
    }
}
