// Stand-in for the outside TSCommon.AgentSupportImpl: GetPID gives the id of the running process.
using System;

namespace TSCommon
{
    public class AgentSupportImpl
    {
        public int GetPID()
        {
            return Environment.ProcessId;
        }
    }
}
