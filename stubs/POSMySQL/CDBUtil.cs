// Stand-in for the maker's data helper library POSMySQL (served by no registry):
// only the members that the member page calls, on MySql.Data.
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        /// <summary>
        /// Opens a connection with the connection string "POS" of Web.config
        /// </summary>
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["POS"].ConnectionString);
            conn.Open();
            return conn;
        }

        public DataTable List(string sql, MySqlConnection conn)
        {
            DataTable dt = new DataTable();
            new MySqlDataAdapter(sql, conn).Fill(dt);
            return dt;
        }

        public int sqlExecute(string sql, MySqlConnection conn)
        {
            return new MySqlCommand(sql, conn).ExecuteNonQuery();
        }
    }
}
