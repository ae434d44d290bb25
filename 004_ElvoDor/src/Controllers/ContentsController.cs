/*
 * Serves signed-in users' requests about page content blocks. The three POST overrides pass form
 * data unchanged to the scaffold base actions, with ASP.NET request validation turned off so HTML
 * markup in the form reaches them. ContentsForPage returns a page's content rows as JSON, but only
 * when the page belongs to the user's own website.
 */
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using BulletOnRails4NET.Controllers;
using ElvoDor.Models.physical;
using System.Data.Linq;
using ElvoDor.Models.logical;
using Suteki.Common.Repositories;

namespace ElvoDor.Controllers
{
    [Authorize]
    public class ContentsController : ScaffoldController<Content>
    {
        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateInput(false)]
        public override ActionResult Create(FormCollection formValues)
        {
            return base.Create(formValues);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateInput(false)]
        public override JsonResult Edit(int id, FormCollection formValues)
        {
            return base.Edit(id, formValues);
        }
        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateInput(false)]
        public override ActionResult EditMultiple(FormCollection formValues)
        {
            return base.EditMultiple(formValues);
        }
        public ActionResult ContentsForPage(int id)
        {
            Repository<Content> contentRepo = new Repository<Content>();
            // SingleOrDefault gives null when no user has this login name and throws if more than
            // one does.
            Usr current_user = new Repository<Usr>().GetAll().Where(u => u.Username == User.Identity.Name).SingleOrDefault();
            Page page = new Repository<Page>().GetById(id);
            // Only the pages of the user's own website.
            if (current_user == null || page == null || current_user.WebsiteID == null || page.WebsiteID != current_user.WebsiteID)
                return HttpNotFound();

            // Each matching Content row is wrapped in a ContentEdit before serialization; a page
            // with no content rows yields an empty JSON array.
            var contentData = contentRepo.GetAll().Where(data_rows => data_rows.PageID == id).Select(data_rows => new ContentEdit(data_rows));

            return Json(contentData, JsonRequestBehavior.AllowGet);

        }
    }
}
