// Stand-in for the remote user service that Veldavio.Login.AutoLogin talks to, for tests. On a TCP
// port it answers "Auth <mac>" (UTF-16, as AutoLogin sends) with the user name of the user with
// that MAC, an "Error:" text for an unknown one; over HTTP it answers
// GET /api/user/detail?addr=<mac> with that user as JSON, an empty body for an unknown MAC.
// Its users, keyed by MAC, come from its caller.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Veldavio.Entity;

namespace Stubs
{
    public class UserService : IDisposable
    {
        private readonly Dictionary<string, AuthUser> users;
        private readonly TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        private readonly HttpListener http = new HttpListener();

        public int TcpPort { get; private set; }
        public int HttpPort { get; private set; }

        public UserService(IDictionary<string, AuthUser> usersByMac)
        {
            users = new Dictionary<string, AuthUser>(usersByMac, StringComparer.OrdinalIgnoreCase);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            HttpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            http.Start();
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            new Thread(serveTcp) { IsBackground = true }.Start();
            new Thread(serveHttp) { IsBackground = true }.Start();
        }

        private void serveTcp()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = tcp.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        byte[] buffer = new byte[1024];
                        string request = Encoding.Unicode.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                        AuthUser user;
                        string answer = request.StartsWith("Auth ") && users.TryGetValue(request.Substring(5).Trim(), out user)
                            ? user.username : "Error:unknown MAC address " + request;
                        byte[] data = Encoding.Unicode.GetBytes(answer);
                        stream.Write(data, 0, data.Length);
                    }
                }
            }
            catch (Exception)
            {
                // stopped by Dispose
            }
        }

        private void serveHttp()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = http.GetContext();
                    AuthUser user;
                    string body = context.Request.Url.AbsolutePath == "/api/user/detail" && users.TryGetValue(context.Request.QueryString["addr"] ?? "", out user)
                        ? JsonConvert.SerializeObject(user) : "";
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // stopped by Dispose
            }
        }

        public void Dispose()
        {
            tcp.Stop();
            http.Close();
        }
    }
}
