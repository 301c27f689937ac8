// Stand-in for the product's download server, on this machine: serves the files of one folder over HTTP
// (wbg_trial.json, the ISO, the discount offer api/v1/activity/config/<pid>). /wbg_pf.json, when the folder has no such file, describes the folder's first
// .iso: {"url": "<this server>/<iso>", "size": <bytes>}.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace DownloadServer
{
    public sealed class FileServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public FileServer(string folder, int port)
        {
            _folder = Path.GetFullPath(folder);
            Prefix = "http://localhost:" + port + "/";
            _listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; }

        public void Start()
        {
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                using (HttpListenerResponse response = context.Response)
                {
                    try
                    {
                        await Answer(context.Request.Url.AbsolutePath.TrimStart('/'), response);
                    }
                    catch (Exception)
                    {
                        response.StatusCode = 500;
                    }
                }
            }
        }

        private async Task Answer(string name, HttpListenerResponse response)
        {
            // A path below the folder is served as it is (e.g. api/v1/activity/config/<pid>); nothing outside it.
            string file = Path.GetFullPath(Path.Combine(_folder, Uri.UnescapeDataString(name)));
            if (file.StartsWith(_folder + Path.DirectorySeparatorChar) && File.Exists(file))
            {
                using (FileStream fs = File.OpenRead(file))
                {
                    response.ContentLength64 = fs.Length;
                    await fs.CopyToAsync(response.OutputStream);
                }
                return;
            }
            string iso = name == "wbg_pf.json" ? Directory.GetFiles(_folder, "*.iso").OrderBy(f => f).FirstOrDefault() : null;
            if (iso == null)
            {
                response.StatusCode = 404;
                return;
            }
            byte[] body = Encoding.UTF8.GetBytes(string.Format("{{\"url\": \"{0}{1}\", \"size\": {2}}}",
                Prefix, Uri.EscapeDataString(Path.GetFileName(iso)), new FileInfo(iso).Length));
            response.ContentType = "application/json";
            response.ContentLength64 = body.Length;
            await response.OutputStream.WriteAsync(body, 0, body.Length);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>DownloadServer &lt;folder&gt; [port, default 8790]</summary>
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: DownloadServer <folder> [port]");
                return;
            }
            using (var server = new FileServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8790))
            {
                server.Start();
                Console.WriteLine("Serving " + args[0] + " at " + server.Prefix + "; press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
