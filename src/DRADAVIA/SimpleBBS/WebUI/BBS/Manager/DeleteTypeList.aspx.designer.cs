namespace DRADAVIA.SimpleBBS.WebUI.BBS.Manager
{
    public partial class DeleteTypeList
    {
        protected global::DRADAVIA.SimpleBBS.WebUI.Control.Header MyHeader;
    }
}
