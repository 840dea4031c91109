/*
 * Lists the machine's IP-enabled network adapters through the WMI class
 * Win32_NetworkAdapterConfiguration, pairing each adapter's MAC address with its IP addresses.
 * GetLocalNetworkMac searches that list for the first adapter holding an address with a given
 * prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Veldavio.Hardware
{
    public class NetCard
    {
        
        /// <summary>
        /// 获取Mac和IP
        /// </summary>
        /// <returns></returns>
        public static List<MacAndIP> GetMacAndIP()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();

            List<MacAndIP> ret = new List<MacAndIP>();
                //moc 分配的对象列表
                foreach (ManagementObject mo in moc)
            {
                // Adapters that do not have IP enabled are skipped.
                if (mo["IPEnabled"].ToString().ToLower() == "true")
                {
                    // IPAddress is a string array that can hold both IPv4 and IPv6 addresses.
                    string[] ips = (string[])(mo["IPAddress"]);
                    string mac = mo["MacAddress"].ToString();
                    ret.Add(new MacAndIP(mac, ips.ToList()));
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取内部的网络mac地址
        /// </summary>
        /// <returns></returns>
        public static MacAndIP GetLocalNetworkMac(string LocalPrefix)
        {
            List<MacAndIP> lstMacip = GetMacAndIP();
            foreach (var macip in lstMacip)
            {
                foreach (var ip in macip.ips)
                {
                    // This is a plain text prefix test, and the first adapter in WMI order with
                    // any matching address wins.
                    if (ip.StartsWith(LocalPrefix))
                    {
                        
                         return macip;
                    }
                }
            }

            // When nothing matches, the method returns an empty object whose mac and ips are null,
            // not null itself.
            return new MacAndIP();
        }




        /// <summary>
        /// 列表结构的实体
        /// </summary>
        public class MacAndIP
        {
            /// <summary>
            /// Mac地址
            /// </summary>
            public string mac { get; set; }
            /// <summary>
            /// IP列表
            /// </summary>
            public List<string> ips { get; set; }
            public MacAndIP() { }
            public MacAndIP(string mac, List<string> ips)
            {
                this.mac = mac;
                this.ips = ips;
            }
        }
    }
}
