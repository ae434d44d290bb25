using System.Linq;
using ElvoDor.Models.physical;

namespace ElvoDor.Models.logical
{
    public static class PageEdit
    {
        /// <summary>The page's URL within its website, which rendering stores in FullUrl.</summary>
        public static string GetURLFromPageID(int page_id)
        {
            return new CMSDBDataContext().Pages.Single(page => page.ID == page_id).FullUrl;
        }
    }
}
