/*
 * Null-tolerant object helpers: a blank test based on ToString, trimming to text, and joining only
 * the non-blank values with a separator.
 */
using Newtonsoft.Json;
using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;
namespace Veldavio
{
    public static class  common
    {
       

        public static bool IsEmpty(this object o)
        {
            if (o == null) return true;
            string s = o.ToString();
            if (s.Trim() == "")
            {
                return true;
            }
            return false;
        }

        public static bool IsNotEmpty(this object o)
        {
            return !IsEmpty(o);
        }

        public static string TrimString(this object o)
        {
            if (o != null)
            {
                return o.ToString().Trim();

            }
            // Null becomes an empty string, never null.
            return "";
        }

        public static string Concat(string seperator, params object[] str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var o in str)
            {
                if (IsNotEmpty(o))
                {
                    // The separator goes only between kept values, so Concat(", ", "a", null, " ",
                    // "b") gives "a, b"; kept values are appended untrimmed.
                    if (sb.Length > 0) sb.Append(seperator);
                    sb.Append(o);
                }
            }

            return sb.ToString();
        }
    }
}
