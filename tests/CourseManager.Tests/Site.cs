using System;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Helpers;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Xunit;

namespace CourseManager.Tests
{
    /// <summary>
    /// Runs the controllers as the site runs them: inside the web application rooted at
    /// CourseManager.WebUI, whose Web.config gives the Domain settings and the sign-in stand-in's
    /// users, with a request under way. Mono reads an application's Web.config only for a hosted
    /// application, and its settings provider only through the current request.
    /// </summary>
    internal static class Site
    {
        public static void Request(string pPage)
        {
            AppDomain domain = AppDomain.CurrentDomain;
            domain.SetData(".appPath", Path.GetFullPath(Path.Combine(domain.BaseDirectory, "../../../../../CourseManager.WebUI/")));
            domain.SetData(".appVPath", "/");
            domain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest(pPage, "", new StringWriter()));
        }

        /// <summary>
        /// Sends pData to pAction through MVC's own action invoker, as the site does: as the query
        /// string of a GET or the form of a POST, from the signed-in user pUser, or from a visitor who
        /// is not signed in when pUser is empty, with or without a valid anti-forgery token. A
        /// request that fails the anti-forgery check ends there, as in the site.
        /// </summary>
        public static void Invoke(Controller pController, string pAction, string pVerb, string pUser, string pData, bool pToken)
        {
            string cookie = "", form = "";
            if (pToken)
            {
                SetContext(new FormRequest(pAction, pVerb, "", ""), pUser);
                AntiForgery.GetTokens(null, out cookie, out form);
                cookie = AntiForgeryConfig.CookieName + "=" + cookie;
                pData += "&__RequestVerificationToken=" + HttpUtility.UrlEncode(form);
            }
            SetContext(new FormRequest(pAction, pVerb, pData, cookie), pUser);
            RouteData route = new RouteData();
            route.Values["action"] = pAction;
            pController.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), route, pController);
            try
            {
                pController.ActionInvoker.InvokeAction(pController.ControllerContext, pAction);
            }
            catch (HttpAntiForgeryException)
            {
            }
        }

        private static void SetContext(FormRequest pRequest, string pUser)
        {
            HttpContext.Current = new HttpContext(pRequest);
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(pUser), new string[0]);
        }

        private class FormRequest : SimpleWorkerRequest
        {
            private readonly string verb;
            private readonly byte[] body;
            private readonly string cookie;

            public FormRequest(string pPage, string pVerb, string pData, string pCookie)
                : base(pPage, pVerb == "GET" ? pData : "", new StringWriter())
            {
                verb = pVerb;
                body = Encoding.UTF8.GetBytes(pVerb == "GET" ? "" : pData);
                cookie = pCookie;
            }

            public override string GetHttpVerbName()
            {
                return verb;
            }

            public override string GetKnownRequestHeader(int pIndex)
            {
                if (pIndex == HeaderContentType)
                {
                    return "application/x-www-form-urlencoded";
                }
                if (pIndex == HeaderCookie)
                {
                    return cookie;
                }
                return pIndex == HeaderContentLength ? body.Length.ToString() : base.GetKnownRequestHeader(pIndex);
            }

            public override byte[] GetPreloadedEntityBody()
            {
                return body;
            }

            public override bool IsEntireEntityBodyIsPreloaded()
            {
                return true;
            }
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
