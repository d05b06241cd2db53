/*
 * Lists the files of one category as an HTML table in strb and lists their names as li items in
 * strR. Page_Load takes the category Id from the ParentId query parameter, which is the parameter
 * the FileTypeList links use. It fetches the files through FileBLL, writes a header row of seven
 * cells, and then writes one row per file. The session user "admin" gets edit and delete anchors
 * next to the download link, and everyone else gets only the download link. When the category has
 * no files, one red message row spanning all seven columns is written instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DRADAVIA.SimpleBBS.Model;
using DRADAVIA.SimpleBBS.BLL;
using System.Data;
using System.Text;
namespace DRADAVIA.SimpleBBS.WebUI.BBS.Upload
{
    public partial class UploadList : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        public string UserName = string.Empty;
        FileBLL bll = new FileBLL();
        DataTable dt = new DataTable();
        /// <summary>
        /// Gets one li per listed file, in table order. It stays empty when the category has no
        /// files or an exception stops the build.
        /// </summary>
        public StringBuilder strR = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception is caught and dropped. strb may then end without its closing tbody and
            // table tags.
            try
            {
                // A missing ParentId becomes the empty string, which is passed to
                // GetUploadByTypeId unchanged.
                string Id = Request.QueryString["ParentId"]==null?"":Request.QueryString["ParentId"].ToString();

                UserName = Session["UserName"] == null ? "" : Session["UserName"].ToString();
                strb.Append("");
                dt = bll.GetUploadByTypeId(Id);
                strb.Append("<table width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"1\" class=\"BBSTableBg\">");
                strb.Append("<tbody>");
                strb.Append("<tr height=\"30\" style=\"background-color: #EEEEEE; border-top: 1px solid #E0E0E0;\" class=\"tr_content\">");
                strb.Append("<td class=\"td_content font_title\" width=\"30%\" align=\"center\">文件名</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"8%\" align=\"center\">版本</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"8%\" align=\"center\">大小</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"12%\" align=\"center\">发布时间</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"12%\" align=\"center\">文件类型</td>");
                strb.Append("<td class=\"td_content font_title\" width=\"8%\" align=\"center\">下载次数</td>");
                strb.Append("<td class=\"ListHead font_title\" width=\"10%\" align=\"center\">操作</td>");
                strb.Append("</tr>");
                if (dt.Rows.Count > 0)
                {
                  
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        strb.Append("<tr height=\"28\" class=\"tr_content\">");
                        strb.Append(" <td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(dt.Rows[i]["FileName"].ToString()) + "</td>");


                        strb.Append("<td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(dt.Rows[i]["FileVersion"].ToString()) + "</td>");

                        strb.Append("<td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(dt.Rows[i]["FileSize"].ToString()) + "</td>");
                        // No format string is applied, so BeginTime appears in the default text
                        // form of its column value.
                        strb.Append("<td class=\"td_content\" align=\"center\">" + dt.Rows[i]["BeginTime"] + "</td>");
                        strb.Append("<td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(dt.Rows[i]["FileType"].ToString()) + "</td>");
                        strb.Append("<td class=\"td_content\" align=\"center\">" + dt.Rows[i]["DownLoadTimes"] + "</td>");
                        // Admin rights depend only on the session user name being exactly "admin",
                        // the same check TypeList uses.
                        if (UserName == "admin")
                        {
                            // FileUrl is HTML-encoded into the download href. The edit and delete
                            // anchors have no real href and carry the file Id in a FileId
                            // attribute, so their action depends on script for the EditUpload and
                            // DeleteUpload classes.
                            strb.Append("<td style=\"text-align:center\"><a href=\"" + Server.HtmlEncode(dt.Rows[i]["FileUrl"].ToString()) + "\">下载</a>&nbsp;&nbsp;<a href=\"javascript:;\"   class='EditUpload'  FileId='"+dt.Rows[i]["Id"]+"'>编辑</a>&nbsp;&nbsp;<a href=\"javascript:;\"   class='DeleteUpload'  FileId='"+dt.Rows[i]["Id"]+"'>删除</a></td>");
                        }
                        else
                        {
                            strb.Append("<td style=\"text-align:center\"><a href=\"" + Server.HtmlEncode(dt.Rows[i]["FileUrl"].ToString()) + "\">下载</a></td>");
                        }
                        strb.Append("</tr>");
                        // strR is only appended to inside this loop, so its entries match the
                        // table rows one for one.
                        strR.Append(" <li><a href=\"javascript:;\">"+Server.HtmlEncode(dt.Rows[i]["FileName"].ToString())+"</a></li>");
                    }
                }
                else
                {
                    // colspan 7 matches the seven header cells written above.
                    strb.Append("<tr class=\"tr_content\"><td colspan=\"7\" style=\"color:red\">暂时没有下载信息...</td></tr>");
                 
                }
                strb.Append("</tbody>");
                strb.Append("</table>");
            }
            catch (Exception)
            {


            }


        }
    }
}
