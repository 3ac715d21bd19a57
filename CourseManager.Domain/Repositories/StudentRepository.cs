/*
 * Reads, inserts, updates and deletes students and their interests in DB2 tables under the schema
 * named in Settings.Default.Schema. Every query is built as text with string.Format or by string
 * concatenation, and text values pass through EscapeSql and are wrapped in single quotes before
 * they reach DatabaseTransac. The select methods turn each returned row into a Student by column
 * position, so the column order in each SELECT must match the initializer. AddStudent inserts the
 * student, reads back its id through SelectLastId and then writes the interest row with that id.
 */
using CourseManager.Domain.Entities;
using CourseManager.Domain.Properties;
using IBM.Data.DB2;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;

namespace CourseManager.Domain.Repositories
{
    public class StudentRepository
    {
        /// <summary>
        /// Each method assigns a new DatabaseTransac here before using it.
        /// </summary>
        private DatabaseTransac DatabaseTrans;
        /// <summary>
        /// Static, so one lock is shared by every StudentRepository instance in the process.
        /// </summary>
        private static readonly object AddStudentLock = new object();
        #region "CRUD methods"

        #region "Select Methods"
        public Student GetStudent(int pId)
        {
            string sqlString = "Select id,Name,LastName,Telephone,Cellphone,Email,Address from {0}.Student where id = {1};";
            // With id 5, the SQL ends in "from <schema>.Student where id = 5;". The id is an int,
            // so it needs no escaping.
            sqlString = string.Format(sqlString, Settings.Default.Schema, pId);
            DatabaseTrans = new DatabaseTransac();
            var studentData = DatabaseTrans.executeSelect(sqlString);
            var studentEnumerator = (from dr in studentData.AsEnumerable()
                                    select new Student
                                    {
                                        Id = Convert.ToInt32(dr[0]),
                                        Name = dr[1].ToString(),
                                        LastName = dr[2].ToString(),
                                        Telephone = dr[3].ToString(),
                                        Cellphone = dr[4].ToString(),
                                        Email = dr[5].ToString(),
                                        Address = dr[6].ToString(),
                                    }).OrderBy(i => i.Id);
            // First returns the row with the lowest Id and throws InvalidOperationException when
            // no student has that id.
            return studentEnumerator.First();
        }
        
        public IEnumerable<Student> GetStudentByInterest(string pInterest)
        {
            // The join returns one row per matching Interest row, so a student with two matching
            // interests appears twice.
            string sqlString = "select s.id,s.Name,s.LastName,s.Telephone,s.Cellphone,s.Email,s.Address from {0}.Student s,{0}.Interest i where s.id = i.Idstudent and  i.Interest like '%{1}%'; ";
            // The value sits between % signs, so it matches any interest containing it. Quotes are
            // doubled, but % and _ in the input still act as LIKE wildcards.
            sqlString = string.Format(sqlString, Settings.Default.Schema, EscapeSql(pInterest));
            DatabaseTrans = new DatabaseTransac();
            var studentData = DatabaseTrans.executeSelect(sqlString);
            var studentEnumerator = (from dr in studentData.AsEnumerable()
                                    select new Student
                                    {
                                        Id = Convert.ToInt32(dr[0]),
                                        Name = dr[1].ToString(),
                                        LastName = dr[2].ToString(),
                                        Telephone = dr[3].ToString(),
                                        Cellphone = dr[4].ToString(),
                                        Email = dr[5].ToString(),
                                        Address = dr[6].ToString(),
                                    }).OrderBy(i => i.Name);
            // The query is deferred, so rows are mapped and sorted each time the caller enumerates
            // the result.
            return studentEnumerator.AsEnumerable();
        }
        public IEnumerable<Student> GetStudentByPosition(string pPosition)
        {
            // The student is matched on its position column by substring, with the same quoting
            // and wildcard behaviour as the interest search.
            string sqlString = "select id,Name,LastName,Telephone,Cellphone,Email,Address from {0}.Student where position like '%{1}%'; ";
            sqlString = string.Format(sqlString, Settings.Default.Schema, EscapeSql(pPosition));
            DatabaseTrans = new DatabaseTransac();
            var studentData = DatabaseTrans.executeSelect(sqlString);
            var studentEnumerator = (from dr in studentData.AsEnumerable()
                                    select new Student
                                    {
                                        Id = Convert.ToInt32(dr[0]),
                                        Name = dr[1].ToString(),
                                        LastName = dr[2].ToString(),
                                        Telephone = dr[3].ToString(),
                                        Cellphone = dr[4].ToString(),
                                        Email = dr[5].ToString(),
                                        Address = dr[6].ToString(),
                                    }).OrderBy(i => i.Name);
            return studentEnumerator.AsEnumerable();
        }
        public IEnumerable<Student> GetStudent(string pName)
        {
            // Only Name is searched, not LastName.
            string sqlString = "select id,Name,LastName,Telephone,Cellphone,Email,Address from {0}.Student where Name like '%{1}%'; ";
            sqlString = string.Format(sqlString, Settings.Default.Schema, EscapeSql(pName));
            DatabaseTrans = new DatabaseTransac();
            var studentData = DatabaseTrans.executeSelect(sqlString);
            var studentEnumerator = (from dr in studentData.AsEnumerable()
                                    select new Student
                                    {
                                        Id = Convert.ToInt32(dr[0]),
                                        Name = dr[1].ToString(),
                                        LastName = dr[2].ToString(),
                                        Telephone = dr[3].ToString(),
                                        Cellphone = dr[4].ToString(),
                                        Email = dr[5].ToString(),
                                        Address = dr[6].ToString(),
                                    }).OrderBy(i => i.Id);
                                    
            return studentEnumerator.AsEnumerable();
        }
        #endregion

        #region "Insert Methods"
        public void AddStudent(Student pStudent)
        {            
            int id;

            NameValueCollection ncValues = new NameValueCollection();
            // Each value becomes a quoted SQL literal, e.g. O'Neil becomes 'O''Neil'. A null Name,
            // Telephone, Cellphone, Email, Address or Position throws a NullReferenceException on
            // ToString. A null LastName becomes '' instead.
            ncValues.Add("Name", "'" + EscapeSql(pStudent.Name.ToString()) + "'");
            ncValues.Add("LastName", "'" + EscapeSql(pStudent.LastName) + "'");
            ncValues.Add("Telephone", "'" + EscapeSql(pStudent.Telephone.ToString()) + "'");
            ncValues.Add("Cellphone", "'" + EscapeSql(pStudent.Cellphone.ToString()) + "'");
            // Email, Address and Position are stored in upper case on insert, while UpdateStudent
            // keeps their case as given.
            ncValues.Add("Email", "'" + EscapeSql(pStudent.Email.ToString().ToUpper()) + "'");
            ncValues.Add("Address", "'" + EscapeSql(pStudent.Address.ToString().ToUpper()) + "'");
            ncValues.Add("Position", "'" + EscapeSql(pStudent.Position.ToString().ToUpper()) + "'");
            DatabaseTrans = new DatabaseTransac();
            // The new row's id is read back as the highest Id in Student, so the insert and that
            // read hold one lock: no other AddStudent of this application can insert between them.
            lock (AddStudentLock)
            {
                DatabaseTrans.executeInsert(Settings.Default.Schema + ".Student", ncValues);
                id = SelectLastId();
            }
            // This runs outside the lock, so the student row is already inserted even if this
            // second insert fails.
            AddInterest(id, pStudent.Interest);
                

         }
        public void AddInterest(int pStudentId, string pInterest)
        {
            NameValueCollection ncValues = new NameValueCollection();
            // The id is numeric, so it is not quoted.
            ncValues.Add("IdStudent", pStudentId.ToString());
            // A null interest becomes an empty string literal, because EscapeSql returns null and
            // concatenation turns it into nothing.
            ncValues.Add("Interest", "'" + EscapeSql(pInterest) + "'");

            DatabaseTrans = new DatabaseTransac();
            DatabaseTrans.executeInsert(Settings.Default.Schema + ".Interest", ncValues);


        }

        #endregion
        
        #region "Update methods"

        public void UpdateStudent(Student pStudent)
        {
            // Position and Interest are not part of the update, so they keep their stored values.
            NameValueCollection ncValues = new NameValueCollection();
            ncValues.Add("Name", "'" + EscapeSql(pStudent.Name.ToString()) + "'");
            ncValues.Add("LastName", "'" + EscapeSql(pStudent.LastName) + "'");
            ncValues.Add("Telephone", "'" + EscapeSql(pStudent.Telephone.ToString()) + "'");
            ncValues.Add("Cellphone", "'" + EscapeSql(pStudent.Cellphone.ToString()) + "'");
            ncValues.Add("Email", "'" + EscapeSql(pStudent.Email.ToString()) + "'");
            ncValues.Add("Address", "'" + EscapeSql(pStudent.Address.ToString()) + "'");
            DatabaseTrans = new DatabaseTransac();
            // The WHERE condition is built as text, e.g. Id 7 gives "Id= 7". It relies on
            // pStudent.Id already holding the stored row's id.
            DatabaseTrans.executeUpdate(Settings.Default.Schema + ".Student", ncValues, new List<string> { "Id= " + pStudent.Id });
        }
        #endregion
        #region "Delete Methods"
        public void DeleteStudent(int pId)
        {
            try
            {
                DatabaseTrans = new DatabaseTransac();
                // Only the Student row is deleted here. The Interest rows keep their IdStudent
                // value.
                DatabaseTrans.executeDelete(Settings.Default.Schema + ".Student",
                                           new List<string> { "Id = " + pId });

            }
            catch (Exception)
            {

                // The exception is rethrown unchanged, keeping its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Must be called while AddStudentLock is held and right after the insert, since it takes
        /// the highest Id rather than an id tied to that insert.
        /// </summary>
        private int SelectLastId()
        {
            string sqlString = "Select Id from {0}.Student Order by id Desc limit 1;";
            sqlString = string.Format(sqlString, Settings.Default.Schema);
            int res;
            // This opens its own DB2Connection instead of going through DatabaseTransac.
            DB2Connection DB2conn = new DB2Connection(Settings.Default.ConnectionString);
            DB2Command cmd = new DB2Command();
            cmd.Connection = DB2conn;
            cmd.CommandText = sqlString;
            // Open is outside the try, so if it fails there is no open connection for the finally
            // block to close.
            DB2conn.Open();
            try
            {
                // The cast requires the Id column to come back as an int.
                res = (int)cmd.ExecuteScalar();
            }
            finally
            {
                DB2conn.Close();
            }
            return res;     
        }
        #endregion
        #endregion

        private static string EscapeSql(string pValue)
        {
            // Doubling each single quote keeps the value inside a single-quoted SQL literal. For
            // example, it's becomes it''s, and null is returned as null.
            return pValue == null ? null : pValue.Replace("'", "''");
        }
    
    }
    
}
