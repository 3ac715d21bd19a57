/*
 * Holds one course row: its key, name, description, duration, start and end dates, and the
 * instructor it references by id.
 */
using System;

namespace CourseManager.Domain.Entities
{
    public class Course
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Duration { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int InstructorId { get; set; }
    }
}
