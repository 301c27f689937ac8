using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using IxdeNia.Models;
using IxdeNia.ViewModels;

namespace IxdeNia.Views
{
    /// <summary>The payment page of a created cart.</summary>
    public partial class BuyProductComboPayView : Window
    {
        public BuyProductComboPayView(ShoppingCart cart, List<PaymentMethod> payment)
        {
            InitializeComponent();
            // The view model receives this window along with the cart and the payment methods.
            DataContext = new BuyProductComboPayViewModel(cart, payment, this);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left press not handled by a child starts moving the window.
            DragMove();
        }
    }
}
