/*
 * Tests the Veldavio helpers without a database: extensions on collections, strings, objects and
 * numbers, file helpers, JSON, settings files, row-to-entity mapping, AuthUser's display name, the
 * list view and the clipboard readers. FileHelpers removes its temporary folder and SettingsFiles
 * its version.txt only when every earlier assertion passes. StringHelpers sets the thread culture
 * to en-US before the English dates are parsed and leaves it set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Veldavio;
using Veldavio.Config;
using Veldavio.Controls;
using Veldavio.Database;
using Veldavio.Entity;
using Veldavio.Math;
using Veldavio.Net.IP;
using Xunit;
using VFile = Veldavio.IO.File;

public class VeldavioTests
{
    /// <summary>
    /// The digest expected from "abc", from "ABC" hashed with the flag set, and from a file holding
    /// abc.
    /// </summary>
    const string AbcMD5 = "900150983cd24fb0d6963f7d28e17f72";

    static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "veldavio-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void CollectionHelpers()
    {
        int[] numbers = { 1, 2, 3, 4 };
        // Map doubles each number before Join; Filter keeps 2 and 4; ForEach runs the action on
        // every element, summing 1 to 4 to 10.
        Assert.Equal("2,4,6,8", numbers.Map(n => n * 2).Join(","));
        Assert.Equal(new[] { 2, 4 }, numbers.Filter(n => n % 2 == 0));
        int sum = 0;
        numbers.ForEach(n => sum += n);
        Assert.Equal(10, sum);

        var dict = new Dictionary<string, List<int>>();
        dict.InsertListOfDict("a", 1);
        dict.InsertListOfDict("a", 2);
        dict.InsertListOfDict("b", 3);
        Assert.Equal(new[] { 1, 2 }, dict["a"]);
        Assert.Equal(new[] { 3 }, dict["b"]);

        object[] values = { " Ab", "ab", null };
        // With true, " Ab" and "ab" fold into the first one, trimmed, ignoring case, and null
        // becomes ""; with false the case difference keeps both.
        Assert.Equal(new[] { "Ab", "" }, values.ToUniqStringList(true));
        Assert.Equal(new[] { "Ab", "ab", "" }, values.ToUniqStringList(false));
    }

    [Fact]
    public void StringHelpers()
    {
        Assert.True(" ".IsEmpty());
        Assert.True(((string)null).IsEmpty());
        Assert.True("a".IsNotEmpty());
        Assert.True(new byte[] { 65, 9 }.IsConatainsControlCharacter());
        Assert.False(new byte[] { 65, 32 }.IsConatainsControlCharacter());

        Assert.Equal(AbcMD5, "abc".MakeMD5());
        Assert.Equal(AbcMD5, "ABC".MakeMD5(true));
        Assert.Equal(AbcMD5, "ABC".md5(true));

        // The string form splits on the separator without trimming but ignores case, so "a, b"
        // holds " b" and not b; the array form trims and ignores case on both sides.
        Assert.True("B".In("a,b", ','));
        Assert.False("b".In("a, b", ','));
        Assert.True("b".NotIn("a, b", ','));
        Assert.True("B".In(new[] { "a", " b " }));
        Assert.False("b".NotIn(new[] { " B" }));

        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        // Ordinal suffixes st, th, nd and rd are accepted, output is yyyy-MM-dd, and blank or
        // unparseable text gives an empty string.
        Assert.Equal("2015-03-21", "March 21st 2015".FormatDate());
        Assert.Equal("2015-03-12", "March 12th 2015".FormatDate());
        Assert.Equal("2015-04-02", "April 2nd 2015".FormatDate());
        Assert.Equal("2015-05-23", "May 23rd 2015".FormatDate());
        Assert.Equal("", " ".FormatDate());
        Assert.Equal("", "no date".FormatDate());
    }

    [Fact]
    public void ObjectHelpers()
    {
        // IsEmpty on an object checks its trimmed text, so " " is empty while 0 is not; TrimString
        // turns null into "".
        Assert.True(((object)" ").IsEmpty());
        Assert.True(((object)0).IsNotEmpty());
        Assert.Equal("x", ((object)" x ").TrimString());
        Assert.Equal("", ((object)null).TrimString());
        // Concat skips null and blank items between separators, yet a lone item comes back
        // untrimmed.
        Assert.Equal("a, b", common.Concat(", ", "a", null, " ", "b"));
        Assert.Equal(" a ", common.Concat(", ", " a "));
    }

    [Fact]
    public void NumberHelpers()
    {
        Assert.True(Number.IsNumber("12"));
        Assert.True(Number.IsNumber("1.5"));
        Assert.False(Number.IsNumber("x1"));
        Assert.False(Number.IsNumber(""));
        Assert.True(Number.IsNumber(" ", true));

        // Worked numbers: z is digit 61 in base 62, so zz is 61×62+61 = 3843 and 62 is written 10;
        // in base 36 z is 35, so zz is 35×36+35 = 1295.
        Assert.Equal("0", NumberBaseConvertor.Base10TOBase62(0));
        Assert.Equal("10", NumberBaseConvertor.Base10TOBase62(62));
        Assert.Equal(3843, NumberBaseConvertor.Base62TOBase10("zz"));
        Assert.Equal("zz", NumberBaseConvertor.Base10TOBase36(1295));
        Assert.Equal(36, NumberBaseConvertor.Base36TOBase10("10"));

        // 0xC0A801FE splits into the bytes C0, A8, 01, FE, that is 192, 168, 1, 254, so the most
        // significant byte is written first.
        Assert.Equal("192.168.1.254", Translate.Number2String(0xC0A801FE));
    }

    [Fact]
    public void FileHelpers()
    {
        string dir = TempDir();
        string Write(string name, string content)
        {
            string path = Path.Combine(dir, name);
            // CreateFileDirectory makes the folders the path needs, here sub and sub/deeper,
            // before the file is written.
            VFile.CreateFileDirectory(path);
            File.WriteAllText(path, content);
            return path;
        }
        Assert.Equal("pdf", new VFile(Write("a.pdf", "%PDF-1.4")).GuessFileType());
        Assert.Equal("rar", new VFile(Write("a.rar", "Rar!\x1a\x07")).GuessFileType());
        // GuessFileType goes by content, not extension: page.txt starting with blanks and <HTML>
        // is htm, and plain abc gives "".
        Assert.Equal("htm", new VFile(Write("sub/page.txt", "  <HTML><body>" + new string('x', 200))).GuessFileType());
        var abc = new VFile(Write("sub/deeper/abc.txt", "abc"));
        Assert.Equal("", abc.GuessFileType());
        Assert.Equal(3, abc.Length());
        Assert.Equal(Encoding.ASCII.GetBytes("abc"), abc.Header());
        // Header stops at 100 bytes on the 214-byte page, while abc.txt gives all 3 of its bytes.
        Assert.Equal(100, new VFile(Path.Combine(dir, "sub/page.txt")).Header().Length);
        Assert.True(abc.IsExist());
        Assert.False(new VFile(Path.Combine(dir, "none")).IsExist());

        string abcPath = Path.Combine(dir, "sub/deeper/abc.txt");
        Assert.Equal(AbcMD5, VFile.GetMD5HashFromFile(abcPath));
        Assert.Equal(AbcMD5, VFile.GetMD5(abcPath));
        string binPath = Path.Combine(dir, "a.bin");
        File.WriteAllBytes(binPath, new byte[] { 0xff, 0xfe, 0x00, 0x80, 0xc3 });
        Assert.Equal("649fcb7c380cd6b11f7a83a26da8b248", VFile.GetMD5(binPath));
        // With the file held open for reading and shared for reading, both helpers must open it
        // read-only and allow other readers to succeed.
        using (new FileStream(abcPath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            Assert.Equal(AbcMD5, VFile.GetMD5HashFromFile(abcPath));
            Assert.Equal(Encoding.ASCII.GetBytes("abc"), abc.Header());
        }
        // A missing file gives "" from GetMD5HashFromFile and 0 from GetFileSize instead of
        // throwing.
        Assert.Equal("", VFile.GetMD5HashFromFile(Path.Combine(dir, "none")));
        Assert.Equal(3, VFile.GetFileSize(abcPath));
        Assert.Equal(0, VFile.GetFileSize(Path.Combine(dir, "none")));
        Assert.Equal("abc.txt", VFile.GetFileName(abcPath));
        // The extension is what follows the last dot of the file name only, so the dot in the
        // folder x.y is ignored for readme.
        Assert.Equal("gz", VFile.GetExtension("/x.y/a.tar.gz"));
        Assert.Equal("", VFile.GetExtension("/x.y/readme"));

        // The parent folder deeper is swapped for moved and that folder is created, but the file
        // stays put: the listing below still finds it under deeper.
        Assert.Equal(Path.Combine(dir, "sub", "moved", "abc.txt"), VFile.ChangeLastDirectory(abcPath, "moved"));
        Assert.True(Directory.Exists(Path.Combine(dir, "sub", "moved")));

        var files = Veldavio.IO.Dir.GetAllFiles(dir, "*.txt");
        // Sorting makes the comparison independent of the order GetAllFiles returns; it searches
        // subfolders and returns full paths.
        files.Sort();
        Assert.Equal(new[] { Path.Combine(dir, "sub/deeper/abc.txt"), Path.Combine(dir, "sub/page.txt") }, files);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void JsonRoundTrip()
    {
        string json = Veldavio.IO.Stream.ToJson(new AuthUser { username = "ann", role = 2 });
        Assert.Contains("\"username\":\"ann\"", json);
        var user = (AuthUser)Veldavio.IO.Stream.ToObject(json, typeof(AuthUser));
        Assert.Equal(new object[] { "ann", 2 }, new object[] { user.username, user.role });
    }

    [Fact]
    public void SettingsFiles()
    {
        string folder = "veldavio-tests-" + Guid.NewGuid().ToString("N");
        AppData.Write(folder, "setting", "value 1");
        Assert.Equal("value 1", AppData.Read(folder, "setting"));
        Assert.Equal("", AppData.Read(folder, "missing"));

        string versionFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "version.txt");
        File.Delete(versionFile);
        Assert.Equal("0.0.0.0", Veldavio.Config.Version.GetVersion1());
        File.WriteAllText(versionFile, "name: app\nVersion: 1.2.3 beta\n");
        // Only the number on the Version: line is taken, without the text after it.
        Assert.Equal("1.2.3", Veldavio.Config.Version.GetVersion1());
        File.Delete(versionFile);
    }

    [Fact]
    public void Row2EntityMatchesColumnsInAnyCaseAndConvertsTheirType()
    {
        var table = new DataTable();
        table.Columns.Add("USERNAME");
        table.Columns.Add("Role");
        table.Columns.Add("unknown");
        table.Columns.Add("rights", typeof(int));
        // Columns match properties in any case; "3" is converted to role's type, unknown is
        // skipped, email has no column and keeps its value, and the DBNull in rights replaces the
        // earlier 5 with 0.
        DataRow row = table.Rows.Add("ann", "3", "x", DBNull.Value);

        var user = new AuthUser { email = "kept@example.org", rights = 5 };
        // A conversion error opens a modal message box, which would block this thread.
        var worker = new Thread(() => ORM.Row2Entity(row, user)) { IsBackground = true };
        worker.Start();
        // Join waits up to ten seconds, so a blocked worker fails the test instead of hanging it.
        Assert.True(worker.Join(10000));

        Assert.Equal(new object[] { "ann", 3, "kept@example.org", 0 }, new object[] { user.username, user.role, user.email, user.rights });
    }

    [Fact]
    public void FriendlyNameTakesNicknameThenUsernameThenEmailThenId()
    {
        // Empty and null both count as missing, and a user with nothing set gives "".
        var user = new AuthUser { userId = "7", email = "e@example.org", username = "ann", nickname = "Annie" };
        Assert.Equal("Annie", user.FriendlyName());
        user.nickname = "";
        Assert.Equal("ann", user.FriendlyName());
        user.username = null;
        Assert.Equal("e@example.org", user.FriendlyName());
        user.email = "";
        Assert.Equal("7", user.FriendlyName());
        Assert.Equal("", new AuthUser().FriendlyName());
    }

    [Fact]
    public void ListViewFindsItemsAndColumnsByTextInAnyCase()
    {
        using (var list = new NFListView())
        {
            list.Columns.Add("Name");
            list.Columns.Add("Size");
            list.Items.Add(new ListViewItem(new[] { "readme", "1 KB" }));
            list.Items.Add(new ListViewItem(new[] { "setup", "2 KB" }));

            // Lookups ignore case: GetItem matches the item's text, GetSubItemIndex the column
            // header, with -1 when none, and GetSubItemText gives "" for an unknown column.
            ListViewItem item = list.GetItem("README");
            Assert.Equal("readme", item.Text);
            Assert.Equal(1, list.GetSubItemIndex("SIZE"));
            Assert.Equal(-1, list.GetSubItemIndex("Date"));
            Assert.Equal("1 KB", list.GetSubItemText(item, "size"));
            Assert.Equal("", list.GetSubItemText(item, "Date"));
            list.SetSubItemText(item, "Size", "3 KB");
            Assert.Equal("3 KB", item.SubItems[1].Text);

            list.RemoveItem("Readme");
            Assert.Null(list.GetItem("readme"));
            Assert.NotNull(list.GetItem("setup"));
        }
    }

    [Fact]
    public void ClipboardReadsTextAndHtmlFromADataObject()
    {
        string html = "Version:0.9\r\nStartHTML:0\r\n<b>bold</b>";
        var data = new DataObject();
        data.SetData(DataFormats.StringFormat, "  some text ");
        data.SetData(DataFormats.Html, new MemoryStream(Encoding.UTF8.GetBytes(html + "\r\n")));

        // GetStringObject trims the text; GetHtmlObject reads the HTML format from a stream or a
        // string, keeps the header lines and drops the trailing line break; both give "" when the
        // format is missing.
        Assert.Equal("some text", Veldavio.Windows.Clipboard.GetStringObject(data));
        Assert.Equal(html, Veldavio.Windows.Clipboard.GetHtmlObject(data));
        var inProcess = new DataObject();
        inProcess.SetData(DataFormats.Html, html + "\r\n");
        Assert.Equal(html, Veldavio.Windows.Clipboard.GetHtmlObject(inProcess));
        Assert.Equal("", Veldavio.Windows.Clipboard.GetStringObject(new DataObject()));
        Assert.Equal("", Veldavio.Windows.Clipboard.GetHtmlObject(new DataObject()));
    }
}
