/*
 * Implements IHeicConverter; the shown constructor needs no arguments.
 */
using libts.service.ios;
using System.ComponentModel.Composition;
using TS.Foundation;

public partial class HeicConverterImpl : IHeicConverter
{
	public HeicConverterImpl()
	{
	}
}
