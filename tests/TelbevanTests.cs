/*
 * Tests the MySQL connection against a live server through InterfaceConnection: SQL text with
 * markers, the Entity forms, paging and the Table helpers. Each test creates its table with no
 * drop before or after, so a run expects t1_item, t2_person, t3_page and t4_table to be absent.
 */
using System;
using System.Data;
using System.Linq;
using Telbevan;
using Telbevan.Attribute;
using Telbevan.use;
using Veldavio;
using Xunit;

/// <summary>
/// Person uses all three attributes: the table is t2_person, Id is the key, and the computed
/// Display stays out of the columns.
/// </summary>
[TableName("t2_person")]
public class Person : Entity
{
    [Primary]
    public int Id { get; set; }

    public string Name { get; set; }

    [NotMapping]
    public string Display { get { return "#" + Id + " " + Name; } }
}

public class TelbevanTests
{
    static readonly InterfaceConnection conn = ConnectionFactory.Create("test", "127.0.0.1", "migrater", "<password>", 3306, "migrater", "mysql", 30);

    [Fact]
    public void SqlFormsTakeParametersInTheOrderOfTheirMarkers()
    {
        conn.Update("create table t1_item (id int primary key, name varchar(50), price int)");
        Assert.Equal(1, conn.Add("insert into t1_item (id, name, price) values (?id, ?name, ?price)", 1, "pen", 3));
        conn.Add("insert into t1_item (id, name, price) values (?id, ?name, ?price)", 2, "ink", 5);
        // price=?price comes first in the text, so 4 binds to price and "pen" to name.
        Assert.Equal(1, conn.Update("update t1_item set price=?price where name=?name", 4, "pen"));

        Assert.Equal(4, Convert.ToInt32(conn.GetScalar("select price from t1_item where id=?id", 1)));
        // No row has id 9, so GetScalar gives null.
        Assert.Null(conn.GetScalar("select price from t1_item where id=?id", 9));
        Assert.Equal(new[] { "pen", "ink" }, conn.GetDataList("select name from t1_item order by id").Map(r => r["name"].ToString()));
        // ?min is 4 and ?id is 0, so only ink (price 5, id 2) passes once pen's price is 4.
        Assert.Equal("ink", conn.GetOne("select name from t1_item where price > ?min and id > ?id", 4, 0)["name"]);
        Assert.Null(conn.GetOne("select * from t1_item where id=?id", 9));
        using (IDataReader reader = conn.GetReader("select name from t1_item where id=?id", 2))
        {
            Assert.True(reader.Read());
            Assert.Equal("ink", reader.GetString(0));
        }
        Assert.Equal(2, conn.GetDataSet("select * from t1_item").Tables[0].Rows.Count);
        Assert.Equal(1, conn.Delete("delete from t1_item where id=?id", 1));
        Assert.Equal(1, Convert.ToInt32(conn.GetScalar("select count(*) from t1_item")));
    }

    [Fact]
    public void EntityFormsMapTheTableNameThePrimaryKeyAndSkipNotMapping()
    {
        conn.Update("create table t2_person (Id int primary key, Name varchar(50))");
        // The lambda rereads Name for key 7 after each entity call; after Delete no row remains,
        // so it gives null.
        Func<object> name = () => conn.GetScalar("select Name from t2_person where Id=?id", 7);

        Assert.Equal(1, conn.Add(new Person { Id = 7, Name = "Ann" }));
        Assert.Equal("Ann", name());
        Assert.Equal(1, conn.Update(new Person { Id = 7, Name = "Bob" }));
        Assert.Equal("Bob", name());
        Assert.Equal(1, conn.Delete(new Person { Id = 7 }));
        Assert.Null(name());
    }

    [Fact]
    public void PageGivesItsRowsAndTheTotalWithoutTheLimit()
    {
        conn.Update("create table t3_page (id int primary key)");
        for (int i = 1; i <= 5; i++) conn.Add("insert into t3_page (id) values (?id)", i);

        // Worked numbers: ids 2 to 5 pass id > 1, descending they are 5, 4, 3, 2, and limit 2,2
        // skips two to keep 3 and 2, while the count without the limit is 4.
        var filtered = conn.GetPageDataList(conn.GetPageSqlString("t3_page", "id", "id > ?min", "id desc", "2,2"), 1);
        Assert.Equal(new[] { 3, 2 }, filtered.Item1.Map(r => Convert.ToInt32(r["id"])));
        Assert.Equal(4, filtered.Item2);

        // Empty where and null order by add nothing, so two rows come back and the total is all
        // five.
        var plain = conn.GetPageDataList(conn.GetPageSqlString("t3_page", "*", "", null, "2,2"));
        Assert.Equal(2, plain.Item1.Count);
        Assert.Equal(5, plain.Item2);
    }

    [Fact]
    public void TableHelpers()
    {
        conn.Update("create table t4_table (id int)");
        conn.Add("insert into t4_table (id) values (1), (2), (3)");

        // Exist finds the table from a name in other case, and a null connection gives false
        // instead of an exception.
        Assert.True(Table.Exist(conn, "T4_Table"));
        Assert.False(Table.Exist(conn, "t4_missing"));
        Assert.False(Table.Exist(null, "t4_table"));
        Assert.Equal(3, Table.Count(conn, "t4_table"));
        Assert.Contains("t4_table", Table.GetAllTables(conn));
    }
}
