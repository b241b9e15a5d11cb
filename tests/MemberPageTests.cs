// The member page's jobs, through nginx and fastcgi-mono-server4 as ./run.sh starts them, on the private MariaDB.
using System.Net;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the member page over HTTP and checks both the HTML it returns and the database rows it
/// changes. The constructor empties the member, group, points, staff and permission tables and
/// seeds three groups, so every test starts from the same data, and parallel runs are disabled
/// because all tests share one database. Member and Sql write rows directly, while Get and Post go
/// through one cookie-keeping HttpClient, so session state from one request carries into the next.
/// Codes, Row, Count and Args pull values out of the returned HTML for the asserts.
/// </summary>
public class MemberPageTests
{
    const string Page = "http://127.0.0.1:8080/Members/MemberDetail.aspx";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own cookie session.
    /// </summary>
    HttpClient web = NewSession();

    public MemberPageTests()
    {
        // Group 3 is the only one with 1 in its last column, and ListShowsMembersNotDeleted
        // expects it to be left out of the group list.
        Sql("delete from members; delete from membergroup; delete from rewardpointsummary; delete from staffs;" +
            "delete from staffpermission; insert into membergroup values (1, 'Gold', 0), (2, 'Silver', 0), (3, 'Old', 1)");
    }

    static HttpClient NewSession() => new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

    /// <summary>
    /// Opens a fresh connection on each call and returns the first value of the first result set,
    /// or null when the statements return none.
    /// </summary>
    static object Sql(string sql)
    {
        using var conn = new MySqlConnection("server=127.0.0.1;port=3307;database=pos;uid=pos;pwd=pos");
        conn.Open();
        return new MySqlCommand(sql, conn).ExecuteScalar();
    }

    /// <summary>
    /// Values are put into the SQL unescaped, so callers double their apostrophes, as in
    /// "O''Brien". The mobile number is '08' plus the ID, so ID 4 gives '084'.
    /// </summary>
    static void Member(int id, int group, string code, string first, string last, int activated = 1, int deleted = 0) =>
        Sql($"insert into members (MemberID, MemberGroupID, MemberCode, MemberFirstName, MemberLastName, MemberMobile, Activated, Deleted)" +
            $" values ({id}, {group}, '{code}', '{first}', '{last}', '08{id}', {activated}, {deleted})");

    string Get(string query = "") => web.GetStringAsync(Page + query).Result;

    // Posts the page back as a browser does: its hidden fields, the two lists, and the given fields.
    string Post(string html, string fields)
    {
        // The pattern needs the attributes in the order type, name, id, value. Values are
        // HTML-decoded before being posted back.
        var form = Regex.Matches(html, "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // Both lists are always sent. Entries in fields are applied afterwards, so they can
        // override these defaults.
        form["DdlMemberGroup"] = "0";
        form["DdlOrderby"] = "1";
        // Fields are split on '&' and '=', so a value cannot contain either character.
        // "txtMemberTel=" posts an empty string.
        foreach (var pair in fields.Split('&').Select(f => f.Split('=')))
            form[pair[0]] = pair[1];
        return web.PostAsync(Page, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    static List<string> Codes(string html) => Regex.Matches(html, @"<td>(M\d\w*)</td>").Select(m => m.Groups[1].Value).ToList();

    /// <summary>
    /// Single throws unless exactly one line holds the code, so each table row must sit on a single
    /// line of HTML.
    /// </summary>
    static string Row(string html, string code) => html.Split('\n').Single(l => l.Contains($"<td>{code}</td>"));

    static string Count(string html) => Regex.Match(html, "lblRecord\">([^<]*)").Groups[1].Value;

    // The strings that a browser passes from a javascript: link: the attribute decoded, then the URL, then the script.
    static string[] Args(string html, string function) =>
        Regex.Matches(Uri.UnescapeDataString(WebUtility.HtmlDecode(Regex.Match(html, function + @"\([^""]*\)""").Value)), @"'((?:\\.|[^'\\])*)'")
            .Select(m => Regex.Unescape(m.Groups[1].Value)).ToArray();

    [Fact]
    public void ListShowsMembersNotDeleted()
    {
        Member(1, 1, "M001", "สมชาย", "Jaidee");
        Member(2, 2, "M002", "Anna", "Smith", activated: 0);
        Member(3, 1, "M003", "Gone", "Away", deleted: 1);
        Member(4, 2, "M004", "O''Brien", "Smith & \"Sons\" <Co>");
        Sql("update members set MemberBirthDay = '1990-05-31' where MemberID = 1; insert into rewardpointsummary values (1, 120)");

        var html = Get();

        Assert.Contains("ระบบจัดการสมาชิก", html);
        Assert.Contains("<option value=\"1\">Gold</option>", html);
        Assert.DoesNotContain(">Old<", html);
        // The deleted M003 is absent, and the expected order follows neither the IDs nor the
        // codes.
        Assert.Equal(new[] { "M002", "M004", "M001" }, Codes(html));
        // Points come from rewardpointsummary, and the birthday is shown as day-month-year.
        Assert.Contains("<td>120</td><td>31-05-1990</td>", Row(html, "M001"));
        Assert.Contains("ShowProfile('1')\">สมชาย     Jaidee</a>", Row(html, "M001"));
        Assert.Contains("checkbl.gif", Row(html, "M001"));
        Assert.Contains("crossbl.gif", Row(html, "M002"));
        Assert.Equal("ค้นพบทั้งหมด 3 แถว   / 1หน้า", Count(html));
        // The doubled apostrophe is stored as one. This name must survive the link text and both
        // script arguments unchanged.
        var name = "O'Brien     Smith & \"Sons\" <Co>";
        Assert.Equal(name, WebUtility.HtmlDecode(Regex.Match(Row(html, "M004"), @"ShowProfile\('4'\)"">([^<]*)</a>").Groups[1].Value));
        Assert.Equal(new[] { "4", name }, Args(Row(html, "M004"), "ChangStatusMember"));
        Assert.Equal(new[] { "4", name }, Args(Row(html, "M004"), "DeleteProfile"));
    }

    [Fact]
    public void SearchNarrowsByTextAndGroup()
    {
        Member(1, 1, "M001", "Somchai", "Jaidee");
        Member(2, 2, "M002", "Anna", "Smith");
        Member(3, 2, "M003", "Annie", "Jones");
        var html = Get();

        // All three conditions apply at once: "mit" matches inside the last name, and group 2
        // rules out nothing else here.
        Assert.Equal(new[] { "M002" }, Codes(Post(html, "txtMemberName=Ann&DdlMemberGroup=2&txtMemberLastName=mit&bntSearch=x")));
        Assert.Equal(new[] { "M003" }, Codes(Post(html, "txtMemberCode=03&bntSearch=x")));
        // A space-only or empty field does not filter, so all three members are listed.
        Assert.Equal(new[] { "M002", "M003", "M001" }, Codes(Post(html, "txtMemberName= &txtMemberTel=&bntSearch=x")));
    }

    [Fact]
    public void OrdersByCode()
    {
        Member(1, 1, "M002", "Anna", "Smith");
        Member(2, 1, "M001", "Zed", "Young");

        // With DdlOrderby 2 the list is in code order, even though M001 belongs to ID 2.
        Assert.Equal(new[] { "M001", "M002" }, Codes(Post(Get(), "DdlOrderby=2&bntSearch=x")));
    }

    [Fact]
    public void StatusBoxesSplitRepeatedCodes()
    {
        Member(1, 1, "M001", "Somchai", "Jaidee");
        Member(2, 1, "M001_DUP", "Somchai", "Jaidee");
        var html = Get();

        // Setting __EVENTTARGET makes the post a postback raised by the checkbox list. Box 0 alone
        // keeps the plain codes, and box 1 alone keeps the _DUP codes.
        Assert.Equal(new[] { "M001" }, Codes(Post(html, "cbListStatus$0=1&__EVENTTARGET=cbListStatus$1")));
        Assert.Equal(new[] { "M001_DUP" }, Codes(Post(html, "cbListStatus$1=2&__EVENTTARGET=cbListStatus$0")));
    }

    [Fact]
    public void SecondPageKeepsTheSearch()
    {
        Member(1, 1, "M001", "Other", "One");
        // seq_1_to_105 is a MariaDB sequence table. This adds M1001 to M1105 and three _DUP codes,
        // all with first name "Page", while M001 is excluded by the name search.
        Sql("insert into members (MemberGroupID, MemberCode, MemberFirstName, MemberLastName) " +
            "select 1, concat('M', 1000 + seq), 'Page', 1000 + seq from seq_1_to_105 union all " +
            "select 1, concat('M', 2000 + seq, '_DUP'), 'Page', 2000 + seq from seq_1_to_3");
        var first = Post(Get(), "txtMemberName=Page&bntSearch=x");

        var second = Post(first, "txtMemberName=Page&__EVENTTARGET=gvMember&__EVENTARGUMENT=Page$2");

        // 108 matches give two pages, and page 2 holds the last 8 rows, so a page holds 100.
        Assert.Equal("ค้นพบทั้งหมด 108 แถว   / 2หน้า", Count(second));
        Assert.Equal(new[] { "M1101", "M1102", "M1103", "M1104", "M1105", "M2001_DUP", "M2002_DUP", "M2003_DUP" }, Codes(second));

        // With box 0 only, 105 rows remain, leaving 5 on page 2. Box 1 must stay unchecked after
        // paging.
        var normal = Post(first, "txtMemberName=Page&cbListStatus$0=1&__EVENTTARGET=cbListStatus$1");
        var normalSecond = Post(normal, "txtMemberName=Page&cbListStatus$0=1&__EVENTTARGET=gvMember&__EVENTARGUMENT=Page$2");

        Assert.Equal("ค้นพบทั้งหมด 105 แถว   / 2หน้า", Count(normalSecond));
        Assert.Equal(new[] { "M1101", "M1102", "M1103", "M1104", "M1105" }, Codes(normalSecond));
        Assert.DoesNotContain("checked", Regex.Match(normalSecond, "<input[^>]*cbListStatus_1[^>]*>").Value);
    }

    [Fact]
    public void ChangeStatusFlipsActivated()
    {
        Member(1, 1, "M001", "Somchai", "Jaidee");
        // A plain load comes first; ChangeStatusWithoutStaffShowsTheAlert shows that the same
        // request without it fails.
        Get();

        // Each EditStatus request flips Activated, from 1 to 0 and back to 1.
        Assert.Contains("crossbl.gif", Row(Get("?EditStatus=1"), "M001"));
        Assert.Equal("0", Sql("select Activated from members where MemberID = 1").ToString());
        Assert.Contains("checkbl.gif", Row(Get("?EditStatus=1"), "M001"));
        Assert.Equal("1", Sql("select Activated from members where MemberID = 1").ToString());
    }

    [Fact]
    public void DeleteMarksTheMemberDeleted()
    {
        Member(1, 1, "M001", "Somchai", "Jaidee");
        Member(2, 1, "M002", "Anna", "Smith");
        Get();

        // The row stays in the table with Deleted set to 1 and drops out of the list.
        Assert.Equal(new[] { "M002" }, Codes(Get("?DeleteID=1")));
        Assert.Equal("1", Sql("select Deleted from members where MemberID = 1").ToString());
    }

    [Fact]
    public void MergeLinkNeedsPermission30015()
    {
        Member(1, 1, "M''001", "Somchai", "Jaidee");
        // Staff 1 is in permission group 5, which holds only 30014 at this point, so no merge link
        // appears.
        Sql("insert into staffs values (1, 5); insert into staffpermission values (5, 30014)");
        Assert.DoesNotContain("MergePoint('1'", Get());

        Sql("insert into staffpermission values (5, 30015)");
        Assert.Equal(new[] { "1", "M'001" }, Args(Get(), "MergePoint"));
    }

    [Fact]
    public void ChangeStatusWithoutStaffShowsTheAlert()
    {
        Member(1, 1, "M001", "Somchai", "Jaidee");

        // The alert text must carry the database error message on one line, with any quotes inside
        // it escaped, and Activated must stay 1.
        Assert.Matches(@"alert\('ไม่สามารถทำการบันทึกได้You have an error(\\.|[^'\\\r\n])*'\);", Get("?EditStatus=1"));
        Assert.Equal("1", Sql("select Activated from members where MemberID = 1").ToString());
    }
}
