/*
 * Builds the category dropdown for the new-article form. Page_Load loads all forum categories
 * through TypeBLL and writes them into a select in strb, preselecting the category whose Id
 * matches the TypeId query parameter.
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
    public partial class ArticleAdd : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        DataTable DtType = new DataTable();
        TypeBLL tbll = new TypeBLL();
        string TypeId=string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no TypeId parameter the value is empty, so no option is marked selected and the
            // browser shows the first option.
            TypeId = Request.QueryString["TypeId"]==null?"":Request.QueryString["TypeId"].ToString();
            DtType = tbll.GetTypeList();
            strb.Append("<select>");
            for (int i = 0; i < DtType.Rows.Count; i++)
            {

                // The match is a string comparison. For example, TypeId "3" selects only the row
                // whose Id converts to "3".
                if (DtType.Rows[i]["Id"].ToString()==TypeId)
                {
                    strb.Append(" <option value=\"" + DtType.Rows[i]["Id"].ToString() + "\" selected>" + DtType.Rows[i]["TypeName"].ToString() + "</option>");
                }
                else
                {
                    strb.Append(" <option value=\"" + DtType.Rows[i]["Id"].ToString() + "\" >" + DtType.Rows[i]["TypeName"].ToString() + "</option>");
                
                
                }

            
            
            }
            strb.Append("</select>");
        }
        
    }
}
