using System;

namespace CommonRegister.Views
{
    /// <summary>
    /// Shows the product's buy page.
    /// </summary>
    public partial class BuyView : DialogBase
    {
        public BuyView(string url)
        {
            InitializeComponent();
            // A relative or malformed url leaves the browser blank instead of throwing.
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                Browser.Navigate(uri);
            }
        }
    }
}
