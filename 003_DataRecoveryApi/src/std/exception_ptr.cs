using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace std
{
    /// <summary>
    /// Eight-byte opaque block handed to native exception-pointer routines; its contents are only
    /// touched through them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct exception_ptr
    {
        /// <summary>
        /// Copies one exception pointer object into another.
        /// </summary>
        /// <param name="destination">The target exception pointer</param>
        /// <param name="source">The source exception pointer</param>
        public static void Assign(exception_ptr* destination, exception_ptr* source)
        {
            // Copies through the native routine instead of a plain struct copy, so the native side
            // manages the held exception.
            Module1.__ExceptionPtrCopy(destination, source);
        }

        /// <summary>
        /// Default destructor for an exception pointer object
        /// </summary>
        public static void Destruct(exception_ptr* target)
        {
            Module1.__ExceptionPtrDestroy(target);
        }
    }
}
