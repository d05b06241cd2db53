/*
 * Keeps download records in the SQLite [File] table through SQLiteDBHelper, using named @
 * parameters instead of building SQL text. Insert and update share the twelve-parameter array from
 * Parameters, so every @ name in those two statements must have a match there. Delete only sets
 * IsDel to 1: GetUploadById still returns the row, while GetUploadByTypeId leaves it out. Each
 * write returns ExecuteNonQuery's affected-row count, which is 1 for an existing Id. The table has
 * to exist first, and the tests call SQLiteDBHelper.CreateDB before using this class.
 */
using System.Data;
using System.Data.SQLite;
using DRADAVIA.SimpleBBS.DAL;

namespace DRADAVIA.SimpleBBS.BLL
{
    /// <summary>
    /// 下载文件业务逻辑（SQLite中的File表）
    /// </summary>
    public class FileBLL
    {
        /// <summary>
        /// Shared by every method; each call passes it one statement and its parameter array.
        /// </summary>
        SQLiteDBHelper helper = new SQLiteDBHelper();

        /// <summary>
        /// 新增文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns>受影响的行数</returns>
        public int AddUpload(Model.File file)
        {
            // The column list and the @ names follow the same order as the array built by
            // Parameters.
            return helper.ExecuteNonQuery("insert into [File] (Id,FileName,FileUrl,FileVersion,FileSize,BeginTime,FileType,DownLoadTimes,UserName,IsDel,SortNum,TypeId) values (@Id,@FileName,@FileUrl,@FileVersion,@FileSize,@BeginTime,@FileType,@DownLoadTimes,@UserName,@IsDel,@SortNum,@TypeId)", Parameters(file));
        }

        /// <summary>
        /// 修改文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns>受影响的行数</returns>
        public int UpdateUpload(Model.File file)
        {
            // Id is used only in the where clause, and every other column is overwritten from the
            // model, IsDel and DownLoadTimes included. Updating a deleted record with IsDel 0
            // therefore lists it again.
            return helper.ExecuteNonQuery("update [File] set FileName=@FileName,FileUrl=@FileUrl,FileVersion=@FileVersion,FileSize=@FileSize,BeginTime=@BeginTime,FileType=@FileType,DownLoadTimes=@DownLoadTimes,UserName=@UserName,IsDel=@IsDel,SortNum=@SortNum,TypeId=@TypeId where Id=@Id", Parameters(file));
        }

        /// <summary>
        /// 删除文件（IsDel置1）
        /// </summary>
        /// <param name="file"></param>
        /// <returns>受影响的行数</returns>
        public int DeleteUpload(Model.File file)
        {
            // Reads only file.Id, so a model holding just the Id is enough.
            return helper.ExecuteNonQuery("update [File] set IsDel=1 where Id=@Id", new SQLiteParameter[] { new SQLiteParameter("@Id", file.Id) });
        }

        /// <summary>
        /// 根据Id获取文件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetUploadById(string id)
        {
            return helper.ExecuteDataTable("select * from [File] where Id=@Id", new SQLiteParameter[] { new SQLiteParameter("@Id", id) });
        }

        /// <summary>
        /// 获取某分类下未删除的文件，按排序号排列
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public DataTable GetUploadByTypeId(string typeId)
        {
            // SortNum is an int column, so SortNum 1 comes before 2. Rows with IsDel 1 are
            // dropped.
            return helper.ExecuteDataTable("select * from [File] where TypeId=@TypeId and IsDel=0 order by SortNum", new SQLiteParameter[] { new SQLiteParameter("@TypeId", typeId) });
        }

        /// <summary>
        /// Builds a new array on every call, one parameter per model property. The tests insert a
        /// record whose FileUrl, FileVersion and similar strings are unset, and the insert still
        /// reports one row.
        /// </summary>
        SQLiteParameter[] Parameters(Model.File file)
        {
            return new SQLiteParameter[] {
                new SQLiteParameter("@Id", file.Id), new SQLiteParameter("@FileName", file.FileName), new SQLiteParameter("@FileUrl", file.FileUrl),
                new SQLiteParameter("@FileVersion", file.FileVersion), new SQLiteParameter("@FileSize", file.FileSize), new SQLiteParameter("@BeginTime", file.BeginTime),
                new SQLiteParameter("@FileType", file.FileType), new SQLiteParameter("@DownLoadTimes", file.DownLoadTimes), new SQLiteParameter("@UserName", file.UserName),
                new SQLiteParameter("@IsDel", file.IsDel), new SQLiteParameter("@SortNum", file.SortNum), new SQLiteParameter("@TypeId", file.TypeId)
            };
        }
    }
}
