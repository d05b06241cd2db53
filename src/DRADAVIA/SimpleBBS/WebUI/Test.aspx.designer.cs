namespace DRADAVIA.SimpleBBS.WebUI
{
    public partial class Test
    {
        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
