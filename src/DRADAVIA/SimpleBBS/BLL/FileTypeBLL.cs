/*
 * Adds and reads download categories in the FileType table through DBAccess. Categories form a
 * tree through ParentID, and GetUploadList returns the direct children of a single node. The model
 * carries no Id, so callers find a new category by listing its parent's children.
 */
using System;
using System.Data;
using DRADAVIA.SimpleBBS.DAL;

namespace DRADAVIA.SimpleBBS.BLL
{
    /// <summary>
    /// 文件分类业务逻辑
    /// </summary>
    public class FileTypeBLL
    {
        DBAccess db = new DBAccess();

        /// <summary>
        /// 新增文件分类
        /// </summary>
        /// <param name="fileType"></param>
        /// <returns>1成功，0失败</returns>
        public string AddTypeList(Model.FileType fileType)
        {
            // Each call makes a new Guid for Id, so adding the same name twice gives two rows.
            // SortNum goes in unquoted as a number.
            return db.InsertAll(new string[] { "insert into FileType (Id,TypeName,TypeContent,SortNum,ParentID,BeginTime) values (" + DBAccess.SqlString(Guid.NewGuid().ToString()) + "," + DBAccess.SqlString(fileType.TypeName) + "," + DBAccess.SqlString(fileType.TypeContent) + "," + fileType.SortNum + "," + DBAccess.SqlString(fileType.ParentID) + "," + DBAccess.SqlString(fileType.BeginTime) + ")" });
        }

        /// <summary>
        /// 获取某分类的下级分类，按排序号排列（一级分类的ParentID为0）
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public DataTable GetUploadList(string parentId)
        {
            // Use "0" for the top level. A parent with no children gives an empty table, and
            // children come in SortNum order regardless of insert order.
            return DBAccess.select("select * from FileType where ParentID=" + DBAccess.SqlString(parentId) + " order by SortNum");
        }

        /// <summary>
        /// 根据Id获取文件分类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetFileTypeById(string id)
        {
            return DBAccess.select("select * from FileType where Id=" + DBAccess.SqlString(id));
        }
    }
}
