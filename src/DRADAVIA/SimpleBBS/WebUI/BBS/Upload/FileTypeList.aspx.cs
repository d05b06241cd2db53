/*
 * Renders the file category tree, three levels deep, into strb. Each top-level category from
 * GetUploadList("0") opens a ul, with a title link to UploadList.aspx that passes its Id as
 * ParentId. Each child of that category becomes a content li. The child's own children follow in
 * one li as a single line, each prefixed with an asterisk. Each child level makes one more
 * GetUploadList call per row, so the query count grows with the number of categories.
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
    public partial class FileTypeList : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        public string UserName = string.Empty;
        FileTypeBLL bll = new FileTypeBLL();
        DataTable dt = new DataTable();
        public StringBuilder strR = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception is swallowed. strb then keeps whatever was appended before the
            // failure, and the page still renders.
            try
            {
                UserName = Session["UserName"] == null ? "" : Session["UserName"].ToString();
                strb.Append("");
                dt = bll.GetUploadList("0");
                if (dt.Rows.Count > 0)
                {

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        strb.Append("<ul>");
                        strb.Append("<li class=\"li_title\">");

                        strb.Append("<span ><a href=\"UploadList.aspx?ParentId="+dt.Rows[i]["Id"]+"\">"+Server.HtmlEncode(dt.Rows[i]["TypeName"].ToString())+"</a></span>");
                        
                        strb.Append("</li>");
                        // Children of this top-level category, fetched with the same call and the
                        // parent's Id.
                        DataTable dt1 = bll.GetUploadList(dt.Rows[i]["Id"].ToString());
                        for (int j = 0; j < dt1.Rows.Count; j++)
                        {
                            strb.Append("<li class=\"li_content\">");
                            strb.Append("<span>" + Server.HtmlEncode(dt1.Rows[j]["TypeName"].ToString()) + "</span>");
                            strb.Append("</li>");
                            strb.Append("<li>");
                            strb.Append("<span>");
                          // Grandchildren of the top-level category. Categories deeper than this
                          // third level are never fetched.
                          DataTable dt2= bll.GetUploadList(dt1.Rows[j]["Id"].ToString());
                          for (int k = 0; k < dt2.Rows.Count; k++)
                          {
                              // Grandchildren are not links. Each is written as "*" plus the
                              // encoded name and two spaces, all inside one span.
                              strb.Append("*" + Server.HtmlEncode(dt2.Rows[k]["TypeName"].ToString()) + "  ");
                          }
                          strb.Append("</span>");
                          strb.Append("</li>");
                        }
                        strb.Append("</ul>");
                    }
                }
            }
            catch (Exception)
            {


            }


        }
    }
}
