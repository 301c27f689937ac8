// Analytics stand-in (GA is not rebuilt): each questionnaire event is written to the log, not sent; the calls
// that report a result return 0 (sent).
using System;
using System.Threading.Tasks;
using LanleZo.Helpers.Context;

namespace LanleZo.GA
{
    /// <summary>
    /// Each event only goes to the log, as the dialog type, the action and an optional label.
    /// </summary>
    public static class GAQuestionnaire
    {
        private static int Send(string dialogType, string action, string label = "")
        {
            LogHelper.WriteLog("GA {0} {1} {2}", dialogType, action, label);
            return 0;
        }

        private static string Seconds(DateTime start)
        {
            // Whole seconds, truncated: 95.8 s after start gives "95". The local clock is used, so
            // a start in the future gives a negative number.
            return ((int)(DateTime.Now - start).TotalSeconds).ToString();
        }

        public static int GASubmitAnswer(string answer, string dialogType) => Send(dialogType, "SubmitAnswer", answer);

        public static int GACloseQuest(string dialogType) => Send(dialogType, "CloseQuest");

        /// <summary>
        /// Not awaited, so the caller continues at once and never sees the result.
        /// </summary>
        public static void GACloseQuestAsync(string dialogType) => Task.Run(() => Send(dialogType, "CloseQuest"));

        public static void GAPopupSuccessRate(string dialogType) => Send(dialogType, "PopupFail");

        public static void GAStartAnswer(string dialogType) => Send(dialogType, "StartAnswer");

        public static void GAStartQuest(string dialogType) => Send(dialogType, "StartQuest");

        public static void GAStartOut(string dialogType) => Send(dialogType, "StartOut");

        /// <summary>
        /// Both timing events log the elapsed seconds as the label.
        /// </summary>
        public static void GAUserSubmitSuccessTime(DateTime start, string dialogType) => Send(dialogType, "SubmitSuccessTime", Seconds(start));

        public static void GAUserAnswerTime(DateTime start, string dialogType) => Send(dialogType, "AnswerTime", Seconds(start));

        public static void GAUserNotSubmit(string dialogType) => Send(dialogType, "NotSubmit");

        public static void GAAnswer(string dialogType, string fillOut) => Send(dialogType, "Answer", fillOut);

        public static void GAClickClose(string dialogType) => Send(dialogType, "ClickClose");

        public static void GAClickNeverAskAgain(string dialogType) => Send(dialogType, "ClickNeverAskAgain");

        public static void GAClickCancel(string dialogType) => Send(dialogType, "ClickCancel");

        public static void GAClickGiveFeedback(string dialogType) => Send(dialogType, "ClickGiveFeedback");

        public static void GAClickRateNow(string dialogType) => Send(dialogType, "ClickRateNow");

        public static void GAClickContinue(string dialogType) => Send(dialogType, "ClickContinue");

        public static void GASuccessRate(string dialogType, string result) => Send(dialogType, "SuccessRate", result);

        public static void GAClickRetryClose(string dialogType) => Send(dialogType, "ClickRetryClose");

        /// <summary>
        /// The retry number is logged as passed in.
        /// </summary>
        public static void GAClickRetry(string dialogType, string retryNumber) => Send(dialogType, "ClickRetry", retryNumber);

        public static void GARetrySuccess(string dialogType, string retryNumber) => Send(dialogType, "RetrySuccess", retryNumber);
    }
}
