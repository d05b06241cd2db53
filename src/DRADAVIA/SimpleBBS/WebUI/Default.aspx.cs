/*
 * A diagnostic page that writes request details straight into the response. It outputs the raw
 * request headers, URL-decoded, then the Host header, then the browser's gateway version, with
 * dashed lines between them. Of the remaining lifecycle members, only OnPreInit does anything: it
 * subscribes the empty _LoadComplete handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DRADAVIA.SimpleBBS.WebUI
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // For the ASP.NET header collection, ToString gives a URL-encoded
            // name=value&name=value string. UrlDecode below turns it back into readable text.
            string headers=this.Context.Request.Headers.ToString();
            string host= this.Context.Request.Headers["Host"].ToString();
            // GatewayVersion comes from the browser capabilities that ASP.NET matches to the
            // request.
            string gatewayVersion = this.Context.Request.Browser.GatewayVersion;        
            Response.Write("header:" + HttpUtility.UrlDecode(headers));
            Response.Write("<br/>");
            Response.Write("-----------------------------");
            Response.Write("<br/>");
            Response.Write("host:" + host);
            Response.Write("<br/>");
            Response.Write("-----------------------------");
            Response.Write("<br/>");
            Response.Write("GatewayVersion:" + gatewayVersion);
            Response.Write("<br/>");
            Response.Write("-----------------------------");
            Response.Write("<br/>");
            
        }
        protected override void OnPreInit(EventArgs e)
        {
            // base.OnPreInit runs before the handler is added.
            base.OnPreInit(e);
            //注册事件
            this.LoadComplete += new EventHandler(_LoadComplete);
           
        }
        private void _LoadComplete(object sender, EventArgs e)
        {
        }

        protected void Page_SaveStateComplete(object sender, EventArgs e)
        {
            
         
        }
        protected override void OnLoadComplete(EventArgs e)
        {

        }
        public void code()
        {           


        }
    }
}
