namespace IxdeNia.Models
{
    /// <summary>The toast the payment page shows.</summary>
    public enum ToastType
    {
        None,
        PayDelayFeedBack,
        Refresh,
        InternetError,
        OrderFailedFeedBack
    }
}
