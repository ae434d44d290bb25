/*
 * Drives the ElvoDor CMS over HTTP through a signed-in Site and checks the files its rendering
 * writes. The helpers that rendering uses are also called directly on hand-built objects, with
 * exact markup checked. The first tests follow one path. EditPage renders website 1 into the
 * preview and editing folders and redirects to the editing copy, PublishWebsite copies the result
 * to the production folder, and the editing page links to the image browser. As the assertions
 * show, page 3 is about/team.htm and page 4 is its founders child.
 */
using System.IO;
using System.Text.RegularExpressions;
using ElvoDor.Models.Helpers;
using ElvoDor.Models.physical;
using Xunit;

namespace Tests.ElvoDorPart
{
    public class RenderingTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts from the reloaded sample
        /// database with its own signed-in cookie session.
        /// </summary>
        readonly Site _site = new Site().SignedIn();

        [Fact]
        public void EditPageRendersTheWebsiteAndOpensThePagesEditingCopy()
        {
            // Adds a page under page 4, a second website, and a page belonging to that second
            // website; neither added page may appear in website 1's preview.
            Site.Sql("INSERT INTO \"Page\" (\"WebsiteID\", \"ParentPageID\", \"Position\", \"Title\", \"Url\") VALUES (1, 4, 1, 'Too deep', 'deep.htm');"
                + "INSERT INTO \"Website\" (\"TemplateFolder\", \"TemplateMainFile\") VALUES ('basic', 'index.htm');"
                + "INSERT INTO \"Page\" (\"WebsiteID\", \"Position\", \"Title\", \"Url\") VALUES (2, 9, 'Not mine', 'other.htm')");
            // A stale file in the preview folder; its disappearance shows that EditPage clears the
            // folder before rendering.
            Directory.CreateDirectory(Site.PathOf("preview/1"));
            File.WriteAllText(Site.PathOf("preview/1/old.htm"), "");

            // Redirects are not followed, so the Location of EditPage's redirect to the editing
            // copy can be checked.
            var edit = _site.Request("/Website/EditPage/3");

            Assert.Equal("/editing/1/about/team.htm", edit.Location);
            // Rendering stores each page's full URL: founders sits under team, which sits under
            // about, giving about/team/founders.htm.
            Assert.Equal("about/team/founders.htm", Site.Sql("SELECT \"FullUrl\" FROM \"Page\" WHERE \"ID\" = 4"));
            Assert.False(File.Exists(Site.PathOf("preview/1/old.htm")));
            Assert.Empty(Directory.GetFiles(Site.PathOf("preview/1"), "deep.htm", SearchOption.AllDirectories));
            Assert.False(File.Exists(Site.PathOf("preview/1/other.htm")));
            Assert.True(File.Exists(Site.PathOf("preview/1/about/team/founders.htm")));
            Assert.True(File.Exists(Site.PathOf("editing/1/images/logo.svg")));
            // team.htm lies one folder deep, so links to root files such as the css, images and
            // index.htm get a single ../, while the page's own menu entry stays team.htm and is
            // marked sel.
            string team = File.ReadAllText(Site.PathOf("preview/1/about/team.htm"));
            Assert.Contains("<title>Team</title>", team);
            Assert.Contains("href=\"../css/site.css\"", team);
            Assert.Contains("src=\"../images/logo.svg\"", team);
            Assert.Contains("<div id=\"main\"><p>Our team.</p></div>", team);
            Assert.Contains("<div class=\"note\"><p>Hiring.</p></div>", team);
            Assert.Contains("<a href=\"../index.htm\">", team);
            Assert.Contains("<a class=\"sel\" href=\"team.htm\">", team);
            Assert.Contains("<a href=\"http://www.example.org/\" target=\"_blank\">", team);

            // The editing copy carries a script that maps each content's match key (here
            // class='note' for content 4) to its data and posts edits to /Contents/Edit/{ID}.
            string editing = _site.Request(edit.Location).Body;
            Assert.Contains("_contents_hash[\"class='note'\"] = {\"ID\":\"4\"", editing);
            Assert.Contains("_page_id=3", editing);
            Assert.Contains("request.open(\"POST\", \"/Contents/Edit/\" + content.ID)", editing);

            // Posts the URL-encoded form of <p>New team</p> for content 3; the change reaches the
            // file only after EditPage renders again.
            _site.Request("/Contents/Edit/3", "Html=%3Cp%3ENew+team%3C%2Fp%3E");
            _site.Request("/Website/EditPage/3");
            Assert.Contains("<p>New team</p>", File.ReadAllText(Site.PathOf("editing/1/about/team.htm")));
        }

        [Fact]
        public void PublishWebsiteCopiesThePreviewToItsProductionPath()
        {
            // A random temp folder plus a site subfolder, neither of which exists yet, so
            // publishing must create the path.
            string production = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "site");
            Site.Sql("UPDATE \"Website\" SET \"ProductionFilePath\" = @p0 WHERE \"ID\" = 1", production);

            // No EditPage call came first, yet founders.htm reaches the production path, so
            // publishing renders by itself.
            Assert.Contains("published to " + production, _site.Request("/Website/PublishWebsite").Body);
            Assert.True(File.Exists(Path.Combine(production, "about/team/founders.htm")));

            // A path of one space counts as no production path; index.htm is deleted and found
            // again afterwards, so the preview is still rendered before publishing stops.
            Site.Sql("UPDATE \"Website\" SET \"ProductionFilePath\" = ' ' WHERE \"ID\" = 1");
            File.Delete(Site.PathOf("preview/1/index.htm"));
            Assert.Contains("no production path", _site.Request("/Website/PublishWebsite").Body);
            Assert.True(File.Exists(Site.PathOf("preview/1/index.htm")));
        }

        [Fact]
        public void ImageBrowserLinkListsTheAssetsAsUrlsFromThePagesLevel()
        {
            string editing = _site.Request(_site.Request("/Website/EditPage/3").Location).Body;
            // Captures the href of the link whose text starts with Images; that href is
            // HTML-encoded, so &amp; is turned back into & before requesting it.
            string link = Regex.Match(editing, "href=\"([^\"]*)\" target=\"_blank\">Images").Groups[1].Value;

            // Page 3 is one folder deep, so the image browser lists logo.svg as
            // ../images/logo.svg.
            Assert.Contains("<li>../images/logo.svg</li>", _site.Request(link.Replace("&amp;", "&")).Body);
        }

        [Fact]
        public void ContentEditsStayStringsInsideTheirScript()
        {
            // Html holds a line break and a script element, and the match criteria hold double
            // quotes, to test the escaping.
            string script = ContentRendererHelper.AddContentEditsToPage(3, new[] { new Content { ID = 3, PageID = 3, Title = "Team",
                Html = "<p>One</p>\r\n<script>go();</script>", ElementMatchCriteria = "say \"hi\"", AttributeToMatch = "title" } });

            // The key is built as AttributeToMatch='ElementMatchCriteria', with the inner quotes
            // escaped for the JavaScript string.
            Assert.Contains("_contents_hash[\"title='say \\\"hi\\\"'\"] = {", script);
            Assert.Contains("\"Html\":\"\\u003cp>One\\u003c/p>\\r\\n\\u003cscript>go();\\u003c/script>\"", script);
            // The only literal </script> is the closing one, so its index equals the script length
            // minus 9.
            Assert.Equal(script.Length - "</script>".Length, script.IndexOf("</script>"));
        }

        [Fact]
        public void PreviewIsAnsweredByTheHtmlHandler()
        {
            // The path after /preview/1/ comes back decoded and then HTML-encoded: %3Cb%3E becomes
            // &lt;b&gt;.
            Assert.Equal("<H1>Hello World from HtmlHttpHandler! 1 about/&lt;b&gt;.htm</H1>", _site.Request("/preview/1/about/%3Cb%3E.htm").Body);
        }

        [Fact]
        public void LinksAreRewrittenForThePagesFolder()
        {
            // A page at level n gets n - 1 steps up: level 1 gives an empty prefix, level 3 gives
            // ../../.
            Assert.Equal("", UrlHelper.GetPrefixRelativeToBase(1));
            Assert.Equal("../../", UrlHelper.GetPrefixRelativeToBase(3));
            // Only the relative link href and img src gain ../../ for the two folders of
            // about/team/; the anchor href, the absolute URL, the root path and the value already
            // starting with ../ pass through unchanged.
            Assert.Equal("<link href=\"../../a.css\"><img src=\"../../i.png\"><a href=\"b.htm\"><img src=\"http://x/i.png\"><img src=\"/i.png\"><img src=\"../i.png\">",
                UrlHelper.AddLinkToBase("about/team/", "<link href=\"a.css\"><img src=\"i.png\"><a href=\"b.htm\"><img src=\"http://x/i.png\"><img src=\"/i.png\"><img src=\"../i.png\">"));
        }

        [Fact]
        public void MenusMarkThePageLinkEachLevelAndOpenExternalPagesApart()
        {
            // A tree of about, then team, then founders, plus an external page; team's Folder is
            // what puts team/ in front of founders.htm.
            Page about = new Page { ID = 2, Folder = "about" };
            Page team = new Page { ID = 3, Title = "Team", Url = "team.htm", Folder = "team" };
            team.Pages.Add(new Page { ID = 4, Title = "Founders", Url = "founders.htm" });
            about.Pages.Add(team);
            about.Pages.Add(new Page { ID = 6, Title = "Out", Url = "http://www.example.org/" });
            ElvoDor.Models.logical.Website website = new ElvoDor.Models.logical.Website();

            // The two calls differ only in the third argument: with 3 the menu reaches founders,
            // with 2 it stops above it.
            string two_levels = website.BuildHtmlMenu(about, 3, 3, 2, "", 1);
            string one_level = website.BuildHtmlMenu(about, 3, 2, 2, "", 1);

            // Page 3 is marked sel, and the external URL gets target _blank so it opens apart.
            Assert.Contains("<li><A class=\"sel\" href=\"team.htm\" ><SPAN></SPAN>", two_levels);
            Assert.Contains("<li><A href=\"team/founders.htm\" ><SPAN></SPAN>", two_levels);
            Assert.Contains("<li><A href=\"http://www.example.org/\" target=\"_blank\" ><SPAN></SPAN>", two_levels);
            Assert.DoesNotContain("founders", one_level);
        }
    }
}
