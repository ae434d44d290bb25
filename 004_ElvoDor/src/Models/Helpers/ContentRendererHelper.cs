/*
 * Builds an inline script that fills a client-side _contents_hash with one entry per content block
 * of a page and then sets _page_id. Each entry's key is a selector string of the form
 * attribute='value'. The entry holds the block's fields as quoted JavaScript strings. EscapeJS is
 * applied to the text fields so their values stay inside their quotes and inside the script
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;

using ElvoDor.Models.physical;

namespace ElvoDor.Models.Helpers
{

    public static class ContentRendererHelper
    {
        public static string AddContentEditsToPage(int page_id, IEnumerable<Content> page_contents)
        {
            StringBuilder content_string = new StringBuilder("<script type=\"text/javascript\">");

            foreach (Content content in page_contents)
            {
                content_string.AppendLine();

                content_string.Append("_contents_hash[\"");

                // Falls back to the id attribute when AttributeToMatch is null. For example,
                // attribute "class" with criteria "main" gives the key class='main'.
                content_string.Append((content.AttributeToMatch ?? "id").Trim().EscapeJS());

                content_string.Append("='");

                content_string.Append(content.ElementMatchCriteria.EscapeJS());
                content_string.Append("'\"] = {");

                content_string.Append("\"ID\":\"");
                // The numeric IDs are written inside quotes, so the client receives them as
                // strings.
                content_string.Append(content.ID);
                content_string.Append("\",  ");

                content_string.Append("\"PageID\":\"");
                content_string.Append(content.PageID);
                content_string.Append("\",  ");

                content_string.Append("\"ElementMatchCriteria\":\"");
                content_string.Append(content.ElementMatchCriteria.EscapeJS());
                content_string.Append("\", ");

                content_string.Append("\"AttributeToMatch\":\"");
                // A null AttributeToMatch appends nothing here, which leaves an empty string, even
                // though the key above fell back to "id".
                content_string.Append(content.AttributeToMatch?.EscapeJS());
                content_string.Append("\", ");

                content_string.Append("\"Html\":\"");
                content_string.Append(content.Html.EscapeJS());
                content_string.Append("\", ");

                content_string.Append("\"Title\":\"");
                content_string.Append(content.Title.EscapeJS());
                content_string.Append("\" }");
            }

            content_string.AppendLine();
            // _page_id is written as a bare number after the last entry, just before the script
            // closes.
            content_string.Append("_page_id=");
            content_string.Append(page_id);
            content_string.Append("</script>");

            return (content_string.ToString());
        }

        public static string EscapeJS(this String str)
        {
            return (str.Replace("\\", "\\\\")
                        .Replace("\"", "\\\"")
                        .Replace("\n", "\\n")
                        .Replace("\r", "\\r")
                        .Replace("<", "\\u003c"));
        }
    }
}
