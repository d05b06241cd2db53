/*
 * Test page: every load runs the SQLite helper's database creation, and the button downloads the
 * URL typed in the text box and echoes its body as text.
 */
using System;
using System.Text;
using DRADAVIA.SimpleBBS.Model;
using DRADAVIA.SimpleBBS.DAL;
using DRADAVIA.SimpleBBS.BLL;
using System.Net;
using System.IO;


namespace DRADAVIA.SimpleBBS.WebUI
{
    public partial class Test : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SQLiteDBHelper helper = new SQLiteDBHelper();
            helper.CreateDB();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            string url = TextBox1.Text;
            WebRequest wr = WebRequest.CreateHttp(url);
            WebResponse resp = wr.GetResponse();
            // The body is decoded as UTF-8 whatever charset the response declares.
            StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.GetEncoding("utf-8"));
            string input = sr.ReadToEnd();

            // Encoding makes the fetched markup show literally instead of being rendered by the
            // browser.
            input = System.Web.HttpUtility.HtmlEncode(input);

            Response.Write(input.ToString());
        }
    }
}
