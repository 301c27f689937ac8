/*
 * Runs the questionnaire dialog for the Close case. The constructor copies the shared topic list,
 * records the open time and sends start events, then CanSubmitTopicAnswers recomputes
 * IsTopicAnswer from the checked answers and the typed text. That flag controls the submit command
 * and is passed to the helpers when the window is dismissed. Submitting builds an answer string on
 * a worker thread, sends it, records success in config, and replaces the window with a success or
 * failure dialog. Dismissing or opting out hides the window at once and closes it after the helper
 * task finishes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Collections.ObjectModel;
using LanleZo.Helpers;
using LanleZo.Model;
using LanleZo.Helpers.Context;
using LanleZo.GA;
using System.Threading.Tasks;

namespace LanleZo.ViewModels
{
    public class CloseQuestionnaireViewModel : ContextBase
    {
        #region 布尔值属性
        /// <summary>
        /// Backing field for IsTopicAnswer. It starts false, so submit stays disabled until
        /// CanSubmitTopicAnswers finds each topic answered.
        /// </summary>
        public bool _isTopicAnswer = false;
        #endregion
        #region  数组属性
        /// <summary>
        /// Backing field for GetTopics. The constructor replaces it with a new collection built
        /// from the helper's topics, so adding or removing items here leaves the helper's list
        /// alone, but the Topic objects are the same instances.
        /// </summary>
        public ObservableCollection<Topic> _getTopics = new ObservableCollection<Topic>();
        #endregion
        #region  Command属性
        public ObservableCollection<Topic> GetTopics
        {
            get { return _getTopics; }
            set
            {
                _getTopics = value;
                OnPropertyChanged("GetTopics");
            }
        }
        public bool IsTopicAnswer
        {
            get { return _isTopicAnswer; }
            set
            {
                _isTopicAnswer = value;
                OnPropertyChanged("IsTopicAnswer");
            }
        }

        //提交按钮状态
        private int _isSubmit;
        /// <summary>
        /// Counts submits already started; ExecuteSubmitTopicAnswers only proceeds while this is
        /// below 1.
        /// </summary>
        private int IsSubmit
        {
            get { return _isSubmit; }
            set
            {
                _isSubmit = value;
                OnPropertyChanged("IsSubmit");
            }
        }

        public bool _isOperate = true;
        /// <summary>
        /// Starts true; ExecuteSubmitTopicAnswers sets it to false when a submit begins, and
        /// nothing in this class sets it back.
        /// </summary>
        public bool IsOperate
        {
            get { return _isOperate; }
            set
            {
                _isOperate = value;
                OnPropertyChanged("IsOperate");
            }
        }
        #endregion

        #region  指令
        /// <summary>
        /// Creation time of the view model; the submit path passes it to the stay-time event.
        /// </summary>
        public DateTime DialogRunTime { get; set; }

        public string TitleText { get; set; }
        public Visibility _scrollISVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed; the ScrollVisibility command sets it to Visible, and nothing in this
        /// class collapses it again.
        /// </summary>
        public Visibility ScrollISVisibility
        {
            get { return _scrollISVisibility; }
            set
            {
                _scrollISVisibility = value;
                OnPropertyChanged("ScrollISVisibility");
            }
        }
        /// <summary>
        /// Culture string read from the resource helper when the view model is constructed.
        /// </summary>
        public string Lans { get; set; }

        /// <summary>
        /// 滚轮事件
        /// </summary>
        public RelayCommand ScrollVisibility
        {
            get
            {
                return new RelayCommand(() =>
                {

                    ScrollISVisibility = Visibility.Visible;
                });
            }
        }

        /// <summary>
        ///给我们发送反馈
        /// </summary>
        public RelayCommand GiveFeedBack
        {
            get
            {
                // Sends a feedback-click event tagged with the Close dialog type, then calls the
                // resource helper's feedback action.
                return new RelayCommand(() =>
                {
                    GAQuestionnaire.GAClickGiveFeedback(DialogTypes.Close.ToString());
                    QuestionnaireResourceHelper.FeedBack();
                });
            }
        }
        /// <summary>
        /// 提交问卷答案
        /// </summary>
        public RelayCommand<Window> SubmitTopicAnswers
        {
            get
            {
                // The can-execute side reruns validation before it reads the flag, so the button
                // state follows changes to answers. The execute side awaits the submit, whose own
                // guards block repeat sends.
                return new RelayCommand<Window>(async p => { await ExecuteSubmitTopicAnswers(p); }, () => { CanSubmitTopicAnswers(); return this.IsTopicAnswer; });
            }
        }
        /// <summary>
        /// 检验提交按钮状态
        /// </summary>
        public RelayCommand TopicIsAnswer
        {
            get
            {
                // Runs validation directly, without going through the submit command's can-execute
                // check.
                return new RelayCommand(CanSubmitTopicAnswers);
            }
        }
        /// <summary>
        /// 退出窗口
        /// </summary>
        public RelayCommand<Window> WinClose
        {
            get
            {
                return new RelayCommand<Window>(p =>
                {
                    // The helper task receives the topics and the answered flag. The window is
                    // hidden right away and closed only after that task completes; the
                    // continuation can run off the UI thread, so Close goes through
                    // Dispatcher.Invoke.
                    QuestionnaireBaseHelper.CloseGATaskSleep(this.GetTopics, DialogTypes.Close.ToString(), this.IsTopicAnswer)
                        .ContinueWith(q =>
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                p.Close();
                            });
                        });
                    p.Hide();
                });
            }
        }

        /// <summary>
        /// 不再询问用户
        /// </summary>
        public RelayCommand<Window> NeverAskAgain
        {
            get
            {
                return new RelayCommand<Window>(p =>
                {
                    // Writes false under the close-dialog state key before the event task starts,
                    // so the opt-out is stored while the window is still only hidden.
                    QuestionnaireBaseHelper.WriteConfig(DialogSubmitAndStateType.CloseDialogState.ToString(), false);
                    QuestionnaireBaseHelper.NeverAskAgainGATaskSleep(DialogTypes.Close.ToString(), this.IsTopicAnswer)
                        .ContinueWith(q =>
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                p.Close();
                            });
                        });
                    p.Hide();
                });
            }
        }
        #endregion

        #region  构造器
        public CloseQuestionnaireViewModel()
        {
            Lans = QuestionnaireResourceHelper.currentCultureStr;
            DialogRunTime = DateTime.Now;
            //点击“x”按钮重置计数，弹出时还是问题在第一步
            QuestionnaireCustomizeHelper.RetryNumber = 0;
            #region 加载问题
            // Copies the helper's topics into a new collection; the setter raises the change
            // notification for the binding.
            GetTopics = new ObservableCollection<Topic>(QuestionnaireCustomizeHelper.Topics);

            // The title comes from the Questionnaires_TitleClose resource, with every "{0}"
            // replaced by the product name.
            TitleText = Application.Current.TryFindResource("Questionnaires_TitleClose").ToString().Replace("{0}", QuestionnaireCustomizeHelper.ProProductName);
            #endregion
            #region GA
            GAQuestionnaire.GAStartQuest(DialogTypes.Close.ToString());
            GAQuestionnaire.GAStartOut(DialogTypes.Close.ToString());
            #endregion
            // Runs validation once so IsTopicAnswer reflects answers already checked on the shared
            // Topic objects.
            CanSubmitTopicAnswers();
        }

        /// <summary>
        /// 可否可以提交问卷
        /// </summary>
        internal void CanSubmitTopicAnswers()
        {
            // Projects each topic to two values. The first is its checked answers joined by
            // commas, so checking A and C gives "A,C". The second is a text: for RadioText, the
            // Text of the first checked answer; for other types, the first answer whose Text is
            // not null.
            var listTopics = GetTopics.Select(x => new
            {
                x.TopicTitle,
                answer = string.Join(",", x.TopicAnswers.Where(s => s.CheckState == true).Select(D => D.Answer)),
                ResultText = x.TopicTypes == "RadioText" ? x.TopicAnswers.FirstOrDefault(o => o.CheckState == true)?.Text : x.TopicAnswers.FirstOrDefault(s => s.Text != null)?.Text,
                TopicType = x.TopicTypes
            }).ToList();

            // The flag ends true only if every topic passes, because the first failure sets it
            // false and breaks. With no topics the loop never runs, and the flag keeps its
            // previous value.
            foreach (var item in listTopics)
            {
                if (item.TopicType == "RadioText")
                {
                    // A RadioText topic needs both a checked answer and non-empty text on that
                    // checked answer.
                    if (!string.IsNullOrEmpty(item.answer) & !string.IsNullOrEmpty(item.ResultText))
                    {
                        IsTopicAnswer = true;
                    }
                    else
                    {
                        IsTopicAnswer = false;
                        break;
                    }
                }
                if (item.TopicType == "Email")
                {
                    Regex reg = new Regex(@"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9_-]+(\.[a-zA-Z0-9_-]+)+$");
                    if (item.ResultText != null && reg.IsMatch(item.ResultText))
                    {
                        IsTopicAnswer = true;
                    }
                    else
                    {
                        IsTopicAnswer = false;
                        break;
                    }
                }
                else
                {

                    // Other types pass with either a checked answer or a non-empty text.
                    if (!string.IsNullOrEmpty(item.answer) || !string.IsNullOrEmpty(item.ResultText))
                    {
                        IsTopicAnswer = true;
                    }
                    else
                    {
                        IsTopicAnswer = false;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 获取问卷输出结果
        /// </summary>
        public async Task ExecuteSubmitTopicAnswers(Window window)
        {
            try
            {
                // Only the first submit per view model goes through; IsSubmit is never reset here.
                if (IsTopicAnswer && IsSubmit < 1)
                {
                    IsOperate = false;
                    IsSubmit += 1;//加加要放到异步方法的前面，否则异步方法会在等待时运行，将上述间隔代码块掉过去运行

                    // The events, the parsing and the send run on a worker thread; window calls
                    // are marshalled back to the UI thread with Dispatcher.Invoke.
                    await Task.Run(() =>
                     {
                         #region GA埋点
                         //停留时间
                         GAQuestionnaire.GAUserAnswerTime(this.DialogRunTime, DialogTypes.Close.ToString());
                         //用户点击答案个数
                         GAQuestionnaire.GAAnswer(DialogTypes.Close.ToString(), QuestionnaireBaseHelper.ParseAnswerFillOut(GetTopics));
                         //用户点击rate now次数
                         GAQuestionnaire.GAClickRateNow(DialogTypes.Close.ToString());
                         #endregion
                         string answer = QuestionnaireBaseHelper.ParseAnswer(GetTopics);
                         // The parsed answer string is also stored on the static helper.
                         QuestionnaireCustomizeHelper.QuestionnaireAnswer = answer;
                         // A return of 0 counts as success: the submit-success key is set to true
                         // and the success dialog is shown. Any other value closes the window and
                         // shows the failure dialog, passing that same key.
                         if (QuestionnaireBaseHelper.GAThreadSleep(answer, DialogTypes.Close.ToString()) == 0)
                         {
                             Application.Current.Dispatcher.Invoke(() =>
                             {
                                 QuestionnaireBaseHelper.WriteConfig(DialogSubmitAndStateType.CloseDialogIsSubmitSuccess.ToString(), true);//将配置文件设为true
                                 window.Close();
                                     //提交成功显示对话框
                                     QuestionnaireBaseHelper.ShowDialogSubmitSuccess(DialogTypes.Close);
                             });
                         }
                         else
                         {
                             Application.Current.Dispatcher.Invoke(() =>
                             {
                                 window.Close();
                                 //提交失败显示对话框
                                 QuestionnaireBaseHelper.ShowDialogSubmitFail(DialogTypes.Close, DialogSubmitAndStateType.CloseDialogIsSubmitSuccess.ToString());
                             });

                         }
                     });

                }
            }
            catch (Exception ex)
            {
                // Because the worker task is awaited, its exceptions also end up here; only the
                // message is logged.
                LogHelper.WriteErrorLog("ExecuteSubmitTopicAnswers Close Exception:" + ex.Message);
            }
        }
        #endregion
    }
}
