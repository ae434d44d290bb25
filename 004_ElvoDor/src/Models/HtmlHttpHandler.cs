/*
 * Answers requests under a preview path with a placeholder heading that echoes the website ID and
 * page name taken from the URL.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;

namespace ElvoDor.Models
{
    public class HtmlHttpHandler : IHttpHandler
    {
        public HtmlHttpHandler()
        {
        }

        public void ProcessRequest( HttpContext context )
        {
            String website_id = "";
            String page_title = "";

            String path = context.Request.Url.LocalPath;

            // Hard coded to files inside the content-preview directory.

            Match match = Regex.Match(path,
                                      @".*preview/([0-9]+)/(.+)",
                                      RegexOptions.IgnoreCase);

            // For /x/preview/12/about.html the two groups give 12 and about.html. The greedy
            // leading .* makes the last preview/digits/ segment win. Without a match, both values
            // stay empty.
            if( match.Success )
            {
                if( match.Groups != null &&
                    match.Groups.Count > 2 )
                {
                    website_id = match.Groups[ 1 ].Value;
                    page_title = match.Groups[ 2 ].Value;
                }
            }

            // Both parts come straight from the request URL and are HTML-encoded before being
            // written.
            context.Response.Write("<H1>Hello World from HtmlHttpHandler! " + HttpUtility.HtmlEncode(website_id) + " " + HttpUtility.HtmlEncode(page_title) + "</H1>");
        }

        /// <summary>
        /// The handler keeps no per-request fields, so one instance can be reused across requests.
        /// </summary>
        public Boolean IsReusable
        {
            get { return (true); }
        }
    }
}
