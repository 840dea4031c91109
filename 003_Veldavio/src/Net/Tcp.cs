/*
 * Sends a UTF-16 text message to a TCP server and can wait for a reply. SendTcpCommand connects
 * and calls Send, and then calls GetReturn only if the send succeeded and a reply is wanted.
 * Errors come back as exception messages in place of a result, so a caller cannot tell them apart
 * from reply text.
 */
using System;
using System.IO;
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
            TcpClient client = new TcpClient();
            try
            {
                // server must be an IP address literal, because a host name makes Parse throw and
                // its message is returned.
                IPAddress ip = IPAddress.Parse(server);
                client.Connect(ip, port);
                NetworkStream stream = client.GetStream();

                ret = Send(stream, msg);
                // Send returns an empty string on success, so a non-empty ret here is its error
                // message and the read is skipped.
                if (hasReturn && ret == "")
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
            finally
            {
                client.Close();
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
        /// 获取响应信息，读到对方关闭连接为止
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static string GetReturn(NetworkStream stream)
        {
            try
            {
                MemoryStream data = new MemoryStream();
                // CopyTo returns only at the end of the stream, so a server that keeps the
                // connection open leaves this call waiting.
                stream.CopyTo(data);
                return Encoding.Unicode.GetString(data.ToArray());
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
