using System.Threading.Tasks;
using PasswordAnalysis.Services;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// Looks for the device once at start; the pages show the connecting overlay until it is done.
    /// </summary>
    public class ConnectionManager
    {
        private Task<int> connectingTask = Task.FromResult(0);

        /// <summary>
        /// Starts the look-up; its result is the number of devices found.
        /// </summary>
        public void StartConnecting()
        {
            connectingTask = Task.Run(() => PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice() == null ? 0 : 1);
        }

        public Task<int> GetConnectingTask()
        {
            return connectingTask;
        }
    }
}
