/*
 * Serves course search, detail, create, update and delete pages by reading posted form fields,
 * checking them and handing them to a course repository. GET actions only render empty forms. POST
 * actions check one field at a time and return the same view with a single error on the first
 * failure. The create form also needs an instructor list, which GetInstructor builds from the
 * instructor repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;  
using CourseManager.Domain.Entities;
using CourseManager.Domain.Repositories;

namespace CourseManager.WebUI.Controllers
{
    public class CourseController : Controller
    {
        //
        // GET: /Course/
        private CourseRepository CR;

        [HttpGet]
        public ActionResult GetCourseByName()
        {

            return View();
        }

        [HttpGet]
        public ActionResult GetCourse()
        {

            return View();
        }


        [HttpPost]
        public ActionResult GetCourse(FormCollection pId)
        {
            // Blank or non-numeric input is rejected before any repository is made. TryParse with
            // default styles accepts surrounding spaces, so " 12 " passes and Convert.ToInt32
            // below gives 12, while "12a" stops here.
            if (pId["CourseId"].Trim().Length == 0 || !int.TryParse(pId["CourseId"], out _))
            {
                ModelState.AddModelError("CourseId", "Requerido");
                return View();
            }
             CR = new CourseRepository();

            // Convert.ToInt32 cannot fail on a value that passed TryParse above; the repository
            // result becomes the view model.
            IEnumerable<Course> L = CR.getCourse(Convert.ToInt32(pId["CourseId"]));

            return View(L);
        }

        [HttpPost]
        public ActionResult GetCourseByName(FormCollection pName)
        {
            if (pName["CourseName"].Trim().Length == 0)
            {
                ModelState.AddModelError("CourseName", "Requerido");
                return View();
            }
            CR = new CourseRepository();

            // The string overload of getCourse searches by name, unlike the int overload used for
            // the id search.
            IEnumerable<Course> L = CR.getCourse(Convert.ToString(pName["CourseName"]));

            return View(L);
        }

        [HttpGet]
        public ActionResult CourseDetails(int pId)
        {
            CourseRepository CR = new CourseRepository();

            // pId is bound from a request value named pId; the default route's {id} segment does
            // not fill it because the names differ.
            Course C = CR.getCourseById(pId);

            return View(C); 
        }

        [HttpGet]
        public ActionResult AddCourse()
        {
            // The create view reads its instructor drop-down from ViewData, so every return of
            // this view, including each POST failure path, sets it again.
            ViewData["InstructorList"] = GetInstructor();
            
            return View();
        }

        [HttpPost]
        [Authorize]
        public ActionResult AddCourse(FormCollection pCourse)
        {
            CR = new CourseRepository();
            Course C = new Course();
            
            // Checks run in a fixed order and stop at the first failure, so a form missing both
            // Name and Duration reports only Name.
            if (pCourse["Name"].Trim().Length == 0)
            {
                ModelState.AddModelError("Name", "Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            if (pCourse["Duration"].Trim().Length == 0 || !int.TryParse(pCourse["Duration"], out _))
            {
                ModelState.AddModelError("Duration","Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            // DateTime.TryParse and the later Convert.ToDateTime both use the current culture, so
            // a date accepted here converts the same way below.
            if (pCourse["StartDate"].Trim().Length == 0 || !DateTime.TryParse(pCourse["StartDate"], out _))
            {
                ModelState.AddModelError("StartDate","Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            if (pCourse["EndDate"].Trim().Length == 0 || !DateTime.TryParse(pCourse["EndDate"], out _))
            {
                ModelState.AddModelError("EndDate","Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            // Instructor carries the selected option's Value, which GetInstructor sets to the
            // instructor Id as text.
            if (pCourse["Instructor"].Trim().Length == 0)
            {
                ModelState.AddModelError("Instructor","Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            if (pCourse["Description"].Trim().Length == 0)
            {
                ModelState.AddModelError("Description", "Requerido");
                ViewData["InstructorList"] = GetInstructor();
                return View();
            }
            // Reached only after all six fields passed their checks.
            C.Name = pCourse["Name"].ToString();
            C.Description = pCourse["Description"].ToString();
            C.Duration = Convert.ToInt32(pCourse["Duration"]);
            C.StartDate = Convert.ToDateTime(pCourse["StartDate"]);
            C.EndDate = Convert.ToDateTime(pCourse["EndDate"]);
            C.InstructorId = Convert.ToInt32(pCourse["Instructor"]);
            
            // The same view is returned after saving, so the drop-down must be filled again.
            ViewData["InstructorList"] = GetInstructor();

            // After saving, the form is shown again with no model.
            CR.AddCourse(C);
            return View();
        }

        [Authorize]
        public ActionResult UpdateCourse(FormCollection pCourse)
        {
            CR = new CourseRepository();
            Course C = new Course();
            // Id selects which existing course the repository updates; the other fields are
            // converted directly from the form.
            C.Id = Convert.ToInt32(pCourse["Id"]);
            C.Name = pCourse["Name"].ToString();
            C.Description = pCourse["Description"].ToString();
            C.Duration = Convert.ToInt32(pCourse["Duration"]);
            C.StartDate = Convert.ToDateTime(pCourse["StartDate"]);
            C.EndDate = Convert.ToDateTime(pCourse["EndDate"]);
            C.InstructorId = Convert.ToInt32(pCourse["Instructor"]);

            CR.UpdateCourse(C);
            return View();
        }

        [HttpPost]
        [Authorize]
        [ValidateAntiForgeryToken]
        public bool DeleteCourse(int pId)
        {
            CR = new CourseRepository();
            CR.DeleteCourse(pId);

            // Returns true once DeleteCourse returns; an exception from the repository surfaces
            // instead.
            return true;
        }

        /// <summary>
        /// Maps each instructor to a drop-down option whose text is the Name and whose value is the
        /// Id as text.
        /// </summary>
        private List<SelectListItem> GetInstructor()
        {
            InstructorRepository R = new InstructorRepository();
            List<SelectListItem> items = R.GetInstructor().Select(I => new SelectListItem
            {
                Text = I.Name,
                Value = I.Id.ToString()
            }).ToList<SelectListItem>();

            return items;
        }
    }
}
