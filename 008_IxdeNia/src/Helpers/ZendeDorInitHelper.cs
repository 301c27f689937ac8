namespace IxdeNia.Helpers
{
    public static class ZendeDorInitHelper
    {
        /// <summary>Feedback from the payment page, the same window as the links' feedback.</summary>
        public static void FeedBack()
        {
            TSChinesePurchaseInitHelper.FeedBack();
        }
    }
}
