/*
 * View model exposing two bindable commands that forward to FeedBack and JumpWebBuy on
 * TSChinesePurchaseInitHelper. Each getter builds a new RelayCommand on every read.
 */
using System.Windows;

namespace IxdeNia.ViewModels.LinkText
{
    public class WinBottomLinkTextModel : LanleZo.Helpers.Context.ContextBase
    {
        public LanleZo.Helpers.Context.RelayCommand WinFeedBack
        {
            get
            {
                return new LanleZo.Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.FeedBack();

                });
            }
        }
        public LanleZo.Helpers.Context.RelayCommand WinJumpWebBuy
        {
            get
            {
                return new LanleZo.Helpers.Context.RelayCommand(() =>
                {
                    Helpers.TSChinesePurchaseInitHelper.JumpWebBuy();

                });
            }
        }
    }
}
