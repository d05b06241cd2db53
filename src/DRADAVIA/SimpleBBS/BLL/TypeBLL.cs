/*
 * Manages forum boards in the [Type] table through DBAccess: add, rename or re-sort, mark deleted,
 * and read. DeleteType sets IsDel to 1; GetTypeList filters those rows out, while GetTypeById
 * still returns them. Each write returns InsertAll's "1" or "0".
 */
using System.Data;
using DRADAVIA.SimpleBBS.DAL;

namespace DRADAVIA.SimpleBBS.BLL
{
    /// <summary>
    /// 论坛分类业务逻辑
    /// </summary>
    public class TypeBLL
    {
        /// <summary>
        /// Used only for the writes; the reads call the static select.
        /// </summary>
        DBAccess db = new DBAccess();

        /// <summary>
        /// 获取未删除的分类，按排序号排列
        /// </summary>
        /// <returns></returns>
        public DataTable GetTypeList()
        {
            // Sorted by the numeric SortNum. In the tests, a board moved from 899 to 901 lands
            // after one at 900.
            return DBAccess.select("select * from [Type] where IsDel=0 order by SortNum");
        }

        /// <summary>
        /// 根据Id获取分类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetTypeById(string id)
        {
            return DBAccess.select("select * from [Type] where Id=" + DBAccess.SqlString(id));
        }

        /// <summary>
        /// 新增分类
        /// </summary>
        /// <param name="type"></param>
        /// <returns>1成功，0失败</returns>
        public string AddType(Model.Type type)
        {
            // SortNum and IsDel are ints written unquoted. The text values go through SqlString,
            // and a name like "健康's" reads back as written.
            return db.InsertAll(new string[] { "insert into [Type] (Id,TypeName,SortNum,IsDel,BeginTime) values (" + DBAccess.SqlString(type.Id) + "," + DBAccess.SqlString(type.TypeName) + "," + type.SortNum + "," + type.IsDel + "," + DBAccess.SqlString(type.BeginTime) + ")" });
        }

        /// <summary>
        /// 修改分类名称和排序号
        /// </summary>
        /// <param name="type"></param>
        /// <returns>1成功，0失败</returns>
        public string UpdateType(Model.Type type)
        {
            // Changes only TypeName and SortNum; IsDel and BeginTime keep their stored values.
            return db.InsertAll(new string[] { "update [Type] set TypeName=" + DBAccess.SqlString(type.TypeName) + ",SortNum=" + type.SortNum + " where Id=" + DBAccess.SqlString(type.Id) });
        }

        /// <summary>
        /// 删除分类（IsDel置1）
        /// </summary>
        /// <param name="type"></param>
        /// <returns>1成功，0失败</returns>
        public string DeleteType(Model.Type type)
        {
            // The row stays in the table, so GetTypeById still finds it.
            return db.InsertAll(new string[] { "update [Type] set IsDel=1 where Id=" + DBAccess.SqlString(type.Id) });
        }
    }
}
