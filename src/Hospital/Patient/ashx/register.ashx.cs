/*
 * Registers a patient from the request fields, hashing the password with MD5 before calling
 * PatientBLL.PatientInto. It writes "true" or "false" according to the result. Any exception, such
 * as a missing field whose Trim throws, also writes "false".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Hospital.BLL;
using Hospital.Model;

namespace Hospital.Patient.ashx
{
	/// <summary>
	/// register 的摘要说明
	/// </summary>
	public class register : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		public void ProcessRequest(HttpContext context)
		{
            try
            {
                context.Response.ContentType = "text/plain";
                //接收客户端传递过来的参数
                Hospital.Model.Patient model = new Hospital.Model.Patient();
                model.Name = context.Request["username"].Trim(); ;
                model.Password = context.Request["password"].Trim();
                /* 转换成MD5加密模式 */ 
                model.Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(model.Password, "MD5");
                model.Phone = context.Request["phone"].Trim();
                // CompanyName is stored as NickName and CompanyE as Description. CheckUser shows
                // NickName under its company-name header.
                model.NickName = context.Request["CompanyName"].Trim();
                model.Description = context.Request["CompanyE"].Trim();
                model.RealName = context.Request["RealName"].Trim();
                // A missing Sex value converts to 0 and "1" converts to 1. CheckUser shows 1 as 先生
                // and 0 as 女士; a non-numeric value throws and gives "false".
                model.Sex = Convert.ToInt32(context.Request["Sex"]);
                PatientBLL patient_bll = new PatientBLL();
                //调用BLL中判断是否注册成功的方法
                bool _IsRegister = patient_bll.PatientInto(model);
                //如果返回true则表示注册成功，否则注册失败
                if (_IsRegister == true)
                {
                    //返回至客户端 
                    context.Response.Write("true");  //此处责回实体对象:Json

                }
                else
                {
                    //返回至客户端 
                    context.Response.Write("false"); //此处责回实体对象:Json

                }
            }
            catch (Exception ex)
            {
                context.Response.Write("false");
            }
		}

		public bool IsReusable
		{
			get
			{
				return false;
			}
		}
	}
}
