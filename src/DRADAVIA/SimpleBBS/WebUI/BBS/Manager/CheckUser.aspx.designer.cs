namespace DRADAVIA.SimpleBBS.WebUI.BBS.Manager
{
    public partial class CheckUser
    {
        protected global::DRADAVIA.SimpleBBS.WebUI.Control.Header MyHeader;
    }
}
