using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace WindowsBootGenius.Downloader
{
    /// <summary>
    /// The PE download config (wbg_pf.json): where the rescue ISO is and how many bytes it has.
    /// </summary>
    public class PEDownloadConfig
    {
        public string url { get; set; }
        public long size { get; set; }
    }

    /// <summary>
    /// Fetches the rescue ISO that the PE download config names.
    /// </summary>
    public static class PEDownloader
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>The ISO on this computer after the last download; the burn page burns it.</summary>
        public static string IsoFile { get; set; }

        /// <summary>Reads a config; it must name an address and a size above 0.</summary>
        public static PEDownloadConfig ParseConfig(string json)
        {
            var config = JsonConvert.DeserializeObject<PEDownloadConfig>(json);
            if (config == null || config.size <= 0 || string.IsNullOrEmpty(config.url))
            {
                throw new InvalidDataException("The PE download config has no valid url and size.");
            }
            return config;
        }

        public static PEDownloadConfig LoadConfig(string configUrl)
        {
            return ParseConfig(_client.GetStringAsync(configUrl).GetAwaiter().GetResult());
        }

        /// <summary>The ISO's place in the folder: the file name of the config's url.</summary>
        public static string IsoPath(PEDownloadConfig config, string folder)
        {
            return Path.Combine(folder, Path.GetFileName(new Uri(config.url).LocalPath));
        }

        /// <summary>
        /// Downloads the ISO to path unless a file of the config's size is there, reporting percent done. A
        /// download of another size fails and leaves no file.
        /// </summary>
        public static async Task Download(PEDownloadConfig config, string path, IProgress<int> progress)
        {
            if (File.Exists(path) && new FileInfo(path).Length == config.size)
            {
                progress?.Report(100);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string tmp = path + ".tmp";
            using (var response = await _client.GetAsync(config.url, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                using (var input = await response.Content.ReadAsStreamAsync())
                using (var output = File.Create(tmp))
                {
                    var buffer = new byte[81920];
                    long done = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read);
                        done += read;
                        progress?.Report((int)Math.Min(100, done * 100 / config.size));
                    }
                }
            }
            if (new FileInfo(tmp).Length != config.size)
            {
                File.Delete(tmp);
                throw new InvalidDataException("The downloaded ISO does not have the size the config gives.");
            }
            if (File.Exists(path))
                File.Delete(path);
            File.Move(tmp, path);
        }
    }
}
