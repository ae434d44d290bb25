/*
 * Drives the ElvoDor web application through the Site helper, which gives each answer's status,
 * Location and body and keeps the signed-in state between requests, and checks stored rows with
 * Site.Sql. Each test instance has its own Site, and a second Site stands for another client. The
 * tests cover sign-in and password rules, the signed-in pages, the JSON of GetPages, the Contents,
 * Menu and Website actions, and a page of another website staying out of reach.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ElvoDorPart
{
    public class ElvoDorTests
    {
        readonly Site _site = new Site();

        /// <summary>Adds website 2, which is not the editor's, with its page 7.</summary>
        static void AddOtherWebsitesPage()
        {
            // The asserts rely on these rows getting IDs 2 and 7, so this runs before any other
            // insert into these tables in a test.
            Site.Sql("INSERT INTO \"Website\" (\"TemplateFolder\", \"TemplateMainFile\") VALUES ('basic', 'index.htm');"
                + "INSERT INTO \"Page\" (\"WebsiteID\", \"Position\", \"Title\", \"Url\") VALUES (2, 0, 'Not mine', 'x.htm')");
        }

        [Fact]
        public void SignInRefusesAWrongPasswordAndLetsTheUserInAndOut()
        {
            // Before sign-in, a protected page redirects to LogOn with the page as ReturnUrl.
            Assert.Equal("/Account/LogOn?ReturnUrl=%2fWebsite%2fBoard", _site.Request("/Website/Board").Location);
            Assert.Contains("You must specify a username.", _site.Request("/Account/LogOn", "userName=&password=x").Body);
            Assert.Contains("The username or password provided is incorrect.", _site.Request("/Account/LogOn", "userName=editor&password=wrong").Body);

            // Signing in with that ReturnUrl redirects back to the page, which now answers 200.
            Assert.Equal("/Website/Board", _site.Request("/Account/LogOn?ReturnUrl=%2fWebsite%2fBoard", "userName=editor&password=editor1").Location);
            Assert.Equal(200, _site.Request("/Website/Board").Status);

            Assert.Equal("/Account/LogOn", _site.Request("/Account/LogOff").Location);
            // After LogOff the same page redirects again.
            Assert.Equal(302, _site.Request("/Website/Board").Status);
        }

        [Fact]
        public void RegisterAndChangePasswordKeepToTheMinimumLength()
        {
            // "short" has five characters, one below the minimum of six.
            Assert.Contains("You must specify a password of 6 or more characters.", _site.Request("/Account/Register", "userName=ann&email=ann@example.org&password=short&confirmPassword=short").Body);
            Assert.Contains("do not match", _site.Request("/Account/Register", "userName=ann&email=ann@example.org&password=secret1&confirmPassword=secret2").Body);
            Assert.Equal("/", _site.Request("/Account/Register", "userName=ann&email=ann@example.org&password=secret1&confirmPassword=secret1").Location);

            // The change applies to ann with no LogOn in between, so registering signed her in on
            // this Site.
            Assert.Contains("You must specify a password of 6 or more characters.", _site.Request("/Account/ChangePassword", "currentPassword=secret1&newPassword=short&confirmPassword=short").Body);
            Assert.Equal("/Account/ChangePasswordSuccess", _site.Request("/Account/ChangePassword", "currentPassword=secret1&newPassword=secret22&confirmPassword=secret22").Location);

            Site other = new Site();
            // A separate client shows the old password is refused and the new one accepted.
            Assert.Contains("incorrect", other.Request("/Account/LogOn", "userName=ann&password=secret1").Body);
            Assert.Equal("/", other.Request("/Account/LogOn", "userName=ann&password=secret22").Location);
        }

        [Fact]
        public void BoardAndMenuEditOpenForTheSignedInUser()
        {
            _site.SignedIn();

            Assert.Contains("action=\"/Contents/EditMultiple\"", _site.Request("/Website/Board").Body);
            string menu_edit = _site.Request("/Website/MenuEdit").Body;
            Assert.Contains("action=\"/Menu/Create\"", menu_edit);
            Assert.Contains("action=\"/Website/Edit\"", menu_edit);
        }

        [Fact]
        public void GetPagesAnswersTheUsersWebsitesPagesByParentInPositionOrder()
        {
            AddOtherWebsitesPage();

            JObject pages = JObject.Parse(_site.SignedIn().Request("/Website/GetPages").Body);

            Assert.Equal(new[] { "Home", "About", "Elsewhere" }, pages["TopLevelPages"].Select(p => (string)p["Title"]));
            Assert.Equal(new[] { "Team", "History" }, pages["ChildPages"]["2"].Select(p => (string)p["Title"]));
            // The keys are exactly -1, 2 and 3, so page 7 of website 2 shows up under none of
            // them.
            Assert.Equal(new[] { "-1", "2", "3" }, ((JObject)pages["ChildPages"]).Properties().Select(p => p.Name).OrderBy(n => n));
        }

        [Fact]
        public void ContentsAreCreatedEditedAndListedByPage()
        {
            _site.SignedIn();

            // Create answers the new ID, Edit answers the ID it changed, and EditMultiple reads a
            // "<id>." prefix on each field and answers every ID it touched.
            Assert.Equal("{\"ID\":5}", _site.Request("/Contents/Create", "PageID=1&Title=Extra&ElementMatchCriteria=extra&Html=%3Cb%3Enew%3C%2Fb%3E").Body);
            Assert.Equal("{\"ID\":5}", _site.Request("/Contents/Edit/5", "Html=%3Ci%3Echanged%3C%2Fi%3E").Body);
            Assert.Equal("{\"IDs\":[1,2]}", _site.Request("/Contents/EditMultiple", "1.Title=Hello&2.Html=%3Cp%3Eus%3C%2Fp%3E").Body);

            JArray home = JArray.Parse(_site.Request("/Contents/ContentsForPage/1").Body);
            // Sorted, so the check does not depend on the order the server lists contents in.
            Assert.Equal(new[] { "Extra <i>changed</i>", "Hello <p>Welcome home.</p>" }, home.Select(c => c["Title"] + " " + c["Html"]).OrderBy(c => c));
            Assert.Equal("<p>us</p>", Site.Sql("SELECT \"Html\" FROM \"Content\" WHERE \"ID\" = 2"));

            AddOtherWebsitesPage();
            // Asking for contents of another website's page gives 404.
            Assert.Equal(404, _site.Request("/Contents/ContentsForPage/7").Status);
        }

        [Fact]
        public void MenusAndWebsitesGoThroughTheScaffold()
        {
            _site.SignedIn();

            Assert.Equal("{\"ID\":3}", _site.Request("/Menu/Create", "WebsiteID=1&ElementMatchCriteria=footer&EndLevel=1").Body);
            _site.Request("/Menu/Edit", "id=3&StartLevel=2");
            _site.Request("/Menu/EditMultiple", "1.EndLevel=3&3.AttributeToMatch=class");
            // concat_ws joins menu 3's match criteria, attribute, StartLevel and EndLevel and then
            // menu 1's EndLevel, so "footer class 2 1 3" shows each of the three edits took
            // effect.
            Assert.Equal("footer class 2 1 3", Site.Sql("SELECT concat_ws(' ', m3.\"ElementMatchCriteria\", m3.\"AttributeToMatch\", m3.\"StartLevel\", m3.\"EndLevel\", m1.\"EndLevel\") FROM \"Menu\" m1, \"Menu\" m3 WHERE m1.\"ID\" = 1 AND m3.\"ID\" = 3"));

            Assert.Equal("{\"ID\":2}", _site.Request("/Website/Create", "TemplateFolder=basic&TemplateMainFile=index.htm").Body);
            _site.Request("/Website/Edit/2", "ProductionFilePath=%2Ftmp%2Fsite2");
            _site.Request("/Website/EditMultiple", "1.TemplateMainFile=main.htm&2.TemplateFolder=plain");
            // The same check for websites: w1's main file from EditMultiple, w2's folder from
            // EditMultiple and its production path from Edit.
            Assert.Equal("main.htm plain /tmp/site2", Site.Sql("SELECT concat_ws(' ', w1.\"TemplateMainFile\", w2.\"TemplateFolder\", w2.\"ProductionFilePath\") FROM \"Website\" w1, \"Website\" w2 WHERE w1.\"ID\" = 1 AND w2.\"ID\" = 2"));
        }
    }
}
