/*
 * Adds courses and instructors through their controllers and reads them back through the
 * repositories or through another action's view model. Each test gets a fresh request from its
 * constructor, so the controllers run inside the web application with its settings. Site.Unique
 * names keep tests apart in the shared database, since lookups end in Single. Most tests first
 * send a request through Site.Invoke without a signed-in user, without an anti-forgery token, or
 * without both, and check that no data changed. They then call the action method directly, which
 * skips MVC's filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CourseManager.Domain.Entities;
using CourseManager.Domain.Repositories;
using CourseManager.WebUI.Controllers;
using Xunit;

namespace CourseManager.Tests
{
    public class CourseAndInstructorTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts on its own HttpContext
        /// for Course/GetCourse.
        /// </summary>
        public CourseAndInstructorTests()
        {
            Site.Request("Course/GetCourse");
        }

        private static Instructor AddInstructor(string pName)
        {
            new InstructorController().AddInstructor(new FormCollection { { "Name", pName }, { "LastName", "O'Brien" }, { "Telephone", "111" },
                { "Cellphone", "222" }, { "Email", "i@example.org" }, { "Address", "Street 1" } });
            return new InstructorRepository().GetInstructorByName(pName).Single();
        }

        /// <summary>
        /// Duration "40" and EndDate "2027-03-10" come back as 40 and 10 March 2027 in
        /// AddedCourseIsFoundByIdAndByName. The instructor goes in as its id's string.
        /// </summary>
        private static Course AddCourse(string pName, int pInstructorId)
        {
            new CourseController().AddCourse(new FormCollection { { "Name", pName }, { "Description", "About it" }, { "Duration", "40" },
                { "StartDate", "2027-01-10" }, { "EndDate", "2027-03-10" }, { "Instructor", pInstructorId.ToString() } });
            return new CourseRepository().getCourse(pName).Single();
        }

        [Fact]
        public void AddedInstructorIsFoundByName()
        {
            // Gives, for example, "Ann'" plus eight hex digits, so the name carries an apostrophe
            // that the search must match as stored.
            string name = Site.Unique("Ann'");
            // An anonymous POST without a token; the Empty check expects the action never to have
            // run.
            Site.Invoke(new InstructorController(), "AddInstructor", "POST", "", "Name=" + name + "&LastName=L&Telephone=1&Cellphone=2&Email=e&Address=a", false);
            Assert.Empty(new InstructorRepository().GetInstructorByName(name));
            AddInstructor(name);

            // GetInstructor's model is a list of instructors; Single requires the search to match
            // only the new one.
            Instructor found = Site.Model<IEnumerable<Instructor>>(new InstructorController().GetInstructor(new FormCollection { { "Name", name } })).Single();

            Assert.Equal("O'Brien", found.LastName);
            Assert.Equal("i@example.org", found.Email);
        }

        [Fact]
        public void DeletedInstructorIsGone()
        {
            string name = Site.Unique("Del");
            Instructor instructor = AddInstructor(name);
            // The first request carries a token but no user, the second the admin user but no
            // token; the check below expects neither to delete.
            Site.Invoke(new InstructorController(), "DeleteInstructor", "POST", "", "pId=" + instructor.Id, true);
            Site.Invoke(new InstructorController(), "DeleteInstructor", "POST", "admin", "pId=" + instructor.Id, false);
            Assert.NotEmpty(new InstructorRepository().GetInstructorByName(name));

            // Called directly, the action is expected to report the delete with true.
            Assert.True(new InstructorController().DeleteInstructor(instructor.Id));

            Assert.Empty(new InstructorRepository().GetInstructorByName(name));
        }

        [Fact]
        public void UpdatedInstructorIsInTheInstructorList()
        {
            Instructor instructor = AddInstructor(Site.Unique("Upd"));
            instructor.Name = Site.Unique("New");
            instructor.LastName = "Smith";
            // The chained assignment sets all four contact fields to "x".
            instructor.Telephone = instructor.Cellphone = instructor.Email = instructor.Address = "x";

            new InstructorRepository().UpdateInstructor(instructor);

            // Same Id with the new name shows that the row was changed in place rather than added.
            Assert.Contains(new InstructorRepository().GetInstructorList(), i => i.Id == instructor.Id && i.Name == instructor.Name);
        }

        [Fact]
        public void InstructorDropDownJoinsNameAndLastName()
        {
            Instructor instructor = AddInstructor(Site.Unique("Drop"));
            CourseController controller = new CourseController();

            // The overload without arguments builds the form's instructor choices in
            // ViewData["InstructorList"].
            controller.AddCourse();

            SelectListItem item = ((List<SelectListItem>)controller.ViewData["InstructorList"]).Single(i => i.Value == instructor.Id.ToString());
            // Text is Name and LastName joined with no space: "Drop1a2b3c4d" and "O'Brien" give
            // "Drop1a2b3c4dO'Brien".
            Assert.Equal(instructor.Name + "O'Brien", item.Text);
        }

        [Fact]
        public void AddedCourseIsFoundByIdAndByName()
        {
            Instructor instructor = AddInstructor(Site.Unique("Teach"));
            string name = Site.Unique("Al'gebra");
            // Sent anonymously without a token, so the Empty check below expects nothing stored
            // under this name.
            Site.Invoke(new CourseController(), "AddCourse", "POST", "", "Name=" + name + "&Description=d&Duration=1&StartDate=2027-01-01&EndDate=2027-01-02&Instructor=1", false);
            Assert.Empty(new CourseRepository().getCourse(name));
            Course course = AddCourse(name, instructor.Id);

            Course byId = Site.Model<IEnumerable<Course>>(new CourseController().GetCourse(new FormCollection { { "CourseId", course.Id.ToString() } })).Single();
            // Substring(2) drops "Al", searching for "'gebra…" plus the suffix. The by-name search
            // must therefore match part of a name, and the random suffix keeps the match single.
            Course byName = Site.Model<IEnumerable<Course>>(new CourseController().GetCourseByName(new FormCollection { { "CourseName", name.Substring(2) } })).Single();

            Assert.Equal(name, byId.Name);
            Assert.Equal(course.Id, byName.Id);
            Assert.Equal(40, byId.Duration);
            Assert.Equal(new DateTime(2027, 3, 10), byId.EndDate);
            Assert.Equal(instructor.Id, byId.InstructorId);
        }

        [Fact]
        public void CourseDetailsUpdateIsWritten()
        {
            Course course = AddCourse(Site.Unique("Bio"), 1);
            // CourseDetails' model is one Course, not a list.
            Assert.Equal(course.Name, Site.Model<Course>(new CourseController().CourseDetails(course.Id)).Name);
            string name = Site.Unique("Biology");
            // The anonymous, tokenless POST must leave the name as it was, as checked on the next
            // line.
            Site.Invoke(new CourseController(), "UpdateCourse", "POST", "", "Id=" + course.Id + "&Name=" + name + "&Description=d&Duration=1&StartDate=2027-01-01&EndDate=2027-01-02&Instructor=1", false);
            Assert.Equal(course.Name, new CourseRepository().getCourseById(course.Id).Name);

            // The new values are traced below: Duration "30" gives 30, StartDate "2027-02-01"
            // gives 1 February 2027, Instructor "2" gives InstructorId 2.
            new CourseController().UpdateCourse(new FormCollection { { "Id", course.Id.ToString() }, { "Name", name }, { "Description", "Cells" },
                { "Duration", "30" }, { "StartDate", "2027-02-01" }, { "EndDate", "2027-04-01" }, { "Instructor", "2" } });

            Course updated = new CourseRepository().getCourseById(course.Id);
            Assert.Equal(name, updated.Name);
            Assert.Equal(30, updated.Duration);
            Assert.Equal(new DateTime(2027, 2, 1), updated.StartDate);
            Assert.Equal(2, updated.InstructorId);
        }

        [Fact]
        public void DeletedCourseIsGone()
        {
            Course course = AddCourse(Site.Unique("Chem"), 1);
            // Same pair of refused requests as in DeletedInstructorIsGone: token without user,
            // then user without token.
            Site.Invoke(new CourseController(), "DeleteCourse", "POST", "", "pId=" + course.Id, true);
            Site.Invoke(new CourseController(), "DeleteCourse", "POST", "admin", "pId=" + course.Id, false);
            Assert.NotEmpty(new CourseRepository().getCourse(course.Id));

            Assert.True(new CourseController().DeleteCourse(course.Id));

            Assert.Empty(new CourseRepository().getCourse(course.Id));
            // Details of a deleted id are expected to throw, not to return an empty view.
            Assert.Throws<InvalidOperationException>(() => new CourseController().CourseDetails(course.Id));
        }

        [Fact]
        public void EmptyFieldGivesRequerido()
        {
            string name = Site.Unique("Art");
            CourseController courses = new CourseController();
            courses.AddCourse(new FormCollection { { "Name", name }, { "Description", "" }, { "Duration", "1" },
                { "StartDate", "2027-01-01" }, { "EndDate", "2027-01-02" }, { "Instructor", "1" } });
            Assert.Equal("Requerido", courses.ModelState["Description"].Errors[0].ErrorMessage);
            // The failed add still fills the instructor choices, so the form can be shown again.
            Assert.NotNull(courses.ViewData["InstructorList"]);
            Assert.Empty(new CourseRepository().getCourse(name));

            CourseController byId = new CourseController();
            // A single space counts as empty; the view then gets a null model.
            Assert.Null(Site.Model<object>(byId.GetCourse(new FormCollection { { "CourseId", " " } })));
            Assert.Equal("Requerido", byId.ModelState["CourseId"].Errors[0].ErrorMessage);

            CourseController byName = new CourseController();
            byName.GetCourseByName(new FormCollection { { "CourseName", "" } });
            Assert.Equal("Requerido", byName.ModelState["CourseName"].Errors[0].ErrorMessage);

            InstructorController search = new InstructorController();
            search.GetInstructor(new FormCollection { { "Name", "" } });
            Assert.Equal("Requerido", search.ModelState["Name"].Errors[0].ErrorMessage);

            InstructorController add = new InstructorController();
            add.AddInstructor(new FormCollection { { "Name", "Zed" }, { "LastName", "" }, { "Telephone", "1" },
                { "Cellphone", "2" }, { "Email", "z@example.org" }, { "Address", "A" } });
            Assert.Equal("Requerido", add.ModelState["LastName"].Errors[0].ErrorMessage);
        }
    }
}
