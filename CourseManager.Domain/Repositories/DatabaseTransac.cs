/*
 * Runs SQL text against DB2: one method fills and returns a DataTable for a SELECT, and three
 * others assemble INSERT, UPDATE and DELETE statements from a table name, a NameValueCollection of
 * column-to-literal pairs and a list of condition strings. Each public method opens a new
 * DB2Connection from the configured connection string, executes one command and closes the
 * connection in a finally block. Values and conditions are inserted into the statement text as
 * given, so callers supply them already quoted.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using IBM.Data.DB2;
using System.Data;

namespace CourseManager.Domain.Repositories
{
    public class DatabaseTransac
    {
        /// <summary>
        /// Runs one query and returns its result rows as a DataTable.
        /// </summary>
        public DataTable executeSelect(string pSqlStatement)
        {
            DB2Connection conn = new DB2Connection(Properties.Settings.Default.ConnectionString);
            DB2Command cmd = new DB2Command();
            cmd.CommandText = pSqlStatement;
            cmd.Connection = conn;

            DB2DataAdapter a = new DB2DataAdapter();
            a.SelectCommand = cmd;
            DataSet ds = new DataSet();
            conn.Open();
            try
            {
                a.Fill(ds);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closing in finally releases the connection whether or not Fill throws.
                conn.Close();
            }
            // Fill adds one table per result set, and the first holds the rows of the single
            // SELECT.
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns true when at least one row was inserted. For the entries Name→'A' and Duration→3
        /// on S.Course the statement becomes INSERT INTO S.Course (Name, Duration) VALUES ('A', 3).
        /// </summary>
        public bool executeInsert(string pTableName, NameValueCollection pValues)
        {
            string statement = @"INSERT INTO {0} ({1}) VALUES ({2})";

            string columns = "";
            string values = "";

            int ret = 0;

            // Columns and values are read by the same index, so each value lines up with its
            // column in insertion order. A key added twice holds both values joined by a comma,
            // which would put an extra value into the list.
            for (int i = 0; i < pValues.Count; i++)
            {
                columns += pValues.GetKey(i);
                values += pValues.Get(i);
                if (i + 1 < pValues.Count)
                {
                    columns += ", ";
                    values += ", ";
                }
            }
            statement = string.Format(statement, pTableName, columns, values);
            DB2Connection conn = new DB2Connection(Properties.Settings.Default.ConnectionString);
            DB2Command cmd = new DB2Command();
            cmd.CommandText = statement;
            cmd.Connection = conn;
            conn.Open();

            try
            {
                ret = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return ret > 0;
        }

        public bool executeDelete(string pTableName, List<string> pWhereCondition)
        {
            DB2Connection conn = new DB2Connection(Properties.Settings.Default.ConnectionString);
            DB2Command cmd = new DB2Command();
            string where = "";
            string statement = "";
            int ret = 0;

            // With an empty condition list the statement has no WHERE clause and deletes every row
            // of the table.
            if (pWhereCondition.Count > 0)
            {
                statement = @"DELETE FROM {0} WHERE {1}";
            }
            else
            {
                statement = @"DELETE FROM {0}";
            }
            where = string.Join(" and ", pWhereCondition);
            statement = string.Format(statement, pTableName, where);
            cmd.CommandText = statement;
            cmd.Connection = conn;
            conn.Open();

            try
            {
                ret = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return ret > 0;
        }

        public bool executeUpdate(string pTableName, NameValueCollection pValues, List<string> pWhereCondition)
        {
            DB2Connection conn = new DB2Connection(Properties.Settings.Default.ConnectionString);
            DB2Command cmd = new DB2Command();

            int ret = 0;
            string statement;

            // For Name→'A' and Duration→3 this yields Name = 'A', Duration = 3.
            string values= convertNameValue(pValues, "=");
            string where = string.Join(" and ", pWhereCondition);
            // An empty condition list joins to an empty string, which selects the form without
            // WHERE and updates every row.
            if (where!="")
            {
                statement = @"UPDATE {0} set {1} WHERE {2}";
            }
            else
            {
                statement = @"UPDATE {0} set {1}";
            }
            
            statement = string.Format(statement, pTableName, values,where);
            cmd.CommandText = statement;
            cmd.Connection = conn;
            conn.Open();

            try
            {
                ret = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            // Returns false when no row matched the conditions.
            return ret > 0;
        }

        /// <summary>
        /// Turns each pair into key, separator and value with spaces around the separator, joined
        /// by ", " with no trailing comma; an empty collection gives an empty string.
        /// </summary>
        private string convertNameValue(NameValueCollection pCollection, string pSeparator)
        {
            string strValue = "";
            for (int i = 0; i < pCollection.Count; i++)
            {
                strValue += pCollection.GetKey(i) + " " + pSeparator + " " + pCollection.Get(i);
                if (i + 1 < pCollection.Count)
                {
                    strValue += ", ";
                }
            }
            return strValue;
        }
    }
}
