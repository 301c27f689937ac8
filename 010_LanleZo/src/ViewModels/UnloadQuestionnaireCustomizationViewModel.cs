/*
 * Drives the uninstall questionnaire, with the dialog type fixed to Uninstall. It shares the topic
 * check and one-shot submit of the other questionnaire view model. After sending the answer it
 * always opens the uninstall success view, whatever GAThreadSleep returns. A cancel command that
 * acts once sets UnloadExit to 1, reports the cancel and closes all shown windows. The close
 * command reports first and then closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LanleZo.GA;
using LanleZo.Helpers;
using LanleZo.Helpers.Context;
using LanleZo.Model;

namespace LanleZo.ViewModels
{
	public class UnloadQuestionnaireCustomizationViewModel : ContextBase
	{

		public ObservableCollection<Topic> GetTopics
		{
			get
			{
				return _getTopics;
			}

			set
			{
				_getTopics = value;
				OnPropertyChanged("GetTopics");
			}
		}
		public bool _isTopicAnswer;
		public bool IsTopicAnswer
		{
			get
			{
				return _isTopicAnswer;
			}

			set
			{
				_isTopicAnswer = value;
				OnPropertyChanged("IsTopicAnswer");
			}
		}

		public bool IsOperate
		{
			get
			{
				return _isOperate;
			}

			set
			{
				_isOperate = value;
				OnPropertyChanged("IsOperate");
			}
		}
		public DateTime DialogRunTime { get; set; }

		public Visibility ScrollISVisibility
		{
			get
			{
				return _scrollISVisibility;
			}

			set
			{
				_scrollISVisibility = value;
				OnPropertyChanged("ScrollISVisibility");
			}
		}

		/// <summary>
		/// 滚动条滚动判断是否是从答题页面向答谢页面滚动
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
		public ObservableCollection<Topic> _getTopics = new ObservableCollection<Topic>();
		public bool _isOperate = true;
		public Visibility _scrollISVisibility = Visibility.Collapsed;
		public UnloadQuestionnaireCustomizationViewModel()
		{
			// Unlike the other questionnaire, this takes no dialog or submit state and leaves
			// RetryNumber as it is.
			DialogRunTime = DateTime.Now;
			GetTopics = new ObservableCollection<Topic>(QuestionnaireCustomizeHelper.Topics);
			GAQuestionnaire.GAStartQuest(DialogTypes.Uninstall.ToString());
			GAQuestionnaire.GAStartOut(DialogTypes.Uninstall.ToString());
			// Sets IsTopicAnswer before the submit command is first queried.
			CanSubmitTopicAnswers();
		}

		/// <summary>
		/// submit questionnaire
		/// </summary>
		public RelayCommand<Window> SubmitTopicAnswers
		{
			get
			{
				return new RelayCommand<Window>(async (p) =>
				{
					await ExecuteSubmitTopicAnswers(p);
				},
				() =>
				{
					// Each query re-runs the whole check, so the button state follows the answers.
					CanSubmitTopicAnswers();
					return IsTopicAnswer;
				});
			}
		}

		public RelayCommand TopicIsAnswer
		{
			get
			{
				return new RelayCommand(() =>
				{
					CanSubmitTopicAnswers();
				});
			}
		}

		/// <summary>
		///quit the questionnaire
		/// </summary>
		public RelayCommand<Window> WinClose
		{
			get
			{
				return new RelayCommand<Window>((p) =>
				{
					// CloseGAThreadSleep runs on the UI thread before Close, so the window stays
					// open until it returns.
					QuestionnaireBaseHelper.CloseGAThreadSleep(GetTopics, DialogTypes.Uninstall.ToString(), IsTopicAnswer);
					p.Close();
				});
			}
		}


		private int _isCancel;
		private int IsCancel
		{
			get
			{
				return _isCancel;
			}
			set
			{
				_isCancel = value;
				OnPropertyChanged("IsCancel");
			}

		}
		/// <summary>
		///cancel the uninstall
		/// </summary>
		public RelayCommand<Window> CancelBtnOperate
		{

			get
			{
				return new RelayCommand<Window>((p) =>
				{
					// IsCancel stops a second click from repeating the exit flag, the event and
					// CloseAllShow.
					if (IsCancel < 1)
					{
						IsCancel++;
						// UnloadExit is set before the cancel event is sent and the windows are
						// closed.
						QuestionnaireCustomizeHelper.UnloadExit = 1;
						QuestionnaireBaseHelper.CancelGAThreadSleep(DialogTypes.Uninstall.ToString(), IsTopicAnswer);
						QuestionnaireBaseHelper.CloseAllShow();
					}
				});
			}
		}


		/// <summary>
		/// 逻辑判断是否能选择否
		/// </summary>
		internal void CanSubmitTopicAnswers()
		{
			// Joins the checked answers of each topic with commas and picks a ResultText. For
			// RadioText that is the first checked answer's Text; otherwise it is the first
			// non-null Text. The first failing topic sets IsTopicAnswer false and returns. An
			// empty topic list leaves the flag unchanged.
			foreach (var se in GetTopics.Select(x => new
			{
				TopicType = x.TopicTitle,
				answer = string.Join(",", x.TopicAnswers.Where(s => s.CheckState == true).Select(D => D.Answer)),
				ResultText = x.TopicTypes == "RadioText" ? x.TopicAnswers.FirstOrDefault(o => o.CheckState == true)?.Text : x.TopicAnswers.FirstOrDefault(s => s.Text != null)?.Text,
				x.TopicTypes
			}).ToList())
			{
				if (se.TopicTypes == "RadioText")
				{
					// RadioText needs a checked answer that also carries text.
					if (!string.IsNullOrEmpty(se.answer) && !string.IsNullOrEmpty(se.ResultText))
					{
						IsTopicAnswer = true;
					}
					else
					{
						IsTopicAnswer = false;
						return;
					}
				}

				if (se.TopicTypes == "Email")
				{
					Regex reg = new Regex("^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9_-]+(\\.[a-zA-Z0-9_-]+)+$");
					if (se.ResultText != null && reg.IsMatch(se.ResultText))
					{
						IsTopicAnswer = true;
					}
					else
					{
						IsTopicAnswer = false;
						return;
					}
				}

				// Every topic needs a checked answer or some text.
				if (!string.IsNullOrEmpty(se.answer) || !string.IsNullOrEmpty(se.ResultText))
				{
					IsTopicAnswer = true;
				}
				else
				{
					IsTopicAnswer = false;
					return;
				}
			}


		}

		private int _isSubmit;
		private int IsSubmit
		{
			get
			{
				return _isSubmit;
			}
			set
			{
				_isSubmit = value;
				OnPropertyChanged("IsSubmit");
			}

		}

		/// <summary>
		///submit topic answers 
		/// </summary>
		public async Task ExecuteSubmitTopicAnswers(Window window)
		{
			try
			{
				// One submission per view model; IsOperate goes false before the worker starts.
				if (IsTopicAnswer && IsSubmit < 1)
				{
					IsOperate = false;
					IsSubmit++;
					await Task.Run(() =>
					{
						GAQuestionnaire.GAUserAnswerTime(DialogRunTime, DialogTypes.Uninstall.ToString());
						GAQuestionnaire.GAAnswer(DialogTypes.Uninstall.ToString(), QuestionnaireBaseHelper.ParseAnswerFillOut(GetTopics));
						GAQuestionnaire.GAClickContinue(DialogTypes.Uninstall.ToString());
						string answer = QuestionnaireBaseHelper.ParseAnswer(GetTopics);
						// Stored on the helper as in the other questionnaire, where the fail
						// dialog reads it for a retry.
						QuestionnaireCustomizeHelper.QuestionnaireAnswer = answer;
						// The return value is ignored, so this path never opens a fail dialog.
						QuestionnaireBaseHelper.GAThreadSleep(answer, DialogTypes.Uninstall.ToString());//GA Task Sleep
						// The success view opens before this window closes.
						Application.Current.Dispatcher.Invoke(() =>
						{
							QuestionnaireBaseHelper.ShowSubmitSuccess(DialogTypes.Uninstall);
							window.Close();
						});
					});
				}
			}
			catch (Exception ex)
			{
				// Exceptions from the worker surface through the await, and only their message is
				// logged.
				LogHelper.WriteErrorLog("ExecuteSubmitTopicAnswers Uninstall Exception:" + ex.Message);
			}
		}
	}
}
