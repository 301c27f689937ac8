/*
 * Runs a payment window that shows a QR code for a shopping cart and waits for the order to be
 * paid. Construction fills in the price, product name, QR image and order token from the cart. It
 * then starts two background threads: one polls the order status about once a second, the other
 * waits five minutes and then marks the code as expired. The threads share the order token, a
 * stopwatch and the current toast state. EndThread interrupts a thread and clears its field, and
 * the polling loop stops as soon as its field no longer points to it. Refreshing, going back,
 * closing and a paid order each end both threads.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Services;
using LanleZo.Helpers.Context;

#endregion

namespace IxdeNia.ViewModels
{
    /// <summary>
    /// Shared state: ThisWin is closed once the order is paid. The polling thread reads _orderToken
    /// on every pass and waits while it is empty. dateTime is reset each time the expiry timer
    /// starts. timeoutWatcher is replaced on each restart, so an older polling thread reading the
    /// field sees the new stopwatch.
    /// </summary>
    public class BuyProductComboPayViewModel : ContextBase
    {
        #region 字段

        /// <summary>
        ///     目前窗体
        /// </summary>
        private Window ThisWin;

        /// <summary>
        ///     Qr刷新轮询线程
        /// </summary>
        private Thread flushQRCode;

        /// <summary>
        ///     订单轮询线程
        /// </summary>
        private Thread pillingOrderThread;

        /// <summary>
        ///     时间计数器
        /// </summary>
        private Stopwatch timeoutWatcher;

        #endregion

        #region 属性

        /// <summary>
        ///     标题栏高度
        /// </summary>
        public double _titleHeight => TSResourceResetHelper.TitleHeight;


        /// <summary>
        ///     获取遮罩的圆角
        /// </summary>
        public CornerRadius MaskCornerRadius => TSResourceResetHelper.WinCornerRadius;

        /// <summary>
        ///     创建时间
        /// </summary>
        private DateTime dateTime = DateTime.Now;


        /// <summary>
        ///     支付方式提示
        /// </summary>
        private string _paymentMethodsText = Application
            .Current.TryFindResource("ZendeDor_ID220921043").ToString();

        /// <summary>
        ///     支付方式提示
        /// </summary>
        public string PaymentMethodsText
        {
            get => _paymentMethodsText;

            set
            {
                _paymentMethodsText = value;
                OnPropertyChanged(nameof(PaymentMethodsText));
            }
        }


        /// <summary>
        ///     跳转购买识别
        /// </summary>
        private string _orderToken = "";

        /// <summary>
        ///     需支付的金额
        /// </summary>
        private string _toBePaidPrice;

        /// <summary>
        ///     支付的金额
        /// </summary>
        public string ToBePaidPrice
        {
            get => _toBePaidPrice;

            set
            {
                _toBePaidPrice = value;
                OnPropertyChanged(nameof(ToBePaidPrice));
            }
        }


        /// <summary>
        ///     二维码图片
        /// </summary>
        private byte[] _imageQRCode;

        /// <summary>
        ///     二维码图片
        /// </summary>
        public byte[] ImageQRCode
        {
            get => _imageQRCode;

            set
            {
                _imageQRCode = value;
                OnPropertyChanged(nameof(ImageQRCode));
            }
        }


        /// <summary>
        ///     购买产品的名字
        /// </summary>
        private string _buyProductName;

        /// <summary>
        ///     购买产品的名字
        /// </summary>
        public string BuyProductName
        {
            get => _buyProductName;

            set
            {
                _buyProductName = value;
                OnPropertyChanged(nameof(BuyProductName));
            }
        }


        /// <summary>
        ///     遮罩显示
        /// </summary>
        private bool _isWinMaskShow;

        /// <summary>
        ///     遮罩显示
        /// </summary>
        public bool IsWinMaskShow
        {
            get => _isWinMaskShow;

            set
            {
                _isWinMaskShow = value;
                OnPropertyChanged(nameof(IsWinMaskShow));
            }
        }


        /// <summary>
        ///     二维码遮罩显示
        /// </summary>
        private bool _isQRCodeMaskShow;

        /// <summary>
        ///     二维码遮罩显示
        /// </summary>
        public bool IsQRCodeMaskShow
        {
            get => _isQRCodeMaskShow;

            set
            {
                _isQRCodeMaskShow = value;
                OnPropertyChanged(nameof(IsQRCodeMaskShow));
            }
        }


        /// <summary>
        ///     二维码加载动画
        /// </summary>
        private bool _isQRCodeFlush;

        /// <summary>
        ///     二维码加载动画
        /// </summary>
        public bool IsQRCodeFlush
        {
            get => _isQRCodeFlush;

            set
            {
                _isQRCodeFlush = value;
                OnPropertyChanged(nameof(IsQRCodeFlush));
            }
        }


        /// <summary>
        ///     Alipay渲染
        /// </summary>
        private bool _isAlipayShow;

        /// <summary>
        ///     Alipay渲染
        /// </summary>
        public bool IsAlipayShow
        {
            get => _isAlipayShow;

            set
            {
                _isAlipayShow = value;
                OnPropertyChanged(nameof(IsAlipayShow));
            }
        }


        /// <summary>
        ///     IsWechatShow渲染
        /// </summary>
        private bool _isWechatShow;

        /// <summary>
        ///     IsWechatShow渲染
        /// </summary>
        public bool IsWechatShow
        {
            get => _isWechatShow;

            set
            {
                _isWechatShow = value;
                // IsAlipayShow and IsWechatShow are only ever set to true, by InitPayPageData;
                // nothing in this class clears them.
                OnPropertyChanged(nameof(IsWechatShow));
            }
        }


        /// <summary>
        ///     MODE渲染
        /// </summary>
        private ToastType _currentModeType;

        /// <summary>
        ///     MODE渲染
        /// </summary>
        public ToastType CurrentModeType
        {
            get => _currentModeType;

            set
            {
                _currentModeType = value;
                // Written from the UI thread, the polling thread, the expiry thread and the
                // refresh task. The expiry thread only writes when the value is None, and polling
                // only clears InternetError, so a toast set by one path is not silently swapped by
                // another.
                OnPropertyChanged(nameof(CurrentModeType));
            }
        }

        #endregion

        #region 构造

        /// <summary>
        ///     创建支付页面
        /// </summary>
        /// <param name="data">购物车数据</param>
        /// <param name="payment">可用的支付方式</param>
        /// <param name="window">当前窗体</param>
        public BuyProductComboPayViewModel(
            ShoppingCart data,
            List<PaymentMethod> payment,
            Window window
        )
        {
            // The window is stored before InitPayPageData runs, because the success path later
            // closes it through this field.
            ThisWin = window;
            InitPayPageData(data, payment);
        }

        #endregion

        #region 命令

        /// <summary>
        ///     关闭按钮命令
        /// </summary>
        public RelayCommand<Window> WinClose => new RelayCommand<Window>(
            (p) =>
            {
                // Every command property builds a new RelayCommand on each read. Here both threads
                // are ended first, so neither keeps polling nor raises the timeout toast after the
                // window has closed.
                DestroyResource();
                GAHelpers.GACloseBuyDialog("ClosePaymentPage");
                p.Close();
            }, null
        );


        /// <summary>
        ///     反馈命令
        /// </summary>
        public RelayCommand WinFeedBack => new RelayCommand(
            () =>
            {
                ZendeDorInitHelper.FeedBack();
            }, null
        );

        /// <summary>
        ///     Qr码刷新命令
        /// </summary>
        public RelayCommand QRCodeFlushBtn => new RelayCommand(
            () =>
            {
                GAHelpers.GARefreshQRCode();
                // Same refresh path as RefreshPayMes; only the analytics call before it differs.
                QRCodeFlushRetry();
            }, null
        );

        /// <summary>
        ///     Toast关闭命令
        /// </summary>
        public RelayCommand CloseToast => new RelayCommand(
            () =>
            {
                // Only hides the toast; the threads and the QR mask are left as they are.
                CurrentModeType = ToastType.None;
            }, null
        );

        /// <summary>
        ///     刷新支付信息命令
        /// </summary>
        public RelayCommand RefreshPayMes => new RelayCommand(
            () =>
            {
                AidedBase.LogProt?.Info("RefreshPay Data");
                QRCodeFlushRetry();
            }, null
        );


        /// <summary>
        ///     返回支付选择页面
        /// </summary>
        public RelayCommand<Window> ReturnComboView => new RelayCommand<Window>(
            (w) =>
            {
                try
                {
                    AidedBase.LogProt?.Info("ReturnPriceComboView");
                    // The mask goes up before the confirmation dialog and comes down again only if
                    // the user stays; on confirm the window closes with it still up.
                    IsWinMaskShow = true;
                    if (!ZendeDorBaseHelper.ShowMessageDialog(w, "IsOutBuy"))
                    {
                        GAHelpers.GAReturnButtonClicks("KeepPaying");
                        IsWinMaskShow = false;
                        return;
                    }
                    GAHelpers.GAReturnButtonClicks("ConfirmBack");
                    // Threads are ended before the window closes. The stored parameters are then
                    // reset to an empty dictionary before the purchase dialog opens.
                    DestroyResource();
                    w.Close();
                    AidedBase.OldParamenter = new Dictionary<string, string>();
                    ZendeDorBaseHelper.ShowPurchaseDialog();
                }
                catch (Exception exception)
                {
                    AidedBase.LogProt?.Error("PayReturnComboView:", exception);
                }
            }, null
        );

        #endregion

        #region 方法

        /// <summary>
        ///     加载支付页面数据
        /// </summary>
        public void InitPayPageData(
            ShoppingCart data,
            List<PaymentMethod> payment
        )
        {
            try
            {
                AidedBase.LogProt?.Info($"WinLoaded ThisWin is:{ThisWin}");
                // The token is cleared first, so if reading the cart throws, the token stays
                // empty. The exception is logged and neither thread is started, since both starts
                // come later in this block.
                _orderToken = "";
                // A null list becomes empty, so GetPaymentMethodsText returns at once and neither
                // payment flag is set.
                payment = payment ?? new List<PaymentMethod>();
                ToBePaidPrice = data.Amount;
                BuyProductName = data.GoodsName;
                ImageQRCode = CreateQRCodeBytes(data.Body);
                _orderToken = data.Token;
                GetPaymentMethodsText(payment);
                // Type 2 marks Alipay and Type 1 WeChat, the same mapping GetPaymentMethodsText
                // uses; any other type sets nothing.
                foreach (var item in payment)
                {
                    if (item.Type == 2)
                    {
                        IsAlipayShow = true;
                    }
                    if (item.Type == 1)
                    {
                        IsWechatShow = true;
                    }
                }
                AidedBase.LogProt?.Info("PayInit");
                // Both starts restart their clocks, so the five-minute expiry and the polling
                // limit count from here.
                PollingOrderInformation();
                QRCodeOverdueThread();
                AidedBase.LogProt?.Info("PayInit END");
            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Error("PayInit:", exception);
            }
        }

        /// <summary>
        ///     重试加载支付页面数据
        /// </summary>
        public void InitPayPageDataRetry(ShoppingCart data)
        {
            try
            {
                // The payment text and flags from the first load are kept; only the cart values
                // and both threads are renewed. QRCodeFlushRetry calls DestroyResource before
                // this, and each start also ends its own predecessor.
                ToBePaidPrice = data.Amount;
                BuyProductName = data.GoodsName;
                ImageQRCode = CreateQRCodeBytes(data.Body);
                _orderToken = data.Token;
                PollingOrderInformation();
                QRCodeOverdueThread();
                AidedBase.LogProt?.Info("PayInitRetry");
            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Error("PayInitRetry:", exception);
            }
        }


        /// <summary>
        ///     将Base64格式的二维码内容转换为字节数组
        /// </summary>
        private byte[] CreateQRCodeBytes(string body)
        {
            try
            {
                if (string.IsNullOrEmpty(body))
                {
                    return new byte[0];
                }
                // IndexOf finds the comma ending a data-URI base64 prefix, so num is where the
                // payload starts. For "data:image/png;base64,AAAA", "64," sits at 19 and num is
                // 22. With no marker, IndexOf gives -1 and decoding starts at index 2. Invalid
                // base64 is logged and yields an empty array, as does a null or empty body.
                int num = body.IndexOf("64,") + 3;
                return Convert.FromBase64String(body.Substring(num, body.Length - num));

            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Error("CreateQRCodeBytes:", exception);
                return new byte[0];
            }
        }

        /// <summary>
        ///     判定二维码过期线程
        /// </summary>
        private void QRCodeOverdueThread()
        {
            try
            {
                // This time is reported on a successful payment, so the measure counts from when
                // the current QR code went up.
                dateTime = DateTime.Now;
                EndThread(ref flushQRCode);
                flushQRCode = new Thread(() =>
                {
                  try
                  {
                    AidedBase.LogProt?.Info("QRCodeOverdueThread Init");
                    // 300000 ms is five minutes. EndThread interrupts this sleep, and the catch
                    // below lets the thread end quietly.
                    Thread.Sleep(300000);
                    GAHelpers.GAPaymentTimeOut();
                    // A toast already showing, such as an order failure or a network error, is
                    // kept; only an empty toast slot gets the timeout toast.
                    if (CurrentModeType == ToastType.None)
                    {
                        CurrentModeType = ToastType.PayDelayFeedBack;
                    }
                    // Ends polling and its stopwatch but not this thread, then covers the QR code
                    // so the user has to refresh it.
                    DestroyTimerResource();
                    IsQRCodeMaskShow = true;
                  }
                  catch (ThreadInterruptedException)
                  {
                      // Ended by EndThread: the page closed, went back, was paid or refreshed.
                  }
                });
                flushQRCode.Start();
            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Error("QRCodeOverdueThread:", exception);
            }
        }

        /// <summary>
        ///     刷新Qr Code
        /// </summary>
        public void QRCodeFlushRetry()
        {
            try
            {
                // The toast is cleared and the spinner shown on the calling thread; the server
                // request then runs on the thread pool.
                CurrentModeType = ToastType.None;
                var date = DateTime.Now;
                IsQRCodeFlush = true;
                Task.Run(() =>
                {
                    // Requests a fresh cart; on success the new values are read from the static
                    // _shoppingCart.
                    var states = BuyProductcComboServer.GetInstance(new Combo(), "", "", "", false);
                    if (states._isBuyComboSuccess)
                    {
                        // Success work goes through the dispatcher. The old threads end before
                        // InitPayPageDataRetry starts new ones, and the mask and spinner clear
                        // only after the new QR code is set.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            GAHelpers.GAReloadQRCodeTime(date);
                            DestroyResource();
                            InitPayPageDataRetry(BuyProductcComboServer._shoppingCart);
                            IsQRCodeMaskShow = false;
                            IsQRCodeFlush = false;
                        });
                        return;
                    }
                    // On failure the Refresh toast is set from the pool thread, and any threads
                    // still running are left as they are.
                    CurrentModeType = ToastType.Refresh;
                    IsQRCodeFlush = false;
                });
            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Error("QRCodeFlushRetry:", exception);
            }
        }

        /// <summary>
        ///     循环查询订单信息
        /// </summary>
        public void PollingOrderInformation()
        {
            try
            {
                // The previous stopwatch is stopped and then replaced by a fresh one.
                timeoutWatcher?.Stop();
                AidedBase.LogProt?.Info("PollingOrderInformation Init");
                timeoutWatcher = new Stopwatch();
                timeoutWatcher.Start();
                EndThread(ref pillingOrderThread);
                pillingOrderThread = new Thread(() =>
                {
                  try
                  {
                    // Elapsed.Minutes is the minutes component of the elapsed span, so the loop
                    // keeps running until six whole minutes have passed, unless EndThread has
                    // taken this thread off the page first.
                    while (pillingOrderThread == Thread.CurrentThread && timeoutWatcher.Elapsed.Minutes <= 5)
                    {
                        // While the token is empty the loop only logs and sleeps a second, still
                        // bounded by the stopwatch and the thread check.
                        if (!string.IsNullOrEmpty(_orderToken))
                        {
                            // The sleep comes before each query, so the first status check happens
                            // about a second after start.
                            Thread.Sleep(1000);
                            var codeStr = PayYesOrderDetailSever.GetInstance(_orderToken)._statusCode;
                            // 000 is handled as a network failure: the error toast shows, and the
                            // loop retries without touching the token or the timers.
                            if (codeStr == "000")
                            {
                                CurrentModeType = ToastType.InternetError;
                                continue;
                            }

                            // Any other answer clears a network-error toast left by an earlier
                            // pass; other toasts stay.
                            if (CurrentModeType == ToastType.InternetError)
                            {
                                CurrentModeType = ToastType.None;
                            }
                            // A 1004 answer is queried once more straight away, so only two 1004
                            // answers in a row fail the order.
                            if (codeStr == "1004")
                            {
                                codeStr = PayYesOrderDetailSever.GetInstance(_orderToken)._statusCode;
                            }
                            if (codeStr == "1004")
                            {
                                EndThread(ref flushQRCode);
                                timeoutWatcher?.Stop();
                                CurrentModeType = ToastType.OrderFailedFeedBack;
                                // Ending this thread from inside itself takes it off the page, so
                                // the loop ends at the continue.
                                EndThread(ref pillingOrderThread);
                                continue;
                            }
                            // The order is kept here: the next lookup clears the static one.
                            var order = PayYesOrderDetailSever._orderInformation;
                            // Any other code, or 200 with no order, just loops again after the
                            // next sleep.
                            if (codeStr == "200" && order != null)
                            {
                                AidedBase.LogProt?.Info("order datail:" +
                                                        order.CustomOid);
                                // Success handling is marshalled to the UI thread, because closing
                                // ThisWin and opening the order dialog need the dispatcher. Polling
                                // ends here, so the block is posted once.
                                Task.Run(() =>
                                    {
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            GAHelpers.GAPaymentSuccessful();
                                            GAHelpers.GAPayGoodsInfo(AidedBase.HttpComboGA);
                                            // PlatformType 1 is reported as WeChatPay and any
                                            // other value as Alipay.
                                            GAHelpers.GAPaymentMethodOfSuc(order.PlatformType == 1
                                                ? "WeChatPay" : "Alipay");
                                            GAHelpers.GAPaySucTime(dateTime);
                                            EndThread(ref flushQRCode);
                                            timeoutWatcher?.Stop();
                                            // The window closes before the order dialog opens; if
                                            // ThisWin is null, only the dialog is shown.
                                            ThisWin?.Close();
                                            EndThread(ref pillingOrderThread);
                                            ZendeDorBaseHelper.ShowPayOrderInformationDialog(order);
                                        });
                                    }
                                );
                                // After break the thread finishes, but pillingOrderThread still
                                // points to it until the dispatcher block ends it.
                                break;
                            }
                        }
                        else
                        {
                            AidedBase.LogProt?.Info("Token: is null");
                            Thread.Sleep(1000);
                        }
                    }
                  }
                  catch (ThreadInterruptedException)
                  {
                      // Ended by EndThread while waiting.
                  }
                });
                pillingOrderThread.Start();
            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Info("PollingOrderInformation: Task:Exception" + exception.Message);
            }
        }


        /// <summary>
        ///     销毁线程、订单查询器资源
        /// </summary>
        public void DestroyResource()
        {
            try
            {
                // Ends both threads and stops the stopwatch. It can run repeatedly, because
                // EndThread does nothing with a field that is already null.
                AidedBase.LogProt?.Info("DestroyResource Start");
                EndThread(ref flushQRCode);
                EndThread(ref pillingOrderThread);
                timeoutWatcher?.Stop();
            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Error("DestroyResource Faild:", exception);
            }
        }

        /// <summary>
        ///     销毁订单查询线程与计时器资源
        /// </summary>
        public void DestroyTimerResource()
        {
            try
            {
                AidedBase.LogProt?.Info("DestroyTimerResource Start");
                // Leaves flushQRCode alone, so the expiry thread can call this on timeout without
                // interrupting itself.
                EndThread(ref pillingOrderThread);
                timeoutWatcher?.Stop();
            }
            catch (Exception exception)
            {
                AidedBase.LogProt?.Error("DestroyTimerResource Faild:", exception);
            }
        }


        /// <summary>
        ///     Ends a page thread (Thread.Abort throws on this framework): the thread is taken off
        ///     the page, which its loop checks, and woken from its wait.
        /// </summary>
        private static void EndThread(ref Thread thread)
        {
            // Interrupt wakes a thread blocked in Sleep; a thread that is not blocked gets the
            // exception at its next wait instead. Clearing the field is what stops the polling
            // loop, which compares the field with itself. The expiry thread has no loop and relies
            // on the interrupt alone.
            thread?.Interrupt();
            thread = null;
        }

        /// <summary>
        ///     获取支付方式文字
        /// </summary>
        public void GetPaymentMethodsText(List<PaymentMethod> payment)
        {
            // An empty list returns early and keeps the default text loaded when the object was
            // created.
            if (payment.Count(x => true) < 1)
            {
                return;
            }
            bool ALIPAY = false;
            bool WECHAT = false;
            foreach (var item in payment)
            {
                if (item.Type == 2) { ALIPAY = true; }
                if (item.Type == 1) { WECHAT = true; }

            }
            // A specific resource is chosen only when one of the two methods is present alone;
            // both together, or only other types, leave the default text.
            if (ALIPAY && !WECHAT) { PaymentMethodsText = Application.Current.TryFindResource("ZendeDor_ID220921070").ToString(); }
            if (!ALIPAY && WECHAT) { PaymentMethodsText = Application.Current.TryFindResource("ZendeDor_ID220921071").ToString(); }
        }

        #endregion
    }
}
