// Stand-in for the outside feedback upload server: a submission is kept in the folder that the
// setting FEEDBACK_UPLOAD_DIR (environment) names, else in "FeedBackUploads" under the temp folder.
using System;
using System.IO;

namespace DllWrapper.FeedBack
{
    public static class FeedBackService
    {
        public static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("FEEDBACK_UPLOAD_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "FeedBackUploads") : dir;
            }
        }

        /// <summary>Keeps the message and the attached zip in a new sub-folder; returns that folder.</summary>
        public static string Submit(int pid, string email, string content, string info, string zipFile)
        {
            string dir = Path.Combine(Folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + pid);
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "message.txt"), new[] { "pid=" + pid, "email=" + email, "info=" + info, content });
            if (File.Exists(zipFile))
            {
                File.Copy(zipFile, Path.Combine(dir, Path.GetFileName(zipFile)), true);
            }
            return dir;
        }
    }
}
