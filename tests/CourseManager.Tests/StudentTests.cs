/*
 * Tests StudentController and StudentRepository in the same pattern as the course tests: a fresh
 * request per test, unique names, refused Site.Invoke requests first, then direct calls. Students
 * added through AddStudent come back with Email and Address in upper case, while UpdateCourse
 * keeps the case it is given. Sixteen students added in parallel check that concurrent adds do not
 * swap values between rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using CourseManager.Domain.Entities;
using CourseManager.Domain.Repositories;
using CourseManager.WebUI.Controllers;
using Xunit;

namespace CourseManager.Tests
{
    public class StudentTests
    {
        public StudentTests()
        {
            Site.Request("Student/Index");
        }

        /// <summary>
        /// Email and Address are given in lower case so the upper-casing on add can be seen.
        /// </summary>
        private static FormCollection NewStudent(string pName, string pInterest, string pPosition)
        {
            return new FormCollection { { "Name", pName }, { "LastName", "O'Neil" }, { "Telephone", "555" }, { "Cellphone", "666" },
                { "Email", "s@example.org" }, { "Address", "Calle 1" }, { "Position", pPosition }, { "Interest", pInterest } };
        }

        /// <summary>
        /// Interest "chess" and position "manager" are shared by every student added here, so only
        /// the name lookup is single.
        /// </summary>
        private static Student AddStudent(string pName)
        {
            new StudentController().AddStudent(NewStudent(pName, "chess", "manager"));
            return new StudentRepository().GetStudent(pName).Single();
        }

        [Fact]
        public void IndexIsTheWayIn()
        {
            Assert.IsType<ViewResult>(new StudentController().Index());
        }

        [Fact]
        public void AddedStudentIsFoundByNameInterestAndPosition()
        {
            string name = Site.Unique("Maria");
            // Unique interest and position let the by-interest and by-position searches return
            // only this student.
            string interest = Site.Unique("music");
            string position = Site.Unique("dev");
            Site.Invoke(new StudentController(), "AddStudent", "POST", "", "Name=" + name + "&LastName=L&Telephone=1&Cellphone=2&Email=e&Address=a&Position=p&Interest=i", false);
            Assert.Empty(new StudentRepository().GetStudent(name));
            new StudentController().AddStudent(NewStudent(name, interest, position));

            Student byName = Site.Model<IEnumerable<Student>>(new StudentController().GetStudentByName(new FormCollection { { "StudentName", name } })).Single();
            Student byInterest = Site.Model<IEnumerable<Student>>(new StudentController().GetStudentByInterest(new FormCollection { { "Interest", interest } })).Single();
            Student byPosition = Site.Model<IEnumerable<Student>>(new StudentController().GetStudentByPosition(new FormCollection { { "Position", position } })).Single();

            Assert.Equal(byName.Id, byInterest.Id);
            Assert.Equal(byName.Id, byPosition.Id);
            Assert.Equal("O'Neil", byName.LastName);
            Assert.Equal("S@EXAMPLE.ORG", byName.Email);
            Assert.Equal("CALLE 1", byName.Address);

            // Students added at once each keep their own interest.
            string[] names = Enumerable.Range(0, 16).Select(i => Site.Unique("Race")).ToArray();
            // Each parallel body sets a current request before its controller runs. Interest
            // equals the name, so the loop below can tie each interest back to its own student.
            Parallel.ForEach(names, n => { Site.Request("Student/AddStudent"); new StudentController().AddStudent(NewStudent(n, n, "dev")); });
            foreach (string n in names)
            {
                Assert.Equal(n, new StudentRepository().GetStudentByInterest(n).Single().Name);
            }
        }

        [Fact]
        public void StudentDetailsUpdateIsWritten()
        {
            string name = Site.Unique("Juan");
            Student student = AddStudent(name);
            Assert.Equal(name, Site.Model<Student>(new StudentController().GetStudent(student.Id)).Name);
            string changes = "Id=" + student.Id + "&Name=Changed&LastName=L&Telephone=1&Cellphone=2&Email=e&Address=a";
            // UpdateCourse is the student update action here. It is sent once as a GET from admin
            // and once as an anonymous POST, and neither may change the name.
            Site.Invoke(new StudentController(), "UpdateCourse", "GET", "admin", changes, false);
            Site.Invoke(new StudentController(), "UpdateCourse", "POST", "", changes, false);
            Assert.Equal(name, new StudentRepository().GetStudent(student.Id).Name);

            // Called directly with a Student rather than a form. The email keeps its lower case,
            // unlike after AddStudent.
            new StudentController().UpdateCourse(new Student { Id = student.Id, Name = name + "Carlos", LastName = "Diaz", Telephone = "999",
                Cellphone = "888", Email = "jc@example.org", Address = "Calle 3" });

            Student updated = new StudentRepository().GetStudent(student.Id);
            Assert.Equal(name + "Carlos", updated.Name);
            Assert.Equal("999", updated.Telephone);
            Assert.Equal("jc@example.org", updated.Email);
        }

        [Fact]
        public void DeletedStudentIsGone()
        {
            string name = Site.Unique("Del");
            int id = AddStudent(name).Id;
            // Token without user, then user without token; the row must survive both.
            Site.Invoke(new StudentController(), "DeleteStudent", "POST", "", "pId=" + id, true);
            Site.Invoke(new StudentController(), "DeleteStudent", "POST", "admin", "pId=" + id, false);
            Assert.NotEmpty(new StudentRepository().GetStudent(name));

            Assert.True(new StudentController().DeleteStudent(id));

            Assert.Empty(new StudentRepository().GetStudent(name));
            // Looking up a deleted id is expected to throw.
            Assert.Throws<InvalidOperationException>(() => new StudentController().GetStudent(id));
        }

        [Fact]
        public void EmptyFieldGivesRequerido()
        {
            string name = Site.Unique("Empty");
            StudentController add = new StudentController();
            add.AddStudent(NewStudent(name, "", "dev"));
            Assert.Equal("Requerido", add.ModelState["Interest"].Errors[0].ErrorMessage);
            Assert.Empty(new StudentRepository().GetStudent(name));

            StudentController byName = new StudentController();
            // A single space counts as empty, giving a null model and a "Requerido" error.
            Assert.Null(Site.Model<IEnumerable<Student>>(byName.GetStudentByName(new FormCollection { { "StudentName", " " } })));
            Assert.Equal("Requerido", byName.ModelState["StudentName"].Errors[0].ErrorMessage);

            StudentController byInterest = new StudentController();
            byInterest.GetStudentByInterest(new FormCollection { { "Interest", "" } });
            Assert.Equal("Requerido", byInterest.ModelState["Interest"].Errors[0].ErrorMessage);

            StudentController byPosition = new StudentController();
            byPosition.GetStudentByPosition(new FormCollection { { "Position", "" } });
            Assert.Equal("Requerido", byPosition.ModelState["Position"].Errors[0].ErrorMessage);
        }
    }
}
