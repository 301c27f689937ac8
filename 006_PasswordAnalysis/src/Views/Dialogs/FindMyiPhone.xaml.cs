using System.Windows;
using TS.UI.Controls;

namespace PasswordAnalysis.Views.Dialogs
{
    /// <summary>
    /// Asks the user to turn off Find My iPhone; isCloseFMI tells whether the user did.
    /// </summary>
    public partial class FindMyiPhone : ModernWindow
    {
        public bool isCloseFMI;

        public FindMyiPhone()
        {
            InitializeComponent();
        }

        private void Closed_Click(object sender, RoutedEventArgs e)
        {
            isCloseFMI = true;
            Close();
        }
    }
}
