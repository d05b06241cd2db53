using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace Hospital.DAL
{
    public class DBHelper
    {
        public SqlConnection _olecon;

        /// <summary>  
        /// 创建一个连接sql的连接  
        /// </summary>  
        public SqlConnection OleConn
        {
            get
            {
                string connectionString = ConfigurationSettings.AppSettings["conn"];
                if (_olecon == null)
                {
                    _olecon = new SqlConnection(connectionString);
                    _olecon.Open();
                }
                else
                {
                    if (_olecon.State == System.Data.ConnectionState.Closed)
                    {
                        _olecon = new SqlConnection(connectionString);
                        _olecon.Open();
                    }
                    else
                    {
                        if (_olecon.State == System.Data.ConnectionState.Broken)
                        {
                            _olecon.Close();
                            _olecon = new SqlConnection(connectionString);
                            _olecon.Open();
                        }
                    }
                }
                return _olecon;
            }
        }

    }
}
