/*
 * Builds the user-management table for the admin session only, listing every user row returned by
 * the patient business layer with its honorific, status and three action links. Page_Load first
 * checks the session user name and sends any other visitor to the login page, passing this page's
 * address as the return Url. The table markup is collected in the public strb builder, which the
 * page markup can read and emit.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;

using DRADAVIA.SimpleBBS.BLL;
using DRADAVIA.SimpleBBS.Model;
namespace DRADAVIA.SimpleBBS.WebUI.BBS.Manager
{
    public partial class CheckUser : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the whole table markup built in Page_Load; it is public so the page markup can
        /// write it out.
        /// </summary>
        public StringBuilder strb = new StringBuilder();
        string UserName = string.Empty;
        Hospital.BLL.PatientBLL bll = new Hospital.BLL.PatientBLL();
        DataTable dt = new DataTable();
        protected void Page_Load(object sender, EventArgs e)
        {
             // A missing session value becomes an empty string, so the comparison with "admin"
             // below never sees null.
             UserName = Session["UserName"] == null ?  "" : Session["UserName"].ToString();
            if (UserName != "admin")
            {
                string url = System.Configuration.ConfigurationManager.AppSettings["weltelio"].ToString();
                // Response.Redirect with a single argument ends the response, so the table below
                // is not built for non-admin visitors.
                Response.Redirect(url + "/BBS/Account/Plogin.aspx?Url=" + url + "/BBS/Manager/CheckUser.aspx");
            }
            // Each returned row must have the Name, RealName, NickName, Sex, IsDel and Id columns,
            // because the loop reads them by name.
            dt = bll.GetList();
            strb.Append(" <table width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"1\" class=\"BBSTableBg\">");
            strb.Append(" <tbody>");
            strb.Append("<tr height=\"30\" style=\"background-color: #EEEEEE; border-top: 1px solid #E0E0E0;\" class=\"tr_content\">");
            strb.Append(" <td class=\"td_content font_title\" width=\"20%\" align=\"center\">邮箱</td>");
            strb.Append("<td class=\"td_content font_title\" width=\"8%\" align=\"center\">联系人</td>");
            strb.Append("<td class=\"td_content font_title\" width=\"8%\" align=\"center\">公司名称</td>");
            strb.Append("<td class=\"td_content font_title\" width=\"12%\" align=\"center\">称谓</td>");
            strb.Append("<td class=\"td_content font_title\" width=\"12%\" align=\"center\">状态</td>");
            strb.Append("<td class=\"ListHead font_title\" width=\"16%\" align=\"center\">操作</td>");
            strb.Append(" </tr>");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // This default is kept when reading the Sex column throws, for example when
                    // the column is absent.
                    string sex = "先生";
                    strb.Append("<tr height=\"28\" class=\"tr_content\">");
                    strb.Append("<td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(dt.Rows[i]["Name"].ToString()) + "</td>");
                    strb.Append(" <td class=\"td_content\">" + Server.HtmlEncode(dt.Rows[i]["RealName"].ToString()) + "</td>");
                    strb.Append("<td class=\"td_content\" align=\"center\">" + Server.HtmlEncode(dt.Rows[i]["NickName"].ToString()) + "</td>");
                    try
                    {
                        // Only the exact text "1" gives 先生. Any other value gives 女士, including 0
                        // or an empty or DBNull value, which becomes an empty string.
                        if (dt.Rows[i]["Sex"].ToString() == "1")
                        {
                            sex = "先生";
                        }
                        else 
                        {
                            sex = "女士";
                        }
                    }
                    catch (Exception) { }



                    // The honorific is one of two fixed literals, so it is written without
                    // HtmlEncode.
                    strb.Append(" <td class=\"td_content\" align=\"center\">" +sex + "</td>");
                    // IsDel "0" is shown as 正常 and "2" as 锁定. These are the values the Manager
                    // handler stores for Pass and Close. For any other value, such as "1", no
                    // status cell is written, so that row has one cell fewer than the header.
                    if (dt.Rows[i]["IsDel"].ToString() == "0")
                    {
                        strb.Append(" <td class=\"td_content\" align=\"center\">正常</td>");
                    }
                    else if (dt.Rows[i]["IsDel"].ToString() == "2")
                    {
                        strb.Append(" <td class=\"td_content\" align=\"center\">锁定</td>");
                    }
                    // The links have no real target. Each one carries the row Id in a UserId
                    // attribute and an OpenUser, CloseUser or DeleteUser class, so client-side
                    // script can find it and act on it.
                    strb.Append("<td style=\"text-align: center\"><a href=\"javascript:;\" class='OpenUser' UserId='" + dt.Rows[i]["Id"] + @"'>开启</a>&nbsp;&nbsp;<a href=""javascript:;"" class='CloseUser' UserId='" + dt.Rows[i]["Id"] + @"'>锁定</a>&nbsp;&nbsp;<a href=""javascript:;"" class='DeleteUser' UserId='" + dt.Rows[i]["Id"] + @"'>删除</a></td>");
                    strb.Append("</tr>");
                }
            }

            strb.Append(" </tbody>");
            strb.Append(" </table>");




        }


    }
}
