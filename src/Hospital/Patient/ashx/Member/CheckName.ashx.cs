/*
 * Answers a user-name availability check. It reads the "param" request value, asks
 * PatientBLL.Checkname about it, and writes a JSON object with an info message and a status of "y"
 * or "n". Only the exact result string "true" counts as available.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Hospital.BLL;
using Hospital.Model;

namespace Hospital.Patient.ashx.Member
{
	/// <summary>
	/// CheckName 的摘要说明
	/// </summary>
	public class CheckName : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		public void ProcessRequest(HttpContext context)
		{
			try
			{
				//接收客户端传递过来的参数
				string username = context.Request["param"];
				// Only Name is set on the model, and the result is compared with the lowercase
				// string "true", so "True" would be treated as taken.
				Hospital.Model.Patient model = new Hospital.Model.Patient();
				model.Name = username;
				PatientBLL patient_bll = new PatientBLL();
				//调用BLL中判断用户名是否可用的方法
				string checkResult = patient_bll.Checkname(model);
				//如果返回true则表示用户名可用，否则用户名已存在
				if (checkResult == "true")
				{
					//返回至客户端 
					context.Response.Write("{\"info\":\"用户名可以使用！\",\"status\":\"y\"}");  //此处责回实体对象:Json
				}
				else
				{
					//返回至客户端 
					context.Response.Write("{\"info\":\"用户名已存在，请重新输入！\",\"status\":\"n\"}"); //此处责回实体对象:Json
				}
			}
			catch (Exception ex)
			{
				// An exception is also reported as status "n", so the client cannot tell a failure
				// apart from a taken name.
				context.Response.Write("{\"info\":\"出现异常情况，请重新输入！\",\"status\":\"n\"}");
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
