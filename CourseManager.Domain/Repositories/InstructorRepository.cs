/*
 * Reads and writes Instructor rows in the configured schema through DatabaseTransac, in the same
 * way as the course repository: SELECT text is built with string.Format and rows are mapped by
 * column position, while writes pass column-to-literal pairs that are already quoted. The two list
 * reads differ in what they fill: the concatenated-name query and GetInstructorList set only Id
 * and Name, while the name search fills every property. Each method uses a fresh DatabaseTransac
 * and so its own connection.
 */
using CourseManager.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.Specialized;

namespace CourseManager.Domain.Repositories
{
    public class InstructorRepository
    {
        /// <summary>
        /// Reassigned at the start of each method; no method reads a value left by an earlier call.
        /// </summary>
        DatabaseTransac DatabaseTrans;
        public List<Instructor> GetInstructor()
        {
            // Concat joins the two columns with no separator, so Name A and LastName B come back
            // as AB.
            string sqlStatement = "select Id,Concat(Name,LastName) as Name  from {0}.Instructor";
            sqlStatement = string.Format(sqlStatement, Properties.Settings.Default.Schema);
            this.DatabaseTrans = new DatabaseTransac();
            DataTable dt = DatabaseTrans.executeSelect(sqlStatement);

            var instructorList = from inst in dt.AsEnumerable()
                                 select new Instructor
                                 {
                                     Id = Convert.ToInt32(inst[0]),
                                     Name = inst[1].ToString()
                                 } into o
                                 orderby o.Name
                                 select o;
            // ToList runs the mapping at once, so conversion errors surface inside this method,
            // and the result is sorted by the combined name.
            return instructorList.ToList<Instructor>() ;
        }
        public List<Instructor> GetInstructorByName(string pName)
        {
            // Filters on the Name column only, not LastName; a null pName becomes empty and
            // matches every non-null name.
            string sqlStatement = "select Id,Name,LastName,Telephone,Cellphone,Address,Email from {0}.Instructor where Name like '%{1}%';";
            sqlStatement = string.Format(sqlStatement, Properties.Settings.Default.Schema, (pName ?? "").Replace("'", "''"));
            this.DatabaseTrans = new DatabaseTransac();
            DataTable dt = DatabaseTrans.executeSelect(sqlStatement);

            var instructorList = from inst in dt.AsEnumerable()
                                 select new Instructor
                                 {
                                     // Positions 0 to 6 follow the SELECT column order; DBNull in
                                     // a text column becomes an empty string, while a DBNull Id
                                     // throws.
                                     Id = Convert.ToInt32(inst[0]),
                                     Name = inst[1].ToString(),
                                     LastName = inst[2].ToString(),
                                     Telephone = inst[3].ToString(),
                                     Cellphone = inst[4].ToString(),
                                     Address = inst[5].ToString(),
                                     Email = inst[6].ToString()

                                 } into o
                                 orderby o.Name
                                 select o;
            // Materialized here, so the caller receives a list already sorted by Name.
            return instructorList.ToList<Instructor>();
        }

        /// <summary>
        /// Selects all seven columns but maps only Id and Name, leaving the other properties null.
        /// The mapping is deferred until the caller enumerates.
        /// </summary>
        public IEnumerable<Instructor> GetInstructorList()
        {
            string sqlStatement = "select Id,Name,LastName,Telephone,Cellphone,Address,Email from {0}.Instructor";
            sqlStatement = string.Format(sqlStatement, Properties.Settings.Default.Schema);
            this.DatabaseTrans = new DatabaseTransac();
            DataTable dt = DatabaseTrans.executeSelect(sqlStatement);

            var instructorList = from inst in dt.AsEnumerable()
                                 select new Instructor
                                 {
                                     Id = Convert.ToInt32(inst[0]),
                                     Name = inst[1].ToString()

                                 } into o
                                 orderby o.Name
                                 select o;
            return instructorList.AsEnumerable();
        }

        public void AddInstructor(Instructor pInstructor)
        {
            NameValueCollection col = new NameValueCollection();
            // Each value is wrapped in quotes with inner quotes doubled, because executeInsert
            // copies it into the statement unchanged.
            col.Add("Name", @"'" + pInstructor.Name.ToString().Replace("'", "''") + "'");
            col.Add("LastName", @"'" + (pInstructor.LastName ?? "").Replace("'", "''") + "'") ;
            // Only LastName is null-coalesced; a null Name, Telephone, Cellphone, Email or Address
            // throws NullReferenceException before any database call.
            col.Add("Telephone", @"'" + pInstructor.Telephone.ToString().Replace("'", "''")+ "'");
            col.Add("Cellphone", @"'" + pInstructor.Cellphone.ToString().Replace("'", "''") + "'");
            col.Add("Email", @"'" + pInstructor.Email.ToString().Replace("'", "''") + "'");
            col.Add("Address", @"'" + pInstructor.Address.ToString().Replace("'", "''") + "'");
            this.DatabaseTrans = new DatabaseTransac();
            // The columns are inserted in the order they were added above, and Id is not sent. The
            // boolean result is ignored.
            DatabaseTrans.executeInsert(Properties.Settings.Default.Schema + ".Instructor", col);
        }
        public void UpdateInstructor(Instructor pInstructor)
        {
            NameValueCollection col = new NameValueCollection();
            col.Add("Name", @"'" + pInstructor.Name.ToString().Replace("'", "''") + "'");
            col.Add("LastName", @"'" + (pInstructor.LastName ?? "").Replace("'", "''") + "'");
            col.Add("Telephone", @"'" + pInstructor.Telephone.ToString().Replace("'", "''") + "'");
            col.Add("Cellphone", @"'" + pInstructor.Cellphone.ToString().Replace("'", "''") + "'");
            col.Add("Email", @"'" + pInstructor.Email.ToString().Replace("'", "''") + "'");
            col.Add("Address", @"'" + pInstructor.Address.ToString().Replace("'", "''") + "'");
            this.DatabaseTrans = new DatabaseTransac();
            // The condition limits the update to this Id; when no row matches, nothing changes and
            // no error is reported.
            DatabaseTrans.executeUpdate(Properties.Settings.Default.Schema + ".Instructor", col ,new List<string>() {"Id= " + pInstructor.Id}) ;
        }
        public void DeleteInstructor(int pId)
        {
            try
            {
                this.DatabaseTrans = new DatabaseTransac();
                DatabaseTrans.executeDelete(Properties.Settings.Default.Schema + ".Instructor", new List<string>() { "Id = " + pId });
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, so the exception from the delete
                // reaches the caller unchanged.
                throw;
            }
        }
    }
}
