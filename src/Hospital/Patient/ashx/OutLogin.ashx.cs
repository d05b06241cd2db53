/*
 * Logs out by blanking the session's UserName, UserId and Power, appending two cookies whose
 * expiry lies in the past, and answering in JSONP form as callback({"retvalue":true}). The catch
 * writes the same answer, so the client sees true whether or not a step failed.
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
    /// OutLogin 的摘要说明
    /// </summary>
    public class OutLogin : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            try
            {
                //清空Session
                context.Session["UserName"] = "" ;
                // The values are set to empty strings, not removed. Checks such as CheckUser's
                // comparison with "admin" therefore fail afterwards.
                context.Session["UserId"] = "";
                context.Session["Power"] = "";

                //清空Cookie
                DateTime dtNow = DateTime.MinValue;
                HttpCookie Cookie1 = new HttpCookie("");
                HttpCookie Cookie2 = new HttpCookie("");
                TimeSpan tsM = new TimeSpan(0, 6, 0, 0, 0);     //过期时间早于当前时间，使cookie失效
                // The expiry is DateTime.MinValue plus six hours, far in the past, so the browser
                // drops the cookies. This is unlike login, which adds six hours to the current
                // time.
                Cookie1.Expires = dtNow.Add(tsM);
                Cookie2.Expires = dtNow.Add(tsM);
                Cookie1.Values.Add("UserId", "");
                Cookie2.Values.Add("UserName", "");
                context.Response.AppendCookie(Cookie1);
                context.Response.AppendCookie(Cookie2);


                //返回客户端
                string callbackFunc = HttpUtility.HtmlEncode(context.Request["jsoncallback"]);
                context.Response.Write(callbackFunc + "({\"retvalue\":true})");  //此处责回实体对象
            }
            catch
            {
                string callbackFunc = HttpUtility.HtmlEncode(context.Request["jsoncallback"]);
                context.Response.Write(callbackFunc + "({\"retvalue\":true})");  //此处责回实体对象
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
