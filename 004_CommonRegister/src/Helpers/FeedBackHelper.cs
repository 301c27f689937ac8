/*
 * Static helpers that show the feedback dialog and pack files into a zip archive with SharpZipLib.
 * ShowFeedBackWin requires a CompressLog subscriber and fills culture and product defaults from
 * ResourceDictionaryHelper. It then builds FeedBackView on the application dispatcher and shows it
 * modally. CreateZipFile can first copy matching files into a "logFile" subfolder through
 * CopyFile. It then writes each matching top-level file into one zip through FileZipEntry and
 * deletes the copy folder when zipping succeeds.
 */
using System;
using System.Linq;
using CommonRegister.ViewModels;
using System.Windows.Threading;
using CommonRegister.Views;
using System.Windows;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System.Globalization;

namespace CommonRegister.Helpers
{
    public class FeedBackHelper
    {
        #region 构造函数
        /// <summary>
        /// A static constructor runs once, before the first static member is used, so Init always
        /// precedes the CurrentCulture and ProductInfo reads below.
        /// </summary>
        static FeedBackHelper()
        {
            ResourceDictionaryHelper.Init();
        }

        /// <summary>
        /// With error set to true, any compiled reference to Instance fails the build; the getter
        /// only returns null.
        /// </summary>
        [Obsolete("此方法已无效，该对象的方法已全部改成静态方法，将解决方案中所有的FeedBackHelper.Instance替换成FeedBackHelper即可",true)]
        public static FeedBackHelper Instance
        {
            get
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="log"></param>
        internal static void WriteLog(string log)
        {
            LogHelper.WriteLog("FeedBackHelper Log:" + log);
        }
        #region Public Method
        /// <summary>
        /// 显示反馈窗口
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="pid"></param>
        /// <param name="info"></param>
        /// <param name="owner"></param>
        public static void ShowFeedBackWin(CultureInfo culture = null, int pid = 0, string info = "", Window owner = null)
        {
            // Only checks that a handler is attached, before any UI work; the event is not raised
            // here.
            if (CommonUrlAction.CompressLog == null)
            {
                throw new Exception("Must subscribe CommonUrlAction.CompressLog event!");
            }
            // A supplied culture also switches the language resources. A null culture falls back
            // to the current one without reinitialising.
            if (culture != null)
            {
                ResourceDictionaryHelper.InitLanguageResource(culture);
            }
            else
            {
                culture = ResourceDictionaryHelper.CurrentCulture;
            }
            // Zero means "use the configured ProductID", so a caller cannot pass product id 0
            // itself.
            if (pid == 0)
            {
                pid = ResourceDictionaryHelper.ProductInfo.ProductID;
            }
            // ShowDialog is modal, so Invoke keeps the calling thread waiting until the feedback
            // window closes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Any exception from building or showing the view is swallowed, and the caller
                // gets no sign of failure.
                try
                {
                    FeedBackView view = new FeedBackView(culture, pid, info)
                    {
                        DataContext = MainViewModel.Instance,
                    };
                    // Sets the shared MainViewModel language and images after the view is built
                    // but before ShowDialog, so the bindings see the chosen culture when the
                    // window appears.
                    MainViewModel.Instance.CurrentLanguage = culture;
                    MainViewModel.Instance.InitImages();
                    // Only Arabic ("ar") switches the window to right-to-left.
                    if (culture.TwoLetterISOLanguageName == "ar")
                    {
                        view.FlowDirection = FlowDirection.RightToLeft;
                    }
                    if (owner != null)
                    {
                        view.Owner = owner;
                    }
                    view.ShowDialog();
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// 创建解压文件
        /// </summary>
        /// <param name="filesPath">要压缩的路径或者单个文件</param>
        /// <param name="copy">是否需要copy一份日志文件，如果不copy文件夹里面会多一份压缩包,如果需要压缩的文件是文件，这个参数无效</param>
        /// <param name="targetPath">zip文件存放的路径，如果为空存放在filesPath</param>
        /// <param name="fileZipName">zip文件名</param>
        /// <param name="fileType">所有类型不区分大小写</param>
        public static void CreateZipFile(string filesPath, bool copy, string targetPath = "", string fileZipName = "", string fileType = "*")
        {
            // Only an existing directory proceeds. Any other path, a file path included, writes a
            // console message and returns without a zip.
            if (!Directory.Exists(filesPath))
            {
                System.Console.WriteLine("Cannot find directory '{0}'", filesPath);
                return;
            }

            // With both defaults, CreateZipFile(@"C:\logs", false) writes C:\logs\fileZip.zip.
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = filesPath;
            }
            if (string.IsNullOrEmpty(fileZipName))
            {
                fileZipName = "fileZip.zip";
            }
            string path = Path.Combine(targetPath, fileZipName);

            // GetFiles below runs before File.Create, so the new zip is never listed; deleting the
            // old zip here keeps it from being listed and packed into the new one.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            // Copying to the "logFile" subfolder keeps the new zip, which may sit in filesPath,
            // out of the file list; copies left by a failed run are removed first.
            if (copy)
            {
                string logCopyDir = Path.Combine(filesPath, "logFile");
                if (Directory.Exists(logCopyDir))
                {
                    Directory.Delete(logCopyDir, true);
                }
                Directory.CreateDirectory(logCopyDir);
                CopyFile(filesPath, logCopyDir, fileType);
                // From here filesPath names the copy folder, so the later Delete removes only the
                // copies.
                filesPath = logCopyDir;
            }

            try
            {
                // Only top-level files are taken; subfolders and their contents are skipped.
                string[] filenames = Directory.GetFiles(filesPath);
                using (ZipOutputStream s = new ZipOutputStream(File.Create(path)))
                {
                    // 9 is the top of SharpZipLib's 0–9 compression range.
                    s.SetLevel(9); // 压缩质量和压缩速度的平衡点

                    // One 50 KB buffer is reused for every entry.
                    byte[] buffer = new byte[1024 * 50];

                    foreach (string file in filenames)
                    {
                        // Case-insensitive substring match on the extension including its dot:
                        // fileType "log" matches ".log" and also ".logx", while "*" takes every
                        // file.
                        if (fileType != "*")
                        {
                            if (Path.GetExtension(file).ToLower().Contains(fileType.ToLower()))
                            {
                                FileZipEntry(file, s, buffer);
                            }
                        }
                        else
                        {
                            FileZipEntry(file, s, buffer);
                        }
                    }
                    // Finish writes the zip's central directory; Close also closes the FileStream
                    // from File.Create.
                    s.Finish();
                    s.Close();
                }

                if (copy)
                {
                    // Reached only when zipping succeeded. If it failed, the copies stay until the
                    // next copying run clears them.
                    Directory.Delete(filesPath, true);
                }
            }
            catch (Exception ex)
            {
                // Failures from listing or zipping only reach the console. The copy setup above
                // runs outside this try and can still throw to the caller.
                System.Console.WriteLine("Exception during processing {0}", ex);
            }
        }

        /// <summary>
        /// Each entry is named by the bare file name and stamped with the current time, not the
        /// file's own time. The loop writes until Read returns 0, and that final zero-length Write
        /// adds nothing. Example: a 120 KB file is read as 50, 50, 20, then 0 KB.
        /// </summary>
        private static void FileZipEntry(string file, ZipOutputStream s, byte[] buffer)
        {
            ZipEntry entry = new ZipEntry(Path.GetFileName(file));
            // 设置Entry的最后修改时间为此刻
            entry.DateTime = DateTime.Now;
            s.PutNextEntry(entry);
            using (FileStream fs = File.OpenRead(file))
            {
                int sourceBytes;
                do
                {
                    sourceBytes = fs.Read(buffer, 0, buffer.Length);
                    s.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);
            }
        }

        /// <summary>
        /// 复制一份文件
        /// </summary>
        /// <param name="src">原文件夹的位置</param>
        /// <param name="saveFilePath">存放的位置</param>
        /// <param name="fileType">文件类型全部类型为*</param>
        public static void CopyFile(string src, string saveFilePath, string fileType = "*")
        {
            // Uses the same extension filter as CreateZipFile over top-level files only. A file
            // already at the destination is left as it is and not copied again.
            string[] filenames = Directory.GetFiles(src);

            foreach (string file in filenames)
            {
                if (fileType != "*")
                {
                    if (Path.GetExtension(file).ToLower().Contains(fileType.ToLower()))
                    {
                        string targetFile = Path.Combine(saveFilePath, Path.GetFileName(file));
                        if (!File.Exists(targetFile))
                            File.Copy(file, targetFile, true);
                    }
                }
                else
                {
                    string targetFile = Path.Combine(saveFilePath, Path.GetFileName(file));
                    if (!File.Exists(targetFile))
                        File.Copy(file, targetFile, true);
                }
            }
        }
        #endregion
    }
}
