using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Lfs_Net_Wrapper_Utilities
{
    /// <summary>
    /// Field order and Pack = 1 must match the native layout exactly, because adding or reordering
    /// a field shifts every later offset read by PtrToStructure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MINUTIA
    {
        public int x;             /* byte x minutia coordinate (horizontal, left to right) */
        public int y;             /* byte y minutia coordinate (vertical, top to bottom) */
                                  /* The following direction convention	*/
                                  /*   is based on the image coordinate system  */
                                  /*   which is increasing in x left to right */ 
                                  /*   and in y from top to bottom */
                                  /*             4  8  12                     */
                                  /*             3  7  11                     */
                                  /*             2  6  10                     */
                                  /*             1  5  9                      */
                                  /*             0 15  14                     */
                                  /*            31 17  13                     */
                                  /*            30 19  21                     */
                                  /*            29 23  20     (y increases   */
                                  /*            28 25  27     down the       */
                                  /*            26 24  22     page)          */
        public int ex;            /* x ending point of a directed line segment */
        public int ey;            /* y ending point of a directed line segment */
        public int direction;     /* direction of minutia: 0 <= direction < ndirs */
        /// <summary>
        /// With Pack = 1 there is no padding before this double, so it sits at offset 20 after five
        /// 4-byte ints.
        /// </summary>
        public double reliability;   /* In the range: MIN_RELIABILITY <= r <= MAX_RELIABILITY */
        public int type;          /* type of minutia */
        public int appearing;     /* appearing or disappearing */
        public int feature_id;    /* identity in neighboring features list */
        /// <summary>
        /// These pointers refer to native memory that free_minutiae releases, so they cannot be
        /// dereferenced after that call.
        /// </summary>
        public IntPtr nbrs;       /* Pointer to list of neighbors */
        public IntPtr ridge_counts; /* list of values corresponding to    */
                                  /* number of ridges crossed between   */
                                  /* nbrs[i] and this minutia           */
        public int num_nbrs;      /* number of neighbors */
    }

    /// <summary>
    /// alloc and num are counts, and only the first num entries behind list are read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MINUTIAE
    {
        public int alloc;
        public int num;
        public IntPtr list;
    }
}
