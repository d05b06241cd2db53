/*
 * Reads and changes patient data in SQL Server through the connection from its own DBHelper. Each
 * method fetches that connection, already open, at the start and closes it in a finally block. Get
 * and ExcuteSqlQuery take raw SQL text, while GetPatientByName, ExecuteNonQuery and DeletForm bind
 * their values as parameters. Read errors yield an empty DataSet or null, and write errors yield
 * -1, except in ExcuteSqlQuery, which rethrows.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
namespace Hospital.DAL
{
    public class PatientDAL
    {
        DBHelper _dbHelper = new DBHelper();

        public DataSet Get(string sql)
        {
            DataSet ds = new DataSet();
            SqlConnection sqlCon = _dbHelper.SqlConn;
            try
            {
                SqlCommand cmd = new SqlCommand(sql, sqlCon);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                // Fill loads each result set of sql as a separate table in ds. On an error the
                // empty catch leaves ds empty.
                sda.Fill(ds);
            }
            catch (Exception)
            {
            }
            finally
            {
                sqlCon.Close();
            }
            return ds;
        }
        /// <summary>
        /// 执行SQ语句
        /// </summary>
        /// <param name="sqlQuery"></param>
        public void ExcuteSqlQuery(string sqlQuery)
        {
            SqlConnection sqlCon = _dbHelper.SqlConn;
            try
            {
                // SqlConn hands back an open connection, so it is closed and reopened here.
                // Comparing State as text matches ConnectionState.Open.
                if (sqlCon.State.ToString() == "Open")
                {
                    //如果连接已经打开则先关闭一次
                    sqlCon.Close();
                }
                sqlCon.Open();
                System.Data.Common.DbCommand cmd = sqlCon.CreateCommand();
                cmd.Connection = sqlCon;
                cmd.CommandText = sqlQuery;
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                // The error is rethrown unchanged after the finally block closes the connection.
                throw;
            }
            finally
            {
                if (sqlCon != null)
                {
                    sqlCon.Close();
                }
            }
        }
        /// <summary>
        /// 通过病人名字获取病人信息
        /// </summary>
        /// <param name="name">病人名字</param>
        /// <returns></returns>
        public DataSet GetPatientByName(string name) 
        {
            SqlConnection sqlCon = _dbHelper.SqlConn;
            DataSet ds = new DataSet();
            try
            {
                string sql = "SELECT * from Patient where Name=@Name";
                SqlCommand cmd = new SqlCommand(sql, sqlCon);
                // The name is bound to @Name, and null is sent as an empty string, so a null name
                // matches only patients whose Name is empty.
                cmd.Parameters.AddWithValue("@Name", name ?? string.Empty);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(ds);
            }
            catch (Exception)
            {
                // Unlike Get, an error here returns null, so callers must check for it. The
                // finally block still closes the connection.
                return null;
            } finally 
            {
                sqlCon.Close();
            }
            return ds;
        }
        /// <summary>
        /// 执行带参数的SQL语句，返回受影响的行数
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="parameters">参数</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql, params SqlParameter[] parameters)
        {
            SqlConnection sqlCon = _dbHelper.SqlConn;
            try
            {
                SqlCommand cmd = new SqlCommand(sql, sqlCon);
                // AddRange receives the params array. Called with no extra arguments it adds
                // nothing, while an explicit null throws and the method returns -1.
                cmd.Parameters.AddRange(parameters);
                // Returns the number of rows changed, for example 1 for an UPDATE that hits one
                // row, while -1 below marks a failure.
                return cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                return -1;
            }
            finally
            {
                sqlCon.Close();
            }
        }
        public int DeletForm(string id)
        {
            SqlConnection sqlCon = _dbHelper.SqlConn;
            int result = 0;
            try 
            {
                // Marks the row as deleted by setting IsDel to 1 instead of removing it.
                string sql = "update Form set IsDel=1 where ID=@ID";
                SqlCommand cmd = new SqlCommand(sql, sqlCon);
                cmd.Parameters.AddWithValue("@ID", id ?? string.Empty);
                // result is the number of Form rows with that ID, which is 0 when none match.
                result = cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                return -1;
            }
            finally
            {
                sqlCon.Close();
            }
            return result;
        }
    }
}
