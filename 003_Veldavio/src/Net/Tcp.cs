using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Veldavio.Net
{
    public class Tcp
    {
        public static string SendTcpCommand(string server, int port, string msg,bool hasReturn)
        {
            string ret = "";
            try
            {
                IPAddress ip = IPAddress.Parse(server);
                TcpClient client = new TcpClient();
                client.Connect(ip, port);
                NetworkStream stream = client.GetStream();

                string message = msg;
                Send(stream, message);
                if (hasReturn)
                {
                    ret = GetReturn(stream);
                }
                stream.Close();
                client.Close();
            }
            catch (Exception ex)
            {
                ret = ex.Message;
            }
            return ret;
        }
        

        /// <summary>
        /// 向Tcp发送字符串消息
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="msg"></param>
        public static string Send(NetworkStream stream, string msg)
        {
            try
            {
                byte[] data = Encoding.Unicode.GetBytes(msg);
                stream.Write(data, 0, data.Count());
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// 获取响应信息
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static string GetReturn(NetworkStream stream)
        {
            try
            {
                byte[] data = new byte[512];
                int count = stream.Read(data, 0, data.Length);
                string message = Encoding.Unicode.GetString(data, 0, count);
                return message;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
