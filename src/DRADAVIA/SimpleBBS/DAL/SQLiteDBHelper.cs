/*
 * Runs SQL against a SQLite database whose connection string is the "SQLiteConnection" entry in
 * the config file, and opens a new connection on each call. CreateDB creates the File table.
 * ExecuteNonQuery, ExecuteReader, ExecuteDataTable and ExecuteScalar take an optional
 * SQLiteParameter array, while the static ExcuteSqlQuery and select take plain SQL text. GetSchema
 * lists the database's tables.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.Common;
using System.Data.SQLite;

namespace DRADAVIA.SimpleBBS.DAL {

    public class SQLiteDBHelper {
        /// <summary>
        /// 创建数据库
        /// </summary>
        ///
        public void CreateDB() {
            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            using (SQLiteConnection sqliteCon = new SQLiteConnection(connectionString)) {
                sqliteCon.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sqliteCon)) {
                    try {
                        // The File table keys its rows by a text Id of up to 100 characters, and
                        // it stores IsDel, SortNum and DownLoadTimes as int columns.
                        cmd.CommandText = " CREATE TABLE [File]([Id] [nvarchar](100)  PRIMARY KEY NOT NULL,[FileName] [nvarchar](100) NULL,[FileUrl] [text] NULL,[FileVersion] [nvarchar](50) NULL,[FileSize] [nvarchar](100) NULL,[BeginTime] [datetime] NULL,[FileType] [nvarchar](50) NULL,[DownLoadTimes] [int] NULL,[UserName] [nvarchar](100)NULL,[IsDel] [int] NULL,[SortNum] [int] NULL,[TypeId] [nvarchar](100) NULL,[ParentId] [nvarchar](100) NULL)";
                        // If the table already exists, SQLite raises an error here, and the empty
                        // catch discards it, so calling CreateDB again does not throw.
                        cmd.ExecuteNonQuery();
                    } catch (Exception) {

                    }
                }
            }
        }

        public int ExecuteNonQuery(string sql, SQLiteParameter[] parameters) {

            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            int iCount = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString)) {
                connection.Open();
                // The statement runs inside a transaction that is committed only after it
                // succeeds. If ExecuteNonQuery throws, Commit is skipped and disposing trans rolls
                // the work back.
                using (DbTransaction trans = connection.BeginTransaction()) {
                    using (SQLiteCommand cmd = new SQLiteCommand(connection)) {
                        cmd.CommandText = sql;
                        // A null parameters array means the SQL has no placeholders, so nothing is
                        // added.
                        if (parameters != null) {
                            cmd.Parameters.AddRange(parameters);
                        }
                        // iCount is the number of rows the statement changed, for example 3 for an
                        // UPDATE that matches three rows.
                        iCount = cmd.ExecuteNonQuery();
                    }
                    trans.Commit();
                }
            }
            return iCount;
        }

        /// <summary>
        /// 执行SQ语句
        /// </summary>
        /// <param name="sqlQuery"></param>
        public static void ExcuteSqlQuery(string sqlQuery) {
            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            using (SQLiteConnection sqlCon = new SQLiteConnection(connectionString)) {
                try {
                    sqlCon.Open();
                    SQLiteCommand cmd = sqlCon.CreateCommand();
                    cmd.Connection = sqlCon;
                    cmd.CommandText = sqlQuery;
                    cmd.ExecuteNonQuery();
                } catch (Exception) {
                    // Errors are rethrown to the caller, and the using block disposes the
                    // connection either way.
                    throw;
                } finally {
                    if (sqlCon != null) {
                        sqlCon.Close();
                    }
                }
            }

        }
        /// <summary>
        /// 方法重载，查询直接返回结果DataTable格式
        /// </summary>
        /// <param name="strcmd"></param>
        /// <returns></returns>
        public static DataTable select(string strcmd) {
            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            DataTable dt = new DataTable();
            try {
                SQLiteConnection sqlcon = new SQLiteConnection(connectionString);
                SQLiteCommand mycmd = new SQLiteCommand(strcmd, sqlcon);
                sqlcon.Open();
                SQLiteDataAdapter myda = new SQLiteDataAdapter();

                myda.SelectCommand = mycmd;
                // Fill runs on the connection that is already open and loads the first result set
                // into dt.
                myda.Fill(dt);
                sqlcon.Close();
                return dt;
            } catch (Exception) {
                // On any error the caller gets dt as it stood, usually empty, rather than an
                // exception.
                return dt;
            }
        }
        public SQLiteDataReader ExecuteReader(string sql, SQLiteParameter[] parameters) {

            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            // The connection is not wrapped in using here, because the returned reader still needs
            // it after this method returns.
            SQLiteConnection connection = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand(sql, connection);
            if (parameters != null) {
                cmd.Parameters.AddRange(parameters);
            }
            connection.Open();
            // CloseConnection ties the connection's lifetime to the reader. Closing or disposing
            // the reader closes the connection, so the caller must do that when it has finished
            // reading.
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);

        }
        /// <summary>
        /// 执行查询语句，返回DataTable
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable ExecuteDataTable(string sql, SQLiteParameter[] parameters) {

            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, connection)) {
                if (parameters != null) {
                    cmd.Parameters.AddRange(parameters);
                }
                // The connection is still closed at this point. The adapter's Fill opens it for
                // the query and closes it again afterwards.
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                DataTable result = new DataTable();
                adapter.Fill(result);
                return result;
            }
        }
        /// <summary>
        /// 执行一个查询，返回结果第一行第一列的值
        /// </summary>
        /// <param name="sql">SQL</param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object ExecuteScalar(string sql, SQLiteParameter[] parameters) {

            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, connection)) {
                if (parameters != null) {
                    cmd.Parameters.AddRange(parameters);
                }
                connection.Open();
                // Returns the first column of the first row, or null when the query returns no
                // rows. The using blocks dispose the command and the connection after the value is
                // read.
                return cmd.ExecuteScalar();
            }
        }
        /// <summary>
        /// 获取当前SQLite数据库中所有的数据表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetSchema() {

            string connectionString = ConfigurationManager.ConnectionStrings["SQLiteConnection"].ToString();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString)) {
                connection.Open();
                // "TABLES" asks the provider for schema metadata, which comes back as one row per
                // table in the database.
                DataTable table = connection.GetSchema("TABLES");
                connection.Close();
                return table;
            }
        }
    }
}
