/*
 * For the admin session only, builds a select with every type and loads one type's name and sort
 * number for editing. The TypeId query string chooses both the preselected option and the record
 * read through GetTypeById. The results go into the public strb, TypeName and SortNum, for the
 * page markup to show. Non-admin visitors get an alert script and a redirect to the login page.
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
    public partial class TypeDetail : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        DataTable DtType = new DataTable();
        DataTable TypeInfo = new DataTable();
        public string TypeName = string.Empty;
        /// <summary>
        /// Stays "0" when no TypeId is given, and TypeName stays empty, so the page shows blank
        /// values.
        /// </summary>
        public string SortNum = "0";

        TypeBLL tbll = new TypeBLL();
        public string TypeId = string.Empty;
        string UserName = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            UserName = Session["UserName"] == null ? "" : Session["UserName"].ToString();
            if (UserName != "admin")
            {
                Response.Write("<script>alert('请使用管理员账号登陆！')</script>");
                string url = ConfigurationManager.AppSettings["weltelio"].ToString();
                Response.Redirect( url + @"/BBS/Account/Plogin.aspx?Url=" + url + @"/BBS/Manager/TypeDetail.aspx");
            }
            
            // A missing TypeId becomes an empty string, so no option is preselected and the
            // details lookup below is skipped.
            TypeId = Request.QueryString["TypeId"] == null ? "" : Request.QueryString["TypeId"].ToString();
            DtType = tbll.GetTypeList();
            strb.Append("<select>");
            for (int i = 0; i < DtType.Rows.Count; i++)
            {
                // Ids are compared as strings, so the match must be exact, including letter case
                // for Guid text.
                if (DtType.Rows[i]["Id"].ToString() == TypeId)
                {
                    strb.Append(" <option value=\"" + DtType.Rows[i]["Id"].ToString() + "\" selected>" + DtType.Rows[i]["TypeName"].ToString() + "</option>");
                }
                else
                {
                    strb.Append(" <option value=\"" + DtType.Rows[i]["Id"].ToString() + "\" >" + DtType.Rows[i]["TypeName"].ToString() + "</option>");
                }

            }
            strb.Append("</select>");
            if (!string.IsNullOrEmpty(TypeId))
            {
                // If an unknown TypeId returns no rows, the Rows[0] read on the next line throws.
                TypeInfo = tbll.GetTypeById(TypeId);
                TypeName = TypeInfo.Rows[0]["TypeName"].ToString();
                SortNum = TypeInfo.Rows[0]["SortNum"].ToString();
            }

        }
    }
}
