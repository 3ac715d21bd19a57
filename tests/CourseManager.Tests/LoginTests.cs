/*
 * Checks LoginController's sign-in and sign-out: the route each redirect goes to and the
 * forms-authentication cookie left on the current response. The assembly attribute turns off
 * parallel runs across test classes. Every class's constructor replaces the shared
 * HttpContext.Current and domain data.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using CourseManager.WebUI.Controllers;
using CourseManager.WebUI.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CourseManager.Tests
{
    public class LoginTests
    {
        public LoginTests()
        {
            // A new request per test gives an empty response, so a cookie set in one test is not
            // seen by the next.
            Site.Request("Login/Index");
        }

        [Fact]
        public void ListedUserIsSentToGetCourseWithTheAuthCookie()
        {
            ActionResult result = new LoginController().Index(new LoginModel { UserName = "admin", Password = "admin123" });

            RedirectToRouteResult redirect = Assert.IsType<RedirectToRouteResult>(result);
            Assert.Equal("GetCourse", redirect.RouteValues["action"]);
            Assert.Equal("Course", redirect.RouteValues["controller"]);
            Assert.NotEmpty(HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Value);
        }

        [Fact]
        public void WrongPasswordStaysWithTheModelError()
        {
            LoginController controller = new LoginController();

            ActionResult result = controller.Index(new LoginModel { UserName = "admin", Password = "wrong" });

            Assert.IsType<ViewResult>(result);
            // The error sits under the key "Username or Password incorrect", not under a field
            // name.
            Assert.Equal("The username or password provided was incorrect", controller.ModelState["Username or Password incorrect"].Errors[0].ErrorMessage);
            Assert.DoesNotContain(FormsAuthentication.FormsCookieName, HttpContext.Current.Response.Cookies.AllKeys);
        }

        [Fact]
        public void LogOutClearsTheCookieAndReturnsToTheSignInPage()
        {
            RedirectToRouteResult redirect = Assert.IsType<RedirectToRouteResult>(new LoginController().LogOut());

            Assert.Equal("Index", redirect.RouteValues["action"]);
            Assert.Equal("Login", redirect.RouteValues["controller"]);
            // The cookie is there but empty; that is how sign-out overwrites the browser's copy.
            Assert.Empty(HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Value);
        }
    }
}
