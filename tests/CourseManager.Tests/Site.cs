using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using Xunit;

namespace CourseManager.Tests
{
    /// <summary>
    /// Runs the controllers as the site runs them: inside the web application rooted at
    /// 002_CourseManagerWebUI, whose Web.config gives the Domain settings and the sign-in stand-in's
    /// users, with a request under way. Mono reads an application's Web.config only for a hosted
    /// application, and its settings provider only through the current request.
    /// </summary>
    internal static class Site
    {
        public static void Request(string pPage)
        {
            AppDomain domain = AppDomain.CurrentDomain;
            domain.SetData(".appPath", Path.GetFullPath(Path.Combine(domain.BaseDirectory, "../../../../../002_CourseManagerWebUI/")));
            domain.SetData(".appVPath", "/");
            domain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest(pPage, "", new StringWriter()));
        }

        public static T Model<T>(ActionResult pResult)
        {
            return (T)Assert.IsType<ViewResult>(pResult).Model;
        }

        public static string Unique(string pPrefix)
        {
            return pPrefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
