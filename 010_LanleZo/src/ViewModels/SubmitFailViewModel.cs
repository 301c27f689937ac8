/*
 * Backs the dialog shown after a failed submit. The constructor reports a Fail rate. The retry
 * command resends the answer stored in QuestionnaireCustomizeHelper.QuestionnaireAnswer, then on
 * the UI thread opens a success or a new fail dialog, using the uninstall variants when DialogType
 * is Uninstall. The close command sends its event before the window closes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LanleZo.GA;
using LanleZo.Helpers;
using LanleZo.Helpers.Context;
using LanleZo.Model;

namespace LanleZo.ViewModels
{
	public class SubmitFailViewModel : ContextBase
	{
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
		public bool _isOperate = true;
		/// <summary>
		/// submitstate is used only on the non-uninstall paths, where it is written true on success
		/// or handed to the next fail dialog.
		/// </summary>
		public SubmitFailViewModel(DialogTypes dialogTypes, string submitstate)
		{
			DialogType = dialogTypes;
			DialogSubmitState = submitstate;
			GAQuestionnaire.GASuccessRate(dialogTypes.ToString(), "Fail");
		}

		/// <summary>
		/// retry button
		/// </summary>
		public RelayCommand<Window> AnswerRetryBtn
		{
			get
			{
				return new RelayCommand<Window>(async (p) =>
				{
					await AnewSubmitTopicAnswers(p);
				});
			}
		}

		public DialogTypes DialogType { get; set; }
		public string DialogSubmitState { get; set; }

		/// <summary>
		///close the submit fail interface
		/// </summary>
		public RelayCommand<Window> WinClose
		{
			get
			{
				return new RelayCommand<Window>((p) =>
				{
					// The event gets 500 ms on its own thread and is then left to finish. The UI
					// thread waits that long before the window closes.
					Thread t = new Thread(new ThreadStart(() =>
					   {
						   GAQuestionnaire.GAClickRetryClose(DialogType.ToString());
					   }));
					t.Start();
					Thread.Sleep(500);
					p.Close();
				});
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
		///submit the answers again
		/// </summary>
		public async Task AnewSubmitTopicAnswers(Window window)
		{
			try
			{
				// Each dialog allows one retry, and every failure opens a new fail dialog.
				// RetryNumber is shared, so the second retry overall reports "2".
				if (IsSubmit < 1)
				{
					IsOperate = false;
					IsSubmit++;
					// OtherQuestionnaireViewModel resets this counter to 0 when built; the
					// uninstall view model does not.
					QuestionnaireCustomizeHelper.RetryNumber = QuestionnaireCustomizeHelper.RetryNumber + 1;
					GAQuestionnaire.GAClickRetry(DialogType.ToString(), QuestionnaireCustomizeHelper.RetryNumber.ToString());
					await Task.Run(() =>
					{
						// Resends the answer parsed at the first submit; no topics are read again.
						string answer = QuestionnaireCustomizeHelper.QuestionnaireAnswer;
						if (QuestionnaireBaseHelper.GAThreadSleep(answer, DialogType.ToString()) == 0)
						{
							// As in WinClose, the retry-success event gets its own thread and a
							// 500 ms start before the windows change.
							Thread t = new Thread(new ThreadStart(() =>
							{
								GAQuestionnaire.GARetrySuccess(DialogType.ToString(), QuestionnaireCustomizeHelper.RetryNumber.ToString());
							}));
							t.Start();
							Thread.Sleep(500);
							// Uninstall opens its success view before closing this window; other
							// types write the submit state true, close, then show the dialog
							// success view.
							if (DialogType == DialogTypes.Uninstall)
							{
								Application.Current.Dispatcher.Invoke(() =>
								{
									QuestionnaireBaseHelper.ShowSubmitSuccess(DialogType);
									window.Close();
								});
							}
							else
							{
								Application.Current.Dispatcher.Invoke(() =>
								{
									QuestionnaireBaseHelper.WriteConfig(DialogSubmitState, true);
									window.Close();
									QuestionnaireBaseHelper.ShowDialogSubmitSuccess(DialogType);
								});
							}
						}
						else
						{
							// On failure the uninstall path passes an empty submit state, while
							// other types pass DialogSubmitState on so a later retry can still
							// record it.
							if (DialogType == DialogTypes.Uninstall)
							{
								Application.Current.Dispatcher.Invoke(() =>
								{
									QuestionnaireBaseHelper.ShowSubmitFail(DialogType, "");
									window.Close();
								});
							}
							else
							{
								Application.Current.Dispatcher.Invoke(() =>
								{
									window.Close();
									QuestionnaireBaseHelper.ShowDialogSubmitFail(DialogType, DialogSubmitState);
								});
							}
						}
					});
				}
			}
			catch (Exception ex)
			{
				// Only the message is logged, and IsOperate stays false.
				LogHelper.WriteErrorLog("AnewSubmitTopicAnswers Anew Exception:" + ex.Message);
			}

		}
	}
}
