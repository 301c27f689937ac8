using System.Windows;

namespace IxdeNia.ViewModels.LinkText
{
    public class WinButtomLinkTextModel : Helpers.Context.ContextBase
    {
        /// <summary>
        /// A new command object is built on every read of this property.
        /// </summary>
        public Helpers.Context.RelayCommand WinFeedBack
        {
            get
            {
                return new Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.FeedBack();

                });
            }
        }
        /// <summary>
        /// Like the feedback command, each read builds a new command.
        /// </summary>
        public Helpers.Context.RelayCommand WinJumpWebBuy
        {
            get
            {
                return new Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.JumpWebBuy();

                });
            }
        }
    }
}
