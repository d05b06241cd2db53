namespace DRADAVIA.SimpleBBS.WebUI.BBS.Manager
{
    public partial class TypeDetail
    {
        protected global::DRADAVIA.SimpleBBS.WebUI.Control.Header MyHeader;
    }
}
