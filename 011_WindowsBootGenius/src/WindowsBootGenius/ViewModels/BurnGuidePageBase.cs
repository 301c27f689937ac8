/*
 * Shared base for the burn-guide page view models. It keeps a registration flag for bindings and
 * provides commands that open the purchase link and switch tutorial pages. The flag is read once
 * at construction and read again whenever the static registration-state action fires. Tutorial
 * jumps are sent as messenger messages under the page token, which BurnSuccessGuidePageVM listens
 * for.
 */
using System.Windows.Controls;
using CommonRegister.Helpers;
using DllWrapper.Register;
using DllWrapper.Weblog;
using TS.MvvmLight.Command;
using TS.MvvmLight.Messaging;
using TSCommon;
using WindowsBootGeniusShared.Models;
using CommonRegister.ViewModels;

namespace WindowsBootGenius.ViewModels
{
    public class BurnGuidePageBase : VMBase
    {
        bool _isRegister;
        public bool IsRegister
        {
            get { return _isRegister; }
            set
            {
                // Returning on an equal value means PropertyChanged fires only on a real change.
                if (_isRegister == value)
                    return;
                _isRegister = value;
                RaisePropertyChanged("IsRegister");
            }
        }
        public BurnGuidePageBase()
        {
            _isRegister = WeblogMgr.Instance().IsRegsitered();
            // Subscribes to a static action, so every constructed page view model stays
            // subscribed.
            CommonUrlAction.RegisterStateChangedAction += OnRegisterStateChanged;
        }

        public DelegateCommand ExecuteBuyNow
        {
            get { return new DelegateCommand(OnBuyNow); }
        }

        public RelayCommand<int> ExecuteJumpTutorialPage
        {
            // The int parameter selects tutorial page 1 to 4.
            get { return new RelayCommand<int>(OnJumpTutorialPage, false); }
        }

        void OnBuyNow()
        {
            TSCommon.ProductConfig.Instance().JumpLink(ProductLinkType.Product, string.Empty);
        }

        void OnJumpTutorialPage(int page)
        {
            // Maps 1 to 4 onto the matching page type; any other value sends nothing.
            switch (page)
            {
                case 1:
                    Messenger.Default.Send(GuidePageType.BurnGuidePage1, BurnGuideStepToken.Page);
                    break;
                case 2:
                    Messenger.Default.Send(GuidePageType.BurnGuidePage2, BurnGuideStepToken.Page);
                    break;
                case 3:
                    Messenger.Default.Send(GuidePageType.BurnGuidePage3, BurnGuideStepToken.Page);
                    break;
                case 4:
                    Messenger.Default.Send(GuidePageType.BurnGuidePage4, BurnGuideStepToken.Page);
                    break;
                default:
                    break;
            }
        }

        void OnRegisterStateChanged(RegisterResult arg1, RegisterInfoModel arg2)
        {
            // Ignores both arguments and asks the registration state again; the setter stays
            // silent if nothing changed.
            IsRegister = WeblogMgr.Instance().IsRegsitered();
        }
    }
}
