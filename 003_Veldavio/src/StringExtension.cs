/*
 * String and byte helpers: blank checks, a control-byte scan, lowercase hex MD5 digests,
 * case-insensitive membership tests against a delimited string or a list, and normalising loose
 * date text to year-month-day form. MakeMD5 hashes with MD5.Create and, if that throws, retries
 * through md5, which shows any error in a message box and returns an empty string. Both hash the
 * text's bytes in Encoding.Default, so the digest depends on the machine's default encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
namespace Veldavio
{
  public   static class StringExtension
    {
        public static bool IsEmpty(this string str)
        {
            // Whitespace-only text counts as empty, the same as null.
            if (str == null || str.Trim() == "") return true;
            return false;
        }
        public static bool IsNotEmpty(this string str)
        {
            return !IsEmpty(str);
        }

        public static bool IsConatainsControlCharacter(this byte[] bytes) {
            foreach (var b in bytes) {
                // Any byte below 32 counts, so tab, carriage return and line feed make this true.
                if (Convert.ToChar(b) < 32) return true;
            }

            return false;
        }

        #region Hash Functoin
        public static string MakeMD5(this string str, bool IgnoreCase = false)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.      
            try
            {
                string str2 = str;
                if (IgnoreCase)
                {
                    str2 = str.ToLower();
                }
                MD5 md5Hasher = MD5.Create();

                // Convert the input string to a byte array and compute the hash.      
                byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(str2));

                // Create a new Stringbuilder to collect the bytes      
                // and create a string.      
                StringBuilder sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data       
                // and format each one as a hexadecimal string.      
                for (int i = 0; i < data.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, giving 32 characters for the
                    // 16-byte digest.
                    sBuilder.Append(data[i].ToString("x2"));
                }

                // Return the hexadecimal string.      
                return sBuilder.ToString();
            }
            catch (Exception ex)
            {
                return md5(str, IgnoreCase);
            }
        }

        public static string md5(this string str, bool IgnoreCase = false)
        {
            string cl = str; string pwd = "";
            try
            {
                if (IgnoreCase)
                {
                    cl = str.ToLower();
                }
                MD5 md5 = new MD5CryptoServiceProvider();//实例化一个md5对像
                byte[] inputBye;
                byte[] outputBye;
                inputBye = Encoding.Default.GetBytes(cl);
                outputBye = md5.ComputeHash(inputBye);
                // BitConverter gives dash-separated uppercase pairs; removing the dashes and
                // lowering the case matches MakeMD5's output.
                pwd = BitConverter.ToString(outputBye).Replace("-", "").ToLower();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                pwd = "";
            }

            return pwd;
        }
        #endregion

        #region String Functon
        public static bool In(this string str, string targetString, Char splitChar)
        {
            // Items are lowercased but not trimmed, so "b" is in "A,B" split on ',' but not in "A,
            // B", whose second item is " b".
            return targetString.ToLower().Split(splitChar).ToList().Contains(str.ToLower());
        }


        public static bool In(this string str, IEnumerable<string> list)
        {
            foreach (var s in list)
            {
                // Unlike the split overload, both sides are trimmed here before the
                // case-insensitive compare.
                if (s.ToLower().Trim() == str.ToLower().Trim())
                {
                    return true;
                }
            }
            return false;

        }

        public static bool NotIn(this string str, string targetString, Char splitChar)
        {
            return !In(str, targetString, splitChar);
        }

        public static bool NotIn(this string str, IEnumerable<string> list)
        {
            return !In(str, list);
        }

        public static string FormatDate(this string s)
        {
            if (s.IsNotEmpty())
            {
                // Ordinal suffixes are stripped by their last digit, so "21st" becomes "21" and
                // "12th" becomes "12", before parsing with the current culture.
                s = s.Replace("1st", "1").Replace("2nd", "2").Replace("3rd", "3").Replace("1th", "1").Replace("2th", "2").Replace("3th", "3").Replace("4th", "4").Replace("5th", "5").Replace("6th", "6")
                 .Replace("7th", "7").Replace("8th", "8").Replace("9th", "9").Replace("0th", "0");
                DateTime t;
                if (DateTime.TryParse(s, out t))
                {
                    return t.ToString("yyyy-MM-dd");
                }
            }

            // Blank or unparseable input gives an empty string rather than throwing.
            return "";
        }

        #endregion
    }
}
