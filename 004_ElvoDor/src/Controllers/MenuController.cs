using System.Web;
using System.Web.Mvc;

using Spring.Context;
using Spring.Context.Support;

using BulletOnRails4NET.Controllers;
using BulletOnRails4NET.HelperClasses.QueryObject;
using BulletOnRails4NET.Routers;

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
