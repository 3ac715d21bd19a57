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
        private InstructorRepository SR;
        
        [HttpGet]
        public ActionResult GetInstructor()
        {
            return View();
        }

        [HttpPost]
        public ActionResult GetInstructor(FormCollection pName)
        {
            SR = new InstructorRepository();
            if (pName["Name"].Trim().Length == 0)
            {
                ModelState.AddModelError("Name", "Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            IEnumerable<Instructor> L = SR.GetInstructorByName(pName["Name"].ToString());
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
            Instructor S = new Instructor();
            SR = new InstructorRepository();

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

            S.Name = pInstructor["Name"].ToString();
            S.LastName = pInstructor["LastName"].ToString();
            S.Telephone = pInstructor["Telephone"].ToString();
            S.Cellphone = pInstructor["Cellphone"].ToString();
            S.Email = pInstructor["Email"].ToString();
            S.Address = pInstructor["Address"].ToString();            

            SR.AddInstructor(S);

            return View();
        }

        [HttpPost]
        [Authorize]
        [ValidateAntiForgeryToken]
        public bool DeleteInstructor(int pId)
        {
            SR = new InstructorRepository();
            SR.DeleteInstructor(pId);
   
            return true;
        }
    }
}
