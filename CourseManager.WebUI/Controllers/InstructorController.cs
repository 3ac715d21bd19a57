/*
 * Handles instructor search by name, creation and deletion by turning posted form fields into
 * calls on an instructor repository. Search and creation check required fields in a fixed order
 * and redisplay the form with one error on the first empty field. Deletion requires a signed-in
 * user and an anti-forgery token, and replies with true.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Collections;

using CourseManager.Domain.Entities;
using CourseManager.Domain.Repositories;

namespace CourseManager.WebUI.Controllers
{
    public class InstructorController : Controller
    {
        //
        // GET: /Instructor/
        private InstructorRepository IR;
        
        [HttpGet]
        public ActionResult GetInstructor()
        {
            return View();
        }

        [HttpPost]
        public ActionResult GetInstructor(FormCollection pName)
        {
            IR = new InstructorRepository();
            if (pName["Name"].Trim().Length == 0)
            {
                ModelState.AddModelError("Name", "Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            // Only reached with a non-blank name; the repository's matches become the view model.
            IEnumerable<Instructor> L = IR.GetInstructorByName(pName["Name"].ToString());
            return View(L);
        }
        
        [HttpGet]
        public ActionResult AddInstructor()
        {
            return View();
        }

        [HttpPost]
        [Authorize]
        public ActionResult AddInstructor(FormCollection pInstructor)
        {
            Instructor I = new Instructor();
            IR = new InstructorRepository();

            // The order is Name, LastName, Telephone, Cellphone, Email, Address; only the first
            // empty one is reported, and contents are stored as posted with no format check.
            if (pInstructor["Name"].Trim().Length == 0)
            {
                ModelState.AddModelError("Name","Requerido");
                return View();
            }

            if (pInstructor["LastName"].Trim().Length == 0)
            {
                ModelState.AddModelError("LastName", "Requerido");
                return View();
            }

            if (pInstructor["Telephone"].Trim().Length == 0)
            {
                ModelState.AddModelError("Telephone", "Requerido");
                return View();
            }

            if (pInstructor["Cellphone"].Trim().Length == 0)
            {
                ModelState.AddModelError("Cellphone", "Requerido");
                return View();
            }

            if (pInstructor["Email"].Trim().Length == 0)
            {
                ModelState.AddModelError("Email", "Requerido");
                return View();
            }

            if (pInstructor["Address"].Trim().Length == 0)
            {
                ModelState.AddModelError("Address", "Requerido");  
                return View();
            }

            I.Name = pInstructor["Name"].ToString();
            I.LastName = pInstructor["LastName"].ToString();
            I.Telephone = pInstructor["Telephone"].ToString();
            I.Cellphone = pInstructor["Cellphone"].ToString();
            I.Email = pInstructor["Email"].ToString();
            I.Address = pInstructor["Address"].ToString();            

            // After saving, the empty form is returned so another instructor can be entered.
            IR.AddInstructor(I);

            return View();
        }

        [HttpPost]
        [Authorize]
        [ValidateAntiForgeryToken]
        public bool DeleteInstructor(int pId)
        {
            IR = new InstructorRepository();
            IR.DeleteInstructor(pId);
   
            // Returns true once DeleteInstructor returns; a failure surfaces as an exception.
            return true;
        }
    }
}
