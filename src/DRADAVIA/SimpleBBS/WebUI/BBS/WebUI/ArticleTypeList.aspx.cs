/*
 * Builds the forum front page from one block per category. For each category from TypeBLL, it
 * appends to strb its own table containing three parts: a title row where both the name and
 * "More>>" link to ArticleList.aspx, a spacer row, and at most three articles from that category.
 * Each article row links to ArticleDetail.aspx and shows the comment count and last update, using
 * one comment query per shown article. A category with no articles gets a red placeholder row.
 * ArticleList writes the same row markup, so the two layouts match only when edited together.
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
    public partial class ArticleTypeList : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        DataTable DtType = new DataTable();
        TypeBLL tbll = new TypeBLL();
        DataTable DtArticle = new DataTable();
        ArticleBLL abll = new ArticleBLL();
        CommentBLL cbll = new CommentBLL();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception is swallowed. Categories after the failing one are not rendered, and
            // the failing one's tables stay open.
            try
            {
                // Every category is rendered, in the order GetTypeList returns them.
                DtType = tbll.GetTypeList();
                for (int i = 0; i < DtType.Rows.Count; i++)
                {
                    strb.Append("<table width=\"953\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\">");
                    strb.Append("<tbody>");
                    strb.Append("<tr class=\"tr_type\">");
                    strb.Append(" <td width=\"100%\">");
                    strb.Append("  <table width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\">");
                    strb.Append("<tbody>");
                    strb.Append(" <tr>");
                    strb.Append("<td width=\"29\">");
                    strb.Append("</td>");
                    // The query joins Id and Name with "&&", which leaves an empty field between
                    // them. ArticleList reads only Id.
                    strb.Append("<td width=\"875\">&nbsp;<a href=\"/BBS/WebUI/ArticleList.aspx?Id=" + DtType.Rows[i]["Id"].ToString() + "&&Name=" + DtType.Rows[i]["TypeName"].ToString() + "\" class=\"BBSClsName font_title\">" + DtType.Rows[i]["TypeName"].ToString() + "</a></td>");
                    strb.Append("<td width=\"49\"><a href=\"/BBS/WebUI/ArticleList.aspx?Id=" + DtType.Rows[i]["Id"].ToString() + "&&Name=" + DtType.Rows[i]["TypeName"].ToString() + "\">More>></a></td>");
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
                    strb.Append("<tr height=\"30\" style=\"background-color:#EEEEEE\" class=\"tr_content\">");
                    strb.Append("<td class=\"td_content font_title\" width=\"8%\" align=\"center\">状态</td>");
                    strb.Append("<td class=\"td_content font_title\" width=\"40%\" align=\"center\">主题</td>");
                    strb.Append("<td class=\"td_content font_title\" width=\"12%\" align=\"center\">作者</td>");
                    strb.Append(" <td class=\"td_content font_title\" width=\"10%\" align=\"center\">人气</td>");
                    strb.Append("<td class=\"td_content font_title\" width=\"10%\" align=\"center\">回复</td>");
                    strb.Append("<td class=\"ListHead font_title\" width=\"20%\" align=\"center\">最后更新</td>");
                    strb.Append("</tr>");
                    // DtArticle is reused across categories, and each iteration replaces it.
                    string Id = DtType.Rows[i]["Id"].ToString();
                    DtArticle = abll.GetArticleListByType(Id);
                    // Caps the shown articles at three. For example, 5 rows give count 3, 2 rows
                    // give 2, and none give 0, which selects the placeholder row. Which three
                    // appear depends on the order GetArticleListByType returns.
                    int count = DtArticle.Rows.Count > 3 ? 3 : DtArticle.Rows.Count;
                    if (count > 0)
                    {

                        for (int j = 0; j < count; j++)
                        {
                            strb.Append("<tr height=\"28\"  class=\"tr_content\">");
                            strb.Append("<td class=\"td_content\" align=\"center\">");
                            strb.Append("<img src=\"/images/bbsmail.gif\" /></td>");
                            strb.Append("<td class=\"td_content\">&nbsp;<a href=\"/BBS/WebUI/ArticleDetail.aspx?Id=" + DtArticle.Rows[j]["Id"].ToString() + "\" title=\"fsdsdf\">" + Server.HtmlEncode(DtArticle.Rows[j]["Title"].ToString()) + "</a></td>");
                            strb.Append("<td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(DtArticle.Rows[j]["UserName"].ToString()) + "</td>");
                            // One comment query runs per shown article. With n categories the page
                            // makes up to 1 + n + 3n BLL calls; for example, 4 categories make at
                            // most 17.
                            DataTable DtC = cbll.GetCommentByArticleId(DtArticle.Rows[j]["Id"].ToString());
                            int CommentNum = DtC.Rows.Count;
                            // The fourth and fifth columns both show the comment count.
                            strb.Append("<td class=\"td_content\" align=\"center\">" + CommentNum + "</td>");
                            strb.Append("<td class=\"td_content\" align=\"center\">" + CommentNum + "</td>");

                            if (CommentNum > 0)
                            {
                                // Uses the last comment row returned. For example, 2 comments read
                                // row 1 for the date, shown as yyyy-MM-dd, and for the author.
                                strb.Append("<td>&nbsp;" + Convert.ToDateTime(DtC.Rows[CommentNum - 1]["BeginTime"]).ToString("yyyy-MM-dd") + "&nbsp;|" + Server.HtmlEncode(DtC.Rows[CommentNum - 1]["UserName"].ToString()) + "&nbsp;</td>");
                            }
                            else
                            {
                                // Without comments the article's own BeginTime is the last update.
                                // A value that Convert.ToDateTime cannot convert throws into the
                                // catch above.
                                strb.Append("<td>&nbsp;" + Convert.ToDateTime(DtArticle.Rows[j]["BeginTime"]).ToString("yyyy-MM-dd") + "&nbsp;&nbsp;</td>");
                            }
                            strb.Append("</tr>");





                        }



                    }
                    else
                    {
                        // colspan 6 matches the six header cells of this category's inner table.
                        strb.Append("<tr  class=\"tr_content\"><td colspan=\"6\" style=\"color:red\">暂时没有论坛信息...</td></tr>");
                    }
                    strb.Append("</tbody>");
                    strb.Append("</table>");
                    strb.Append("</td>");
                    // The 15px spacer row separates this category's block from the next one.
                    strb.Append("<tr>");
                    strb.Append("<td height=\"15\"></td>");
                    strb.Append("</tr>");
                    strb.Append("</tbody>");
                    strb.Append("</table>");
                }
            }
            catch (Exception)
            {

                
            }
               
               
              
              





        }
    }
}
