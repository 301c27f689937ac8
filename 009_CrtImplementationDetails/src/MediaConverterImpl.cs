/*
 * Converts media and reports progress through ProgressEvent. OnProgress polls the native converter
 * until stopFlag is set, and Stop sets that flag and also asks native code to stop.
 */
using System.Threading.Tasks;
using libts.service.ios;
using TS.Foundation;
using TS.Foundation.Data.Media;
using System.Threading;
using libts.iTunesMobileDevice;
using libts.iOS;
using System.ComponentModel.Composition;

public partial class MediaConverterImpl : IMediaConverter
{
	private Task progressTask;
	private bool stopFlag;

	public MediaConverterImpl()
	{
		progressTask = null;
		stopFlag = false;
	}

	public virtual event ProgressEventHandler ProgressEvent;

	protected virtual void RaiseProgressEvent(double value)
	{
		ProgressEventHandler handler = ProgressEvent;
		if (handler != null)
		{
			handler(value);
		}
	}

	/// <summary>
	/// Sets stopFlag before the native stop call, so the polling loop in OnProgress exits and sends
	/// its final 100.
	/// </summary>
	public virtual int Stop()
	{
		stopFlag = true;
		return NativeMethods.stopconver();
	}

	/// <summary>
	/// Polls about every 5 ms and caps each reading at 90, so a native value of 95 is reported as
	/// 90. Only after stopFlag turns true does it report 100, which means 100 marks the end of
	/// polling rather than a native reading.
	/// </summary>
	private void OnProgress()
	{
		while (!stopFlag)
		{
			int progress = NativeMethods.getcurprocess();
			if (progress > 90)
			{
				progress = 90;
			}
			RaiseProgressEvent(progress);
			Thread.Sleep(5);
		}
		RaiseProgressEvent(100d);
	}
}
