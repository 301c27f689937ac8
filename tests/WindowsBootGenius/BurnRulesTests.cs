using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using DownloadServer;
using IMAPI2.Interop;
using WindowsBootGenius.Downloader;
using WindowsBootGenius.Manager;
using WindowsBootGenius.ViewModels;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;
using Xunit;

namespace Tests.WindowsBootGenius
{
    public class BurnRulesTests
    {
        [Fact]
        public void DeviceNamesAndSizesAsTheListShowsThem()
        {
            Assert.Equal("14.9 GB", SizeStringHelper.GetByteSizeString(16_000_000_000, true, 1, SizeUnit.Auto, true));
            Assert.Equal("16.0 GB", SizeStringHelper.GetByteSizeString(16_000_000_000, true, 1, SizeUnit.Auto, false));
            Assert.Equal("512.00 MB", SizeStringHelper.GetByteSizeString(512L * 1024 * 1024));
            Assert.Equal("SanDisk Cruzer Blade", CommonHelper.SimplifyUSBName("SanDisk Cruzer Blade USB Device", "USB"));
            Assert.Equal("Generic Flash Disk", CommonHelper.SimplifyUSBName("Generic Flash Disk", "USB"));
        }

        [Fact]
        public void MediaIsRewritableOrWriteOnce()
        {
            var cd = (BurnCDHelper)RuntimeHelpers.GetUninitializedObject(typeof(BurnCDHelper));
            var rewritable = new[] { IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDRW, IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW,
                IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHRW, IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER, IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_MAX };
            var writeOnce = new[] { IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDR, IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR,
                IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER, IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR,
                IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER, IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_HDDVDR, IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDR };
            foreach (IMAPI_MEDIA_PHYSICAL_TYPE type in Enum.GetValues(typeof(IMAPI_MEDIA_PHYSICAL_TYPE)))
            {
                Assert.Equal(rewritable.Contains(type), cd.IsRewritable(type));
                Assert.Equal(writeOnce.Contains(type), cd.IsWriteOnce(type));
            }
        }

        [Fact]
        public void EachProgressProviderAdvisesOnItsOwnObject()
        {
            Container first = new Container(), second = new Container();
            Provider<DiscFormat2Erase_Events>("DiscFormat2Erase_EventsProvider", first, second).Update += (sender, elapsed, total) => { };
            Assert.Equal(new[] { 0, 1 }, new[] { first.Point.Advised, second.Point.Advised });

            first = new Container(); second = new Container();
            Provider<DiscFormat2Data_Events>("DiscFormat2Data_EventsProvider", first, second).Update += (sender, args) => { };
            Assert.Equal(new[] { 0, 1 }, new[] { first.Point.Advised, second.Point.Advised });
        }

        /// <summary>Makes a provider on each container and gives back the second.</summary>
        private static T Provider<T>(string name, Container first, Container second)
        {
            Type type = typeof(T).Assembly.GetType("IMAPI2.Interop." + name);
            object one = Activator.CreateInstance(type, first), two = Activator.CreateInstance(type, second);
            // Their clean-up releases a COM object, which these plain stand-ins are not.
            GC.SuppressFinalize(one);
            GC.SuppressFinalize(two);
            return (T)two;
        }

        private class Container : IConnectionPointContainer
        {
            public readonly Point Point = new Point();
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { ppCP = Point; }
        }

        private class Point : IConnectionPoint
        {
            public int Advised;
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = ++Advised; }
            public void Unadvise(int dwCookie) { Advised--; }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
        }

        [Fact]
        public void ADownloadConfigNeedsASize()
        {
            Assert.Throws<InvalidDataException>(() => PEDownloader.ParseConfig("{\"url\":\"http://localhost/pe.iso\",\"size\":0}"));
        }

        [Fact]
        public void TheIsoIsDownloadedFromTheConfigTheServerGives()
        {
            string served = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "srv_" + Guid.NewGuid().ToString("N"))).FullName;
            string work = Path.Combine(Path.GetTempPath(), "iso_" + Guid.NewGuid().ToString("N"));
            byte[] iso = Enumerable.Range(0, 200_000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(Path.Combine(served, "rescue.iso"), iso);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            try
            {
                using (var server = new FileServer(served, port))
                {
                    server.Start();
                    PEDownloadConfig config = PEDownloader.LoadConfig(server.Prefix + "wbg_pf.json");
                    Assert.Equal(iso.Length, config.size);
                    string path = PEDownloader.IsoPath(config, work);
                    int last = -1;
                    PEDownloader.Download(config, path, new SyncProgress(p => last = p)).GetAwaiter().GetResult();

                    Assert.Equal(Path.Combine(work, "rescue.iso"), path);
                    Assert.Equal(iso, File.ReadAllBytes(path));
                    Assert.Equal(100, last);
                }
            }
            finally
            {
                Directory.Delete(served, true);
                if (Directory.Exists(work))
                    Directory.Delete(work, true);
            }
        }

        private class SyncProgress : IProgress<int>
        {
            private readonly Action<int> report;
            public SyncProgress(Action<int> report) { this.report = report; }
            public void Report(int value) { report(value); }
        }

        [Fact]
        public void EachEngineResultGivesItsFailReason()
        {
            Assert.Equal(FailReasons.None, RepairBurnPageVM.CDFailReason((int)BurnCDErrorCode.BURNCD_ERR_SUCESS));
            Assert.Equal(FailReasons.NoDisc, RepairBurnPageVM.CDFailReason(-1062600190));
            Assert.Equal(FailReasons.NotWritable, RepairBurnPageVM.CDFailReason((int)BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNKNOW));
            Assert.Equal(FailReasons.EraseFailed, RepairBurnPageVM.CDFailReason((int)BurnCDErrorCode.BURNCD_ERR_ERASE_CD));
            Assert.Equal(FailReasons.BurnFailed, RepairBurnPageVM.CDFailReason((int)BurnCDErrorCode.BURNCD_ERR_BURN_BOOTABLE_FAIL));

            Assert.Equal(FailReasons.None, RepairBurnPageVM.UsbFailReason(1));
            Assert.Equal(FailReasons.PartitionFailed, RepairBurnPageVM.UsbFailReason(127));
            Assert.Equal(FailReasons.ExtractFailed, RepairBurnPageVM.UsbFailReason(38));
            Assert.Equal(FailReasons.LicenseFailed, RepairBurnPageVM.UsbFailReason(40));

            Assert.Equal(FailReasons.None, RepairBurnPageVM.RufusFailReason(0));
            Assert.Equal(FailReasons.DeviceRemoved, RepairBurnPageVM.RufusFailReason((int)BurnUSBErrorCode.BURNUSB_ERR_INIT_RECORDER_FAIL));
            Assert.Equal(FailReasons.BurnFailed, RepairBurnPageVM.RufusFailReason(USBDiskBurnCLR.DiskBurnManger.ENGINE_NOT_AVAILABLE));
        }
    }
}
