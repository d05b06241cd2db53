/*
 * Adds a comment when the posted Flag is "CommentAdd" and writes AddComment's result as plain
 * text. The Comment model gets a new Guid Id, the posted ArticleId, content and ParentId, the
 * current time in "s" format, IsDel 0 and the poster's id and name from the session. Any other
 * Flag writes nothing, and an exception writes its message instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DRADAVIA.SimpleBBS.Model;
using DRADAVIA.SimpleBBS.BLL;

namespace DRADAVIA.SimpleBBS.WebUI.ashx
{
    /// <summary>
    /// Comment 的摘要说明
    /// </summary>
    public class Comment : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                context.Response.ContentType = "text/plain";

                string returnStr = "";
                string Id = Guid.NewGuid().ToString();
                string Flag = context.Request.Form["Flag"];
                string ArticleId = context.Request.Form["ArticleId"];
                string CContent = context.Request.Form["CContent"];
                // Uses the sortable "s" format, the same one the article handler uses.
                string BeginTime = DateTime.Now.ToString("s");
                string ParentId = context.Request.Form["ParentId"];
                string UserId = context.Session["UserId"] == null ? "" : context.Session["UserId"].ToString();
                string UserName = context.Session["UserName"] == null ? "" : context.Session["UserName"].ToString();
                Model.Comment c_com = new Model.Comment();
                c_com.Id = Id;
                c_com.ArticleId = ArticleId;
                // Unlike article content in the Article handler, the comment text is stored
                // exactly as posted and is not URL-decoded.
                c_com.CContent = CContent;
                c_com.BeginTime = BeginTime;
                // A missing ParentId form field gives null here, which is passed on as it is.
                c_com.ParentId = ParentId;
                // New comments always start as not deleted.
                c_com.IsDel = 0;
                c_com.UserId = UserId;
                c_com.UserName = UserName;
                BLL.CommentBLL comment_bll = new BLL.CommentBLL();
                switch (Flag)
                {
                    case "CommentAdd"://新增评论
                        returnStr = comment_bll.AddComment(c_com).ToString();
                        context.Response.Write(returnStr);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                context.Response.Write(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returning false means a fresh handler instance serves each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
