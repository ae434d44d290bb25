/*
 * Serves the Menu model through the actions inherited from ScaffoldController<Menu>, for signed-in
 * users only, and adds no behaviour of its own.
 */
using System.Web;
using System.Web.Mvc;

using Spring.Context;
using Spring.Context.Support;

using BulletOnRails4NET.Controllers;

using ElvoDor.Models.physical;
using ElvoDor.Models.logical;

namespace ElvoDor.Controllers
{
    [Authorize]
    public class MenuController : ScaffoldController<Menu>
    {
        public MenuController()
        {
        }
    }
}
