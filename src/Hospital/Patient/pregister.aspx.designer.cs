namespace Hospital.Patient
{
    public partial class pregister
    {
        protected global::DRADAVIA.SimpleBBS.WebUI.Control.Header MyHeader;
    }
}
