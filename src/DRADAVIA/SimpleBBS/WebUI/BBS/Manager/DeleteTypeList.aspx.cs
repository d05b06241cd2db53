/*
 * Builds, for the admin session only, an HTML fragment that lists every article with its reply
 * count, the date and author of its latest reply, and a delete link. Page_Load sends non-admin
 * visitors to the login page, then appends markup to the public strb: a header row, then one row
 * per article from ArticleBLL.GetALLArticleList. For each article,
 * CommentBLL.GetCommentByArticleId is called once more, so n articles cost n+1 data calls. The
 * fragment closes td and tr tags that it never opens, so it only nests correctly inside markup
 * that opens them. Any exception is caught and dropped, leaving strb with whatever was appended
 * before the failure.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using System.Configuration;
using DRADAVIA.SimpleBBS.BLL;
using DRADAVIA.SimpleBBS.Model;

namespace DRADAVIA.SimpleBBS.WebUI.BBS.Manager
{
    public partial class DeleteTypeList : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        /// <summary>
        /// Replaced by the full article list in Page_Load; each row needs Id, Title, UserName and
        /// BeginTime.
        /// </summary>
        DataTable DtArticle = new DataTable();
        


        ArticleBLL abll = new ArticleBLL();
        CommentBLL cbll = new CommentBLL();
        string TypeId = string.Empty;
        public string UserName = string.Empty;
        public string TypeName = string.Empty;
        public int count = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session value becomes an empty string, so only a session user named
            // exactly "admin" passes the check.
            UserName = Session["UserName"] == null ? "" : Session["UserName"].ToString();

             if (UserName != "admin")
            {
                string url = ConfigurationManager.AppSettings["weltelio"].ToString();
                // The single-argument Redirect ends the response, so no listing is built for other
                // users.
                Response.Redirect( url + @"/BBS/Account/Plogin.aspx?Url=" + url + @"/BBS/Manager/DeleteTypeList.aspx");
                   
            }
            
                        try
            {
                    // This small outer table is closed again at once. The </td></tr> that follows
                    // closes a cell and row opened outside this fragment.
                    strb.Append("<table width=\"953\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\">");
                strb.Append("<tbody>");
                strb.Append("<tr class=\"tr_type\" >");
                strb.Append("</tr>");
                
                strb.Append("</tbody>");
                strb.Append("</table>");
                strb.Append("</td>");
                strb.Append("</tr>");
                strb.Append("<tr>");
                strb.Append("<td height=\"5\"></td>");
                strb.Append("</tr>");
                strb.Append("<tr class=\"tr_title\">");
                strb.Append("<td valign=\"top\">");
                strb.Append("<table width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"1\" class=\"BBSTableBg\">");
                strb.Append("<tbody>");
                strb.Append("<tr height=\"30\" style=\"background-color:#EEEEEE;border-top:1px solid #E0E0E0;\" class=\"tr_content\">");
                strb.Append("<td class=\"td_content font_title\" width=\"8%\" align=\"center\">状态</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"40%\" align=\"center\">主题</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"12%\" align=\"center\">作者</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"10%\" align=\"center\">回复</td>");
                strb.Append("<td class=\"class=\"td_content\" font_title\" width=\"20%\" align=\"center\">最后更新</td>");
                strb.Append(" <td class=\"font_title\" width=\"10%\" align=\"center\">操作</td>");
                strb.Append("</tr>");

                // Each call rebuilds the list from the business layer; nothing is cached between
                // requests.
                DtArticle = abll.GetALLArticleList();
                int Count = DtArticle.Rows.Count;
                if (Count > 0)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        strb.Append("<tr height=\"28\"  class=\"tr_content\">");

                        strb.Append("<td class=\"td_content\" align=\"center\">");
                        strb.Append("<img src=\"/images/bbsmail.gif\" /></td>");
                        // The title is HtmlEncoded for display, and the link opens the article
                        // detail page by its Id.
                        strb.Append("<td class=\"td_content\">&nbsp;<a href=\"/BBS/WebUI/ArticleDetail.aspx?Id=" + DtArticle.Rows[i]["Id"].ToString() + "\" title=\"fsdsdf\">" + Server.HtmlEncode(DtArticle.Rows[i]["Title"].ToString()) + "</a></td>");
                        strb.Append("<td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(DtArticle.Rows[i]["UserName"].ToString()) + "</td>");
                        // One comment query runs per article row, and its result is used both for
                        // the count and for the latest-reply cell.
                        DataTable dt = cbll.GetCommentByArticleId(DtArticle.Rows[i]["Id"].ToString());
                        int CommentCount = dt.Rows.Count;
                        strb.Append("<td class=\"td_content\" align=\"center\">" + CommentCount + "</td>");
                        if (CommentCount > 0)
                        {
                            // Takes the row at index CommentCount-1 as the latest reply. For
                            // example, with 3 comments this is row 2, and its BeginTime is shown
                            // as yyyy-MM-dd followed by that commenter's encoded name.
                            strb.Append("<td class=\"td_content\">&nbsp;" + Convert.ToDateTime(dt.Rows[CommentCount - 1]["BeginTime"]).ToString("yyyy-MM-dd") + "&nbsp;|" + Server.HtmlEncode(dt.Rows[CommentCount - 1]["UserName"].ToString()) + "&nbsp;</td>");
                        }
                        else
                        {
                            // With no replies, the article's own BeginTime is shown and no user
                            // name is written.
                            strb.Append("<td class=\"td_content\">&nbsp;" + Convert.ToDateTime(DtArticle.Rows[i]["BeginTime"]).ToString("yyyy-MM-dd") + "&nbsp;&nbsp;</td>");
                        }
                        // The ArticleId attribute and the DeleteArticle class let client-side
                        // script find which article to delete.
                        strb.Append("<td  align=\"center\"><a href=\"javascript:void\" ArticleId=\"" + DtArticle.Rows[i]["Id"] + "\" class=\"DeleteArticle\">删除</a></td>");
                        
                        strb.Append("</tr>");
                    }
                }
                else
                {
                    // An empty list still yields a single row that spans all six columns, holding
                    // the red notice.
                    strb.Append("<tr  class=\"tr_content\"><td colspan=\"6\" style=\"color:red\">暂时没有论坛信息...</td></tr>");
                }
                strb.Append("</tbody>");
                strb.Append("</table>");
                strb.Append("</td>");
                strb.Append("<tr>");
                strb.Append("<td height=\"15\"></td>");
                strb.Append("</tr>");
                strb.Append("</tbody>");
                strb.Append("</table>");
            }
            catch (Exception ex)
            {
            }
        }
                
    }
}
