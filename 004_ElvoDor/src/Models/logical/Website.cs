/*
 * Generates a website's static HTML from database rows. RenderWebsite loads the pages, groups them
 * by parent, refreshes the preview and editing folders from the template and assets, then renders
 * each top-level page and its descendants. Each page is a fresh copy of one HTML template whose
 * elements are filled with the page's content blocks and generated menus. It is saved once to the
 * preview folder and again, wrapped in injected editor markup, to the editing folder. RenderPage
 * relies on _child_pages, _website_menus and HtmlToInjectForEditing, which RenderWebsite sets, so
 * RenderWebsite must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElvoDor.Models.physical;
using Suteki.Common.Repositories;
using System.IO;
using HtmlAgilityPack;
using System.Web;
using ElvoDor.Models.logical.configuration;
using BulletOnRails4NET.Controllers;
using ElvoDor.Models.Helpers;
using System.Data.Linq;
using SystemsAdmin;


namespace ElvoDor.Models.logical
{
    public class Website
    {
        /// <summary>
        /// Pages grouped by parent page ID, with -1 standing for top-level pages; filled by
        /// PopulateChildHierarchy.
        /// </summary>
        Dictionary<int, List<Page>> _child_pages;
        /// <summary>
        /// Kept as a field because the pages rendered were read through it, and SubmitChanges on it
        /// runs after all rendering.
        /// </summary>
        Repository<Page> _pages_db;
        List<Menu> _website_menus;

        public string AssetsBasePath { get; set; }
        public string PreviewBasePath { get; set; }
        public string EditingBasePath { get; set; }
        public string WebsiteTemplatePath { get; set; }
        public string WebsiteTemplateFolder { get; set; }
        public string WebsiteProductionPath { get; set; }
        public string InjectCodeFilePath { get; set; }
        /// <summary>
        /// Set by RenderWebsite from the file at InjectCodeFilePath, then reused for every page.
        /// </summary>
        public string HtmlToInjectForEditing { get; set; }
        public int WebsiteID { get; set; }
        

        public void RenderWebsite()
        {
            _pages_db = new Repository<Page>();
            // Ordering by ParentPageID then Position leaves each parent's list in _child_pages in
            // menu position order.
            IEnumerable<Page> site_pages = _pages_db.GetAll().Where(page_rows => page_rows.WebsiteID == WebsiteID).OrderBy(page_rows => page_rows.ParentPageID).ThenBy(page_rows => page_rows.Position);

            PopulateChildHierarchy(site_pages);

            PrepareFolder(WebsiteTemplateFolder, PreviewBasePath);
            PrepareFolder(WebsiteTemplateFolder, EditingBasePath);
            // Assets are copied after the template, so an asset with the same relative path as a
            // template file replaces it.
            CopyAssets(AssetsBasePath, PreviewBasePath);
            CopyAssets(AssetsBasePath, EditingBasePath);

            LoadWebsiteMenus(WebsiteID);
            // Throws KeyNotFoundException when the site has no top-level page.
            List<Page> home_pages = _child_pages[-1];

            StreamReader sr = System.IO.File.OpenText(InjectCodeFilePath);
            HtmlToInjectForEditing = sr.ReadToEnd();
            sr.Close();
            


            foreach (Page home_page in home_pages)
            {
                // Top-level pages render at level 1 with an empty base URL, so they are written at
                // the roots of the preview and editing folders.
                RenderPage(home_page, WebsiteTemplatePath, "", 1);
            }

            // Persists the FullUrl values set on pages during rendering.
            _pages_db.SubmitChanges();
        }
        private void PrepareFolder(string template_folder, string output_folder)
        {
            // When configured, the whole output folder is deleted first, so files of removed pages
            // disappear; otherwise old files stay and matching names are overwritten.
            if (GeneConfiguration.GetInstance().ErasePreviewBeforeGenerating) {
                if (Directory.Exists(output_folder))
                {
                    Directory.Delete(output_folder, true);
                }
            }
            

            Directory.CreateDirectory(output_folder);
            DirectoryInfo source = new DirectoryInfo(template_folder);
            // CopyTo creates missing folders and overwrites existing files throughout the tree.
            source.CopyTo(output_folder, true);
        }
        private void CopyAssets(string assets_folder, string output_folder)
        {
            DirectoryInfo source = new DirectoryInfo(assets_folder);
            source.CopyTo(output_folder, true);
        }

        private void PopulateChildHierarchy(IEnumerable<Page> pages)
        {
            _child_pages = new Dictionary<int, List<Page>>();

            foreach (Page page in pages)
            {
                // A page with no parent is keyed -1.
                int parent_id = page.ParentPageID.HasValue ? page.ParentPageID.GetValueOrDefault() : -1;

                if (!_child_pages.Keys.Contains(parent_id))
                {
                    _child_pages.Add(parent_id, new List<Page>());
                }
                _child_pages[parent_id].Add(page);
            }

        }
        
        //build html
        public void RenderPage(Page page, string html_template_file, string base_url, int current_page_level)
        {
            //don't process the page if out of scope
            if (current_page_level <= GeneConfiguration.GetInstance().MaxLevels)
            {
                
                //check if it's an external url or internal
                if (page.Url.ToString().IndexOf(':') < 0)
                {
                    // A page is rendered only when its level is within MaxLevels and its Url holds
                    // no colon; a colon marks an external link, which appears in menus but gets no
                    // file. The template is reloaded from disk for each page, so fills from one
                    // page never carry over to the next.
                    HtmlDocument html = new HtmlDocument();
                    html.Load(html_template_file);

                    EntitySet<Content> contents = page.Contents;

                    HtmlNode n;
                    // Expects the template to have a title element, since SelectSingleNode returns
                    // null otherwise.
                    HtmlNode title = html.DocumentNode.SelectSingleNode("//title");
                    title.InnerHtml = page.Title;

                    //Last, we do the page content bits
                    foreach (Content content in contents)
                    {

                        //I don't mind what tag ... and yes hard coding is bad.
                        if (content.AttributeToMatch != null)
                        {

                            HtmlNodeCollection nodesFound = html.DocumentNode.SelectNodes("//*[@" + content.AttributeToMatch.ToLower() + "='" + content.ElementMatchCriteria + "']");
                            // SelectNodes returns null, not an empty collection, when nothing
                            // matches.
                            if (nodesFound != null)
                            {
                                foreach (HtmlNode item in nodesFound)
                                {
                                    item.InnerHtml = content.Html;
                                }
                            }

                        }
                        else
                        {
                            n = html.GetElementbyId(content.ElementMatchCriteria);
                            if (n != null)
                            {
                                n.InnerHtml = content.Html;
                            }
                        }

                    }
                    //We now want to do the menus ...
                    foreach (Menu menu_to_process in _website_menus)
                    {
                        // Menus are placed the same way as content blocks. With StartLevel set,
                        // the menu is built from page.Page1 and its Pages; otherwise it starts
                        // from the site's top-level pages. Only whether StartLevel has a value
                        // matters here.
                        if (menu_to_process.AttributeToMatch != null)
                        {
                            HtmlNodeCollection nodesFound = html.DocumentNode.SelectNodes("//*[@" + menu_to_process.AttributeToMatch.ToLower() + "='" + menu_to_process.ElementMatchCriteria + "']");
                            if (nodesFound != null)
                            {
                                foreach (HtmlNode item in nodesFound)
                                {
                                    //if level is set ...
                                    
                                    if (menu_to_process.StartLevel.HasValue)
                                        item.InnerHtml = BuildHtmlMenu(page.Page1, page.ID, menu_to_process.EndLevel, current_page_level, "", page.WebsiteID.Value);
                                    else
                                        item.InnerHtml = BuildHtmlMenu(null, page.ID, menu_to_process.EndLevel, current_page_level, "", page.WebsiteID.Value);
                                }
                            }


                        }
                        else
                        {
                            n = html.GetElementbyId(menu_to_process.ElementMatchCriteria);
                            if (n != null)
                            {
                                if (menu_to_process.StartLevel.HasValue)
                                    n.InnerHtml = BuildHtmlMenu(page.Page1, page.ID, menu_to_process.EndLevel, current_page_level, "", page.WebsiteID.Value);
                                else
                                    n.InnerHtml = BuildHtmlMenu(null, page.ID, menu_to_process.EndLevel, current_page_level, "", page.WebsiteID.Value);
                            }
                        }
                    }

                    //save off the page
                    string filename_to_create = PreviewBasePath + base_url + page.Url;
                    // For a child with base_url "about/" and Url "team.htm", the file is
                    // PreviewBasePath plus "about/team.htm", and FullUrl is stored as
                    // "about/team.htm".
                    string folder_name = PreviewBasePath + base_url;
                    if (!Directory.Exists(folder_name))
                    {
                        Directory.CreateDirectory(folder_name);
                    }
                    
                    page.FullUrl = base_url + page.Url;
                    //replace links to the assets folder.
                    HtmlNode head = html.DocumentNode.SelectSingleNode("//head");
                    // Head and body are passed through UrlHelper.AddLinkToBase before the preview
                    // save, so the editing copy below starts from the already adjusted body.
                    string head_html = UrlHelper.AddLinkToBase(base_url, head.InnerHtml);
                    head.InnerHtml = head_html;


                    HtmlNode body = html.DocumentNode.SelectSingleNode("//body");
                    string body_html = UrlHelper.AddLinkToBase(base_url, body.InnerHtml);
                    body.InnerHtml = body_html;

                    

                    html.Save(filename_to_create);

                    //resave off with the editing headder.
                    filename_to_create = EditingBasePath + base_url + page.Url;
                    folder_name = EditingBasePath + base_url;
                    if (!Directory.Exists(folder_name))
                    {
                        Directory.CreateDirectory(folder_name);
                    }
                    // The image browser URL carries current_page_level so AssetsBrowse can build
                    // asset URLs for this page's depth.
                    string image_browser = UrlHelper.AddPathToRoot("{site_root}Website/AssetsBrowse?Type=Link&levels_to_base=" + current_page_level);
                    string html_to_inject_with_urls_fixed = HtmlToInjectForEditing.Replace("${ELVODOR-URL-IMAGE-BRWSR}", image_browser);

                    // The rendered body replaces ${ELVODOR-PAGE-PREVIEW} in the editing markup,
                    // and this page's content edit data is appended after it. The same document is
                    // saved again, so the editing copy differs from the preview only in its body.
                    body.InnerHtml = UrlHelper.AddPathToRoot(html_to_inject_with_urls_fixed.Replace("${ELVODOR-PAGE-PREVIEW}", body.InnerHtml))
                                        + ContentRendererHelper.AddContentEditsToPage(page.ID, contents);


                    html.Save(filename_to_create);
                    //finally, save off each child
                    string new_base_url = base_url + page.Folder + "/";

                    // Children render one level deeper, under base_url plus page.Folder plus "/",
                    // using the same template file.
                    if (_child_pages.Keys.Contains(page.ID))
                    {
                        List<Page> pages = _child_pages[page.ID];
                        foreach (Page child in pages)
                        {
                            RenderPage(child, WebsiteTemplatePath, new_base_url, current_page_level + 1);
                        }
                    }
               }
            }
            


        }
        
        /// <summary>
        /// Loads the website's menus once; RenderPage fills every one of them on each page.
        /// </summary>
        public void LoadWebsiteMenus(int website_id)
        {
            Repository<Menu> helper_repo = new Repository<Menu>();
            _website_menus = helper_repo.GetAll().Where(menu_rows => menu_rows.WebsiteID == website_id).ToList();
        }


        //we'd actually prefer to work from here back to the page details not the other way.
        public string BuildHtmlMenu(Page base_page, int curr_page_id, int? max_level, int curr_menu_level, string url_prefix, int website_id)
        {
            // Returns a nested ul list of links to base_page's child pages, or to the site's
            // top-level pages when base_page is null; an empty page list yields an empty string.
            // Recursion goes one level deeper under each page while max_level is above
            // curr_menu_level, so a null max_level gives a single flat level.
            List<Page> base_pages = new List<Page>();

            
            if(base_page == null){
                //add all the pages.
                CMSDBDataContext db = new CMSDBDataContext();
                base_pages = (
                        from pages_row in db.Pages
                        where pages_row.ParentPageID == null && pages_row.WebsiteID==website_id
                        orderby pages_row.Position
                        select pages_row
                ).ToList();
                // At top level, the prefix climbs back to the folder root. A page at level 3 gets
                // "../../", matching the two folders it is written under.
                for (int i = 1; i < curr_menu_level; i++)
                {
                    url_prefix += "../";
                }


            }
            else
            {
                base_pages = base_page.Pages.ToList();
            }

            StringBuilder sb = new StringBuilder();
            bool li_opened = false;
            foreach (Page page in base_pages)
            {
                if (!li_opened)
                {
                    sb.AppendLine("<ul>");
                    li_opened = true;
                }
                // The link for the page being rendered gets class "sel".
                if (curr_page_id == page.ID)
                {
                    sb.Append("<li><A class=\"sel\" href=\"");
                }
                else
                {
                    sb.Append("<li><A href=\"");
                }
                //check if external url
                if (page.Url.ToString().IndexOf(':') < 0)
                {
                    sb.Append(url_prefix + page.Url);
                }
                else
                {
                    sb.Append(page.Url);
                    sb.Append("\" target=\"_blank");
                }
                sb.AppendLine( "\" ><SPAN></SPAN>");
                sb.AppendLine(page.Title);
                sb.AppendLine("</A>");
                if ((max_level != null) && (max_level > curr_menu_level))
                {
                    string new_url_prefix = url_prefix;
                    // Child links add the page's Folder, matching the folder RenderPage writes
                    // children into.
                    if(page.Folder != null)
                        new_url_prefix += page.Folder + "/";
                        
                    sb.AppendLine(BuildHtmlMenu(page, curr_page_id, max_level, curr_menu_level + 1, new_url_prefix, website_id));
                }
                sb.AppendLine("</LI>");
            }
            if (li_opened)
            {
                sb.AppendLine("</ul>");
                li_opened = false;
            }
            return sb.ToString();
        }
        public void PublishWebsite()
        {
            RenderWebsite();
            // When StringUtils.IsBlank reports the production path blank, output stays only in the
            // preview and editing folders; otherwise the preview folder is copied over the
            // production path.
            if (BulletOnRails4NET.StringUtils.IsBlank(WebsiteProductionPath))
            {
            }
            else
            {
                if (!Directory.Exists(WebsiteProductionPath))
                {
                    Directory.CreateDirectory(WebsiteProductionPath);
                }
                DirectoryInfo source = new DirectoryInfo(PreviewBasePath);
                source.CopyTo(WebsiteProductionPath, true);
            }
        }
        
    }
}
