/*
 * Logs a patient in when the flag is "Login". It checks the one-time code kept in the session's
 * ValationNo, hashes the password with MD5 and loads the user through Getdetail. Only for IsDel
 * "0" does it call PatientLogin; on success it stores UserName, UserId and Power in the session
 * and appends two cookies that last six hours. The JSON reply's result is ValiErr, False,
 * IsNotCheck, or the login outcome True/False, and every case except ValiErr also echoes the
 * posted Url. Any other flag gets Err.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Hospital.BLL;
using Hospital.Model;

namespace Hospital.Patient.ashx
{
	/// <summary>
	/// login 的摘要说明
	/// </summary>
	public class login : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		public void ProcessRequest(HttpContext context)
		{
			//处理IE浏览器缓存的方法
			context.Response.AddHeader("Cache-Control", "no-cache"); 
			context.Response.AddHeader("Pragma", "no-cache"); 
			// The P3P compact policy header lets Internet Explorer accept the login cookies when
			// the page runs in a third-party frame.
			context.Response.AddHeader("p3p", "CP=\"IDC DSP COR ADM DEVi TAIi PSA PSD IVAi IVDi CONi HIS OUR IND CNT\"");          
			
			context.Response.ContentType = "text/plain";

		   //接收客户端传递过来的参数
		   
			string flag = context.Request["flag"];
			string _url = context.Request["Url"];
			PatientBLL bllObj = new PatientBLL();
			switch (flag)
			{
				case "Login":
					// A missing validate field makes Trim throw, and this handler has no catch.
					string ValiCode = context.Request["validate"].Trim();//获取验证码
					//验证码没有时
					if (context.Session["ValationNo"] == null)
					{
						context.Response.Write("{\"result\":\"ValiErr\"}");
						return;
					}
					else
					{
						//获取到的验证码和当前不同
						if (!context.Session["ValationNo"].ToString().Equals(ValiCode))
						{
							context.Response.Write("{\"result\":\"ValiErr\"}");
							return;
						}
					}
					// The code is removed only after it matches, so a wrong guess leaves it in
					// place for another try. After a successful use, later attempts get ValiErr
					// until a new code is stored in the session.
					context.Session.Remove("ValationNo");//验证码只能使用一次
					Hospital.Model.Patient model = new Hospital.Model.Patient();
					model.Name = context.Request["userName"].Trim(); ;
					model.Password = context.Request["password"].Trim();
					/* 转换成MD5加密模式 */ 
					model.Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(model.Password, "MD5").ToUpper();
					DataTable dt = bllObj.Getdetail(model);//获取改用户的所有信息
					if (dt.Rows.Count == 0)
					{
						context.Response.Write("{\"result\":\"False\",\"Url\":\"" + _url + "\"}");
						return;
					}
					// Users whose IsDel is "2" (locked) or "1" (deleted) get IsNotCheck, and
					// PatientLogin is never called for them.
					if (dt.Rows[0]["IsDel"].ToString() == "0")//用户状态为0时为正常用户
					{
					bool isLogin = bllObj.PatientLogin(model);
					if (isLogin == true) //登录成功的时候
					{
						context.Session["UserName"] = model.Name;
						context.Session["UserId"] = dt.Rows[0]["Id"].ToString();
						context.Session["Power"] = dt.Rows[0]["Power"].ToString();
						DateTime dtNow = DateTime.Now;
						HttpCookie Cookie1 = new HttpCookie("");
						HttpCookie Cookie2 = new HttpCookie("");
						TimeSpan tsM = new TimeSpan(0, 6, 0, 0, 0);     //设置cookie时间长度是6个小时
						Cookie1.Expires = dtNow.Add(tsM);
						Cookie2.Expires = dtNow.Add(tsM);
						// The cookie takes column 0 of the row, while the session takes the Id
						// column; the two match only when Id is the first column.
						Cookie1.Values.Add("UserId", dt.Rows[0][0].ToString());
						Cookie2.Values.Add("UserName", model.Name);
						context.Response.AppendCookie(Cookie1);
						context.Response.AppendCookie(Cookie2);
					}
					// The bool is written through string concatenation as "True" or "False" with a
					// capital letter, the same text as the not-found case.
					context.Response.Write("{\"result\":\"" + isLogin + "\",\"Url\":\""+_url+"\"}");
					}
					else
					{
						context.Response.Write("{\"result\":\"IsNotCheck\",\"Url\":\"" + _url + "\"}"); 
					}
					break;
				default:
					context.Response.Write("{\"result\":\"Err\"}");
					break;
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
