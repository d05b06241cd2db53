/*
 * Runs SQL text against SQL Server using the connection string from the "conn" app setting, and
 * opens a new SqlConnection on each call. GetData and select return the first result set as a
 * DataTable. Insert returns a scalar result as an int, and ExcuteSqlQuery runs a statement that
 * returns no rows. InsertAll runs a batch of statements inside one transaction. SqlString turns a
 * value into a quoted SQL string literal.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace DRADAVIA.SimpleBBS.DAL
{
    ///// <summary>
    /////用来操作数据库的类
    ///// </summary>
    public class DBAccess
    {
        /// <summary>
        /// 执行SQL语句，返回一个DataTable
        /// </summary>
        /// <returns></returns>
        public virtual DataTable  GetData(string sql)
        {
           
            // dt starts as an empty table, so a batch that produces no result set returns an empty
            // DataTable rather than null.
            DataTable dt = new DataTable();
            string constr = ConfigurationSettings.AppSettings["conn"];
            SqlConnection con1 = new SqlConnection(constr);
            con1.Open();
            SqlCommand mycmd = new SqlCommand();
            mycmd.CommandText = sql;
            mycmd.Connection = con1;
            mycmd.CommandType = CommandType.Text;
            SqlDataAdapter myda = new SqlDataAdapter();
            DataSet Ds = new DataSet();

            myda.SelectCommand = mycmd;
            // CommandTimeout is in seconds and is set before Fill runs, so the query may run for
            // up to 5000 seconds before it times out.
            mycmd.CommandTimeout = 5000;
            // Fill loads each result set of the batch into Ds as a separate table, but only the
            // first of them is returned.
            myda.Fill(Ds);
            con1.Close();
            // A statement with no result set, such as a plain UPDATE, leaves Ds with no tables,
            // and the empty dt is returned.
            if (Ds.Tables.Count > 0)
            {   
                dt = Ds.Tables[0];
            }
            return dt;
        }
        /// <summary>
        /// 方法重载，查询直接返回结果Int型
        /// </summary>
        /// <param name="cmdQuery"></param>
        public static int Insert(string cmdQuery)
        {
            string constr = ConfigurationSettings.AppSettings["conn"];
            SqlConnection sqlCon = new SqlConnection(constr);
            try
            {
                sqlCon.Open();
                DbCommand cmd = sqlCon.CreateCommand();
                cmd.Connection = sqlCon;
                cmd.CommandText = cmdQuery;
                // ExecuteScalar yields the first column of the first row, and its text is parsed
                // as an int, so a result of "42" gives 42.
                return int.Parse(cmd.ExecuteScalar().ToString());
            }
            catch (Exception)
            {

                // Any failure comes back as 0, so callers cannot tell a real 0 from an error. This
                // includes no rows (the null scalar makes ToString throw), a non-integer value
                // such as "3.5", and connection errors.
                return 0;
            }
            finally 
            {
                if (sqlCon != null) 
                {
                    // The finally block closes the connection on both the success path and the
                    // error path, after the return value is already fixed.
                    sqlCon.Close();  
                }
            }
         
        }

        /// <summary>
        /// 方法重载，查询直接返回结果DataTable格式
        /// </summary>
        /// <param name="strcmd"></param>
        /// <returns></returns>
        public static DataTable select(string strcmd)
        {
            string constr = ConfigurationSettings.AppSettings["conn"];
            DataTable dt = new DataTable();
            try
            {
                SqlConnection sqlcon = new SqlConnection(constr);
                SqlCommand mycmd = new SqlCommand(strcmd, sqlcon);
                sqlcon.Open();
                SqlDataAdapter myda = new SqlDataAdapter();

                myda.SelectCommand = mycmd;
                // Fill loads the first result set directly into dt, with no intermediate DataSet.
                myda.Fill(dt);  
                sqlcon.Close();   
                return dt;      
            }catch(Exception)
            {
                // On any error the caller gets dt as it stood, usually empty, instead of an
                // exception.
                return dt;     
            }
        }

        /// <summary>
        /// 执行SQ语句
        /// </summary>
        /// <param name="sqlQuery"></param>
        public static void ExcuteSqlQuery(string sqlQuery)
        {
            string constr = ConfigurationSettings.AppSettings["conn"];
            SqlConnection sqlCon = new SqlConnection(constr);
            try
            {
                sqlCon.Open();
                DbCommand cmd = sqlCon.CreateCommand();
                cmd.Connection = sqlCon;
                cmd.CommandText = sqlQuery;
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                // The error is rethrown unchanged after the finally block closes the connection,
                // unlike Insert and select, which swallow errors.
                throw;
            }finally
            {
                if (sqlCon != null) 
                {
                    sqlCon.Close();     
                }
            }
        }

        /// <summary>
        /// 把值写成SQL字符串常量（单引号加倍）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SqlString(string value)
        {
            // Wraps the value in single quotes and doubles each quote inside it, so it's becomes
            // 'it''s' and null becomes ''.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// 批量执行sql语句事物
        /// </summary>
        /// <param name="cmdtext"></param>
        /// <returns>1成功，0失败</returns>
        public string InsertAll(string[] cmdtext)
        {
            string constr = ConfigurationSettings.AppSettings["conn"];
            SqlConnection sqlCon = new SqlConnection(constr);
            sqlCon.Open();
            DbTransaction transCon;
            DbCommand cmdCon = sqlCon.CreateCommand();
            // All statements share one ReadCommitted transaction on this connection, so they take
            // effect together or not at all.
            transCon = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);
            cmdCon.Connection = sqlCon;
            cmdCon.Transaction = transCon;

            try
            {
                for (int i = 0; i < cmdtext.Length; i++)
                {
                    // Null and empty entries are skipped, so an array with blanks still runs. An
                    // empty array commits nothing and returns "1".
                    if (!string.IsNullOrEmpty(cmdtext[i]))
                    {
                        cmdCon.CommandText = cmdtext[i];
                        cmdCon.ExecuteNonQuery();
                    }
                }
                
                transCon.Commit();
                return "1";
            }
            catch (Exception )
            {
              if (transCon != null)
              {
                  // Rollback undoes every statement already run in the batch. A null array also
                  // lands here, because reading its Length throws inside the try.
                  transCon.Rollback();
              }
                return "0";
            }
            finally
            {
                if (sqlCon != null)
                {
                    sqlCon.Close();
                }
            }
        }
    }
}
