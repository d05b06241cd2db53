/*
 * Stores, deletes and reads forum articles in the Article table through DBAccess. Each write
 * builds a single SQL text, with every value passed through DBAccess.SqlString, and hands it to
 * InsertAll as a one-element array; that call's "1" or "0" string is the method's result. Reads go
 * to the static DBAccess.select and return its DataTable unchanged. BeginTime is a string, so
 * "newest first" means descending text order, which follows the date for values like
 * "2026-02-01T08:00:00".
 */
using System.Data;
using DRADAVIA.SimpleBBS.DAL;

namespace DRADAVIA.SimpleBBS.BLL
{
    /// <summary>
    /// 文章业务逻辑
    /// </summary>
    public class ArticleBLL
    {
        /// <summary>
        /// Used only for InsertAll; every read here goes through the static DBAccess.select
        /// instead.
        /// </summary>
        DBAccess db = new DBAccess();

        /// <summary>
        /// 新增文章
        /// </summary>
        /// <param name="article"></param>
        /// <returns>1成功，0失败</returns>
        public string AddArticle(Model.Article article)
        {
            // The caller supplies Id; nothing is generated here. The tests show that a Title such
            // as "It's old" reads back unchanged after passing through SqlString.
            return db.InsertAll(new string[] { "insert into Article (Id,Title,SContent,BeginTime,TypeId,TypeName,UserId,UserName) values (" + DBAccess.SqlString(article.Id) + "," + DBAccess.SqlString(article.Title) + "," + DBAccess.SqlString(article.SContent) + "," + DBAccess.SqlString(article.BeginTime) + "," + DBAccess.SqlString(article.TypeId) + "," + DBAccess.SqlString(article.TypeName) + "," + DBAccess.SqlString(article.UserId) + "," + DBAccess.SqlString(article.UserName) + ")" });
        }

        /// <summary>
        /// 删除文章
        /// </summary>
        /// <param name="article"></param>
        /// <returns>1成功，0失败</returns>
        public string DeleteArticle(Model.Article article)
        {
            // Removes the row itself rather than setting a flag, so GetArticleListById returns
            // zero rows afterwards.
            return db.InsertAll(new string[] { "delete from Article where Id=" + DBAccess.SqlString(article.Id) });
        }

        /// <summary>
        /// 获取某分类下的文章，最新的在前
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public DataTable GetArticleListByType(string typeId)
        {
            // A typeId with no articles gives an empty table rather than null.
            return DBAccess.select("select * from Article where TypeId=" + DBAccess.SqlString(typeId) + " order by BeginTime desc");
        }

        /// <summary>
        /// 根据Id获取文章
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetArticleListById(string id)
        {
            return DBAccess.select("select * from Article where Id=" + DBAccess.SqlString(id));
        }

        /// <summary>
        /// 获取全部文章，最新的在前
        /// </summary>
        /// <returns></returns>
        public DataTable GetALLArticleList()
        {
            // Every article of every board, sorted by BeginTime text with the latest first.
            return DBAccess.select("select * from Article order by BeginTime desc");
        }
    }
}
