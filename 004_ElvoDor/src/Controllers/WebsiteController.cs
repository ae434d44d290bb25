/*
 * Drives the signed-in user's site editor. Each action resolves the user's website through
 * GetUserWebsite, which feeds GetWebsite. GetWebsite builds a logical Website holding physical
 * server paths for that site's assets, preview, editing and template folders. EditPage renders the
 * whole site before redirecting into the editing copy, PublishWebsite renders and then copies to
 * production, and AssetsBrowse lists the asset files for the editor's file browser.
 */
using System.Linq;
using System.Web.Mvc;
using ElvoDor.Models;
using BulletOnRails4NET.Controllers;
using ElvoDor.Models.physical;
using Suteki.Common.Repositories;
using ElvoDor.Models.logical;
using System.Security.Principal;
using ElvoDor.Models.View;
using ElvoDor.Models.Helpers;
namespace ElvoDor.Controllers {
    [Authorize]
    public class WebsiteController : ScaffoldController<ElvoDor.Models.physical.Website>
    {
        //the default view of the site.
        public ActionResult Board()
        {
            return View();
        }
        public ActionResult MenuEdit()
        {
            return View();
        }
        public JsonResult GetPages()
        {
            WebsiteListViewModel website_list = new WebsiteListViewModel(GetUserWebsite().WebsiteID);
            return Json(website_list, JsonRequestBehavior.AllowGet);

        }

        /// <summary>
        /// Each folder is mapped per website ID through Server.MapPath; for website 7, preview
        /// output goes to the mapped form of the site root plus "preview/7/". The template path
        /// joins the row's TemplateFolder and TemplateMainFile.
        /// </summary>
        private Models.logical.Website GetWebsite(int website_id)
        {
            Repository<ElvoDor.Models.physical.Website> db_website = new Repository<ElvoDor.Models.physical.Website>();


            ElvoDor.Models.physical.Website db_websiteInfo = db_website.GetById(website_id);
            Models.logical.Website website = new Models.logical.Website {
                AssetsBasePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "assets/" + db_websiteInfo.ID + "/"),  
                PreviewBasePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "preview/" + db_websiteInfo.ID + "/"),  
                EditingBasePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "editing/" + db_websiteInfo.ID + "/"),  
                InjectCodeFilePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/EditCodeToInject.htm"),
                WebsiteTemplatePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/" + db_websiteInfo.TemplateFolder + "/" + db_websiteInfo.TemplateMainFile),
                WebsiteTemplateFolder = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/" + db_websiteInfo.TemplateFolder + "/"),
                WebsiteID = db_websiteInfo.ID,
                WebsiteProductionPath = db_websiteInfo.ProductionFilePath

            };
            

            return website;
        }

        /// <summary>
        /// Renders every page of the user's site first, so the redirect target exists; the URL is
        /// the site root, "editing/", the website ID and the page's URL.
        /// </summary>
        public ActionResult EditPage(int id)
        {
            
            Models.logical.Website website = GetUserWebsite();
            website.RenderWebsite();

            return Redirect(
                PathResolver.GetSiteRoot() + "editing/" + website.WebsiteID + "/" + 
                Models.logical.PageEdit.GetURLFromPageID(id));
        }

        /// <summary>
        /// Expects the signed-in user to exist and to have a website; .Value on a null WebsiteID
        /// throws InvalidOperationException.
        /// </summary>
        private Models.logical.Website GetUserWebsite()
        {
            Repository<Usr> user_repo = new Repository<Usr>();
            Usr current_user = user_repo.GetAll().Where(u => u.Username == User.Identity.Name).SingleOrDefault<Usr>();
            return GetWebsite(current_user.WebsiteID.Value);
        }
        public ActionResult PublishWebsite()
        {
            
            Models.logical.Website website = GetUserWebsite();

            // Re-renders the site and copies the preview output to the production path when one is
            // set.
            website.PublishWebsite();
            return View(website);
        }
        public ActionResult AssetsBrowse(string type, int levels_to_base)
        {
            //this is the CKEDITORS file webpage 
            AssetsBrowseViewModel abvm = new AssetsBrowseViewModel();
            Models.logical.Website website = GetUserWebsite();
            // asset_path is passed both as the text to replace and as the starting folder, so each
            // file's absolute path becomes UrlPrefixToBase followed by its path inside the assets
            // folder.
            string asset_path = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "assets/" + website.WebsiteID + "/");
            // RenderPage puts the rendered page's level into the browser URL as levels_to_base, so
            // the prefix is built for that page's depth.
            abvm.UrlPrefixToBase = Models.Helpers.UrlHelper.GetPrefixRelativeToBase(levels_to_base);
            //only scans 11 subdirectories deep
            abvm.GetAssets(abvm.UrlPrefixToBase, asset_path, asset_path, 0, 11);
            return View(abvm);
        }
    }

}
