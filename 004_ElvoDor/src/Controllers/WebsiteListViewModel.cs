/*
 * Loads all pages of one website and groups them by parent, so that a view can draw the site's
 * page tree. The constructor does all the work with one query. It copies each row into a
 * PageViewModel and files it in ChildPages under its parent ID as text. The group of pages that
 * have no parent becomes TopLevelPages.
 */
using System;
using System.Collections.Generic; 
using System.Linq;
using System.Web;

using ElvoDor.Models.physical;
using BulletOnRails4NET;


namespace ElvoDor.Controllers
{
    /// <summary>
    /// Flat copy of one page row. A null ParentPageID marks a top-level page in the grouping done
    /// by WebsiteListViewModel.
    /// </summary>
    public class PageViewModel
    {
        public int ID { get; set; }
        public int? ParentPageID { get; set; }
        public string Title { get; set; }
        
        public int Position { get; set; }
        public string Url { get; set; }
        public string Folder { get; set; }
        public bool InMenu { get; set; }
        public string Keywords { get; set; }
        public string Description { get; set; }
    }

    public class WebsiteListViewModel
    {
        /// <summary>
        /// Keyed by the parent page ID as text, with "-1" for pages that have no parent; each list
        /// is in Position order.
        /// </summary>
        public Dictionary<string, List<PageViewModel>> ChildPages {get; set;}
        public List<PageViewModel> TopLevelPages {get; set;}
        public int WebsiteID {get; set;}

        public WebsiteListViewModel(int website_id)
        {
            WebsiteID = website_id;

            CMSDBDataContext db = new CMSDBDataContext();
            this.ChildPages = new Dictionary<string, List<PageViewModel>>();

	            // Sorting by parent and then by Position means rows join their list already in
	            // Position order, because each list keeps the order in which rows are added.
	            var results = (
	                            from web_list in db.Pages
	                            where web_list.WebsiteID == website_id
	                            orderby web_list.ParentPageID, web_list.Position
	                            select new PageViewModel()
	                            {
	                                ID = web_list.ID,
	                                Title = web_list.Title,
	                                Position = web_list.Position,
	                                ParentPageID = web_list.ParentPageID,
	                                Url = web_list.Url,
	                                Folder = web_list.Folder,
	                                InMenu = web_list.InMenu,
	                                Keywords = web_list.Keywords,
	                                Description = web_list.Description
	                            }
	                          ).ToList();

                string key = "0";
                foreach( PageViewModel row in results )
                {
                    // Example: pages A (no parent, position 1), B (parent 5, position 2) and C
                    // (parent 5, position 1) give "-1": [A] and "5": [C, B].
                    key = row.ParentPageID.HasValue ? row.ParentPageID.Value.ToString() : "-1";

                    if( !this.ChildPages.Keys.Contains( key ) )
                    {
                        this.ChildPages.Add(key, new List<PageViewModel>() );
                    }

                    this.ChildPages[ key ].Add( row );
                }

                if( this.ChildPages.ContainsKey(  "-1"  ) )
                {
                    // TopLevelPages is the same list object as ChildPages["-1"], not a copy, so a
                    // change to one also shows in the other.
                    this.TopLevelPages = this.ChildPages["-1"];
                }
                else
                {
                    // A site with no parentless pages, or with no pages at all, gets an empty list
                    // rather than null.
                    this.TopLevelPages = new List<PageViewModel>();
                }
        }
    }
}
