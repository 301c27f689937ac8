/*
 * Turns native standard-library string objects into .NET strings. Each overload checks a capacity
 * field at offset 20 to decide whether the text is stored inside the object or behind a pointer in
 * its first field. The narrow-string overload then decodes the bytes with the code page the caller
 * gives.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

internal unsafe partial class StringConverter
{
	public StringConverter()
	{
	}

	/// <summary>
	/// If the capacity at offset 20 is 8 or more, the first field points to the characters;
	/// otherwise they are stored inline. A capacity of 5, for example, reads the text in place.
	/// </summary>
	public static string ToCSharpString(StdWString* src)
	{
		char* text = (char*)src;
		if (*(uint*)((byte*)src + 20) >= 8u)
		{
			text = *(char**)src;
		}
		return new string(text);
	}

	/// <summary>
	/// Only code pages 0 (the system ANSI page), 65000 (UTF-7) and 65001 (UTF-8) are handled;
	/// any other value throws.
	/// </summary>
	public static string ToCSharpString(StdString* src, uint codePage)
	{
		// Reads the length at offset 16 and returns an empty string for 0 before touching the
		// data.
		uint length = *(uint*)((byte*)src + 16);
		if (length == 0u)
		{
			return string.Empty;
		}
		byte[] bytes = new byte[(int)length];
		sbyte* data = (sbyte*)src;
		// The threshold is 16 for narrow strings, so a capacity of 15 reads the bytes inline and
		// 16 follows the pointer in the first field.
		if (*(uint*)((byte*)src + 20) >= 16u)
		{
			data = *(sbyte**)src;
		}
		Marshal.Copy((IntPtr)data, bytes, 0, (int)length);
		string result;
		switch (codePage)
		{
			case 0u:
				result = Encoding.GetEncoding(0).GetString(bytes);
				break;
			case 65000u:
				result = Encoding.UTF7.GetString(bytes);
				break;
			case 65001u:
				result = Encoding.UTF8.GetString(bytes);
				break;
			default:
				throw new Exception("编码转换未实现");
		}
		return result;
	}
}
