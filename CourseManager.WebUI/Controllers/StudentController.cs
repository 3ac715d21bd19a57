/*
 * Handles student lookup by id, name, interest and position, plus creation, update and deletion,
 * through a student repository built inside each action. Search and create actions check required
 * form fields in order and redisplay the form with one error on the first empty field. Create,
 * update and delete require a signed-in user, and delete also needs an anti-forgery token.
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
    public class StudentController : Controller
    {
        //
        // GET: /Student/

        private Student Student;
        /// <summary>
        /// Set to a new repository at the start of each action that uses it, so it carries nothing
        /// between calls.
        /// </summary>
        private StudentRepository SR;

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        
        /// <summary>
        /// No verb attribute, so any request with a pId value reaches it; the found student is
        /// stored in the Student field and used as the view model.
        /// </summary>
        public ActionResult GetStudent(int pId)
        {
            SR = new StudentRepository();

            Student = SR.GetStudent(pId);
            
            return View(Student);
        }

        [HttpGet]
        public ActionResult GetStudentByName()
        {
            return View();
        }

        public ActionResult GetStudentByName(FormCollection pName)
        {
            // Without HttpPost on this overload, the parameterless GET version is the only one
            // marked for GET.
            if (pName["StudentName"].Trim().Length == 0)
            {
                ModelState.AddModelError("StudentName","Requerido");
                return View();
            }

            SR = new StudentRepository();

            // The string overload of GetStudent searches by name, unlike the int overload used by
            // GetStudent(int).
            IEnumerable<Student> L = SR.GetStudent(pName["StudentName"].ToString());

            return View(L);
        }

        [HttpGet]
        public ActionResult GetStudentByInterest()
        {
            return View();
        }

        public ActionResult GetStudentByInterest(FormCollection pInterest)
        {
            if (pInterest["Interest"].Trim().Length == 0)
            {
                ModelState.AddModelError("Interest", "Requerido");
                return View();
            }
            SR = new StudentRepository();

            // Only reached with non-blank interest text; matches become the view model.
            IEnumerable<Student> L = SR.GetStudentByInterest(pInterest["Interest"].ToString());

            return View(L);
        }

        [HttpGet]
        public ActionResult GetStudentByPosition()
        {
            return View();
        }

        [HttpPost]
        public ActionResult GetStudentByPosition(FormCollection pPosition)
        {
            if (pPosition["Position"].Trim().Length == 0)
            {
                ModelState.AddModelError("Position", "Requerido");
                return View();
            }
            SR = new StudentRepository();

            // Passed as posted; the check above only ensures it is not blank.
            IEnumerable<Student> L = SR.GetStudentByPosition(pPosition["Position"]);

            return View(L);
        }

        [HttpGet]
        public ActionResult AddStudent()
        {
            return View();
        }

        [HttpPost]
        [Authorize]
        public ActionResult AddStudent(FormCollection pStudent)
        {
            SR = new StudentRepository();
            Student S = new Student();

            // Eight fields are checked in order: Name, LastName, Telephone, Cellphone, Email,
            // Address, Position, Interest. Only the first empty one is reported.
            if (pStudent["Name"].Trim().Length == 0)
            {
                ModelState.AddModelError("Name","Requerido");
                return View();
            }

            if (pStudent["LastName"].Trim().Length == 0)
            {
                ModelState.AddModelError("LastName", "Requerido");
                return View();
            }

            if (pStudent["Telephone"].Trim().Length == 0)
            {
                ModelState.AddModelError("Telephone", "Requerido");
                return View();
            }

            if (pStudent["Cellphone"].Trim().Length == 0)
            {
                ModelState.AddModelError("Cellphone", "Requerido");
                return View();
            }

            if (pStudent["Email"].Trim().Length == 0)
            {
                ModelState.AddModelError("Email", "Requerido");
                return View();
            }

            if (pStudent["Address"].Trim().Length == 0)
            {
                ModelState.AddModelError("Address", "Requerido");
                return View();
            }

            if (pStudent["Position"].Trim().Length == 0)
            {
                ModelState.AddModelError("Position", "Requerido");
                return View();
            }

            if (pStudent["Interest"].Trim().Length == 0)
            {
                ModelState.AddModelError("Interest", "Requerido");
                return View();
            }

            // Copying starts only after all eight checks pass; the copy order differs from the
            // check order, which has no effect.
            S.Name = pStudent["Name"].ToString();
            S.LastName = pStudent["LastName"].ToString();
            S.Cellphone = pStudent["Cellphone"].ToString();
            S.Email = pStudent["Email"].ToString();
            S.Address = pStudent["Address"].ToString();
            S.Telephone = pStudent["Telephone"].ToString();
            S.Interest = pStudent["Interest"].ToString();
            S.Position = pStudent["Position"].ToString();

            // After saving, the empty form is returned for the next entry.
            SR.AddStudent(S);

            return View();
        }

        [HttpPost]
        [Authorize]
        [ValidateAntiForgeryToken]
        public bool DeleteStudent(int pId)
        {
            SR = new StudentRepository();
            SR.DeleteStudent(pId);
   
            // Returns true once DeleteStudent returns; a repository failure surfaces as an
            // exception.
            return true;
        }

        [HttpPost]
        [Authorize]
        public ActionResult UpdateCourse(Student pStudent)
        {
            SR = new StudentRepository();
            SR.UpdateStudent(pStudent);

            return View();
        }


    }
}
