using System;
using System.Linq;

namespace Veldavio.Config
{
    /// <summary>
    /// 版本
    /// </summary>
    public class Version
    {


        /// <summary>
        /// 读取exe目录下的version.txt文件，v1.0.0 这种格式
        /// </summary>
        /// <returns></returns>
        public static string GetVersion1()
        {
            string ret = "0.0.0.0";
            string file = AppDomain.CurrentDomain.BaseDirectory + "\\version.txt";
            if (!System.IO.File.Exists(file))
            {
                return ret;
            }
            else
            { 
            try
            {
                string[] lines = System.IO.File.ReadAllLines(file);
                foreach (string line in lines)
                {
                    // The match ignores case and surrounding spaces, and every matching line
                    // overwrites ret, so the last one wins.
                    if (line.Trim().ToLower().StartsWith("version:"))
                    {
                        // Drops the eight characters of the prefix and keeps the first word:
                        // "Version: 1.2.3 build" becomes "1.2.3".
                        ret = line.Trim().Substring(8);
                        ret = ret.Trim();
                        if (ret.Contains(" "))
                        {
                            ret = ret.Substring(0, ret.IndexOf(" "));
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return ret;
            }
        }
    }
}
