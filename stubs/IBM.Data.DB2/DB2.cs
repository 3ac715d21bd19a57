// Stand-in for IBM's DB2 data provider, which can't be had here: the members that the repositories
// call, handing each statement to a local MariaDB through MySqlConnector. The connection string keeps
// DB2's form (Server=host:port;Database=…;UID=…;PWD=…) and is handed on in MariaDB's.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace IBM.Data.DB2
{
    public class DB2Connection
    {
        internal readonly MySqlConnection Inner;

        public DB2Connection(string pConnectionString)
        {
            DbConnectionStringBuilder db2 = new DbConnectionStringBuilder { ConnectionString = pConnectionString };
            string[] server = ((string)db2["Server"]).Split(':');
            MySqlConnectionStringBuilder maria = new MySqlConnectionStringBuilder
            {
                Server = server[0],
                Database = (string)db2["Database"],
                UserID = (string)db2["UID"],
                Password = (string)db2["PWD"]
            };
            if (server.Length > 1)
            {
                maria.Port = uint.Parse(server[1]);
            }
            Inner = new MySqlConnection(maria.ConnectionString);
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }
    }

    public class DB2Command
    {
        internal readonly MySqlCommand Inner = new MySqlCommand();
        private DB2Connection connection;

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }

        public DB2Connection Connection
        {
            get { return connection; }
            set { connection = value; Inner.Connection = value == null ? null : value.Inner; }
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Inner.ExecuteScalar();
        }
    }

    public class DB2DataAdapter
    {
        public DB2Command SelectCommand { get; set; }

        public int Fill(DataSet pDataSet)
        {
            return new MySqlDataAdapter(SelectCommand.Inner).Fill(pDataSet);
        }
    }
}
