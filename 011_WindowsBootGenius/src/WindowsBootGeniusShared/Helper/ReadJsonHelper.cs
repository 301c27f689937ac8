using System;
using System.IO;
using Newtonsoft.Json;

namespace WindowsBootGeniusShared.Helper
{
    public static class ReadJsonHelper
    {
        /// <summary>Reads a JSON file next to the program.</summary>
        public static T ReadJson<T>(string file)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)));
        }
    }
}
