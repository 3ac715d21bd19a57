/*
 * Holds one instructor row with its key, name parts and contact details; some repository queries
 * fill only Id and Name.
 */
namespace CourseManager.Domain.Entities
{
    public class Instructor
    {
        public int Id {  get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Telephone { get; set; }
        public string Cellphone { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
    }
}
