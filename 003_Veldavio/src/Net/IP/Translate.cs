/*
 * Formats an IPv4 address held as an unsigned integer in dotted-decimal form, most significant
 * byte first.
 */
using System.Collections.Generic;
using System.Linq;

namespace Veldavio.Net.IP
{
    public class Translate
    {
        /// <summary>
        /// IPv4的整数转字符串方式
        /// </summary>
        /// <param name="uip"></param>
        /// <returns></returns>
        public static string Number2String(uint uip)
        {
            List<string> ret = new List<string>();
            // Each step divides out one byte and masks it off: 16909060 yields 1, then 2, then 3,
            // then 4, giving 1.2.3.4.
            uint p1 = uip / 16777216;//1向左移动24位 0x1000000
            ret.Add(p1.ToString());
            uip &= 16777215;//0x00ffffff
            uint p2 = uip / 65536;//1向左移动16位
            ret.Add(p2.ToString());
            uip &= 65535;//0x0000ffff
            uint p3 = uip / 256;//1向左移动8位
            ret.Add(p3.ToString());
            uint p4 = uip & 255;// 0x000000ff
            ret.Add(p4.ToString());
            return string.Join(".", ret);
        }

    }
}
