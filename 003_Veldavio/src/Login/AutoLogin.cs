/*
 * Identifies the current user from a network adapter's MAC address by asking a server. GetUsername
 * picks the adapter on a fixed local prefix, sends Auth and the MAC as UTF-16 over TCP to Server
 * and Port, and returns the reply, or a string starting with Error:. AuthMacLogin instead queries
 * an HTTP endpoint for each adapter's MAC and returns the first reply that deserializes into an
 * AuthUser.
 */
using Veldavio.Entity;
using Veldavio.Hardware;
using Veldavio.Net;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Veldavio.Login
{
    public class AutoLogin
    {
        public string Server { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// 获取用户名
        /// </summary>
        /// <returns></returns>
        public string GetUsername()
        {

            // If no adapter has an address with this prefix, mac is null and TestMac returns the
            // empty-MAC error.
            NetCard.MacAndIP macip = NetCard.GetLocalNetworkMac("192.168");
            return TestMac(macip.mac);

        }
        /// <summary>
        /// 测试Mac地址
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public string TestMac(string mac)
        {
            string ret = "";
            if (!( string.IsNullOrEmpty(mac)))
            {
                using (TcpClient client = new TcpClient())
                {
                    try
                    {
                        // Server must hold an IP address literal, because Parse throws
                        // FormatException for a host name and this catch does not handle it.
                        client.Connect(System.Net.IPAddress.Parse(Server), Port);
                    }
                    catch (SocketException)
                    {
                        // not connected: answered below
                    }
                    if (client.Connected)
                    {
                        SendMessage(client, "Auth " + mac);
                        ret = ReadResponse(client);
                        client.Close();
                    }
                    else
                    {
                        return "Error:未能建立远程服务器连接";
                    }
                }

            }
            else
            {
                return "Error:空MAC地址";
            }
            return ret;
            
        }
        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="client"></param>
        /// <param name="message"></param>
        private void SendMessage(TcpClient client, string message)
        {
            var stream = client.GetStream();

            // Send the message to the connected TcpServer. 
            byte[] data = System.Text.Encoding.Unicode.GetBytes(message);

            stream.Write(data, 0, data.Length);

        }
        /// <summary>
        /// 读取返回结果，读到对方关闭连接为止
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        private string ReadResponse(TcpClient client)
        {
            byte[] data = new byte[256];

            int total = 0;
            int bytes;

            do
            {
                if (total == data.Length)
                {
                    // The buffer doubles whenever it is full: reads of 256, 256 and 88 bytes, then
                    // 0, grow it from 256 to 512 to 1024 and decode 600 bytes.
                    Array.Resize(ref data, data.Length * 2);
                }

                // No read timeout is set here, so this call waits for as long as the server keeps
                // the connection open.
                bytes = client.GetStream().Read(data, total, data.Length - total);

                total += bytes;

            }
            while (bytes > 0);

            return System.Text.Encoding.Unicode.GetString(data, 0, total);
        }
        public AuthUser AuthMacLogin()
        {
            var maclist = NetCard.GetMacAndIP();
            
            string ret;
            foreach (var one in maclist)
            {
                // The host comes from the AUTOLOGIN_SERVER environment variable, with a built-in
                // default when it is unset, and the MAC goes in the addr query parameter.
                ret = RESTful.Get("http://" + (Environment.GetEnvironmentVariable("AUTOLOGIN_SERVER") ?? "203.0.113.10:8080") + "/api/user/detail?addr=" + one.mac);
                try
                {
                    // The log file is overwritten for each MAC tried, so it keeps only the last
                    // response.
                    System.IO.File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "\\user.net.log", ret);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("获取用户信息出错:" + ex.Message);
                }
                if ( (!string.IsNullOrEmpty( ret)))
                {
                    try
                    {
                        var obj = JsonConvert.DeserializeObject<AuthUser>(ret);
                        if ( obj !=null)
                        {
                            // The first adapter whose response deserializes to a non-null user
                            // ends the search, and a parse error just moves on to the next
                            // adapter.
                            return obj; 
                        }
                    }
                    catch (Exception) {
                       
                    }
                }
            }
            string macs = maclist.Map(f => f.mac).ToList().Join(";");
            // Reached only when no adapter produced a user; a message box lists the adapters' MAC
            // addresses, then null is returned.
            System.Windows.Forms.MessageBox.Show("没有匹配的MAC地址：" + macs);
            return null;
        }
        
    }
}
