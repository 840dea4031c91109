/*
 * Tests the DataSource registry against a live MySQL server through its data_source table. Some
 * tests fill the columns AddConnection leaves empty by a direct update through the registry field,
 * and each uses hosts and catalogs of its own. Together they pin the name format, each role's
 * fallback, tag matching, and null for unknown names and names registered twice.
 */
using System.Linq;
using Telbevan;
using Xunit;
using Registry = DataSource.DataSource;

public class DataSourceTests
{
    // The registry's own table, reached the way DataSource reaches it, to set the columns that
    // AddConnection leaves empty.
    static readonly InterfaceConnection registry = ConnectionFactory.Create("", "127.0.0.1", "migrater", "<password>", 3306, "migrater", "mysql", 30);

    [Fact]
    public void GetConnectionsListsWhatAddConnectionRegistered()
    {
        // The name is the host in lower case, a hyphen, then the catalog with its case kept:
        // ListHost and d1_A give listhost-d1_A.
        Registry.AddConnection("ListHost", "u", "p", 3306, "d1_A");
        Registry.AddConnection("ListHost", "u", "p", 3306, "d1_b");

        var names = Registry.GetConnections().Select(c => c.Name).ToList();

        Assert.Contains("listhost-d1_A", names);
        Assert.Contains("listhost-d1_b", names);
    }

    [Fact]
    public void ResolvesEachRoleWithItsFallbacks()
    {
        Registry.AddConnection("ReadHost", "u", "p", 3307, "d2_full");
        // Arguments bind in marker order: master, internet and intranet get the three hosts, and
        // name picks the row readhost-d2_full.
        registry.Update("update data_source set master=?master, internet=?internet, intranet=?intranet where name=?name",
            "write-host", "internet-host", "intranet-host", "readhost-d2_full");
        Registry.AddConnection("BareHost", "u", "p", 3307, "d2_bare");
        Registry.AddConnection("TwiceHost", "u", "p", 3307, "d2_twice");
        Registry.AddConnection("TwiceHost", "u", "p", 3307, "d2_twice");

        // Read uses the row's own host; write, internet and intranet use master, internet and
        // intranet, and intranet keeps user, password, port and catalog from the row.
        Assert.Equal("ReadHost", Registry.GetConnectionForRead("readhost-d2_full").Host);
        Assert.Equal("write-host", Registry.GetConnectionForWrite("readhost-d2_full").Host);
        Assert.Equal("internet-host", Registry.GetConnectionForInternet("readhost-d2_full").Host);
        var intranet = Registry.GetConnectionForIntranet("readhost-d2_full");
        Assert.Equal(new object[] { "intranet-host", "u", "p", 3307, "d2_full" },
            new object[] { intranet.Host, intranet.User, intranet.Password, intranet.Port, intranet.Catalog });

        var bare = Registry.GetConnection("barehost-d2_bare");
        // Without master the dictionary holds just master and slave, both the same connection, and
        // internet and intranet fall back to the row's host.
        Assert.Equal(new[] { "master", "slave" }, bare.Keys.OrderBy(k => k));
        Assert.Same(bare["master"], bare["slave"]);
        Assert.Equal("BareHost", Registry.GetConnectionForInternet("barehost-d2_bare").Host);
        Assert.Equal("BareHost", Registry.GetConnectionForIntranet("barehost-d2_bare").Host);

        // A name registered twice resolves to null in every lookup, just as one never registered.
        foreach (string name in new[] { "nobody-nothing", "twicehost-d2_twice" })
        {
            Assert.Null(Registry.GetConnection(name));
            Assert.Null(Registry.GetConnectionForRead(name));
            Assert.Null(Registry.GetConnectionForWrite(name));
            Assert.Null(Registry.GetConnectionForInternet(name));
            Assert.Null(Registry.GetConnectionForIntranet(name));
            Assert.Null(Registry.GetInfoByConnectionName(name));
        }
    }

    [Fact]
    public void GetTagConnMatchesASubstringOfTheTag()
    {
        Registry.AddConnection("TagHost", "u", "p", 3306, "d4");
        // Parameters bind as tag then name; pay matches because it is part of billing,payment.
        registry.Update("update data_source set tag=?tag where name=?name", "billing,payment", "taghost-d4");

        Assert.Equal(new[] { "taghost-d4" }, Registry.GetTagConn("pay"));
        Assert.Empty(Registry.GetTagConn("shipping"));
    }

    [Fact]
    public void GetInfoByConnectionNameGivesTheRowAddConnectionWrote()
    {
        Registry.AddConnection("InfoHost", "reader", "secret", 3308, "d5");

        var info = Registry.GetInfoByConnectionName("infohost-d5");

        // The port comes back as an int, and master, internet and intranet, never set, read as
        // empty strings.
        Assert.Equal(new object[] { "infohost-d5", "InfoHost", "reader", "secret", 3308, "d5", "", "", "" },
            new object[] { info.Name, info.Host, info.User, info.Password, info.Port, info.Catalog, info.Master, info.Internet, info.Intranet });
    }
}
