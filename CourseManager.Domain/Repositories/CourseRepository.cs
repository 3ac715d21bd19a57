/*
 * Reads and writes Course rows in the configured schema by building SQL text and passing it to
 * DatabaseTransac. Reads format the schema and a filter into a SELECT, then map each DataTable row
 * to a Course by column position. Writes build a NameValueCollection from column names to
 * ready-quoted SQL literals, which DatabaseTransac joins verbatim into INSERT or UPDATE
 * statements. Every method creates a fresh DatabaseTransac, which opens and closes its own
 * connection.
 */
using CourseManager.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.Specialized;
using System.Globalization;


namespace CourseManager.Domain.Repositories
{
    public class CourseRepository
    {
        /// <summary>
        /// Replaced by a new instance at the start of every method, so it carries nothing from one
        /// call to the next.
        /// </summary>
        DatabaseTransac DatabaseTrans;
        /// <summary>
        /// Returns zero or one course for the id, as a sequence. The query runs now, but the row
        /// mapping is deferred, so conversion errors appear only when the caller enumerates.
        /// </summary>
        public IEnumerable<Course> getCourse(int pId)
        {
            string sqlStatement = "Select id,description,Duration,InstructorId,startDate,endDate,Name from {0}.Course where id = {1};";
            sqlStatement = string.Format(sqlStatement, Properties.Settings.Default.Schema, pId);
            this.DatabaseTrans = new DatabaseTransac();
            DataTable dt = DatabaseTrans.executeSelect(sqlStatement);

            // Indices follow the SELECT column order (id, description, Duration, InstructorId,
            // startDate, endDate, Name); changing that list means changing these indices.
            // Convert.ToInt32 and Convert.ToDateTime throw on a DBNull value, while ToString and
            // Convert.ToString turn it into an empty string.
            var courseList = from i in dt.AsEnumerable()
                                 select new Course
                                 {
                                     Id = Convert.ToInt32(i[0]),
                                     Description = i[1].ToString(),
                                     Duration = Convert.ToInt32(i[2]),
                                     InstructorId = Convert.ToInt32(i[3]),
                                     StartDate = Convert.ToDateTime(i[4]),
                                     EndDate = Convert.ToDateTime(i[5]),
                                     Name = Convert.ToString(i[6])
                                 } into o
                                 orderby o.Id
                                 select o;
            return courseList.AsEnumerable();
        }

        public Course getCourseById(int pId)
        {
            string sqlStatement = "Select id,description,Duration,InstructorId,startDate,endDate,Name from {0}.Course where id = {1};";
            sqlStatement = string.Format(sqlStatement, Properties.Settings.Default.Schema, pId);
            this.DatabaseTrans = new DatabaseTransac();
            DataTable dt = DatabaseTrans.executeSelect(sqlStatement);

            var courseList = from i in dt.AsEnumerable()
                                 select new Course
                                 {
                                     Id = Convert.ToInt32(i[0]),
                                     Description = i[1].ToString(),
                                     Duration = Convert.ToInt32(i[2]),
                                     InstructorId = Convert.ToInt32(i[3]),
                                     StartDate = Convert.ToDateTime(i[4]),
                                     EndDate = Convert.ToDateTime(i[5]),
                                     Name = Convert.ToString(i[6])
                                 } into o
                                 orderby o.Id
                                 select o;
            // First throws InvalidOperationException when no row has the id, so a missing course
            // surfaces as an exception rather than null.
            return courseList.First();
        }


        /// <summary>
        /// Matches names containing pName anywhere, sorted by Name. A null pName becomes empty,
        /// giving like '%%', which matches every non-null name.
        /// </summary>
        public IEnumerable<Course> getCourse(string pName)
        {
            string sqlStatement = "select id,description,Duration,InstructorId,startDate,endDate,Name from {0}.Course where Name like '%{1}%'; ";
            // Each quote is doubled so that it stays inside the literal: O'Neil is sent as
            // O''Neil.
            sqlStatement = string.Format(sqlStatement, Properties.Settings.Default.Schema, (pName ?? "").Replace("'", "''"));
            this.DatabaseTrans = new DatabaseTransac();
            DataTable dt = DatabaseTrans.executeSelect(sqlStatement);

            var courseList = from i in dt.AsEnumerable()
                                 select new Course
                                 {
                                     Id = Convert.ToInt32(i[0]),
                                     Description = i[1].ToString(),
                                     Duration = Convert.ToInt32(i[2]),
                                     InstructorId = Convert.ToInt32(i[3]),
                                     StartDate = Convert.ToDateTime(i[4]),
                                     EndDate = Convert.ToDateTime(i[5]),
                                     Name = Convert.ToString(i[6])
                                 } into o
                                 orderby o.Name
                                 select o;
            return courseList.AsEnumerable();
        }

        public void AddCourse(Course  pCourse)
        {
            NameValueCollection col = new NameValueCollection();
            // Values are stored already wrapped in quotes because executeInsert copies them into
            // the VALUES list unchanged. A null Name throws NullReferenceException here, before
            // any database call, while a null Description becomes an empty string.
            col.Add("Name", @"'" + pCourse.Name.ToString().Replace("'", "''") + "'");
            col.Add("description", @"'" + (pCourse.Description ?? "").Replace("'", "''") + "'");
            col.Add("Duration", pCourse.Duration.ToString());
            col.Add("InstructorId", pCourse.InstructorId.ToString());
            // The invariant culture and a fixed pattern keep the date literal the same whatever
            // the current culture is.
            col.Add("StartDate", @"'" + pCourse.StartDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'");
            col.Add("EndDate", @"'" + pCourse.EndDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'");
            this.DatabaseTrans = new DatabaseTransac();
            // Id is not among the columns sent. The boolean result is discarded, so the caller
            // cannot tell whether a row was written.
            DatabaseTrans.executeInsert(Properties.Settings.Default.Schema + ".Course", col);
        }

        public void UpdateCourse(Course pCourse)
        {
            NameValueCollection col = new NameValueCollection();
            col.Add("Name",@"'" + pCourse.Name.ToString().Replace("'", "''") + "'");
            col.Add("description", @"'"+ (pCourse.Description ?? "").Replace("'", "''") +"'");
            col.Add("Duration", pCourse.Duration.ToString());
            col.Add("InstructorId",pCourse.InstructorId.ToString());
            col.Add("StartDate", @"'" + pCourse.StartDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) +"'");
            col.Add("EndDate", @"'" + pCourse.EndDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) +"'");
            this.DatabaseTrans = new DatabaseTransac();
            // The single condition restricts the UPDATE to the course's Id; if no row has that Id,
            // nothing changes and no error is raised, because the result is ignored.
            DatabaseTrans.executeUpdate(Properties.Settings.Default.Schema + ".Course", col, new List<string>() { "Id= " + pCourse.Id });
        }

        public void DeleteCourse(int pId)
        {
            try
            {
                this.DatabaseTrans = new DatabaseTransac();
                DatabaseTrans.executeDelete(Properties.Settings.Default.Schema + ".Course", new List<string>() { "Id = " + pId });
            }
            catch (Exception)
            {
                // A bare throw passes the exception on with its original stack trace, so a failed
                // delete reaches the caller unchanged.
                throw;
            }
        }
    }
}
