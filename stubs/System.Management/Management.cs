// Stand-in for Windows' WMI (System.Management), which Mono does not implement. It holds only
// what Veldavio.Hardware.NetCard calls: for Win32_NetworkAdapterConfiguration, one object per
// network adapter of this machine (System.Net.NetworkInformation), the loopback left out as
// Windows does, with IPEnabled, IPAddress (string[]) and MacAddress (AA:BB:CC:DD:EE:FF).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string name;

        public ManagementClass(string name)
        {
            this.name = name;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> ret = new List<ManagementObject>();
            if (name == "Win32_NetworkAdapterConfiguration")
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                    string[] ips = nic.GetIPProperties().UnicastAddresses.Select(a => a.Address.ToString()).ToArray();
                    ManagementObject mo = new ManagementObject();
                    mo.properties["IPEnabled"] = nic.OperationalStatus == OperationalStatus.Up && ips.Length > 0;
                    // IPAddress is always an array here, empty for an adapter without addresses,
                    // where WMI gives null when IPEnabled is false.
                    mo.properties["IPAddress"] = ips;
                    mo.properties["MacAddress"] = string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                    ret.Add(mo);
                }
            }
            return new ManagementObjectCollection(ret);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            // An unknown property name throws KeyNotFoundException here, where WMI throws
            // ManagementException.
            get { return properties[propertyName]; }
        }
    }
}
