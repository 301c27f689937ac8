/*
 * Drives the burn-success guide, whose displayed content is swapped among UserControls kept in the
 * model's SwitchContents dictionary. On load it resets to page 1, re-enables the main window's
 * left buttons, brings the process to the front, and records the remembered page and module in
 * CommonVM. If the app was entered via burn success and is unregistered, it also shows the
 * registration limit prompt. After that, tutorial-page messages sent under the page token swap the
 * content through the messenger handler registered in the constructor.
 */
using System;
using System.Windows.Controls;
using System.Diagnostics;
using log4net;
using DllWrapper.Weblog;
using TS.MvvmLight.Command;
using TS.MvvmLight.Messaging;
using WindowsBootGeniusShared.Models;
using WindowsBootGenius.Models;
using WindowsBootGenius.Manager;
using TSCommon;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;

namespace WindowsBootGenius.ViewModels
{
    public class BurnSuccessGuidePageVM : BurnGuidePageBase
    {
        BurnSuccessGuideModel burnSuccess;

        public DelegateCommand ExecutePageLoaded
        {
            get { return new DelegateCommand(OnPageLoaded); }
        }

        public DelegateCommand ExecutePageUnLoaded
        {
            get { return new DelegateCommand(OnPageUnLoaded); }
        }

        public BurnSuccessGuidePageVM()
        {
            BurnSuccess = new BurnSuccessGuideModel();
            // Any page type sent under this token, such as one from OnJumpTutorialPage, replaces
            // the displayed content.
            Messenger.Default.Register<GuidePageType>(this, BurnGuideStepToken.Page, (p) =>
            {
                ChangeCurrentUseControl(p);
            }, true);
        }

        public BurnSuccessGuideModel BurnSuccess
        {
            get { return burnSuccess; }
            set
            {
                if (Object.Equals(burnSuccess, value))
                    return;
                burnSuccess = value;
                // The load command is re-announced together with the model so that bindings read
                // both again after the model is replaced.
                RaisePropertyChanged("ExecutePageLoaded");
                RaisePropertyChanged("BurnSuccess");
            }
        }


        void OnPageLoaded()
        {
            UserControl page;
            // A missing key leaves page null, so Content is cleared rather than left on the old
            // page.
            BurnSuccess.SwitchContents.TryGetValue(GuidePageType.BurnGuidePage1, out page);
            BurnSuccess.Content = page;
            BurnSuccess.RadioButtonType = GuidePageType.BurnGuidePage1;

            // Copies the global entry flag into the model; the check below reads the same global
            // flag.
            this.BurnSuccess.EnterBurnSuccessType = BaseHelper.EnterBurnSuccess_Flag;
            // The cast gives null when the main window's DataContext is of another type, and the
            // buttons are then left unchanged.
            MainWindowVM mainWindowVM = App.Current.MainWindow.DataContext as MainWindowVM;
            if (mainWindowVM != null)
            {
                mainWindowVM.SetLeftButtonsDisabled(false, 2);
            }
            Win32Helper.SetForegroundWindow(Process.GetCurrentProcess());
            CommonVM.Instance.CurPageToRemember = PageToken.RepairBurnMainPage;
            CommonVM.Instance.CurModule = FunctionModule.Module_Instruction;
            // The prompt appears only for the BurnSuccess entry flag and only when the app is not
            // registered.
            if (EnterBurnSuccessFlag.BurnSuccess == BaseHelper.EnterBurnSuccess_Flag
   && WeblogMgr.Instance().IsRegsitered() == false)
            {
                ld.Info("Open ShowLimit Start");
                RegisterLimitTimingMgr.Instance.ShowLimit(PopupTimingFlag.Burnsucc, "Repair", GACategory.Burn, GAction._numDot_21BuyPop_up);
            }
        }

        void OnPageUnLoaded()
        {

        }

        void ChangeCurrentUseControl(GuidePageType pageType)
        {
            UserControl page;
            // Same lookup as on load: a page type with no entry clears Content.
            BurnSuccess.SwitchContents.TryGetValue(pageType, out page);
            BurnSuccess.Content = page;
            BurnSuccess.RadioButtonType = pageType;
        }
    }
}
