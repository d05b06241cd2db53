/*
 * Prepares the add and edit form for an uploaded file. Page_Load reads FileId from the query
 * string. When FileId is present, it loads that file's row, copies its columns into public strings
 * that the markup reads, and keeps its TypeId as ParentId. It then writes the top-level file
 * categories into a select in strb2 and marks the one whose Id equals ParentId as selected. A new
 * upload therefore has no preselected category, and the first option shows by default.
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
    public partial class AddUpload : System.Web.UI.Page
    {
        public StringBuilder strb = new StringBuilder();
        DataTable fType = new DataTable();
        DataTable TypeInfo = new DataTable();
        FileTypeBLL fbll = new FileTypeBLL();
        public StringBuilder strb2 = new StringBuilder();
        DataTable DtType = new DataTable();
        public string FileId = string.Empty;
        public string FileName = string.Empty;
        public string FileUrl = string.Empty;
        public string FileVersion = string.Empty;
        public string FileSize = string.Empty;
        public string FileType = string.Empty;
        /// <summary>
        /// SortNum starts at "0" for a new upload. The other public fields stay empty until an
        /// existing file is loaded.
        /// </summary>
        public string SortNum = "0";
        FileBLL tbll = new FileBLL();
        public string UploadId = string.Empty;
        string UserName = string.Empty;
        string ParentId = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            UserName = Session["UserName"] == null ? "" : Session["UserName"].ToString();
            FileId = Request.QueryString["FileId"] == null ? "" : Request.QueryString["FileId"].ToString();
            // Categories are fetched before the FileId check, so both modes build the dropdown the
            // same way. The argument "0" gives the top-level categories; FileTypeList passes a
            // category Id to the same call to get that category's children.
            fType = fbll.GetUploadList("0");
            if (!string.IsNullOrEmpty(FileId))
            {
                TypeInfo = tbll.GetUploadById(FileId);
                // Only the first returned row is read. An Id that matches no row makes Rows[0]
                // throw IndexOutOfRangeException.
                ParentId = TypeInfo.Rows[0]["TypeId"].ToString();
                FileName = TypeInfo.Rows[0]["FileName"].ToString();
                FileUrl = TypeInfo.Rows[0]["FileUrl"].ToString();
                FileVersion = TypeInfo.Rows[0]["FileVersion"].ToString();
                FileSize = TypeInfo.Rows[0]["FileSize"].ToString();
                FileType = TypeInfo.Rows[0]["FileType"].ToString();
                SortNum = TypeInfo.Rows[0]["SortNum"].ToString();


            }
            strb2.Append("  <label>分类</label>");
            strb2.Append("<select Id=\"Type1\" style=\"width:170px\" class=\"TypeList\">");
            for (int i = 0; i < fType.Rows.Count; i++)
            {

                // Ids are compared as strings. With no FileId, ParentId stays empty and no option
                // is marked selected.
                if (fType.Rows[i]["Id"].ToString() == ParentId)
                {
                    // The category name is HTML-encoded for display, and the Id goes into the
                    // value attribute as the column's string form.
                    strb2.Append(" <option value=\"" + fType.Rows[i]["Id"].ToString() + "\" selected>" + Server.HtmlEncode(fType.Rows[i]["TypeName"].ToString()) + "</option>");
                }
                else
                {
                    strb2.Append(" <option value=\"" + fType.Rows[i]["Id"].ToString() + "\" >" + Server.HtmlEncode(fType.Rows[i]["TypeName"].ToString()) + "</option>");


                }



            }
            strb2.Append("</select>");



        }
    }
}
