using System;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// Pack URIs of the device-state pages.
    /// </summary>
    public static class ViewLocator
    {
        /// <summary>
        /// The connected state shows ViewPMView. Each URI must match the page's path inside the
        /// PasswordAnalysis assembly.
        /// </summary>
        public static Uri ConnectedViewUri { get; } = new Uri("/PasswordAnalysis;component/Views/ViewPMView.xaml", UriKind.Relative);

        public static Uri DisconnectedViewUri { get; } = new Uri("/PasswordAnalysis;component/Views/DisconnectedView.xaml", UriKind.Relative);

        public static Uri DevNeedTrustViewUri { get; } = new Uri("/PasswordAnalysis;component/Views/DevNeedTrustView.xaml", UriKind.Relative);

        public static Uri DevNeedUnlockViewUri { get; } = new Uri("/PasswordAnalysis;component/Views/DevNeedUnlockView.xaml", UriKind.Relative);
    }
}
