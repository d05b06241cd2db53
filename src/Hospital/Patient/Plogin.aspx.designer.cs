namespace Hospital.Patient
{
    public partial class Plogin
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::DRADAVIA.SimpleBBS.WebUI.Control.Header MyHeader;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
