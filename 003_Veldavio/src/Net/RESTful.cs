/*
 * Downloads a URL's body as UTF-8 text with a new WebClient per call; an HTTP error status, an
 * unreachable host or a bad url all end in the empty string, just as an empty body does.
 */
using System;
using System.Net;
using System.Text;

namespace Veldavio.Net
{
    public class RESTful
    {
        /// <summary>
        /// HTTP GET，返回响应内容；请求失败时返回空字符串
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string Get(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    return client.DownloadString(url);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
