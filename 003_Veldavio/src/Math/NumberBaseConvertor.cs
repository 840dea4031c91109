/*
 * Converts non-negative long values to and from base 62, which uses digits, then upper-case, then
 * lower-case letters, and base 36, which uses digits and lower-case letters. Encoding divides
 * repeatedly and reverses the remainders. Decoding adds up each character's position in the
 * alphabet times the base raised to the power of its place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veldavio.Math
{
    /// <summary>
     /// 进制转换
     /// </summary>
    public class NumberBaseConvertor
    {
        /// <summary>
        /// 10转62进制
        /// </summary>
        /// <param name="base10"></param>
        /// <returns></returns>
        public static string Base10TOBase62(long base10)
        {

            char[] chars = @"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz".ToCharArray();
            List<int> listy = new List<int>();

            long y = base10 % 62;
            long x = base10 / 62;
            // The first remainder is stored before the loop, so 0 encodes as 0; 125 gives
            // remainders 1 then 2, which reverse to 21.
            listy.Add((int)y);
            while (x > 0)
            {
                y = x % 62;
                x = x / 62;
                listy.Add((int)y);
            }

            return string.Join("", listy.Select(n => chars[n]).Reverse());
        }

        /// <summary>
        /// 62进制转10
        /// </summary>
        /// <param name="base62"></param>
        /// <returns></returns>
        public static long Base62TOBase10(string base62)
        {

            string source = @"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

            // The leftmost character carries the highest power: 21 is 2 times 62 plus 1, which is
            // 125.
            int index = base62.Length - 1;
            long r = 0;
            foreach (char c in base62.ToCharArray())
            {
                long p = (long)System.Math.Pow(62, index);
                // The alphabet is case-sensitive, and a character outside it gives -1 here,
                // subtracting its place value instead of failing.
                int i = source.IndexOf(c);
                r += i * p;
                index--;
            }
            return r;
        }
        /// <summary>
        /// 10转36进制
        /// </summary>
        /// <param name="base10"></param>
        /// <returns></returns>
        public static string Base10TOBase36(long base10)
        {

            char[] chars = @"0123456789abcdefghijklmnopqrstuvwxyz".ToCharArray();
            List<int> listy = new List<int>();

            long y = base10 % 36;
            long x = base10 / 36;
            // 100 gives remainder 28, which is s, then 2, so the result is 2s.
            listy.Add((int)y);
            while (x > 0)
            {
                y = x % 36;
                x = x / 36;
                listy.Add((int)y);
            }

            return string.Join("", listy.Select(n => chars[n]).Reverse());
        }

        /// <summary>
        /// 36进制转10
        /// </summary>
        /// <param name="base36"></param>
        /// <returns></returns>
        public static long Base36TOBase10(string base36)
        {

            string source = @"0123456789abcdefghijklmnopqrstuvwxyz";
            int index = base36.Length - 1;
            long r = 0;
            foreach (char c in base36.ToCharArray())
            {
                long p = (long)System.Math.Pow(36, index);
                // Only lower-case letters are in this alphabet, so upper-case input gives -1 like
                // any unknown character.
                int i = source.IndexOf(c);
                r += i * p;
                index--;
            }
            return r;
        }
    }
}
