/*
 * Tests NetCard, Tcp and AutoLogin against this machine's adapters and a UserService on the
 * loopback. The static fields take the first running non-loopback IPv4 address and, via NetCard,
 * its MAC, the key ann is registered under; with no such adapter the type initializer throws and
 * every test fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Stubs;
using Veldavio.Entity;
using Veldavio.Hardware;
using Veldavio.Login;
using Veldavio.Net;
using Xunit;

public class NetworkTests
{
    // An IPv4 address of this machine's first running adapter but the loopback, and its MAC.
    static readonly UnicastIPAddressInformation address = NetworkInterface.GetAllNetworkInterfaces()
        .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up)
        .SelectMany(n => n.GetIPProperties().UnicastAddresses)
        .First(a => a.Address.AddressFamily == AddressFamily.InterNetwork);

    static readonly string mac = NetCard.GetLocalNetworkMac(address.Address.ToString()).mac;

    static readonly AuthUser ann = new AuthUser { userId = "7", username = "ann", nickname = "Annie", role = 2 };

    [Fact]
    public void NetCardListsThisMachinesAdapters()
    {
        // Single needs exactly one adapter listing the address, and its MAC must be six upper-case
        // hex pairs joined by colons, the same as GetLocalNetworkMac gives.
        var adapter = NetCard.GetMacAndIP().Single(m => m.ips.Contains(address.Address.ToString()));
        Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", adapter.mac);
        Assert.Equal(adapter.mac, mac);

        // An argument matching no adapter gives null for both mac and ips.
        var none = NetCard.GetLocalNetworkMac("no-such-prefix");
        Assert.Null(none.mac);
        Assert.Null(none.ips);
    }

    [Fact]
    public void SendTcpCommandGivesTheServersAnswer()
    {
        // The 300-character name is 600 bytes in UTF-16, so this checks SendTcpCommand returns an
        // answer of that size whole.
        var longName = new AuthUser { username = new string('n', 300) };
        using (var service = new UserService(new Dictionary<string, AuthUser> { { mac, ann }, { "00:00:00:00:00:02", longName } }))
        {
            Assert.Equal("ann", Tcp.SendTcpCommand("127.0.0.1", service.TcpPort, "Auth " + mac, true));
            Assert.Equal(longName.username, Tcp.SendTcpCommand("127.0.0.1", service.TcpPort, "Auth 00:00:00:00:00:02", true));
        }
    }

    [Fact]
    public void AutoLoginFindsTheUserOfThisMachinesMac()
    {
        using (var service = new UserService(new Dictionary<string, AuthUser> { { mac, ann } }))
        {
            var login = new AutoLogin { Server = "127.0.0.1", Port = service.TcpPort };
            Assert.Equal("ann", login.TestMac(mac));
            Assert.StartsWith("Error:", login.TestMac("00:00:00:00:00:01"));
            // An empty MAC gets a fixed text, not the service's unknown-MAC answer.
            Assert.Equal("Error:空MAC地址", login.TestMac(""));

            // AuthMacLogin reads the HTTP server as host:port from AUTOLOGIN_SERVER, which stays
            // set for the rest of the process, and finds ann by this machine's MAC.
            Environment.SetEnvironmentVariable("AUTOLOGIN_SERVER", "127.0.0.1:" + service.HttpPort);
            AuthUser user = login.AuthMacLogin();
            Assert.Equal(new object[] { "7", "ann", "Annie", 2 }, new object[] { user.userId, user.username, user.nickname, user.role });
        }
    }
}
