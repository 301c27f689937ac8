// Stand-in for the outside TS.Base service contracts a host hands to its plug-ins: log, analytics, language.
using System;

namespace TS.Base
{
    public interface ILogBase
    {
        void Info(string message);

        void Info(string format, params object[] args);

        void Error(string message, Exception exception);
    }

    public interface IGABase
    {
        /// <summary>Reports one analytics event; the last argument asks for it to be sent at once.</summary>
        void SendGAReport(string category, string action, string label, bool immediately);
    }

    /// <summary>The host's language service; a plug-in only keeps it.</summary>
    public interface ILanguageBase
    {
    }
}
