using System.Windows;

namespace IxdeNia.Views
{
    public partial class BuyProductComboView : Window
    {
        public BuyProductComboView()
        {
            // Only loads the XAML; no DataContext is set in code.
            InitializeComponent();
        }
    }
}
