namespace CourseManager.Domain.Entities
{
    /// <summary>
    /// None of the shown repositories read or write this type.
    /// </summary>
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
