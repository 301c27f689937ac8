/*
 * Base class for register-flow user controls that relays view model events to every control
 * currently loaded. The static constructor subscribes once to four static RegisterViewModelBase
 * events. Each handler passes a callback to NotifyEveryView, which calls the matching private VM
 * method on each view in lstLoadedView. Views join that list on Loaded and leave it on Unloaded,
 * so only controls in the visual tree receive messages. The VM methods wrap virtual On hooks for
 * subclasses, log and swallow their exceptions, and pick the thread. Progress is marshalled with
 * Invoke, while ended and result messages are queued with BeginInvoke. Operation-start runs on the
 * raising thread.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CommonRegister.Views.ViewControls
{
    public class ViewControlBase: UserControl
    {
        /// <summary>
        /// Holds only views between Loaded and Unloaded; adds, removes and NotifyEveryView's copy
        /// take lockobj.
        /// </summary>
        private static List<ViewControlBase> lstLoadedView = new List<ViewControlBase>();
        /// <summary>
        /// Resolved again at each Loaded; it is null when the hosting window is not a DialogBase.
        /// </summary>
        public DialogBase ParentWindow { get; private set; }
        /// <summary>
        /// Guards only lstLoadedView.
        /// </summary>
        private static object lockobj = new object();
        /// <summary>
        /// Runs once, before the first control of this or any derived type exists, so the event
        /// subscriptions are not repeated per instance.
        /// </summary>
        static ViewControlBase()
        {
            InitViewModelEvents();
        }
        private static void InitViewModelEvents()
        {
            // If subscribing throws, the remaining events stay unsubscribed and no error is
            // reported.
            try
            {
                // The arguments arrive as operation type, VMArg and view data, in the order
                // VMOperateStarted takes them.
                RegisterViewModelBase.VMActionProcessStartedWithArg += (o, b, d) =>
                {
                    NotifyEveryView(view => { view.VMOperateStarted(o, b, d); });
                };

                RegisterViewModelBase.VMActionProcessEnded += (o, d) =>
                {
                    NotifyEveryView(view => { view.VMProcessEnded(o, d); });
                };

                RegisterViewModelBase.VMActionProgressUpdated += (o, r, d) =>
                {
                    NotifyEveryView(view => { view.VMProgressUpdate(o, r, d); });
                };

                RegisterViewModelBase.VMActionResult += (r, d) =>
                {
                    NotifyEveryView(view => { view.VMResult(r, d); });
                };
            }
            catch
            {
            }
        }

        /// <summary>
        /// Iterates a copy taken under lockobj, so a view that loads or unloads meanwhile neither
        /// skips nor repeats a view; the callbacks run outside the lock.
        /// </summary>
        private static void NotifyEveryView(Action<ViewControlBase> act)
        {
            ViewControlBase[] views;
            lock (lockobj)
            {
                views = lstLoadedView.ToArray();
            }
            for (int i = 0; i < views.Length; i++)
            {
                // The try wraps each view separately, so a throw for one view does not stop the
                // views after it.
                try
                {
                    ViewControlBase view = views[i];
                    if (act != null)
                        act(view);
                }
                catch
                {
                }
            }
        }






        #region instance
        public ViewControlBase()
        {
            // Each instance hooks its own Loaded and Unloaded, which keeps it in the shared list
            // while it is in the tree.
            Loaded += ViewsBase_Loaded;
            Unloaded += ViewsBase_Unloaded;
        }

        private void ViewsBase_Loaded(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteLog(string.Format("View loaded.type={0}", GetType()));
            ParentWindow = Window.GetWindow(this) as DialogBase;
            try
            {
                try
                {
                    // The view is added before OnViewLoad, so it already receives messages during
                    // OnViewLoad. If OnViewLoad throws, the view stays listed and its flow
                    // direction is not set. OnViewUpdateUI still runs, because it sits outside the
                    // inner try.
                    lock (lockobj)
                    {
                        lstLoadedView.Add(this);
                    }

                    OnViewLoad();

                    // Applied again on every load, so a language switch takes effect the next time
                    // the view loads.
                    if (ResourceDictionaryHelper.IsArabic)
                        ViewHelper.SetFlowDirection(this, FlowDirection.RightToLeft);
                    else
                        ViewHelper.SetFlowDirection(this, FlowDirection.LeftToRight);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("ViewsBase_Loaded.OnViewLoad() exception:{0},type={1}", ex.Message, GetType());
                }

                OnViewUpdateUI();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("ViewsBase_Loaded exception:{0},type={1}", ex.Message, GetType());
            }
        }

        private void ViewsBase_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LogHelper.WriteLog(string.Format("View Unloaded.type={0}", GetType()));
                // Runs while the view is still in the shared list, so messages can still reach it
                // during OnViewUnloaded.
                OnViewUnloaded();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("ViewsBase_UnLoaded exception:{0},type={1}", ex.Message, GetType());
            }
            finally
            {
                // Removal sits in finally so a throwing OnViewUnloaded cannot leave a dead view in
                // the shared list.
                lock (lockobj)
                {
                    lstLoadedView.Remove(this);
                }
            }
        }

        protected void CloseParentWindow()
        {
            // Invoke lets callers on other threads close the host. It relies on ParentWindow
            // having been resolved to a DialogBase at Loaded.
            Dispatcher.Invoke(() =>
            {
                ParentWindow.Close();
            });
        }
        
        protected virtual void OnViewLoad()
        {
        }

        protected virtual void OnViewUnloaded()
        {
        }
        protected virtual void OnViewUpdateUI()
        { 
        
        }
        #endregion

#region OVERRIDE METHODS
        /// <summary>
        /// Default hooks do nothing. OnViewStartOperate runs on whichever thread raised the event,
        /// and the other hooks run on the view's dispatcher.
        /// </summary>
        internal virtual void OnViewStartOperate(EnumCommonRegisterOperateType operatetype, VMArg<object, bool> arg, ViewDataBase viewdata)
        {
        }

        internal virtual void OnViewCommunicate(EnumCommonRegisterOperateType operatetype, EventArgs obj, ViewDataBase viewdata)
        {

        }

        internal virtual void OnViewUpdateProgress(EnumCommonRegisterOperateType operateType, double percent, RunInfo progressInfo, ViewDataBase viewdata)
        {
        }

        internal virtual void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
        }

        internal virtual void OnViewShowResult(EnumResultType iresult, ViewDataBase operateResultInfo)
        { }
        #endregion

        #region Messages from view model  
        private void VMOperateStarted(EnumCommonRegisterOperateType operatetype, VMArg<object,bool> arg, ViewDataBase viewdata)
        {
            try
            {
                LogHelper.WriteLog(string.Format("View received OperateTypeChanged,operate={0},type={1}", operatetype, GetType()));
                OnViewStartOperate(operatetype, arg, viewdata);
            }
            catch (Exception ex)
            {
                // A throwing override makes the start handler store false in arg.ReturnObj.
                arg.ReturnObj = false;
                LogHelper.WriteErrorLog("OnVMOperateTypeChanged exception:{0},type={1}", ex.Message, GetType());
            }
        }


        private void VMCommunicate(EnumCommonRegisterOperateType operatetype, EventArgs obj, ViewDataBase viewdata)
        {
            try
            {
                OnViewCommunicate(operatetype, obj, viewdata);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("OnVMRequestInfo exception:{0},type={1}", ex.Message, GetType());
            }
        }

        private void VMProgressUpdate(EnumCommonRegisterOperateType operateType, RunInfo progressInfo, ViewDataBase viewdata)
        {
            // Invoke makes the raising thread wait for the UI update. The IsLoaded check skips a
            // view that unloaded after the list was copied.
            Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if(!IsLoaded)
                        {
                            return;
                        }
                        OnViewUpdateProgress(operateType, progressInfo.Percent, progressInfo, viewdata);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteErrorLog("OnVMProgressUpdate exception:{0},type={1}", ex.Message, GetType());
                    }
                }
            );
        }

        private void VMProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            // BeginInvoke returns at once. Queued ended and result messages run later in order at
            // Normal priority.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    OnViewProcessEnded(operatetype, viewData);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("OnVMProcessComplete exception:{0},type={1}", ex.Message, GetType());
                }
            }));
        }

        private void VMResult(EnumResultType resultType, ViewDataBase viewData)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        try
                        {
                            // viewData must not be null here; otherwise the log line throws and
                            // OnViewShowResult is skipped.
                            LogHelper.WriteLog(string.Format("View received VMResult,Current Operation={0}, Restult Type={1},type={2}", viewData.CurrentOperate, resultType, GetType()));
                            OnViewShowResult(resultType, viewData);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteErrorLog("OnVMResult exception:{0},type={1}", ex.Message, GetType());
                        }
                    }));
        }
        #endregion
    }
}
