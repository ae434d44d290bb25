/*
 * Copies a Content row's six mapped values into plain properties, so the copy holds no LINQ to SQL
 * entity and later changes to the row don't reach it.
 */
using ElvoDor.Models.physical;

namespace ElvoDor.Models.logical
{
    /// <summary>A plain copy of a Content, for answering as JSON.</summary>
    public class ContentEdit
    {
        public int ID { get; set; }
        public int PageID { get; set; }
        public string Title { get; set; }
        public string Html { get; set; }
        public string ElementMatchCriteria { get; set; }
        public string AttributeToMatch { get; set; }

        /// <summary>
        /// A null content throws NullReferenceException.
        /// </summary>
        public ContentEdit(Content content)
        {
            ID = content.ID;
            PageID = content.PageID;
            Title = content.Title;
            Html = content.Html;
            ElementMatchCriteria = content.ElementMatchCriteria;
            AttributeToMatch = content.AttributeToMatch;
        }
    }
}
