/*
 * Code-behind for a discount popup window. On load it subscribes to a discount visibility event,
 * shifts the text down for Spanish, sets the initial button state and copies the code text to the
 * clipboard. The copy button copies the code again and swaps to a confirmation image for two
 * seconds. The buy button opens a purchase path chosen by the app's version name. The two close
 * buttons return different DialogResult values.
 */
using AppService;
using PasswordAnalysis.Helpers;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Services;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TS.UI;
using static TS.UI.Presentations.DispatcherHelper;

namespace PasswordAnalysis.Views.Dialogs
{
    /// <summary>
    /// PreferentialDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PreferentialDialog : Window
    {
        public PreferentialDialog()
        {
            InitializeComponent();
        }

        private void DiscountsHelper_ShowDiscountChangedEvent(object sender, bool e)
        {
            // Runs through the dispatcher helper so the controls are only touched on the UI
            // thread. It also resets the copy button, which cancels any confirmation image still
            // showing.
            CheckBeginInvokeOnUI(() =>
            {
                btn_linkclose.Visibility = DiscountsHelper.AllShowDiscount ? Visibility.Visible : Visibility.Collapsed;
                btn_copy.Visibility = Visibility.Visible;
                img_copyOK.Visibility = Visibility.Collapsed;
            });
        }

        private void link_close_Click(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.DiscountPopup, GAction.CloseApp_DiscountPopup, "");
            // True here versus false in btn_close_Click lets the caller of ShowDialog tell the two
            // close paths apart. WPF only allows setting DialogResult on a window opened with
            // ShowDialog.
            DialogResult = true;
            Close();
        }

        private void ModernWindow_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws unless the left button is down, so moves without a press are
            // ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btn_copy_Click(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.DiscountPopup, GAction.Copy_DiscountPopup, "");
            btn_copy.Visibility = Visibility.Collapsed;
            img_copyOK.Visibility = Visibility.Visible;
            Clipboard.SetDataObject(run_code.Text);
            LoggerService.WriteLog("DEBUG:Collapsed btn_copy", null);
            // Waits on a thread-pool thread so the UI stays responsive during the 2000 ms
            // confirmation.
            Task.Run(new Action(delegate ()
            {
                System.Threading.Thread.Sleep(2000);
                // The timer runs off the UI thread, so the restore has to go back through the
                // dispatcher.
                CheckBeginInvokeOnUI(new Action(delegate ()
                {
                    LoggerService.WriteLog("DEBUG:Show btn_copy", null);
                    btn_copy.Visibility = Visibility.Visible;
                    img_copyOK.Visibility = Visibility.Collapsed;
                }));
            }));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription if Loaded fires more than
            // once.
            DiscountsHelper.ShowDiscountChangedEvent -= DiscountsHelper_ShowDiscountChangedEvent;
            DiscountsHelper.ShowDiscountChangedEvent += DiscountsHelper_ShowDiscountChangedEvent;
            if (MultiLanguage.GetInstance().DefaultLanguage.Name == "es")
            {
                txt_Content.Margin = new Thickness(0, 37, 0, 0);
            }

            btn_linkclose.Visibility = DiscountsHelper.AllShowDiscount ? Visibility.Visible : Visibility.Collapsed;
            btn_copy.Visibility = Visibility.Visible;
            img_copyOK.Visibility = Visibility.Collapsed;
            if (run_code != null)
            {
                Clipboard.SetDataObject(run_code.Text);
            }
        }

        private void btn_buy_Click(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.DiscountPopup, GAction.BuyNow_DiscountPopup, DiscountsHelper.CurrentDiscountInfo.Discount);
            // Only the "ZHCN" version name uses BuyInNxz; every other value falls through to
            // BuyInOther.
            if (PasswordAnalysisFactory.AppService.AppConfig.VersionName == "ZHCN")
            {
                BuyProductHelper.BuyInNxz();
            }
            else
            {
                BuyProductHelper.BuyInOther();
            }
        }
    }
}
