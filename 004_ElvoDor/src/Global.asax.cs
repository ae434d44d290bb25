/*
 * Registers the routes and, at application start, builds the Spring XML context under the site's
 * configuration folder and installs its geneConfiguration object as the GeneConfiguration
 * instance.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ElvoDor.Models.logical.configuration;
using Spring.Context;
using Spring.Context.Support;

namespace ElvoDor
{
    public class MvcApplication : HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // Answered by HtmlHttpHandler, which Web.config registers for the preview folder.
            routes.IgnoreRoute("preview/{*pathInfo}");
            // Missing segments take the defaults: "/" goes to Board of WebsiteController, and
            // "/Page/Edit/5" to Edit of PageController with id 5.
            routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Website", action = "Board", id = UrlParameter.Optional });
        }

        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
            IApplicationContext context = new XmlApplicationContext(Server.MapPath("~/configuration/applicationContext.XML"));
            GeneConfiguration.SetInstance((GeneConfiguration)context.GetObject("geneConfiguration"));
        }
    }
}
