/*
 * Adds and reads article comments in the Comment table through DBAccess, building SQL text the
 * same way as the other forum classes. Reads skip any row whose IsDel is not 0 and return the rest
 * oldest first.
 */
using System.Data;
using DRADAVIA.SimpleBBS.DAL;

namespace DRADAVIA.SimpleBBS.BLL
{
    /// <summary>
    /// 评论业务逻辑
    /// </summary>
    public class CommentBLL
    {
        DBAccess db = new DBAccess();

        /// <summary>
        /// 新增评论
        /// </summary>
        /// <param name="comment"></param>
        /// <returns>1成功，0失败</returns>
        public string AddComment(Model.Comment comment)
        {
            // IsDel is an int and goes in unquoted, while the text fields go through SqlString. A
            // Comment whose IsDel is never set writes 0 and therefore appears in
            // GetCommentByArticleId.
            return db.InsertAll(new string[] { "insert into Comment (Id,ArticleId,CContent,BeginTime,ParentId,IsDel,UserId,UserName) values (" + DBAccess.SqlString(comment.Id) + "," + DBAccess.SqlString(comment.ArticleId) + "," + DBAccess.SqlString(comment.CContent) + "," + DBAccess.SqlString(comment.BeginTime) + "," + DBAccess.SqlString(comment.ParentId) + "," + comment.IsDel + "," + DBAccess.SqlString(comment.UserId) + "," + DBAccess.SqlString(comment.UserName) + ")" });
        }

        /// <summary>
        /// 获取文章的未删除评论，最早的在前（最后一行为最新回复）
        /// </summary>
        /// <param name="articleId"></param>
        /// <returns></returns>
        public DataTable GetCommentByArticleId(string articleId)
        {
            // Sorts ascending by BeginTime text: for "2026-03-02" and "2026-03-01" the earlier
            // comes first, whatever the insert order. ParentId plays no part.
            return DBAccess.select("select * from Comment where ArticleId=" + DBAccess.SqlString(articleId) + " and IsDel=0 order by BeginTime");
        }
    }
}
