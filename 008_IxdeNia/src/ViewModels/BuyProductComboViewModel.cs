using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Services;
using IxdeNia.Views;
using LanleZo.Helpers.Context;

namespace IxdeNia.ViewModels
{
    /// <summary>
    /// The plan window: the plans on sale, the buyer's phone and its SMS code, and the purchase,
    /// which opens the payment window.
    /// </summary>
    public class BuyProductComboViewModel : ContextBase
    {
        public List<Combo> Combos { get; } = ProductComboServer.GetInstance()._getCombos;

        public Combo SelectedCombo { get; set; }

        public string Phone { get; set; }

        public string VerifyCode { get; set; }

        private bool _isAcceptTerms;

        public bool IsAcceptTerms
        {
            get => _isAcceptTerms;
            set
            {
                _isAcceptTerms = value;
                OnPropertyChanged(nameof(IsAcceptTerms));
            }
        }

        private string _message;

        /// <summary>The server's message for the last SMS code or order request.</summary>
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public BuyProductComboViewModel()
        {
            SelectedCombo = Combos?.FirstOrDefault();
        }

        public RelayCommand GetVerifyCode => new RelayCommand(() =>
        {
            PhoneVerifyCodeServer.GetInstance(Phone);
            Message = PhoneVerifyCodeServer._massage;
        });

        public RelayCommand<Window> BuyCombo => new RelayCommand<Window>(w =>
        {
            // The user agreement and privacy policy are accepted before an order is made.
            if (!IsAcceptTerms && !ZendeDorBaseHelper.ShowMessageDialog(w, "UserDealPrivacyPolicy"))
            {
                return;
            }
            IsAcceptTerms = true;
            AidedBase.HttpComboGA = SelectedCombo;
            var server = BuyProductcComboServer.GetInstance(SelectedCombo, Phone, VerifyCode);
            Message = BuyProductcComboServer._massage;
            if (!server._isBuyComboSuccess)
            {
                return;
            }
            new BuyProductComboPayView(BuyProductcComboServer._shoppingCart, SelectedCombo.PaymentMethods).Show();
            w.Close();
        });
    }
}
