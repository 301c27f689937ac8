/*
 * Drives the questionnaire popups. Each Show*Dialog entry point checks flags in
 * QuestionnaireAuxiliary.config (the uninstall one does not), picks topic IDs from the customized
 * questionnaire with a fixed ID or falls back to fixed topic IDs, and calls SelectedTopicList to
 * fill the shared QuestionnaireCustomizeHelper.DefaultTopic and Topics. Only then does it build a
 * view with its view model and show it through one of the ViewStyle* methods, which apply the
 * shared corner radii. ParseAnswer and ParseAnswerFillOut flatten topic answers into strings for
 * reporting. The *GAThreadSleep and *GATaskSleep methods send GAQuestionnaire events off the
 * calling thread, and the caller either waits a fixed time or gets a Task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Threading;
using ObteRex;
using LanleZo.Attributes;
using LanleZo.GA;
using LanleZo.Helpers.Context;
using LanleZo.Model;
using LanleZo.Views;
using LanleZo.ViewModels;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Threading.Tasks;

namespace LanleZo.Helpers
{
    public class QuestionnaireBaseHelper
    {
        /// <summary>
        /// 展示窗口数据处理
        /// </summary>
        public static void ShowCloseDialog()
        {

            try
            {

                // The popup appears only when the submit-success flag reads "false" and the state
                // flag reads "true", compared in lower case because WriteConfig stores
                // bool.ToString() values such as "True". A missing success key, or a missing state
                // key when the success key reads false, makes ReadConfig return null and ToLower
                // throw, which lands in the catch below.
                string showcontext = ReadConfig(DialogSubmitAndStateType.CloseDialogState.ToString());
                if (ReadConfig(DialogSubmitAndStateType.CloseDialogIsSubmitSuccess.ToString()).ToLower().Equals("false") && showcontext.ToLower().Equals("true"))
                {
                    // Takes the topic IDs of the customized questionnaire with ID 1 and drops
                    // every ID 4. The null-conditional chain yields null when there is no such
                    // questionnaire or it has no list. Example: {1, 4, 2} becomes {1, 2}, while
                    // {4} becomes empty and also falls through to the default.
                    int[] topic = QuestionnaireCustomizeHelper.Questionnaires.FirstOrDefault(e => e.QuestionnaireID == 1)?.QuestTopiclist?.Where(e => e != 4).ToArray();
                    if (topic != null && topic.Count() > 0)
                    {
                        SelectedTopicList(topic);
                    }
                    else
                    {
                        // Default topic IDs for the close questionnaire when customization
                        // supplies none.
                        SelectedTopicList(new int[] { 1, 2 });
                    }
                    // Blocks until the modal close questionnaire window is closed, because
                    // ViewStyleLoadDialog uses ShowDialog.
                    QuestionnaireBaseHelper.CloseViewLoadDialog();
                }
            }
            catch (Exception exception)
            {
                // Any exception in this path, including a null config value, is reported through
                // GAPopupSuccessRate under the Close type and then logged.
                GAQuestionnaire.GAPopupSuccessRate(DialogTypes.Close.ToString());
                LogHelper.WriteErrorLog("ShowCloseDialog exception:" + exception.Message, exception);
            }
        }

        public static void ShowUninstallDialog()
        {

            try
            {
                // Unlike the close and other popups, this path reads no config flags and always
                // goes on to show a window. Customized IDs come from questionnaire 2, again
                // without ID 4.
                int[] topic = QuestionnaireCustomizeHelper.Questionnaires.FirstOrDefault(e => e.QuestionnaireID == 2)?.QuestTopiclist?.Where(e => e != 4).ToArray();
                if (topic != null && topic.Count() > 0)
                {
                    SelectedTopicList(topic);
                    // A non-empty customized list uses the customization view. Both uninstall
                    // views go through ViewStyleLoadDialogUnload, which sets no owner window.
                    UnloadCustomizationViewLoadDialog();    
                }
                else
                {
                    // Without customization only topic 4 is used, the same ID that is filtered out
                    // of every customized list.
                    SelectedTopicList(new int[] { 4 });
                    // The culture is reloaded from YAML and passed to NLsMgr after
                    // SelectedTopicList has already chosen topics by currentCultureStr, and before
                    // the default uninstall view is created.
                    QuestionnaireResourceHelper.CurrentCulture = QuestionnaireResourceHelper.QuestionnaireReadYaml();
                    NLsMgr.Instance().ChangedLanguage(QuestionnaireResourceHelper.CurrentCulture);

                    UnloadViewLoadDialog();
                }
            }
            catch (Exception exception)
            {
                GAQuestionnaire.GAPopupSuccessRate(DialogTypes.Uninstall.ToString());
                LogHelper.WriteErrorLog("ShowUninstallDialog exception:" + exception.Message, exception);
            }
        }

        public static void ShowOtherDialogOne()
        {

            try
            {
                // Same gating as ShowCloseDialog, but with the One flag pair. Customized IDs come
                // from questionnaire 3, and the fallback is topic 3.
                string showcontext = ReadConfig(DialogSubmitAndStateType.OtherDialogStateOne.ToString());
                if (ReadConfig(DialogSubmitAndStateType.OtherDialogIsSubmitSuccessOne.ToString()).ToLower().Equals("false") && showcontext.ToLower().Equals("true"))
                {
                    int[] topic = QuestionnaireCustomizeHelper.Questionnaires.FirstOrDefault(e => e.QuestionnaireID == 3)?.QuestTopiclist?.Where(e => e != 4).ToArray();
                    if (topic != null && topic.Count() > 0)
                    {
                        SelectedTopicList(topic);
                    }
                    else
                    {
                        SelectedTopicList(new int[] { 3 });
                    }
                    // The state and submit key names are passed to OtherQuestionnaireViewModel
                    // together with DialogTypes.Other3.
                    QuestionnaireBaseHelper.OtherViewLoadDialog(DialogSubmitAndStateType.OtherDialogStateOne.ToString(), DialogSubmitAndStateType.OtherDialogIsSubmitSuccessOne.ToString(), DialogTypes.Other3);
                }

            }
            catch (Exception exception)
            {
                GAQuestionnaire.GAPopupSuccessRate(DialogTypes.Other3.ToString());
                LogHelper.WriteErrorLog("ShowOtherDialogOne exception:" + exception.Message, exception);
            }
        }

        public static void ShowOtherDialogTwo()
        {

            try
            {
                // Same flow with the Two flag pair, questionnaire 4 and DialogTypes.Other4. The
                // fallback is topic 3, as in the other two Other dialogs.
                string showcontext = ReadConfig(DialogSubmitAndStateType.OtherDialogStateTwo.ToString());
                if (ReadConfig(DialogSubmitAndStateType.OtherDialogIsSubmitSuccessTwo.ToString()).ToLower().Equals("false") && showcontext.ToLower().Equals("true"))
                {
                    int[] topic = QuestionnaireCustomizeHelper.Questionnaires.FirstOrDefault(e => e.QuestionnaireID == 4)?.QuestTopiclist?.Where(e => e != 4).ToArray();
                    if (topic != null && topic.Count() > 0)
                    {
                        SelectedTopicList(topic);
                    }
                    else
                    {
                        SelectedTopicList(new int[] { 3 });
                    }
                    QuestionnaireBaseHelper.OtherViewLoadDialog(DialogSubmitAndStateType.OtherDialogStateTwo.ToString(), DialogSubmitAndStateType.OtherDialogIsSubmitSuccessTwo.ToString(), DialogTypes.Other4);

                }
            }
            catch (Exception exception)
            {
                GAQuestionnaire.GAPopupSuccessRate(DialogTypes.Other4.ToString());
                LogHelper.WriteErrorLog("ShowOtherDialogTwo exception:" + exception.Message, exception);
            }
        }

        public static void ShowOtherDialogThree()
        {

            try
            {
                // Same flow with the Three flag pair, questionnaire 5 and DialogTypes.Other5.
                string showcontext = ReadConfig(DialogSubmitAndStateType.OtherDialogStateThree.ToString());
                if (ReadConfig(DialogSubmitAndStateType.OtherDialogIsSubmitSuccessThree.ToString()).ToLower().Equals("false") && showcontext.ToLower().Equals("true"))
                {
                    int[] topic = QuestionnaireCustomizeHelper.Questionnaires.FirstOrDefault(e => e.QuestionnaireID == 5)?.QuestTopiclist?.Where(e => e != 4).ToArray();
                    if (topic != null && topic.Count() > 0)
                    {
                        SelectedTopicList(topic);
                    }
                    else
                    {
                        SelectedTopicList(new int[] { 3 });
                    }
                    QuestionnaireBaseHelper.OtherViewLoadDialog(DialogSubmitAndStateType.OtherDialogStateThree.ToString(), DialogSubmitAndStateType.OtherDialogIsSubmitSuccessThree.ToString(), DialogTypes.Other5);

                }
            }
            catch (Exception exception)
            {
                GAQuestionnaire.GAPopupSuccessRate(DialogTypes.Other5.ToString());
                LogHelper.WriteErrorLog("ShowOtherDialogThree exception:" + exception.Message, exception);
            }
        }
        /// <summary>
        /// Shows the success window modally, owned by the main window. The Unload wrapper below
        /// centers it on screen with no owner instead.
        /// </summary>
        internal static void ShowDialogSubmitSuccess(DialogTypes dialogType)
        {
            SuccessViewLoadDialog(dialogType);
        }
        internal static void ShowDialogSubmitSuccessUnload(DialogTypes dialogType)
        {
            SuccessViewLoadDialogUnload(dialogType);
        }
        /// <summary>
        /// submitstate defaults to an empty string and is passed unchanged to SubmitFailViewModel.
        /// The Unload wrapper differs only in window placement and ownership.
        /// </summary>
        internal static void ShowDialogSubmitFail(DialogTypes dialogType, string submitstate = "")
        {
            FailViewLoadDialog(dialogType, submitstate);
        }
        internal static void ShowDialogSubmitFailUnload(DialogTypes dialogType, string submitstate = "")
        {
            FailViewLoadDialogUnload(dialogType, submitstate);
        }
        /// <summary>
        /// Sets DefaultTopic to the topic group for the current language and Topics to the members
        /// whose TopicID is in topic. Topics keeps the order of the group in DefaultTopics.json,
        /// not the order of the array. Example: topic {2, 1} over a group with IDs 1, 2, 3 gives
        /// topics 1 then 2.
        /// </summary>
        internal static void SelectedTopicList(int[] topic)
        {
            try
            {
                // If ReadJson throws or returns null, the catch logs it and both shared fields
                // keep their previous values.
                List<TopicList> TopicList = QuestionnaireResourceHelper.ReadJson<TopicLanguageList>("DefaultTopics.json").TopicLists;
                //根据当前语言选择问题组

                QuestionnaireCustomizeHelper.DefaultTopic = TopicList.FirstOrDefault(e => e.Language == QuestionnaireResourceHelper.currentCultureStr)?.Topics;

                // Falls back to the first language group when none matches currentCultureStr. An
                // empty TopicLists makes FirstOrDefault return null and the .Topics access throw,
                // which is logged and leaves DefaultTopic null and Topics unchanged.
                if (QuestionnaireCustomizeHelper.DefaultTopic == null)
                {

                    QuestionnaireCustomizeHelper.DefaultTopic = TopicList.FirstOrDefault()
                        .Topics;
                }

                //根据问题id选择问题组中问题
                QuestionnaireCustomizeHelper.Topics = QuestionnaireCustomizeHelper.DefaultTopic?
                      .Where(u => topic.Contains(u.TopicID)).ToList();
            }

            catch (Exception exception)
            {
                LogHelper.WriteLog("SelectedTopicList exception:" + exception.Message, exception);
            }

        }

        /// <summary>
        /// Records the start of answering under the given dialog type before the modal view opens.
        /// The view model receives the config key names and the dialog type.
        /// </summary>
        internal static void OtherViewLoadDialog(string state, string submit, DialogTypes dialogTypes)
        {
            GAQuestionnaire.GAStartAnswer(dialogTypes.ToString());
            ViewStyleLoadDialog(new OtherQuestionnaireView() { DataContext = new OtherQuestionnaireViewModel(state, submit, dialogTypes) });
        }

        internal static void CloseViewLoadDialog()
        {
            GAQuestionnaire.GAStartAnswer(DialogTypes.Close.ToString());
            ViewStyleLoadDialog(new CloseQuestionnaireView() { DataContext = new CloseQuestionnaireViewModel() });
        }

        internal static void SuccessViewLoadDialog(DialogTypes dialogType)
        {
            ViewStyleLoadDialog(new SubmitSuccessView() { DataContext = new SubmitSuccessViewModel(dialogType) });
        }

        internal static void SuccessViewLoadDialogUnload(DialogTypes dialogType)
        {
            ViewStyleLoadDialogUnload(new SubmitSuccessView() { DataContext = new SubmitSuccessViewModel(dialogType) });
        }

        internal static void FailViewLoadDialog(DialogTypes dialogType, string submitstate)
        {
            ViewStyleLoadDialog(new SubmitFailView() { DataContext = new SubmitFailViewModel(dialogType, submitstate) });
        }

        internal static void FailViewLoadDialogUnload(DialogTypes dialogType, string submitstate)
        {
            ViewStyleLoadDialogUnload(new SubmitFailView() { DataContext = new SubmitFailViewModel(dialogType, submitstate) });
        }

        internal static void UnloadViewLoadDialog()
        {
            // Both uninstall loaders record the start under Uninstall and show through
            // ViewStyleLoadDialogUnload. They differ only in the view and view model they build.
            GAQuestionnaire.GAStartAnswer(DialogTypes.Uninstall.ToString());
            ViewStyleLoadDialogUnload(new UnloadQuestionnaireView() { DataContext = new UnloadQuestionnaireViewModel() });
        }

        internal static void UnloadCustomizationViewLoadDialog()
        {
            GAQuestionnaire.GAStartAnswer(DialogTypes.Uninstall.ToString());
            ViewStyleLoadDialogUnload( new UnloadQuestionnaireCustomizationView() { DataContext = new UnloadQuestionnaireCustomizationViewModel() });
        }

        /// <summary>
        /// Modal display owned by Application.Current.MainWindow, centered on it and hidden from
        /// the taskbar. Window, button and text box corner radii come from
        /// QuestionnaireCustomizeHelper and are applied before showing. ShowDialog blocks the
        /// caller until the window closes.
        /// </summary>
        internal static void ViewStyleLoadDialog(Window window)
        {
            window.ShowInTaskbar = false;
            window.Owner = Application.Current.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            CommonAttribute.SetCornerRadius(window, QuestionnaireCustomizeHelper.WinCornerRadius);
            CommonAttribute.SetBtnCornerRadius(window, QuestionnaireCustomizeHelper.BtnCornerRadius);
            CommonAttribute.SetTextBoxCornerRadius(window, QuestionnaireCustomizeHelper.TextBoxCornerRadius);
            window.ShowDialog();
        }

        /// <summary>
        /// Modal variant with no owner, centered on the screen, with the taskbar setting left as
        /// the view defines it. The uninstall windows and the *Unload success and fail windows use
        /// it.
        /// </summary>
        internal static void ViewStyleLoadDialogUnload(Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            CommonAttribute.SetCornerRadius(window, QuestionnaireCustomizeHelper.WinCornerRadius);
            CommonAttribute.SetBtnCornerRadius(window, QuestionnaireCustomizeHelper.BtnCornerRadius);
            CommonAttribute.SetTextBoxCornerRadius(window, QuestionnaireCustomizeHelper.TextBoxCornerRadius);
            window.ShowDialog();
        }

        /// <summary>
        /// 展示成功统计数据
        /// </summary>
        /// <param name="dialogType"></param>
        internal static void ShowSubmitSuccess(DialogTypes dialogType)
        {
            // Goes through ViewStyleLoadUnload, so this call returns as soon as the window is
            // shown instead of waiting for it to close.
            SuccessViewLoad(dialogType);
        }

        /// <summary>
        /// 展示失败统计数据
        /// </summary>
        /// <param name="dialogType"></param>
        internal static void ShowSubmitFail(DialogTypes dialogType, string submitstate = "")
        {
            FailViewLoad(dialogType, submitstate);
        }

        internal static void SuccessViewLoad(DialogTypes dialogType)
        {
            ViewStyleLoadUnload(new SubmitSuccessView() { DataContext = new SubmitSuccessViewModel(dialogType) });
        }

        internal static void FailViewLoad(DialogTypes dialogType, string submitstate)
        {
            ViewStyleLoadUnload(new SubmitFailView() { DataContext = new SubmitFailViewModel(dialogType, submitstate) });
        }

        /// <summary>
        /// Non-blocking counterpart of ViewStyleLoadDialog. Owner, placement and radii are the
        /// same, but Show returns immediately.
        /// </summary>
        internal static void ViewStyleLoad(Window window)
        {
            window.ShowInTaskbar = false;
            window.Owner = Application.Current.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            CommonAttribute.SetCornerRadius(window, QuestionnaireCustomizeHelper.WinCornerRadius);
            CommonAttribute.SetBtnCornerRadius(window, QuestionnaireCustomizeHelper.BtnCornerRadius);
            CommonAttribute.SetTextBoxCornerRadius(window, QuestionnaireCustomizeHelper.TextBoxCornerRadius);
            window.Show();
        }
        /// <summary>
        /// Non-blocking, ownerless, screen-centered display, used by SuccessViewLoad and
        /// FailViewLoad.
        /// </summary>
        internal static void ViewStyleLoadUnload(Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            CommonAttribute.SetCornerRadius(window, QuestionnaireCustomizeHelper.WinCornerRadius);
            CommonAttribute.SetBtnCornerRadius(window, QuestionnaireCustomizeHelper.BtnCornerRadius);
            CommonAttribute.SetTextBoxCornerRadius(window, QuestionnaireCustomizeHelper.TextBoxCornerRadius);
            window.Show();
        }

        public static void CloseAllShow()
        {
            // Shuts down the whole WPF application, not just the questionnaire windows.
            Application.Current.Shutdown();
        }


        /// <summary>
        /// 根据当前语言展示从左往右及从右往左
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="value"></param>

        internal static void SetFlowDirection(DependencyObject parent, FlowDirection value)
        {
            // Sets the direction on this node if it is a FrameworkElement, then recurses into
            // every visual child. Nodes that are not FrameworkElements are still walked through,
            // so their descendants are reached. Only elements already in the visual tree are
            // affected.
            if (parent is FrameworkElement element)
            {
                element.FlowDirection = value;
            }
            int children = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < children; i++)
            {
                SetFlowDirection(System.Windows.Media.VisualTreeHelper.GetChild(parent, i), value);
            }
        }

        /// <summary>
        /// 读取配置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        internal static string ReadConfig(string key)
        {
            try
            {
                // Opens QuestionnaireAuxiliary.config from the application base directory on every
                // call, so values saved by WriteConfig are read back from disk. A missing key
                // makes Settings[key] null and .Value throw. That, like any other failure, is
                // logged and null is returned, so callers must cope with null.
                ExeConfigurationFileMap exeMap = new ExeConfigurationFileMap();
                string systemPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuestionnaireAuxiliary.config");
                exeMap.ExeConfigFilename = systemPath;
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(exeMap, ConfigurationUserLevel.None);
                return config.AppSettings.Settings[key].Value;
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog("ReadConfig exception:" + exception.Message, exception);
            }
            return null;
        }

        /// <summary>
        /// 写入配置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="result"></param>
        internal static void WriteConfig(string key, bool result)
        {
            try
            {
                ExeConfigurationFileMap exeMap = new ExeConfigurationFileMap();
                string systemPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuestionnaireAuxiliary.config");
                exeMap.ExeConfigFilename = systemPath;
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(exeMap, ConfigurationUserLevel.None);
                // Removing first and then adding replaces any existing value, and Remove on an
                // absent key does nothing. The value is stored as bool.ToString(), "True" or
                // "False", which is why readers compare in lower case. Failures are only logged,
                // so the caller cannot tell whether the save worked.
                config.AppSettings.Settings.Remove(key);
                //添加新的配置节点和对应的值
                config.AppSettings.Settings.Add(key, result.ToString());
                //保存到配置文件到磁盘，参数是用来控制配置文件是否保存本文件之外的引用的
                config.Save(ConfigurationSaveMode.Modified);
                //刷新，否则程序读取的还是之前的值（可能已装载到内存）
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception exception)
            {

                LogHelper.WriteLog("WriteConfig exception:" + exception.Message, exception);
            }
        }


        /// <summary>
        /// 将问题结果字段拼接为要求格式
        /// </summary>
        internal static string ParseAnswer(ObservableCollection<Topic> getTopics)
        {
            // Builds one entry per topic of a known type and joins them with "_". Free text has
            // its underscores stripped so that it cannot add extra separators.
            List<string> result = new List<string>();
            // answer is the checked AnswerIDs concatenated with no separator when more than one is
            // checked (IDs 1 and 3 give "13"), the single ID when one is checked, and null when
            // none is. ResultText is the checked answer's Text for RadioText, and otherwise the
            // Text of the first answer that has one.
            foreach (var x in getTopics.Select(x =>
            {
                return new
                {
                    TopicType = x.TopicTypes,
                    answer = x.TopicAnswers.Where(s => s.CheckState).Count() > 1 ? string.Join("", x.TopicAnswers.Where(s => s.CheckState).Select(D => D.AnswerID)) : x.TopicAnswers.FirstOrDefault(s => s.CheckState)?.AnswerID.ToString(),
                    ResultText = x.TopicTypes == "RadioText" ? x.TopicAnswers.FirstOrDefault(o => o.CheckState)?.Text : x.TopicAnswers.FirstOrDefault(s => s.Text != null)?.Text
                };
            }).ToList())
            {
                switch (x.TopicType)
                {
                    // RadioText yields "answer/text": checked ID 2 with text "a_b" gives "2/ab".
                    // With nothing checked both parts are empty, giving "/".
                    case "RadioText":
                        result.Add($"{x.answer}/{x.ResultText?.Replace("_", "")}");
                        break;
                    case "RadioLeft":
                    case "RadioImage":
                    case "MultiSelectLeft":
                    case "MultiSelectTwo":
                    case "GradeLeft":
                        result.Add($"{x.answer}");
                        break;
                    // The Dropdown text is parsed as an integer and reported plus one, so "0"
                    // becomes "1". Null or non-numeric text makes int.Parse throw, and this method
                    // does not catch it.
                    case "Dropdown":
                        result.Add($"{int.Parse(x.ResultText) + 1}");
                        break;
                    // Free text is added with underscores removed. A null text adds null, which
                    // String.Join renders as an empty entry between separators.
                    case "Email":
                    case "Text":
                        result.Add(x.ResultText?.Replace("_", ""));
                        break;
                    // Unknown topic types add no entry, so the entries of all later topics move
                    // one position earlier in the joined string.
                    default:

                        break;
                }

            }
            // Example: a RadioLeft with answer 1, a RadioText with answer 2 and text "x", and a
            // Text topic "hi" give "1_2/x_hi".
            return String.Join("_", result);
        }




        // <summary>
        /// 将GA中填写问题结果字段拼接为要求格式
        /// </summary>
        internal static string ParseAnswerFillOut(ObservableCollection<Topic> getTopics)
        {
            // Reports only whether each topic was answered: 1 or 0 per known topic type, joined
            // with "/". The choice types test the checked-ID string, while RadioText, Dropdown,
            // Email and Text test ResultText, so a RadioText whose checked answer has no text
            // counts as 0. Example: answered, unanswered, answered gives "1/0/1".
            List<int> result = new List<int>();
            foreach (var x in getTopics.Select(x =>
            {
                return new
                {
                    TopicID = x.TopicID,
                    TopicType = x.TopicTypes,
                    answer = x.TopicAnswers.Where(s => s.CheckState).Count() > 1 ? string.Join("", x.TopicAnswers.Where(s => s.CheckState).Select(D => D.AnswerID)) : x.TopicAnswers.FirstOrDefault(s => s.CheckState)?.AnswerID.ToString(),
                    ResultText = x.TopicTypes == "RadioText" ? x.TopicAnswers.FirstOrDefault(o => o.CheckState)?.Text : x.TopicAnswers.FirstOrDefault(s => s.Text != null)?.Text
                };
            }).ToList())
            {
                switch (x.TopicType)
                {
                    case "RadioLeft":
                        result.Add(string.IsNullOrEmpty(x.answer) ? 0 : 1);
                        break;
                    case "RadioText":
                        result.Add(string.IsNullOrEmpty(x.ResultText) ? 0 : 1);
                        break;
                    case "RadioImage":
                        result.Add(string.IsNullOrEmpty(x.answer) ? 0 : 1);
                        break;
                    case "MultiSelectLeft":
                        result.Add(string.IsNullOrEmpty(x.answer) ? 0 : 1);
                        break;
                    case "MultiSelectTwo":
                        result.Add(string.IsNullOrEmpty(x.answer) ? 0 : 1);
                        break;
                    case "GradeLeft":
                        result.Add(string.IsNullOrEmpty(x.answer) ? 0 : 1);
                        break;
                    case "Dropdown":
                        result.Add(string.IsNullOrEmpty(x.ResultText) ? 0 : 1);
                        break;
                    case "Email":
                        result.Add(string.IsNullOrEmpty(x.ResultText) ? 0 : 1);
                        break;
                    case "Text":
                        result.Add(string.IsNullOrEmpty(x.ResultText) ? 0 : 1);
                        break;
                    // Unknown types add nothing, as in ParseAnswer, which shifts the positions of
                    // later flags.
                    default:

                        break;
                }

            }
            return String.Join("/", result);
        }

        /// <summary>
        /// ViewsBase加载调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal static void ViewsBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Chooses right-to-left for Arabic and left-to-right otherwise, on the window only.
            // FlowDirection is an inherited WPF property, so children without their own value
            // follow the window.
            LogHelper.WriteLog($"View loaded.type={sender.GetType()}");
            try
            {
                // If sender is not a Window the cast gives null, and the next assignment throws,
                // which the catch logs.
                Window window = sender as Window;

                if (QuestionnaireResourceHelper.IsArabic)
                {
                    window.FlowDirection = FlowDirection.RightToLeft;
                }
                else
                {
                    window.FlowDirection = FlowDirection.LeftToRight;
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteErrorLog("ViewsBase_Loaded.OnViewLoad() exception:{0},type={1}", exception.Message, sender.GetType());
            }
        }

        internal static SolidColorBrush GetColorBrush(string color)
        {
            // Starts from #333333, so an unparsable color string is logged and that default is
            // returned.
            BrushConverter brushConverter = new BrushConverter();
            SolidColorBrush colorBrush = (SolidColorBrush)brushConverter.ConvertFromString("#333333");
            try
            {
                colorBrush = (SolidColorBrush)brushConverter.ConvertFromString(color);
            }
            catch (Exception exception)
            {
                LogHelper.WriteErrorLog("GetColorBrush exception:{0},type={1}", exception.Message, exception);
            }

            return colorBrush;
        }

        internal static Color GetStrColor(string color)
        {
            // Same pattern for plain Color values, with #1895F7 as the default.
            Color c = (Color)ColorConverter.ConvertFromString("#1895F7");
            try
            {
                c = (Color)ColorConverter.ConvertFromString(color);
            }
            catch (Exception exception)
            {
                LogHelper.WriteErrorLog("GetStrColor exception:{0},type={1}", exception.Message, exception);
            }

            return c;
        }



        /// <summary>
        /// Set by the first GAThreadSleep call, so the DispatcherUnhandledException handler is
        /// attached once instead of once per submission.
        /// </summary>
        private static bool _isGAExceptionHandlerSet;

        /// <summary>
        /// 发送GA创建上报会话，保证会话id有效性(DialogSubmit)
        /// </summary>
        internal static int GAThreadSleep(string answerstr, string dialogType)
        {
            // Starts at -1 and only the worker thread changes it. The method returns whatever
            // value it holds after the fixed wait.
            int submitResult = -1;
            DateTime dateTime = DateTime.Now;
            //实例化线程
            Thread myThread = new Thread(() =>
            {
                // Worker order: close the session asynchronously, submit the answers, and log the
                // success time only when the submit did not return -1.
                GAQuestionnaire.GACloseQuestAsync(dialogType);
                submitResult = GAQuestionnaire.GASubmitAnswer(answerstr, dialogType);

                if (submitResult != -1)
                {
                    GAQuestionnaire.GAUserSubmitSuccessTime(dateTime,dialogType);
                }
            });
            //启动线程
            myThread.Start();
            // Blocks the caller for the full 5000 ms however fast the worker is. If the submit has
            // not returned by then, -1 is returned while the worker keeps running and may still
            // submit and log the success time.
            Thread.Sleep(5000);

            //设置全局异常捕获，避免未捕获异常导致弹框 (attached once for the app's lifetime)
            if (!_isGAExceptionHandlerSet)
            {
                _isGAExceptionHandlerSet = true;
                // From here on, every unhandled dispatcher exception in the application is marked
                // handled and logged with a "GA:" prefix, not only those from GA calls.
                Application.Current.DispatcherUnhandledException += delegate (object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
                {
                    //使用这个属性是否处理，防止程序traceback
                    e.Handled = true;
                    LogHelper.WriteExceptionLog("GA:" + sender.ToString(), e.Exception);
                };
            }

            return submitResult;
        }

        /// <summary>
        /// 发送GA,保证完整性(DialogClose)
        /// </summary>
        internal static void CloseGAThreadSleep( ObservableCollection<Topic> getTopics, string dialogType,bool IsTopic)
        {
            // The initial 1 means a worker that has not finished within the first wait counts as
            // not closed.
            int result = 1;

            Thread myThread = new Thread(() =>
            {


                // Worker order: GAUserNotSubmit only when IsTopic, then the answered-flags string
                // from ParseAnswerFillOut, the close click, and last GACloseQuest, whose result
                // the caller checks.
                if (IsTopic)
                {
                    GAQuestionnaire.GAUserNotSubmit(dialogType);
                }

                GAQuestionnaire.GAAnswer(dialogType, ParseAnswerFillOut(getTopics));
                GAQuestionnaire.GAClickClose(dialogType);
                result = GAQuestionnaire.GACloseQuest(dialogType);
            });
            //启动线程
            myThread.Start();
            // Blocks the caller for 500 ms if the session closed with 0 in that time, otherwise
            // for 2000 ms in total; the worker is left to finish.
            Thread.Sleep(500);
            if (result != 0)
            {
                Thread.Sleep(1500);
            }
          
        }

        /// <summary>
        /// 发送GA,保证完整性(DialogClose)
        /// </summary>
        internal static void NeverAskAgainGAThreadSleep(string dialogType,bool IsTopic)
        {
            // Same timing as CloseGAThreadSleep: 500 ms when GACloseQuest returns 0 in time,
            // otherwise 2000 ms.
            int result = 1;
            // Same sequence as CloseGAThreadSleep but without the answer report, and with the
            // never-ask-again click instead of the close click.
            Thread myThread = new Thread(() =>
            {
        
                if (IsTopic)
                {
                    GAQuestionnaire.GAUserNotSubmit(dialogType);
                }

                GAQuestionnaire.GAClickNeverAskAgain(dialogType);
                result = GAQuestionnaire.GACloseQuest(dialogType);
            });
            //启动线程
            myThread.Start();
            Thread.Sleep(500);
            if (result != 0)
            {
                Thread.Sleep(1500);
            }

        }


        /// <summary>
        /// 发送GA,保证完整性(DialogClose)
        /// </summary>
        internal static void CancelGAThreadSleep(string dialogType, bool IsTopic)
        {
            int result = 1;
            Thread myThread = new Thread(() =>
            {
           

                // The not-submitted and cancel events are always sent under DialogTypes.Uninstall,
                // whatever dialogType is. Only GACloseQuest uses the dialogType argument.
                if (IsTopic)
                {
                    GAQuestionnaire.GAUserNotSubmit(DialogTypes.Uninstall.ToString());
                }

                GAQuestionnaire.GAClickCancel(DialogTypes.Uninstall.ToString());
                result = GAQuestionnaire.GACloseQuest(dialogType);
            });
            //启动线程
            myThread.Start();
            Thread.Sleep(500);
            if (result != 0)
            {
                Thread.Sleep(1500);
            }

        }



        /// <summary>
        /// 发送GA,异步保证完整性(DialogClose)
        /// </summary>
        internal static Task<int> CloseGATaskSleep(ObservableCollection<Topic> getTopics, string dialogType, bool IsTopic)
        {
    
            // Task-based form of CloseGAThreadSleep: the same steps run on the thread pool, and
            // the task's result is GACloseQuest's return value. A caller can await it instead of
            // sleeping a fixed time, and exceptions surface through the task.
            return Task.Run(() =>
            {
                if (IsTopic)
                {
                    GAQuestionnaire.GAUserNotSubmit(dialogType);
                }

                GAQuestionnaire.GAAnswer(dialogType, ParseAnswerFillOut(getTopics));
                GAQuestionnaire.GAClickClose(dialogType);
                return GAQuestionnaire.GACloseQuest(dialogType);
            });

        }


        /// <summary>
        /// 发送GA,保证完整性(DialogClose)
        /// </summary>
        internal static Task<int> NeverAskAgainGATaskSleep(string dialogType, bool IsTopic)
        {
     
            // Task-based form of NeverAskAgainGAThreadSleep: nothing blocks here, and
            // GACloseQuest's return value becomes the task result.
            return   Task.Run(() =>
            {
              
                if (IsTopic)
                {
                    GAQuestionnaire.GAUserNotSubmit(dialogType);
                }

                GAQuestionnaire.GAClickNeverAskAgain(dialogType);
                return GAQuestionnaire.GACloseQuest(dialogType);
            });

        }

    }
}
