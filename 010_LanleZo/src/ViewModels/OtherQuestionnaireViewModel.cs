/*
 * Drives a questionnaire dialog whose kind is given by the constructor's DialogTypes. It copies
 * the shared topic list, reports start events, and keeps IsTopicAnswer in step with the answers,
 * so the submit command is enabled only while each topic passes its check. Submitting sends
 * analytics and the parsed answer on a worker thread. Back on the UI thread it either records the
 * submit state and opens the success dialog, or opens the fail dialog, which retries with the
 * stored answer. Closing or opting out hides the window at once and closes it when the analytics
 * task ends.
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
	/// <summary>
	/// PostLoad,建议修改，关闭，sign in,unload，submit ticket一个VM
	/// </summary>
	public class OtherQuestionnaireViewModel : ContextBase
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

		public string DialogState { get; set; }
		public string DialogSubmitState { get; set; }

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
		/// <summary>
		/// Sent as a string with every analytics call, and passed on to pick the success or fail
		/// dialog.
		/// </summary>
		public DialogTypes dialogTypes { get; set; }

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

		public OtherQuestionnaireViewModel(string state, string submitstate, DialogTypes dialogType)
		{
			dialogTypes = dialogType;
			DialogRunTime = DateTime.Now;
			DialogState = state;
			DialogSubmitState = submitstate;
			// Resets the shared retry counter that SubmitFailViewModel increments, so this
			// questionnaire's first retry reports 1.
			QuestionnaireCustomizeHelper.RetryNumber = 0;
			GetTopics = new ObservableCollection<Topic>(QuestionnaireCustomizeHelper.Topics);
			GAQuestionnaire.GAStartQuest(dialogType.ToString());
			GAQuestionnaire.GAStartOut(dialogType.ToString());
			// Runs the check once so IsTopicAnswer is set before the submit command is first
			// queried.
			CanSubmitTopicAnswers();
		}

		public RelayCommand GiveFeedBack
		{
			get
			{
				return new RelayCommand(() =>
				   {
					   GAQuestionnaire.GAClickGiveFeedback(dialogTypes.ToString());
					   QuestionnaireResourceHelper.FeedBack();
				   });
			}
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
					await ExecuteSubmitTopicAnswersAsync(p);
				},
				() =>
				{
					// CanExecute re-runs the full check each time the command is queried, so the
					// button follows the answers even if TopicIsAnswer is not fired.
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
		/// don't ask it again
		/// </summary>
		public RelayCommand<Window> NeverAskAgain
		{
			get
			{
				return new RelayCommand<Window>((p) =>
				{
					// The config write and Hide happen at once; the window is closed later by the
					// continuation, which goes through the Dispatcher because it is not bound to
					// the UI thread.
					QuestionnaireBaseHelper.NeverAskAgainGATaskSleep(dialogTypes.ToString(), IsTopicAnswer).ContinueWith(t =>
					{
						Application.Current.Dispatcher.Invoke(() =>
						{
							p.Close();
						});
					});
					QuestionnaireBaseHelper.WriteConfig(DialogState, false);
					p.Hide();
				});
			}
		}

		/// <summary>
		/// 逻辑判断是否能选择否
		/// </summary>
		internal void CanSubmitTopicAnswers()
		{
			// Projects each topic to its checked answers joined by commas, plus a ResultText. For
			// RadioText that is the Text of the first checked answer; otherwise it is the first
			// non-null Text of any answer. The loop stops at the first failing topic with
			// IsTopicAnswer false. If every topic passes it ends true; with no topics it keeps its
			// previous value.
			foreach (var se in GetTopics.Select(x => new
			{
				TopicType = x.TopicTitle,
				answer = string.Join(",", x.TopicAnswers.Where(s => s.CheckState == true).Select(D => D.Answer)),
				ResultText = x.TopicTypes == "RadioText" ? x.TopicAnswers.FirstOrDefault(o => o.CheckState == true)?.Text : x.TopicAnswers.FirstOrDefault(s => s.Text != null)?.Text,
				x.TopicTypes
			}).ToList())
			{
				// RadioText needs a checked answer and text on that same answer; a checked "A"
				// with empty Text fails.
				if (se.TopicTypes == "RadioText")
				{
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

				// Every topic, including those checked above, needs either a checked answer or
				// some text.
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
		public async Task ExecuteSubmitTopicAnswersAsync(Window window)
		{
			try
			{
				// IsSubmit allows one submission per view model, so later clicks do nothing;
				// IsOperate goes false before the worker starts.
				if (IsTopicAnswer && IsSubmit < 1)
				{
					IsOperate = false;
					IsSubmit++;
					// Analytics and GAThreadSleep run off the UI thread, and window work goes back
					// through the Dispatcher.
					await Task.Run(() =>
					{
						GAQuestionnaire.GAUserAnswerTime(DialogRunTime, dialogTypes.ToString());
						GAQuestionnaire.GAAnswer(dialogTypes.ToString(), QuestionnaireBaseHelper.ParseAnswerFillOut(GetTopics));
						GAQuestionnaire.GAClickRateNow(dialogTypes.ToString());
						string answer = QuestionnaireBaseHelper.ParseAnswer(GetTopics);
						// Kept on the helper so SubmitFailViewModel can resend it after this
						// window is gone.
						QuestionnaireCustomizeHelper.QuestionnaireAnswer = answer;
						// A return of 0 counts as success: the submit state is written true before
						// the window closes and the success dialog opens. Otherwise the fail
						// dialog gets DialogSubmitState so a later retry can write it.
						if (QuestionnaireBaseHelper.GAThreadSleep(answer, dialogTypes.ToString()) == 0)
						{
							Application.Current.Dispatcher.Invoke(() =>
							{
								QuestionnaireBaseHelper.WriteConfig(DialogSubmitState, true);
								window.Close();
								QuestionnaireBaseHelper.ShowDialogSubmitSuccess(dialogTypes);
							});
						}
						else
						{
							Application.Current.Dispatcher.Invoke(() =>
							{
								window.Close();
								QuestionnaireBaseHelper.ShowDialogSubmitFail(dialogTypes, DialogSubmitState);
							});
						}
					});

				}
			}
			catch (Exception ex)
			{
				// Exceptions from the worker come back through the await, and only their message
				// is logged.
				LogHelper.WriteErrorLog("ExecuteSubmitTopicAnswersAsync other Exception:" + ex.Message);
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
					// Same order as NeverAskAgain (hide now, close after analytics), but no dialog
					// state is written.
					QuestionnaireBaseHelper.CloseGATaskSleep(GetTopics, dialogTypes.ToString(), IsTopicAnswer).ContinueWith(t =>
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
	}
}
