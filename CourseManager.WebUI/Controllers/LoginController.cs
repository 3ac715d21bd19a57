/*
 * Signs users in by passing their credentials to LDAPManager.LogUser, and on success issues a
 * forms authentication cookie that the Authorize attributes on other controllers rely on. LogOut
 * clears that cookie and goes back to the login page.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

using CourseManager.WebUI.ViewModels;
using LDAP_Manager;

namespace CourseManager.WebUI.Controllers
{
    public class LoginController : Controller
    {
        //
        // GET: /Login/
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Index(LoginModel pCredentials)
        {
            // IsValid is false when the Required fields of LoginModel are blank, and then no
            // directory call is made.
            if (ModelState.IsValid)
            {
                LDAPManager MC = new LDAPManager();
                ADUser Employee = MC.LogUser(pCredentials.UserName, pCredentials.Password);

                if (Employee != null)
                {
                    // The cookie's user name is first and last name joined by a space;
                    // SavePassword true makes the cookie persistent.
                    FormsAuthentication.SetAuthCookie(Employee.FirstName + ' ' + Employee.LastName, pCredentials.SavePassword);
                    // Employee is passed as route values, so its public properties are added to
                    // the redirect URL.
                    return RedirectToAction("GetCourse", "Course", Employee);
                }
                else
                {
                    // The key is not a field name, so the message shows in a validation summary
                    // rather than next to a field.
                    ModelState.AddModelError("Username or Password incorrect", "The username or password provided was incorrect");
                    return View();
                }
            }
            else
            {
                return View();
            }
        }

        public ActionResult LogOut()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("Index", "Login");
        }
    }
}
