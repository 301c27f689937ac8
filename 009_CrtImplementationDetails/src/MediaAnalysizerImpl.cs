/*
 * Implements IMediaAnalysizer; the shown constructor needs no arguments.
 */
using libts.core;
using libts.iOS;
using libts.service.ios;
using TS.Foundation;
using TS.Foundation.Data.Media;

public partial class MediaAnalysizerImpl : IMediaAnalysizer
{
	public MediaAnalysizerImpl()
	{
	}
}
