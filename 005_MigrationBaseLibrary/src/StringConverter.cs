/*
 * Converts two 24-byte native string layouts into .NET strings; each keeps short text in an inline
 * buffer and longer text behind a pointer at the same offset, and Capacity decides which to read.
 */
using System;
using System.Runtime.InteropServices;

class StringConverter
{
    #region 字符串转换
    public static unsafe String ToCSharpString(NativeWideString* src)
    {
        char* cPtr = (char*)src;
        // Capacity 8 or more means the text lives behind Pointer; below 8 the inline eight-char
        // buffer holds it.
        if (src->Capacity >= 8)
        {
            cPtr = src->Pointer;
        }
        // The String(char*) constructor reads up to the first null character, so Size is not
        // consulted here.
        return new String(cPtr);
    }

    //从本机代码编码转换至托管代码编码
    public static unsafe String ToCSharpString(NativeAnsiString* src, uint codePage)
    {
        int n = (int)src->Size;
        // Returning early on Size 0 avoids touching either buffer.
        if ((uint)n == 0) return "";


        sbyte* ptr = (sbyte*)src;
        // The inline buffer holds 16 bytes; for example Size 5 with Capacity 15 reads inline,
        // while Capacity 16 switches to Pointer.
        if (src->Capacity >= 16)
        {
            ptr = src->Pointer;
        }

        uint size = src->Size;

        int bufferLen = (int)size;
        Byte[] result = new Byte[bufferLen];

        uint i = 0;
        while (i < size)
        {
            result[i] = (byte)ptr[i];
            i++;
        }

        // Code page 0 decodes as ASCII, 65000 as UTF-7 and 65001 as UTF-8; any other value throws
        // a generic Exception.
        switch (codePage)
        {
            case 0:
                return System.Text.Encoding.ASCII.GetString(result);
            case 65000:
                return System.Text.Encoding.UTF7.GetString(result);
            case 65001:
                return System.Text.Encoding.UTF8.GetString(result);
            default:
                throw new Exception("编码转换未实现");
        }
    }

    #endregion
}

/// <summary>
/// Buffer and Pointer share offset 0, with Size at 16 and Capacity at 20.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
internal unsafe struct NativeWideString
{
    [FieldOffset(0)]
    public fixed char Buffer[8];
    [FieldOffset(0)]
    public char* Pointer;
    [FieldOffset(16)]
    public uint Size;
    [FieldOffset(20)]
    public uint Capacity;
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
internal unsafe struct NativeAnsiString
{
    [FieldOffset(0)]
    public fixed sbyte Buffer[16];
    [FieldOffset(0)]
    public sbyte* Pointer;
    [FieldOffset(16)]
    public uint Size;
    [FieldOffset(20)]
    public uint Capacity;
}
