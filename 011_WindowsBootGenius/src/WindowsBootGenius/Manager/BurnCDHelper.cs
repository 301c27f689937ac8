/*
 * Burns a bootable ISO to optical media in a fixed sequence. First, 7z extracts the ISO into
 * %TEMP%\4winkey_cdburn, and a license file is written there and hidden. Next, the code selects
 * the IMAPI2 recorder whose first volume letter matches the chosen device and reads its highest
 * write speed and media type. Rewritable media is then quick-erased, and the native BurnBootableCD
 * in DiskUtil.dll does the burn. Checked failures return at once as a BurnCDErrorCode cast to int,
 * except one COM error code that is passed through unchanged. The helper is a lazily created
 * singleton, and DeviceManager also uses its IsRewritable and IsWriteOnce to flag CD drives as
 * writable.
 */
using IMAPI2.Interop;
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Text;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.Manager
{
    public class BurnCDHelper : IBurn
    {
        #region Public Member
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both saw null from each building an instance.
        /// </summary>
        public static BurnCDHelper GetInstance()
        {
            if (Instance == null)
            {
                lock (_lock)
                {
                    if (Instance == null)
                    {
                        Instance = new BurnCDHelper();
                    }
                }
            }
            return Instance;
        }

        /// <summary>
        /// Native burn entry point, called with the cdecl convention; with no CharSet given, the
        /// string arguments are marshaled as ANSI. StartBurn treats a return of 0 as success and
        /// any other value as failure.
        /// </summary>
        [DllImport("DiskUtil.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BurnBootableCD(string strUniqueId, string strDirPath, string strBootableFile, int iCDType, int iWriteSpeed);

        /// <summary>
        /// curDevice.rootDirectory must have the "(E:)" form that DeviceManager.GetAllCd builds,
        /// because the recorder is matched on the two characters after the opening parenthesis.
        /// </summary>
        public int StartBurn(DeviceInfo curDevice, string curISO, bool forceBurn)
        {
            // If no recorder matches, these end as the last-tried ID, false, 0 and unknown, and
            // the bRewritable check below returns BURNCD_ERR_MEDIATYPE_UNWRITABLE.
            string strRecorderUniqueId = "";
            bool bRewritable = false;
            int iWriteSpeed = 0;
            IMAPI_MEDIA_PHYSICAL_TYPE eMediaType = IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_UNKNOWN;

            // %TMP%\4winkey_cdburn
            string strName = "4winkey_cdburn";
            // If TEMP is unset, the null result concatenates as an empty string, giving
            // "\4winkey_cdburn".
            string strTempPath = Environment.GetEnvironmentVariable("TEMP") + "\\" + strName;

            string str7zExePath = Environment.CurrentDirectory + "\\7z\\7z.exe";

            string output = "";
            string errorOutput = "";
            //extract source iso
            // 7z.exe x c:\dir\exa.iso -o%TEMP%\mydir
            string str7zCmd = "\"" + str7zExePath + "\"";
            str7zCmd += " x " + "\"" + curISO + "\"";
            // -y makes 7z answer yes to its prompts, so extraction never stops waiting for input.
            str7zCmd += " -o\"" + strTempPath + "\\" + "\" -y";
            var configFilePath = "boot.bif";

            logger.Info("burn cd: call 7z");
            // Removes any earlier extraction so files from a previous run do not end up on the new
            // disc.
            if (System.IO.Directory.Exists(strTempPath))
                System.IO.Directory.Delete(strTempPath, true);

            str7zCmd = "\"" + str7zCmd + "\"";
            DiskPartitionHelper.CallCmd(str7zCmd, out output, out errorOutput);
            // Any text at all on the error stream counts as a failed extraction, whatever else the
            // command produced.
            if (errorOutput.Length > 0)
            {
                logger.Error("DVD-7Z fail: " + errorOutput);
                return (int)BurnCDErrorCode.BURNCD_ERR_7Z_FAIL;
            }

            logger.Info("burn cd: write license");
            string tempLicensePath = CommonHelper.WriteLicenseFile(strTempPath);
            // The report carries "1" or "0" by registration state. It is sent before the license
            // file's existence is checked, so it goes out even when that check fails.
            GA.SendGAReport(GACategory.ModetoCD, GAction.speed, DllWrapper.Weblog.__nabaa111dbbab812e2ffa3ab7.Instance().IsRegsitered() ? "1" : "0", true);

            if (!System.IO.File.Exists(tempLicensePath))
                return (int)BurnCDErrorCode.BURNCD_ERR_ADD_LICENSE_FAIL;

            // Hide
            System.IO.File.SetAttributes(tempLicensePath, System.IO.FileAttributes.Hidden);

            // discRecorder is a single object that the loop re-initializes for each recorder ID;
            // after the break it still refers to the matched drive, which the erase and support
            // checks below rely on.
            IDiscMaster2 discMaster = new MsftDiscMaster2Class();
            IDiscRecorder2 discRecorder = new MsftDiscRecorder2Class();
            IDiscFormat2Data dataWriterImage = new MsftDiscFormat2DataClass();
            // start use discMaster
            int count = discMaster.Count;
            int i;
            int j;

            for (i = 0; i < count; i++)
            {
                strRecorderUniqueId = discMaster[i];
                try
                {
                    discRecorder.InitializeDiscRecorder(strRecorderUniqueId);
                }
                catch (COMException exc)
                {
                    logger.Error("InitializeDiscRecorder fail: " + exc);
                    logger.Error(exc.Message);
                    logger.Error(exc.ToString());
                    // A recorder that fails to initialize aborts the whole burn, even if it is not
                    // the drive being burned to.
                    return (int)BurnCDErrorCode.BURNCD_ERR_INIT_RECORDER_FAIL;
                }

                // Matches by drive letter: a VolumePathNames[0] of "E:\" gives "E:", and a
                // rootDirectory of "(E:)" gives "E:" through Substring(1, 2).
                if (((string)discRecorder.VolumePathNames[0]).Substring(0, 2) == curDevice.rootDirectory.Substring(1, 2))
                {
                    try
                    {
                        IMAPI2.Interop.IFileSystemImage fileSystemImage = new MsftFileSystemImageClass();

                        var dataWriter = new MsftDiscFormat2DataClass();
                        dataWriter.Recorder = discRecorder;

                        // Only whether this call throws matters here; any exception ends the burn
                        // with BURNCD_ERR_MEDIATYPE_UNKNOW.
                        fileSystemImage.ChooseImageDefaultsForMediaType(dataWriter.CurrentPhysicalMediaType);
                    }
                    catch (COMException exc)
                    {
                        logger.Error("Choose COMException: " + exc);
                        return (int)BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNKNOW;
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Choose Exception: " + exc);
                        return (int)BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNKNOW;
                    }

                    try
                    {
                        dataWriterImage.Recorder = discRecorder;
                        // Keeps the largest reported speed, so {1764, 3528, 7056} yields 7056;
                        // with null or empty speeds, iWriteSpeed stays 0.
                        object[] speed = dataWriterImage.SupportedWriteSpeeds;
                        if (speed != null)
                        {
                            for (j = 0; j < speed.Length; j++)
                            {
                                int s = (int)speed[j];
                                if (s > iWriteSpeed)
                                    iWriteSpeed = s;
                            }
                        }
                    }
                    catch (COMException exc)
                    {
                        logger.Error("dataWriterImage exception1: " + exc);
                        logger.Error(exc.Message);
                        logger.Error(exc.ToString());
                        // This one COM error code is returned as-is instead of being mapped to a
                        // BurnCDErrorCode; every other COM failure here is reported as no disc
                        // inserted.
                        if (exc.ErrorCode == -1062600190)
                            return exc.ErrorCode;
                        return (int)BurnCDErrorCode.BURNCD_ERR_INSERT_NO_CD;
                    }

                    try
                    {
                        eMediaType = dataWriterImage.CurrentPhysicalMediaType;
                        logger.Info("Current Physical MediaType: " + eMediaType);

                        // Both categories count as burnable, and IsRewritable also accepts
                        // IMAPI_MEDIA_TYPE_MAX.
                        if (this.IsRewritable(eMediaType) || this.IsWriteOnce(eMediaType))
                            bRewritable = true;
                    }
                    catch (COMException exc)
                    {
                        logger.Error("dataWriterImage exception2: " + exc);
                        logger.Error(exc.Message);
                        logger.Error(exc.ToString());
                        return (int)BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNKNOW;
                    }

                    // Stops at the first matching recorder so that later iterations cannot
                    // re-initialize discRecorder or overwrite eMediaType and iWriteSpeed.
                    break;
                }
            }

            logger.Info("before burn: " + strRecorderUniqueId + ", " + iWriteSpeed);

            // Only rewritable media are erased, with FullErase false; write-once media go straight
            // on, and anything else returns BURNCD_ERR_MEDIATYPE_UNWRITABLE.
            if (bRewritable)
            {
                if (this.IsRewritable(eMediaType))
                {
                    logger.Info("EraseMedia: " + curDevice.rootDirectory);
                    bool acquired = false;
                    try
                    {
                        // Exclusive access is held for the erase and released after it, also when
                        // the erase fails.
                        discRecorder.AcquireExclusiveAccess(true, "imapi_erase_test");
                        acquired = true;

                        IDiscFormat2Erase discErase = new MsftDiscFormat2EraseClass();
                        discErase.Recorder = discRecorder;
                        discErase.ClientName = "imapi_erase_test";
                        discErase.FullErase = false;
                        discErase.EraseMedia();
                    }
                    catch (COMException exc)
                    {
                        logger.Error("EraseMedia exception: " + exc);
                        logger.Error(exc.Message);
                        logger.Error(exc.ToString());
                        if (acquired)
                        {
                            discRecorder.ReleaseExclusiveAccess();
                        }
                        return (int)BurnCDErrorCode.BURNCD_ERR_ERASE_CD;
                    }
                    // Released here after a successful erase; the failing path releases in the
                    // catch above.
                    discRecorder.ReleaseExclusiveAccess();
                }
                else if (this.IsWriteOnce(eMediaType))
                {
                    logger.Info("Write once device, no need to erase");
                }
            }
            else
            {
                logger.Error("The disk is not rewritable Media(255)");
                return (int)BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNWRITABLE;
            }

            // These support checks run after any erase, so a rewritable disc may already be blank
            // when they reject the recorder or the media.
            if (!dataWriterImage.IsRecorderSupported(discRecorder))
            {
                logger.Error("The recorder is not supported");
                return (int)BurnCDErrorCode.BURNCD_ERR_RECORDER_NOT_SUPPORT;
            }

            if (!dataWriterImage.IsCurrentMediaSupported(discRecorder))
            {
                logger.Error("The current media is not supported");
                return (int)BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNWRITABLE;
            }

            logger.Info("burn cd: call burn");
            // Passes the bare folder name strName rather than the full strTempPath, the bare
            // "boot.bif", the media type as its int value and the highest speed found.
            int iRet = BurnBootableCD(strRecorderUniqueId, strName, configFilePath, (int)eMediaType, iWriteSpeed);
            if (0 != iRet)
            {
                // A nonzero result is logged in decimal and hex, so 255 appears as "0xFF", and is
                // reported as BURNCD_ERR_BURN_BOOTABLE_FAIL.
                string str = string.Format("0x{0:X}", iRet);
                logger.Error("Burn failed: " + iRet.ToString() + ", " + str);
                return (int)BurnCDErrorCode.BURNCD_ERR_BURN_BOOTABLE_FAIL;
            }
            else
            {
                logger.Info("Burn finish: " + iRet.ToString());
                return (int)BurnCDErrorCode.BURNCD_ERR_SUCESS;
            }
        }

        /// <summary>
        /// Sends the MCI command to open the cdAudio door and wait; the MCI return value is not
        /// checked, and the method always returns success.
        /// </summary>
        public int StopBurn()
        {

            logger.Info("Stop burn: cd");

            // after plugin out cdrom: force it out manually
            mciSendStringW("set cdAudio door open wait", null, 0, IntPtr.Zero);
            return (int)BurnCDErrorCode.BURNCD_ERR_SUCESS;
        }

        /// <summary>
        /// Called with no return buffer, so the buffer length is 0 and no reply text is read.
        /// </summary>
        [DllImport("winmm.dll", CharSet = CharSet.Unicode)]
        private static extern int mciSendStringW(string lpstrCommand, StringBuilder lpstrReturnString, int uReturnLength, System.IntPtr hwndCallback);
        #endregion

        #region Private member
        /// <summary>
        /// Private, so instances can only come from GetInstance.
        /// </summary>
        private BurnCDHelper()
        {
            discMaster = new MsftDiscMaster2Class();
        }

        /// <summary>
        /// DeviceManager.GetAllCd also uses this to set a CD drive's writable flag. Its media types
        /// never overlap those of IsWriteOnce, so StartBurn erases only these.
        /// </summary>
        public bool IsRewritable(IMAPI_MEDIA_PHYSICAL_TYPE nType)
        {
            if (nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDRW
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHRW
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_MAX // or some devices that IMAPI can't detect type(i.e. sandisk u3)
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// IMAPI_MEDIA_TYPE_CDR,
        ///  IMAPI_MEDIA_TYPE_DVDPLUSR,
        ///  IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER,
        ///  IMAPI_MEDIA_TYPE_DVDDASHR,
        ///  IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER,
        ///  IMAPI_MEDIA_TYPE_HDDVDR,
        ///  IMAPI_MEDIA_TYPE_BDR
        /// </summary>
        public bool IsWriteOnce(IMAPI_MEDIA_PHYSICAL_TYPE nType)
        {
            // StartBurn burns media of these types without erasing them first.
            if (nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDR
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_HDDVDR
                || nType == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDR
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Private member
        /// <summary>
        /// Guards the creation of Instance in GetInstance.
        /// </summary>
        private static readonly object _lock = new object();

        private static BurnCDHelper Instance;
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();
        private IDiscMaster2 discMaster;
        #endregion
    }
}
