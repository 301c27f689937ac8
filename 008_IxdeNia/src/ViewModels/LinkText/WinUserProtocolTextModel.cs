/*
 * View model exposing two bindable commands that call PrivacyPolicy and UserAgreement on
 * TSChinesePurchaseInitHelper. Every read of either property creates a new RelayCommand.
 */
namespace IxdeNia.ViewModels.LinkText
{
    public class WinUserProtocolTextModel : LanleZo.Helpers.Context.ContextBase
    {
        public LanleZo.Helpers.Context.RelayCommand PrivacyPolicyWeb
        {
            get
            {
                return new LanleZo.Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.PrivacyPolicy();

                });
            }
        }
        public LanleZo.Helpers.Context.RelayCommand UserAgreementWeb
        {
            get
            {
                return new LanleZo.Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.UserAgreement();

                });
            }
        }
    }
}
