using System.Collections.Concurrent;
using LanleZo.Helpers;
using LanleZo.Helpers.Context;
using LanleZo.Model;
using Xunit;

namespace Tests.LanleZo
{
    public class QuestionnaireSubmitTests
    {
        private class Log : global::CommonRegister.Helpers.ILog
        {
            public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
            public void WriteLog(string format, params object[] args) => Lines.Enqueue(string.Format(format, args));
            public void WriteLog(object obj) => Lines.Enqueue(obj.ToString());
            public void WriteExceptionLog(string exceptionTitle, System.Exception ex) => Lines.Enqueue(exceptionTitle);
        }

        [Fact]
        public void TheAnswerIsSentAndItsSendTimeFollows()
        {
            var log = new Log();
            LogHelper.InitLogger(log);
            try
            {
                Assert.Equal(0, QuestionnaireBaseHelper.GAThreadSleep("2_13", DialogTypes.Close.ToString()));
                Assert.Contains("GA Close SubmitAnswer 2_13", log.Lines);
                Assert.Contains(log.Lines, line => line.StartsWith("GA Close SubmitSuccessTime"));
            }
            finally
            {
                LogHelper.InitLogger(null);
            }
        }
    }
}
