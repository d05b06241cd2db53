using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace SimpleBBS.Tests
{
    /// <summary>
    /// 站点的两种入口：HTTP 访问 run.sh 启动的站点；进程内带 Session 调用页面和一般处理程序（验证码、管理员之后的功能）
    /// </summary>
    public static class Site
    {
        /// <summary>
        /// The environment variable overrides the address, for example when the site listens
        /// somewhere else.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE") ?? "http://127.0.0.1:8080";

        public static HttpWebResponse Send(string path, string form = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url + path);
            // Redirects are not followed, so tests see the 302 status and the Location header
            // themselves.
            request.AllowAutoRedirect = false;
            // With a form the request becomes a UTF-8 urlencoded POST; values must already be
            // encoded, for example with Encode.
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(form);
                using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            // HttpWebRequest throws WebException for error statuses, so a 500 from the site fails
            // the calling test.
            return (HttpWebResponse)request.GetResponse();
        }

        public static string Get(string path, string form = null)
        {
            // Reads the whole body as UTF-8 and disposes the response and the reader.
            using (HttpWebResponse response = Send(path, form))
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public static string Encode(string value)
        {
            return HttpUtility.UrlEncode(value);
        }

        /// <summary>进程内的请求：query 同时作为表单字段读取（Request[...] 与 Request.Form；Mono 的字段 form 换成 query 的集合）</summary>
        public static HttpContext Context(string path, string query, HttpSessionStateContainer session, StringWriter output)
        {
            // query is the query string without "?". The file name is empty because no physical
            // page is involved.
            HttpRequest request = new HttpRequest("", "http://localhost" + path, query);
            // Makes Request.Form the very collection that holds the query values, so a handler
            // reading either Request[...] or Request.Form finds them.
            typeof(HttpRequest).GetField("form", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(request, typeof(HttpRequest).GetField("query_string_nvc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(request));
            HttpContext context = new HttpContext(request, new HttpResponse(output));
            SessionStateUtility.AddHttpSessionStateToContext(context, session);
            // Creating the context can switch ConfigurationManager to the site's configuration
            // system, which cannot read settings in this process; this switches it back.
            UseAppConfig();
            return context;
        }

        /// <summary>
        /// A null userName leaves UserName unset, as for a visitor who is not logged in.
        /// </summary>
        public static HttpSessionStateContainer Session(string userName = null)
        {
            SessionStateItemCollection items = new SessionStateItemCollection();
            if (userName != null) items["UserName"] = userName;
            return Session(items);
        }

        /// <summary>Mono 的 HttpSessionStateContainer 没有索引器：测试经 items 读写 Session</summary>
        public static HttpSessionStateContainer Session(SessionStateItemCollection items)
        {
            // Session id "test", 20-minute timeout, marked as new, cookie mode, in-process and
            // writable. The items collection stays the caller's own, so changes show up there.
            return new HttpSessionStateContainer("test", items, new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        }

        public static string Handle(IHttpHandler handler, string path, string query, HttpSessionStateContainer session)
        {
            StringWriter output = new StringWriter();
            // The handler writes into output, which becomes the returned text.
            handler.ProcessRequest(Context(path, query, session, output));
            // Runs again because the request itself can switch the configuration system.
            UseAppConfig();
            return output.ToString();
        }

        /// <summary>
        /// Mono 的 System.Web 会换上网站的配置系统，进程外没有宿主时读不到配置：换回应用程序自己的配置
        /// </summary>
        static void UseAppConfig()
        {
            // ConfigurationManager keeps its configuration system in a private static field; it is
            // replaced with a new ClientConfigurationSystem.
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            // The true argument lets Activator call the type's non-public constructor.
            system.SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
        }

        /// <summary>在进程内运行页面的 Page_Load（页面构造之后才交给它请求上下文）</summary>
        public static T Load<T>(string path, string query, string userName) where T : Page, new()
        {
            // Only Page_Load runs, with no other page lifecycle steps, so tests read fields it
            // fills, such as strb or TypeName.
            T page = new T();
            HttpContext context = Context(path, query, Session(userName), new StringWriter());
            // These three fields are what the page's Context, Request and Response return, so
            // Page_Load sees the prepared query and session.
            typeof(Page).GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, context);
            typeof(Page).GetField("_request", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, context.Request);
            typeof(Page).GetField("_response", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, context.Response);
            // Page_Load is non-public, so it is invoked by reflection with the page as sender.
            typeof(T).GetMethod("Page_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { page, EventArgs.Empty });
            return page;
        }
    }
}
