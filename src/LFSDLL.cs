/*
 * Declares the native lfs.dll calls that extract minutiae from a raw image buffer and release the
 * native result.
 */
using System;
using System.Runtime.InteropServices;

namespace Lfs_Net_Wrapper_Utilities
{
    public class Lfsdll_NetWrapper
    {
        /// <summary>
        /// Writes the address of the new minutiae set into ominutiae; callers treat a nonzero
        /// return as failure.
        /// </summary>
        [DllImport("lfs.dll")]
        public static extern int get_minutiae(IntPtr ominutiae, IntPtr idata, int iw, int ih, int id, double ppmm);
        [DllImport("lfs.dll", CharSet = CharSet.Ansi)]
        public static extern void free_minutiae(IntPtr minutiae);

    }
}
