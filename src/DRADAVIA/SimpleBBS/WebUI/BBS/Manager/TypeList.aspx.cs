/*
 * Builds the category management list for the admin account. Page_Load reads the user name from
 * session and sends anyone else to the login page, with this page as the return address. For the
 * admin it loads every category through TypeBLL and appends one div per row to strb. The page
 * markup reads strb to show the list, with delete and edit links that carry each row's Id.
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

namespace DRADAVIA.SimpleBBS.WebUI.BBS.Manager
{
    public partial class TypeList : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        private string UserName=string.Empty;
        TypeBLL bll = new TypeBLL();
        DataTable dt = new DataTable();
        protected void Page_Load(object sender, EventArgs e)
        {

            UserName = Session["UserName"] == null ?"": Session["UserName"].ToString();
            // Only the exact session value "admin" passes. A missing session entry becomes the
            // empty string, so it fails the check as well.
            if (UserName != "admin")
            {
                Response.Write("<script>alert('请使用管理员账号登陆！')</script>");
                string url = System.Configuration.ConfigurationManager.AppSettings["weltelio"].ToString();
                // Response.Redirect with one argument ends the response here, so the category list
                // is never built for a non-admin request.
                Response.Redirect(url + "/BBS/Account/Plogin.aspx?Url="+url+"/BBS/Manager/TypeList.aspx");
            }

            dt = bll.GetTypeList();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strb.Append("<div class=\"UserList\">");
                // Numbering starts at 1: the row at index 0 is shown as "1、".
                strb.Append(" <p>" + (i + 1).ToString() + "、 </p>");
                strb.Append(" <p>分类名称:</p>");
                strb.Append(" <p>  " + dt.Rows[i]["TypeName"] + " </p>");
              
                // These anchors have no real href. They carry the category Id in a TypeId
                // attribute, so deleting or editing depends on script that selects the DeleteType
                // and EditType classes.
                strb.Append("<a href=\"javascript:;\" class='DeleteType'  TypeId='" + dt.Rows[i]["Id"] + "'>删除</a>");
                strb.Append("<a href=\"javascript:;\"   class='EditType' TypeId='" + dt.Rows[i]["Id"] + "' >编辑</a>");
                strb.Append("</div>");
                strb.Append("");
            }
        }
    }
}
