/*
 * Produces a captcha image: a random four-digit number is stored in session state under
 * "ValationNo" and drawn as blue text on a grey 50×22 bitmap, which is sent as a JPEG before the
 * response is ended. Whatever checks the user's entry must compare it with that session value, and
 * each request for this page replaces it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Drawing;       
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;


namespace Hospital
{
    public partial class ValidateCode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Bitmap map = new Bitmap(50, 22, PixelFormat.Format32bppArgb);//创建图象

            Graphics g = Graphics.FromImage(map);  //创建一个绘图图面

            g.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, 50, 22));//设置背景颜色及大小

            Font font = new Font("Times New Roman", 15);//设置字体样式

            RectangleF box = new RectangleF(0, 0, 50, 22);//设置矩形区域         

            byte[] bytes = new byte[4];//随机数
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }

            // The unsigned value modulo 7999 falls in 0 to 7998, so num spans 1000 to 8998; for
            // example, bytes giving 8000 yield 8000 % 7999 = 1, so num is 1001.
            int num = 1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 7999);//生成一个1000至8998的随机整数          

            Response.AddHeader("p3p", "CP=\"IDC DSP COR ADM DEVi TAIi PSA PSD IVAi IVDi CONi HIS OUR IND CNT\"");

            Session["ValationNo"] = num;//记录数值至Session

            g.FillRectangle(new SolidBrush(Color.FromArgb(189, 198, 203)), box);//设置盒状背景色          

            g.DrawString(num.ToString(), font, new SolidBrush(Color.Blue), box);//设置盒状背景的文本文字

            // Clearing drops any page output already buffered, so only the image bytes reach the
            // client.
            Response.Clear();//清空工作区

            MemoryStream ms = new MemoryStream();//创建内存流

            map.Save(ms, ImageFormat.Jpeg);//把图像以指定格式保存至内存流中

            Response.ContentType = "image/jpg";//设置输出类型

            Response.BinaryWrite(ms.ToArray());//输出图像

            Response.End();//结束操作
        }
    }
}
