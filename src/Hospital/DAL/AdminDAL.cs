/*
 * Reads the Name and PassWord columns of every Admin row into a DataSet, using the open connection
 * supplied by DBHelper.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
namespace Hospital.DAL
{
    public class AdminDAL
    {
        DBHelper _dbHelper = new DBHelper();

        /// <summary>
        /// 获取链接数据库的账号密码
        /// </summary>
        /// <returns></returns>
        public DataSet Get()
        {
            DataSet ds = new DataSet();
            SqlConnection sqlCon = _dbHelper.SqlConn;
            try
            {
                string sql = " select Name,PassWord from Admin";
                SqlCommand cmd = new SqlCommand(sql, sqlCon);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(ds);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closing the connection here means the next SqlConn read opens a new one, because
                // DBHelper replaces closed connections.
                sqlCon.Close();
            }
            // After an error the empty catch leaves ds with no tables, and that empty DataSet is
            // what the caller receives.
            return ds;
        }

    }
}
