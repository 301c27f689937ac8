using System;
using System.Windows;
using IxdeNia.Models;
using IxdeNia.Views;

namespace IxdeNia.Helpers
{
    /// <summary>Opens the purchase dialogs.</summary>
    public static class ZendeDorBaseHelper
    {
        static ZendeDorBaseHelper()
        {
            // The part's texts, converters and link templates, for every window it opens.
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/IxdeNia;component/src/Themes/IxdeNia.xaml")
            });
        }

        /// <summary>The plan window: plans, phone and SMS code, buy.</summary>
        public static void ShowPurchaseDialog()
        {
            new BuyProductComboView().Show();
        }

        /// <summary>The message dialog whose template is <paramref name="key"/>; true when the user confirms.</summary>
        public static bool ShowMessageDialog(Window owner, string key)
        {
            return new MessageDialogView(key) { Owner = owner }.ShowDialog() == true;
        }

        public static void ShowPayOrderInformationDialog(OrderInformation order)
        {
            new PayOrderInformationView { DataContext = order }.Show();
        }
    }
}
