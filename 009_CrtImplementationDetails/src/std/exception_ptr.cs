/*
 * Managed view of the native std::exception_ptr. Copying and destroying are forwarded to Module1,
 * which works on the raw memory through pointers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    #region std::exception_ptr

    /// <summary>
    /// Declares no fields but fixes the size at 8 bytes with sequential layout, so the struct's
    /// bytes are only read or written through the Module1 calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct exception_ptr
    {
        /// <summary>
        /// Pointer arguments are passed through unchanged. No null check is made here.
        /// </summary>
        public static unsafe void __ExceptionPtrCopy(exception_ptr* pDestination, exception_ptr* pSource)
        {
            Module1.__ExceptionPtrCopy(pDestination, pSource);
        }

        public static unsafe void __ExceptionPtrDestroy(exception_ptr* pThis)
        {
            Module1.__ExceptionPtrDestroy(pThis);
        }
    }

    #endregion
}
