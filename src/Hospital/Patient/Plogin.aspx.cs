/*
 * Page class whose Page_Load is empty, so loading it runs no server-side code of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Hospital.BLL;
using Hospital.Model;

namespace Hospital.Patient
{
    public partial class Plogin : System.Web.UI.Page
    {


        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
