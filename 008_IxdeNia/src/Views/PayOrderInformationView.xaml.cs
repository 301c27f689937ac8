using System.Windows;

namespace IxdeNia.Views
{
    /// <summary>The paid order (its DataContext is the OrderInformation) with its registration codes.</summary>
    public partial class PayOrderInformationView : Window
    {
        public PayOrderInformationView()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
