/*
 * Prepares the form for adding or editing a file category, chosen by whether the query string has
 * an Id. Without an Id, it builds a select in strb whose first option, value "0", means a
 * top-level category, followed by the existing top-level categories. With an Id, it loads that
 * category and fills TypeName, TypeContent and SortNum for the markup, and strb stays empty.
 */
using DRADAVIA.SimpleBBS.BLL;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DRADAVIA.SimpleBBS.WebUI.BBS.Upload
{
    public partial class FileTypeAdd : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        DataTable DtType = new DataTable();
        FileTypeBLL tbll = new FileTypeBLL();
        public string TypeId = string.Empty;
        public string TypeName = string.Empty;
        public string TypeContent = string.Empty;
        public string SortNum = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing Id parameter becomes the empty string, which selects add mode below.
            TypeId = Request.QueryString["Id"]==null?"":Request.QueryString["Id"].ToString();
            if (string.IsNullOrEmpty(TypeId))
            {
                DtType = tbll.GetUploadList("0");
                strb.Append("  <label>分类</label>");
                strb.Append("<select Id=\"Type1\" style=\"width:170px\" class=\"TypeList\">");
                // Value "0" is the same parent Id used to fetch the top-level categories.
                strb.Append(" <option value=\"0\">一级分类</option>");
                for (int i = 0; i < DtType.Rows.Count; i++)
                {

                    // TypeId is always empty in this branch, so only a row whose Id converts to an
                    // empty string would be selected. Otherwise the first option, "0", shows by
                    // default.
                    if (DtType.Rows[i]["Id"].ToString() == TypeId)
                    {
                        strb.Append(" <option value=\"" + DtType.Rows[i]["Id"].ToString() + "\" selected>" + Server.HtmlEncode(DtType.Rows[i]["TypeName"].ToString()) + "</option>");
                    }
                    else
                    {
                        strb.Append(" <option value=\"" + DtType.Rows[i]["Id"].ToString() + "\" >" + Server.HtmlEncode(DtType.Rows[i]["TypeName"].ToString()) + "</option>");


                    }



                }
                strb.Append("</select>");
            }
            else
            {
                // Only row 0 is read, so an Id with no matching category throws here. In edit mode
                // no dropdown is written.
                DtType = tbll.GetFileTypeById(TypeId);
                TypeName = DtType.Rows[0]["TypeName"].ToString();
                TypeContent = DtType.Rows[0]["TypeContent"].ToString();
                SortNum = DtType.Rows[0]["SortNum"].ToString();
            
            
            
            }
        }
    }
}
