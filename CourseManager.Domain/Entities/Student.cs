/*
 * Holds one student's contact and profile details as plain settable text properties keyed by an
 * integer Id, with no validation or behavior.
 */
namespace CourseManager.Domain.Entities
{
    public class Student
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Telephone { get; set; }
        public string Cellphone { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Position { get; set; }
        public string Interest { get; set; }
    }
}
