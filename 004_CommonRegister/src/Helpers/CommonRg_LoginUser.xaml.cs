/*
 * Shows a header that reflects whether the user is logged on, and reacts when login or permission
 * operations finish. On load it runs an automatic logon through NewRegisterBuyHelper and then
 * renders the state. A mouse press anywhere in the control opens the register flow. As a
 * ViewControlBase, it receives the end of each operation broadcast to loaded views in
 * OnViewProcessEnded. There it records the login outcome as analytics events and re-renders. For a
 * failed background logon, or a blacklist result from a permissions check, it also shows a "login
 * expired" message unless the logon view is already open.
 */
using CommonRegister.HelpersInternal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonRegister.ViewModels;
using CommonRegister.ViewModels.NewRegister;
using System.Windows.Threading;
using CommonRegister.Models;
using CommonRegister.Enums;
using DllWrapper.Register;
using CommonRegister.Views;
using CommonRegister.Views.ViewControls;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// CommonRg_LoginUser.xaml 的交互逻辑
    /// </summary> 
    public partial class CommonRg_LoginUser : ViewControlBase
    {
        /// <summary>
        /// Restored whenever a header object is available, so that switching back from a
        /// resource-keyed style does not leave that style applied.
        /// </summary>
        private Style defaultStyle;
        /// <summary>
        /// Shared logon view model taken from NewRegisterBuyHelper when the control is constructed.
        /// Its ViewData becomes the DataContext once registered, and a blacklist permission result
        /// clears its UserInfo.
        /// </summary>
        private LogonViewModel vm = NewRegisterBuyHelper.LogonViewModel;
        public CommonRg_LoginUser()
        {
            InitializeComponent();

            // In WPF, Loaded fires each time the control enters the visual tree, so AutoLogon and
            // ShowState run again whenever the control is reloaded.
            this.Loaded += CommonRg_LoginUser_Loaded;
            // PreviewMouseDown tunnels from the root, so a press on any child element opens the
            // register view before the child sees the event.
            this.PreviewMouseDown += CommonRg_LoginUser_PreviewMouseDown;

            // Read after InitializeComponent so it holds whatever style the XAML set on this
            // control, which may be null.
            defaultStyle = this.Style;
        }

        private void CommonRg_LoginUser_Loaded(object sender, RoutedEventArgs e)
        {
            NewRegisterBuyHelper.AutoLogon();
            ShowState();
        }

        /// <summary>
        /// Picks the logged-on or not-logged-on presentation from IsRegisted. Every call also
        /// reports OK or Unregistered through OnRegisterStateChanged, so each re-render notifies
        /// listeners again.
        /// </summary>
        private void ShowState()
        {
            if (NewRegisterBuyHelper.IsRegisted)
            {
                SetState(ResourceDictionaryHelper.LogonHeader, "crStyle_Logon");
                // Only the registered branch sets DataContext; the unregistered branch leaves the
                // previous DataContext in place.
                DataContext = vm.ViewData;

                CommonUrlAction.OnRegisterStateChanged(RegisterResult.OK);
            }
            else
            {
                SetState(ResourceDictionaryHelper.NoLogonHeader, "crStyle_noLogon");

                CommonUrlAction.OnRegisterStateChanged(RegisterResult.Unregistered);
            }
        }

        /// <summary>
        /// A non-null header becomes the Content and the default style is restored. Otherwise the
        /// style under templateKey is applied and Content is left unchanged. FindResource throws if
        /// that key is not found. Example: if LogonHeader is null, Style becomes crStyle_Logon.
        /// </summary>
        private void SetState(object header, string templateKey)
        {
            if (header != null)
            {
                Content = header;
                Style = defaultStyle;
            }
            else
            {
                Style = (Style)FindResource(templateKey);
            }
        }


        private void CommonRg_LoginUser_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            NewRegisterBuyHelper.ShowRegister();
        }

        internal override void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            base.OnViewProcessEnded(operatetype, viewData);
            // Set only for a failed LogOnBackground or for a blacklist result from GetPermissions.
            bool showdialogTips = false;
            if (operatetype == EnumCommonRegisterOperateType.LogOn || operatetype == EnumCommonRegisterOperateType.LogOnBackground)
            {
                if (viewData.ResultType == EnumResultType.Ok)
                {
                    CommonUrlAction.OnGACollect("LoginCheck", "ResultOfLoginCheckOnServer", "LoginCheckSuccess");
                }
                else
                {
                    CommonUrlAction.OnGACollect("LoginCheck", "ResultOfLoginCheckOnServer", "LoginCheckFailed");
                    // A failure sends two events: LoginCheckFailed above, then one reminder label
                    // from this switch. VertifyFailed and both blacklist types share
                    // "InvalidRegCode", and any type not listed falls to "OtherError".
                    switch (viewData.ResultType)
                    {
                        case EnumResultType.EmailError:                                   //邮箱地址输入错误
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "EmailError");
                            break;
                        case EnumResultType.VertifyCodeError:
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "RegCodeError");                      //注册码错误
                            break;
                        case EnumResultType.VertifyFailed:
                        case EnumResultType.BlackList:               //账户在黑名单中,这条是老账户
                        case EnumResultType.AccountBlackList:        //账户在黑名单中，这条是新账户
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "InvalidRegCode");
                            break;
                        case EnumResultType.Expired:
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "RegCodeExpired");                   //服务到期并且七天也过期
                            break;
                        case EnumResultType.Cracked:
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "NoOrderForRegCod");
                            break;
                        case EnumResultType.PCLimited:
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "ExceededComputers");                //超过注册码绑定机器数量
                            break;
                        case EnumResultType.NetworkError:
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "NetworkError&TimeOut");
                            break;
                        default:
                            CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "OtherError");
                            break;
                    }
                    // A failed foreground LogOn only records the events; only the background
                    // variant raises the dialog.
                    if (operatetype == EnumCommonRegisterOperateType.LogOnBackground)
                    {
                        showdialogTips = true;
                    }
                }
            }
            else if (operatetype == EnumCommonRegisterOperateType.GetPermissions)
            {
                // UserInfo is cleared before ShowState runs below, so the re-render sees the view
                // model without user info.
                if(viewData.ResultType==EnumResultType.BlackList|| viewData.ResultType == EnumResultType.AccountBlackList)
                {
                    showdialogTips = true;
                    vm.ViewData.UserInfo = null;
                }
            }
            // Runs for every operation type, including ones the branches above ignore.
            ShowState();
            if (showdialogTips)
            {
                // When a LogonView dialog is already open, no message box is shown; ResultValue is
                // set to 0 and the method returns.
                if (DialogHelper.IsShowing(typeof(LogonView)))
                {
                    viewData.ResultValue = 0;
                    return;
                }
                // When Application.Current is null, nothing is shown.
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    string title = "";
                    string note = ViewHelper.GetResource("ComRg_Text_OK");
                    MessageBoxView dialogMsg = new MessageBoxView(ViewHelper.GetResource("ComRg_Text_Your_login_has_expired_Please_log_in_again_"), note, title);
                    DialogHelper.ShowSingtonDialog(dialogMsg, 422);
                    // Collected after ShowSingtonDialog returns, whatever the result. DialogResult
                    // is a nullable bool, so only an explicit true records the OK click and opens
                    // the logon view.
                    CommonUrlAction.OnGACollect("DialogOfLoginExpired", "CloseDialogOfLoginExpired", "");
                    if (true == dialogMsg.DialogResult)
                    {
                        CommonUrlAction.OnGACollect("DialogOfLoginExpired","OKButtonClicks","");
                        NewRegisterBuyHelper.ShowLogonView();
                    }
                });
            }
            
        }

        /// <summary>
        /// Re-clips the sender to a circle on every size change so the clip follows the new bounds;
        /// a sender that is not a FrameworkElement is passed on as null.
        /// </summary>
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ViewHelper.ClipCircle(sender as FrameworkElement);
        }
    }
}
