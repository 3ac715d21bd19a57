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
    public class StudentTests
    {
        public StudentTests()
        {
            Site.Request("Student/Index");
        }

        private static FormCollection NewStudent(string pName, string pInterest, string pPosition)
        {
            return new FormCollection { { "Name", pName }, { "LastName", "O'Neil" }, { "Telephone", "555" }, { "Cellphone", "666" },
                { "Email", "s@example.org" }, { "Address", "Calle 1" }, { "Position", pPosition }, { "Interest", pInterest } };
        }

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
            string interest = Site.Unique("music");
            string position = Site.Unique("dev");
            new StudentController().AddStudent(NewStudent(name, interest, position));

            Student byName = Site.Model<IEnumerable<Student>>(new StudentController().GetStudentByName(new FormCollection { { "StudentName", name } })).Single();
            Student byInterest = Site.Model<IEnumerable<Student>>(new StudentController().GetStudentByInterest(new FormCollection { { "Interest", interest } })).Single();
            Student byPosition = Site.Model<IEnumerable<Student>>(new StudentController().GetStudentByPosition(new FormCollection { { "Position", position } })).Single();

            Assert.Equal(byName.Id, byInterest.Id);
            Assert.Equal(byName.Id, byPosition.Id);
            Assert.Equal("O'Neil", byName.LastName);
            Assert.Equal("S@EXAMPLE.ORG", byName.Email);
            Assert.Equal("CALLE 1", byName.Address);
        }

        [Fact]
        public void StudentDetailsUpdateIsWritten()
        {
            string name = Site.Unique("Juan");
            Student student = AddStudent(name);
            Assert.Equal(name, Site.Model<Student>(new StudentController().GetStudent(student.Id)).Name);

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

            Assert.True(new StudentController().DeleteStudent(id));

            Assert.Empty(new StudentRepository().GetStudent(name));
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
