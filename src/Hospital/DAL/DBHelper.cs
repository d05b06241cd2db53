/*
 * Hands out an opened SqlConnection built from the "conn" app setting. It reuses the instance's
 * current connection while that connection is neither closed nor broken, and replaces it
 * otherwise.
 */
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace Hospital.DAL
{
    public class DBHelper
    {
        /// <summary>
        /// Holds the connection that SqlConn returns. Because the field is public, other code can
        /// read or replace it between calls.
        /// </summary>
        public SqlConnection _sqlcon;

        /// <summary>  
        /// 创建一个连接sql的连接  
        /// </summary>  
        public SqlConnection SqlConn
        {
            get
            {
                string connectionString = ConfigurationSettings.AppSettings["conn"];
                // A new connection is created when there is none yet, or when the last one is
                // Closed or Broken. Any other state, such as Open, returns the current connection
                // unchanged; so after a DAL method closes it, the next read opens a fresh one.
                if (_sqlcon == null)
                {
                    _sqlcon = new SqlConnection(connectionString);
                    _sqlcon.Open();
                }
                else
                {
                    if (_sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        _sqlcon = new SqlConnection(connectionString);
                        _sqlcon.Open();
                    }
                    else
                    {
                        if (_sqlcon.State == System.Data.ConnectionState.Broken)
                        {
                            // A Broken connection is closed first, so that it is released before
                            // its replacement opens.
                            _sqlcon.Close();
                            _sqlcon = new SqlConnection(connectionString);
                            _sqlcon.Open();
                        }
                    }
                }
                return _sqlcon;
            }
        }

    }
}
