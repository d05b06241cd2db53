/*
 * Serves the admin-side actions, chosen by the posted Flag. It sets a user's IsDel status, adds,
 * edits or deletes forum types and uploaded-file records, adds file categories, and returns select
 * markup for child file categories. Every form field is read up front, and each case uses only the
 * fields it needs. The business calls' results are written as plain text; the two GetFileType
 * cases write HTML instead. Any exception, such as a non-numeric SortNum, makes the handler write
 * the exception message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using DRADAVIA.SimpleBBS.Model;
using DRADAVIA.SimpleBBS.BLL;
using System.Data;

namespace DRADAVIA.SimpleBBS.WebUI.ashx
{
    /// <summary>
    /// Manager 的摘要说明
    /// </summary>
    public class Manager : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                context.Response.ContentType = "text/plain";
                string returnStr = "";
                string Flag = context.Request.Form["Flag"];
                // Used only by Pass, Close and Delete, through patient.ID.
                string UserId = context.Request.Form["UserId"];
                string UserName = context.Request.Form["UserName"];
                string TypeName = context.Request.Form["TypeName"];
                string SortNum = context.Request.Form["SortNum"];
                string TypeId = context.Request.Form["TypeId"];
                string FileId = context.Request.Form["FileId"];
                string FileName = context.Request.Form["FileName"];
                string FileUrl = context.Request.Form["FileUrl"];
                string FileVersion = context.Request.Form["FileVersion"];
                string FileSize = context.Request.Form["FileSize"];

                string FileType = context.Request.Form["FileType"];


                string FileTypeName = context.Request.Form["FileTypeName"];
                string FileTypeContent = context.Request.Form["FileTypeContent"];
                string ParentId = context.Request.Form["ParentId"];

                StringBuilder str = new StringBuilder();
                DataTable Dt = new DataTable();
                DRADAVIA.SimpleBBS.Model.Type type = new DRADAVIA.SimpleBBS.Model.Type();
                Hospital.Model.Patient patient = new Hospital.Model.Patient();
                DRADAVIA.SimpleBBS.Model.File file = new DRADAVIA.SimpleBBS.Model.File();
                DRADAVIA.SimpleBBS.Model.FileType filetype = new DRADAVIA.SimpleBBS.Model.FileType();

                // Set for every request, but only the three status cases below use the patient
                // model.
                patient.ID = UserId;
                Hospital.BLL.PatientBLL patientbll = new Hospital.BLL.PatientBLL();
                BLL.TypeBLL typebll = new BLL.TypeBLL();
                BLL.FileBLL filebll = new BLL.FileBLL();
                BLL.FileTypeBLL filetypebll = new BLL.FileTypeBLL();
                switch (Flag)
                {
                    // Pass, Close and Delete differ only in the IsDel value they send through the
                    // same Editinfo call: 0, 2 and 1. CheckUser shows 0 as 正常 and 2 as 锁定.
                    case "Pass"://审核通过
                        patient.IsDel = 0;
                        returnStr = patientbll.Editinfo(patient).ToString();
              
                        context.Response.Write(returnStr);
                        break;
                        
                    case "Close":
                        patient.IsDel = 2;
                        returnStr = patientbll.Editinfo(patient).ToString();
               
                        context.Response.Write(returnStr);
                        break;
                    case "Delete":
                        // Delete stores IsDel 1 through Editinfo rather than calling a separate
                        // delete method.
                        patient.IsDel = 1;
                        returnStr = patientbll.Editinfo(patient).ToString();
 
                        context.Response.Write(returnStr);
                        break;

                    case "AddType":
                        type.Id = Guid.NewGuid().ToString();
                        type.TypeName = TypeName;
                        // Convert.ToInt32 turns a missing SortNum (null) into 0. Text such as
                        // "abc" throws FormatException, and the catch then writes that message.
                        type.SortNum = Convert.ToInt32(SortNum);
                        type.IsDel = 0;
                        type.BeginTime = DateTime.Now.ToString("s");
                        returnStr = typebll.AddType(type).ToString();
                        context.Response.Write(returnStr);
                        break;
                    case "EditType":
                        // Only Id, TypeName and SortNum are set, so IsDel and BeginTime keep the
                        // model's defaults when the model is passed to UpdateType.
                        type.Id = TypeId;
                        type.TypeName = TypeName;
                        type.SortNum = Convert.ToInt32(SortNum);
                        returnStr = typebll.UpdateType(type).ToString();
                        context.Response.Write(returnStr);
                        break;
                    case "DeleteType":
                        // Only the Id is set; DeleteType receives no other field.
                        type.Id = TypeId;

                        returnStr = typebll.DeleteType(type).ToString();
                        context.Response.Write(returnStr);
                        break;

                    case "AddUpload"://增加文件
                        file.Id = Guid.NewGuid().ToString();
                        file.FileName = FileName;
                        file.FileUrl = FileUrl;
                        file.FileVersion = FileVersion;
                        file.FileSize = FileSize;
                        file.FileType = FileType;
                        file.DownLoadTimes = 0;
                        file.SortNum = Convert.ToInt32(SortNum);
                        // file.UserName is filled from the session's UserId value, or an empty
                        // string if there is none.
                        file.UserName = context.Session["UserId"] == null ? "" : context.Session["UserId"].ToString();
                        file.TypeId = TypeId;
                        file.IsDel = 0;
                        file.BeginTime = DateTime.Now.ToString("s");
                        returnStr = filebll.AddUpload(file).ToString();
                        context.Response.Write(returnStr);
                        break;

                    case "EditUpload":
                        // The edit reuses the posted FileId and resets DownLoadTimes to 0 and
                        // BeginTime to the current time on every save.
                        file.Id = FileId;
                        file.FileName = FileName;
                        file.FileUrl = FileUrl;
                        file.FileVersion = FileVersion;
                        file.FileSize = FileSize;
                        file.FileType = FileType;
                        file.DownLoadTimes = 0;
                        file.SortNum = Convert.ToInt32(SortNum);
                        file.UserName = context.Session["UserId"] == null ? "" : context.Session["UserId"].ToString();
                        file.TypeId = TypeId;
                        file.IsDel = 0;
                        file.BeginTime = DateTime.Now.ToString("s");
                        returnStr = filebll.UpdateUpload(file).ToString();
                        context.Response.Write(returnStr);
                        break;
                    case "DeleteUpload":
                        // Only the Id is set before DeleteUpload is called.
                        file.Id = FileId;
                        returnStr = filebll.DeleteUpload(file).ToString();
                        context.Response.Write(returnStr);
                        break;
                    //增加文件分类
                    case "AddFileType":
                        // Unlike AddType and AddUpload, no Id is generated for a new file category
                        // here.
                        filetype.TypeName = FileTypeName;
                        filetype.TypeContent = FileTypeContent;
                        filetype.SortNum = Convert.ToInt32(SortNum);
                        filetype.ParentID = ParentId;
                        filetype.BeginTime = DateTime.Now.ToString("s");
                        returnStr = filetypebll.AddTypeList(filetype).ToString();
                        context.Response.Write(returnStr);
                        break;
                    case "GetFileType":


                        str = new StringBuilder(); ;
                        // Loads the child categories of the posted ParentId, which form the second
                        // level of the category chain.
                        Dt = filetypebll.GetUploadList(ParentId);

                        str.Append("<select Id=\"Type2\" style=\"width:170px\" class=\"TypeList\" onchange=\"GetTypeList();\">");
                        // The empty-value first option means nothing is chosen by default. The
                        // onchange call runs the client-side GetTypeList function whenever the
                        // choice changes.
                        str.Append(" <option value=\"\">二级分类</option>");
                        for (int i = 0; i < Dt.Rows.Count; i++)
                        {
                            // The option whose Id equals the posted TypeId is marked selected.
                            // Names are HtmlEncoded, and Ids are written as they are.
                            if (Dt.Rows[i]["Id"].ToString() == TypeId)
                            {
                                str.Append(" <option value=\"" + Dt.Rows[i]["Id"].ToString() + "\" selected>" + HttpUtility.HtmlEncode(Dt.Rows[i]["TypeName"].ToString()) + "</option>");
                            }
                            else
                            {
                                str.Append(" <option value=\"" + Dt.Rows[i]["Id"].ToString() + "\" >" + HttpUtility.HtmlEncode(Dt.Rows[i]["TypeName"].ToString()) + "</option>");
                            }
                        }
                        str.Append("</select>");
                        context.Response.Write(str.ToString());

                        break;


                    case "GetFileType2":

                        str = new StringBuilder(); ;
                        Dt = filetypebll.GetUploadList(ParentId);
                        // This third-level select has no empty first option and no onchange
                        // handler, so the browser shows the first child as chosen when no Id
                        // matches TypeId.
                        str.Append("<select Id=\"Type3\" style=\"width:170px\" class=\"TypeList\">");
                        for (int i = 0; i < Dt.Rows.Count; i++)
                        {
                            if (Dt.Rows[i]["Id"].ToString() == TypeId)
                            {
                                str.Append(" <option value=\"" + Dt.Rows[i]["Id"].ToString() + "\" selected>" + HttpUtility.HtmlEncode(Dt.Rows[i]["TypeName"].ToString()) + "</option>");
                            }
                            else
                            {
                                str.Append(" <option value=\"" + Dt.Rows[i]["Id"].ToString() + "\" >" + HttpUtility.HtmlEncode(Dt.Rows[i]["TypeName"].ToString()) + "</option>");
                            }
                        }
                        str.Append("</select>");
                        context.Response.Write(str.ToString());

                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                context.Response.Write(ex.Message.ToString());
            }
        }



        /// <summary>
        /// Returning false gives each request its own handler instance.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
