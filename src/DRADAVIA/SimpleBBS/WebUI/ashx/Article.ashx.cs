/*
 * Handles article actions posted by the client, chosen by the Flag form field, and writes the
 * business layer's result as plain text. Every request builds an Article model from the posted
 * fields, a new Guid Id, the current time and the poster's id and name taken from the session.
 * "Add" saves that model. "DeleteArticle" swaps in the posted ArticleId and deletes only when the
 * session user is admin; otherwise it writes "0". Any other or missing Flag writes nothing, and an
 * exception writes its message.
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
    /// Article 的摘要说明
    /// </summary>
    public class Article : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                context.Response.ContentType = "text/plain";

                string returnStr = "";
                string Id = Guid.NewGuid().ToString();
                string Flag = context.Request.Form["Flag"];
                string Title = context.Request.Form["Title"];
                string CContent = context.Request.Form["CContent"];
                // The "s" format is the sortable pattern yyyy-MM-ddTHH:mm:ss, stored as a string.
                string BeginTime = DateTime.Now.ToString("s");
                string TypeId = context.Request.Form["TypeId"];
                string TypeName = context.Request.Form["TypeName"];
                string UserId = context.Session["UserId"] == null ? "" : context.Session["UserId"].ToString();
                string UserName = context.Session["UserName"] == null ? "" : context.Session["UserName"].ToString();
                string ArticleId = context.Request.Form["ArticleId"];
                Model.Article article = new Model.Article();
                article.Id = Id;
                article.Title = Title;
                // Content is URL-decoded before it is stored. For example, a posted a%20b is
                // stored as "a b".
                article.SContent = HttpUtility.UrlDecode(CContent);
                article.BeginTime = BeginTime;
                article.TypeId = TypeId;
                article.TypeName = TypeName;
                article.UserId = UserId;
                article.UserName = UserName;
                BLL.ArticleBLL articlebll = new BLL.ArticleBLL();
                switch (Flag)
                {
                    case "Add"://新增文章
                        returnStr = articlebll.AddArticle(article).ToString();
                        context.Response.Write(returnStr);
                        break;
                    case "DeleteArticle"://删除文章（仅管理员）
                        article.Id = ArticleId;
                        // For a non-admin, "0" is written without calling the business layer.
                        returnStr = UserName == "admin" ? articlebll.DeleteArticle(article).ToString() : "0";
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
        /// Returning false makes ASP.NET create a new handler instance for each request.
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
