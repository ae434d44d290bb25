using System.Text.RegularExpressions;
using System.Web;

namespace ElvoDor.Models.Helpers
{
    public static class UrlHelper
    {
        /// <summary>"../" once for each level below the first: the way back to the site's base.</summary>
        public static string GetPrefixRelativeToBase(int levels)
        {
            string prefix = "";
            for (int i = 1; i < levels; i++)
            {
                prefix += "../";
            }
            return prefix;
        }

        /// <summary>
        /// Makes the template's relative links (every src, and the href of link elements), written
        /// from the site's base, work from the folder base_url (e.g. "about/team/"). Anchors are left
        /// as they are: the menus' anchors are already relative to the page's folder. Links that
        /// start with a scheme, "/", "#", "../" or "{" are left too.
        /// </summary>
        public static string AddLinkToBase(string base_url, string html)
        {
            string prefix = GetPrefixRelativeToBase(base_url.Split('/').Length);
            return Regex.Replace(html, @"(<link\b[^>]*?\bhref\s*=\s*[""']|\bsrc\s*=\s*[""'])(?![a-zA-Z][a-zA-Z0-9+.-]*:|/|#|\.\./|\{)",
                "$1" + prefix, RegexOptions.IgnoreCase);
        }

        /// <summary>Fills {site_root} with the site's virtual root.</summary>
        public static string AddPathToRoot(string text)
        {
            return text.Replace("{site_root}", PathResolver.GetSiteRoot());
        }
    }

    public static class PathResolver
    {
        /// <summary>The site's virtual root, with its trailing slash: "/" or e.g. "/cms/".</summary>
        public static string GetSiteRoot()
        {
            return VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath);
        }
    }
}
