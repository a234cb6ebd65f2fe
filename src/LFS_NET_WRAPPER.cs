using Lfs_Net_Wrapper_Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LFS_NET_WRAPPER
{
    public class NW_LFS_MINUTIA_TYPES
    {
        public NW_LFS_MINUTIA_TYPES() { }
        public static int NW_BIFURCATION = 0;
        public static int NW_RIDGEENDING = 1;
    }

    public class NW_LFS_MINUTIA
    {
        //the private storage
        private int x_coord;
        private int y_coord;
        private int dir;     //dir is counted in steps of 11.25 degrees
        private double rel;
        private int min_type;

        public NW_LFS_MINUTIA(int xin, int yin, double angle, double quality, int mintype)
        {
            x = xin;
            y = yin;
            Direction_Degrees = angle;
            reliability = quality;
            type = mintype;
        }


        /// <summary>
        /// An int argument selects this overload and is stored as a raw step count, while a double
        /// selects the degrees one.
        /// </summary>
        public NW_LFS_MINUTIA(int xin, int yin, int IntDirection, double quality, int mintype)
        {
            x = xin;
            y = yin;
            dir = IntDirection;
            reliability = quality;
            type = mintype;
        }


        public int x
        {
            get { return x_coord; }
            set { x_coord = value; }
        }

        public int y
        {
            get { return y_coord; }
            set { y_coord = value; }
        }

        public double Direction_Degrees
        {
            get
            {
                // dir stores whole 11.25-degree steps, so a direction index of 4 reads back as 45
                // degrees.
                return dir * 11.25;
            }

            set
            {
                // The cast truncates toward zero, so setting 20 degrees stores step 1 and reads
                // back 11.25; -20 stores -1.
                dir = (int)(value / 11.25);
            }
        }

        public double reliability
        {
            get { return rel; }
            set { rel = value; }
        }

        public int type
        {
            get { return min_type; }
            set { min_type = value; }
        }

    }
    public class NW_LFS_get_minutiae_InputData
    {
        public byte[] Frame = null;
        public int Width;
        public int Height;
        public int BitsPerPixel;
        public double PixelPermm;
        public NW_LFS_get_minutiae_InputData() { }

    }
    public class NW_LFS_get_minutiae
    {
        //member data
        NW_LFS_get_minutiae_InputData data;

        //constructor
        public NW_LFS_get_minutiae(NW_LFS_get_minutiae_InputData inp)
        {
            if (inp == null)
            {
                throw new Exception("NW_LFS_get_minutiae constructor: parameter inp cannot be null");
            }
            data = inp;
        }

        /// <summary>
        /// Each read runs the native extraction again and returns a new list.
        /// </summary>
        public List<NW_LFS_MINUTIA> minutiae
        {
            get
            {
                List<NW_LFS_MINUTIA> l;

                //If the input data is null or the content is null, calling the low level will crash
                if (data == null || data.Frame == null)
                {
                    throw new Exception("NW_LFS_get_minutiae GetMinutiae: input data is null, try setting it again");
                }

                //write input frame data to unmanaged memory
                IntPtr inbuff = Marshal.AllocHGlobal(data.Frame.Length);
                if (inbuff == IntPtr.Zero)
                {
                    throw new Exception("NW_LFS_get_minutiae GetMinutiae: not enough memory");
                }
                Marshal.Copy(data.Frame, 0, inbuff, data.Frame.Length);

                //The low level function expects a pointer to a MINUTIAE pointer, when succeed it will return MINUTIAE in allocated memory, and this pointer will point to it 
                IntPtr ominutiae_ptr = Marshal.AllocHGlobal(IntPtr.Size); 

                //call the low level function
                int res = Lfsdll_NetWrapper.get_minutiae(ominutiae_ptr, inbuff, data.Width, data.Height, data.BitsPerPixel, data.PixelPermm);
                
                //Immediately after the low level function call, free the unmanaged input memory
                Marshal.FreeHGlobal(inbuff);
                
                //check return status
                IntPtr ominutiae = Marshal.ReadIntPtr(ominutiae_ptr); //get the pointer to the output MINUTIAE structure
                Marshal.FreeHGlobal(ominutiae_ptr);
                // A zero result with a null pointer still counts as failure, and any non-null
                // output is released before throwing.
                if (res != 0 || ominutiae == IntPtr.Zero)
                {
                    if (ominutiae != IntPtr.Zero)
                        Lfsdll_NetWrapper.free_minutiae(ominutiae);

                    throw new Exception("NW_LFS_get_minutiae GetMinutiae: low level function get_minutiae(...) failed");
                }


                //if we reach here it means things went well. Convert the output MINUTIAE structure to a managed one, then build the output
                MINUTIAE minus = (MINUTIAE)Marshal.PtrToStructure(ominutiae, typeof(MINUTIAE));

                l = new List<NW_LFS_MINUTIA>();
                if (l == null)
                {
                    Lfsdll_NetWrapper.free_minutiae(ominutiae); //free unmanaged data that is no longer needed
                    throw new Exception("NW_LFS_get_minutiae GetMinutiae: not enough memory");
                }

                // When num is 0 the result is an empty list.
                for (int i = 0; i < minus.num; i++)
                {
                    // list is an array of pointers to MINUTIA records, so entry i sits at offset i
                    // * IntPtr.Size.
                    IntPtr mptr = Marshal.ReadIntPtr(minus.list, i * IntPtr.Size);
                    MINUTIA mn = (MINUTIA)Marshal.PtrToStructure(mptr, typeof(MINUTIA));

                    // The int overload keeps the native direction index unchanged as the step
                    // count.
                    NW_LFS_MINUTIA newone = new NW_LFS_MINUTIA(mn.x, mn.y, mn.direction, mn.reliability, mn.type);
                    if(newone == null)
                    {
                        Lfsdll_NetWrapper.free_minutiae(ominutiae); //free unmanaged data that is no longer needed
                        throw new Exception("NW_LFS_get_minutiae GetMinutiae: not enough memory");
                    }
                    l.Add(newone);
                }

                // The MINUTIA values were copied into managed objects, so the native block can be
                // released before returning.
                Lfsdll_NetWrapper.free_minutiae(ominutiae); //free unmanaged data that is no longer needed
                
                return l; //return managed data
            }
        }

        public NW_LFS_get_minutiae_InputData NW_get_minutiae_Input
        {
            set
            {
                if (value == null)
                {
                    throw new Exception("NW_get_minutiae_Input property: parameter inp cannot be null");
                }
                // The next read of minutiae uses this input.
                data = value;
            }
        }

    }
}
