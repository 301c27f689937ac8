/*
 * Converts native string memory into managed strings. The sbyte overload scans for a zero
 * terminator and decodes the bytes with the chosen encoding. The other two overloads read a block
 * where fixed byte offsets hold a length or a threshold field, and they read the characters either
 * in place or through a 32-bit pointer stored in the first four bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

class StringConverter
{
    public static unsafe string ToCSharpString(sbyte * src, CodeType codeType)
    {
        if (src == null)
            return string.Empty;

        sbyte* end = src;
        // If the first byte is zero, end stays at src, length is 0 and an empty string is
        // returned. For example, bytes 41 42 00 give a length of 2.
        if (*src != 0)
        {
            do
                end += 1;
            while (*end != 0);
        }

        int length = (int)(end - src);
        if (length <= 0)
            return string.Empty;

        var bytes = new byte[length];
        Marshal.Copy((IntPtr)src, bytes, 0, length);

        switch (codeType)
        {
            case CodeType.E_ANSI://GBK 编码
                return Encoding.Default.GetString(bytes);
            case CodeType.E_UTF_7:
                return Encoding.UTF7.GetString(bytes);
            case CodeType.E_UTF_8:
                return Encoding.UTF8.GetString(bytes);
        }
        // Any CodeType other than the three handled above ends here with an exception.
        throw new Exception("编码转换未实现");
    }

    public static unsafe string ToCSharpString(std.cv * src)
    {
        char* pData = (char*)src;
        // When the uint at byte 20 is 8 or more, the first 4 bytes are read as the address of the
        // characters. Otherwise the characters are read from the struct itself, up to the first
        // zero char.
        if (*(uint*)((byte*)src + 20) >= 8u)
            pData = (char*)(IntPtr)(*(int*)src);

        return new string(pData);
    }

    public static unsafe string ToCSharpString(std.cu* src, CodeType codeType)
    {
        // The length is read from byte 16 rather than found by scanning, so embedded zero bytes
        // are kept.
        uint uiActualLen = *(uint*)((byte*)src + 16);
        if (uiActualLen == 0)
            return string.Empty;

        var bytes = new byte[uiActualLen];
        sbyte * ptr = (sbyte*) src;
        // The same in-place-or-pointer choice as above, but here the threshold is 16.
        if(*(uint*)((byte*)src + 20) >= 16u)
            ptr = (sbyte*)(IntPtr)(*(int*)src);

        Marshal.Copy((IntPtr)ptr, bytes, 0, (int)uiActualLen);
        switch (codeType)
        {
            case CodeType.E_ANSI://GBK 编码
                return Encoding.Default.GetString(bytes);
            case CodeType.E_UTF_7:
                return Encoding.UTF7.GetString(bytes);
            case CodeType.E_UTF_8:
                return Encoding.UTF8.GetString(bytes);
        }
        throw new Exception("编码转换未实现");
    }
}
