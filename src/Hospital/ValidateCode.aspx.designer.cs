namespace Hospital
{
    public partial class ValidateCode
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
