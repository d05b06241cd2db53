/*
 * Loads one article and its comments for display. Page_Load reads Id from the query string and
 * copies the title, content, category name and category Id from the first article row into public
 * fields that the markup reads. It then appends one div per comment to strb, numbered as floors
 * #1, #2 and so on, in the order the comments come back.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DRADAVIA.SimpleBBS.Model;
using DRADAVIA.SimpleBBS.BLL;
using System.Text;
using System.Data;
namespace DRADAVIA.SimpleBBS.WebUI.BBS.WebUI
{
    public partial class ArticleDetail : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        public string Id = string.Empty;
        DataTable DtArticle = new DataTable();
        ArticleBLL abll = new ArticleBLL();
        public string Title = string.Empty;
        public string Content = string.Empty;
        public string TypeName = string.Empty;
        public string TypeId = string.Empty;
        public string BeginTime = string.Empty;
        DataTable DtComment = new DataTable();
        CommentBLL cbll = new CommentBLL();
        protected void Page_Load(object sender, EventArgs e)
        {

            // QueryString returns null when the parameter is absent, and that value is passed to
            // both BLL calls unchanged.
            Id = Request.QueryString["Id"];
            DtArticle = abll.GetArticleListById(Id);
            // With no matching article the fields stay empty strings, but comments are still
            // fetched for the same Id.
            if (DtArticle.Rows.Count>0)
            {
                Title = DtArticle.Rows[0]["Title"].ToString();
                Content = DtArticle.Rows[0]["SContent"].ToString();
                TypeName = DtArticle.Rows[0]["TypeName"].ToString();
                TypeId = DtArticle.Rows[0]["TypeId"].ToString();
            
            }
            DtComment = cbll.GetCommentByArticleId(Id);
            if (DtComment.Rows.Count>0)
            {
                for (int i = 0; i < DtComment.Rows.Count; i++)
                {
                    strb.Append("<div class=\"Article_Submit\">");
                    // The floor number is i + 1, so the first returned comment is #1. The user
                    // name and comment text are HTML-encoded, and BeginTime is written in its
                    // default text form.
                    strb.Append("<span>#" + (i + 1).ToString() + "楼 "+DtComment.Rows[i]["BeginTime"]+" "+Server.HtmlEncode(DtComment.Rows[i]["UserName"].ToString())+"</span>");
                    strb.Append("<p>"+Server.HtmlEncode(DtComment.Rows[i]["CContent"].ToString())+"</p>");
                    strb.Append(" </div>");
                }


            
            
            
            
            }
        }
         
    }
}
