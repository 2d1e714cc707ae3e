using System.Configuration;
using System.Data.SqlClient;

namespace Eshop.App_Code
{
    /// <summary>
    /// The shop's database, reached through web.config's appSettings "ConnectionString".
    /// </summary>
    public class Databaze
    {
        public SqlConnection Open()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]);
            conn.Open();
            return conn;
        }
    }
}
