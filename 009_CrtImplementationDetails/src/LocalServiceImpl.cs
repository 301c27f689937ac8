/*
 * Declares LocalServiceImpl with a parameterless constructor.
 */
using libts.core;
using libts.service.ios;
using libts.service.ios.framework;
using libts.iOS;

public class LocalServiceImpl
{
	public LocalServiceImpl()
	{
	}
}
