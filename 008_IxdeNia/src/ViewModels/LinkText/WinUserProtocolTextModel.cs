namespace IxdeNia.ViewModels.LinkText
{
    public class WinUserProtocolTextModel : Helpers.Context.ContextBase
    {
        /// <summary>
        /// A new command object is built on every read.
        /// </summary>
        public Helpers.Context.RelayCommand PrivacyPolicyWeb
        {
            get
            {
                return new Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.PrivacyPolicy();

                });
            }
        }
        /// <summary>
        /// Each read of this property creates a fresh command.
        /// </summary>
        public Helpers.Context.RelayCommand UserAgreementWeb
        {
            get
            {
                return new Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.UserAgreement();

                });
            }
        }
    }
}
