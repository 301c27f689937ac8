using System;
using System.IO;
using Newtonsoft.Json;
using WindowsBootGenius.Models;

namespace WindowsBootGenius.Manager
{
    public partial class RegisterLimitTimingMgr
    {
        /// <summary>
        /// Loads the trial config; a missing or unreadable file leaves no config, which counts as not loaded.
        /// </summary>
        public void UpdateConfig(string path)
        {
            try
            {
                GetRegisterDialogInfo = JsonConvert.DeserializeObject<GetRegisterDialogInfos>(File.ReadAllText(path));
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "RegisterLimitTimingMgr.UpdateConfig");
                GetRegisterDialogInfo = null;
            }
        }
    }
}
