/*
 * Reads a raw 8-bit grayscale frame named on the command line, with its width, height and pixels
 * per millimetre. It passes these to the minutiae extractor and prints the count, then one line
 * per minutia with position, direction in degrees, reliability and type.
 */
using LFS_NET_WRAPPER;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LFS_NET_WRAPPER_Example
{
    class Program
    {
        //usage: FILE WIDTH HEIGHT PPMM, FILE holding a raw 8-bit grayscale frame
        static void Main(string[] args)
        {
            NW_LFS_get_minutiae_InputData input = new NW_LFS_get_minutiae_InputData();
            // The whole file becomes the frame, so it should hold exactly Width times Height bytes
            // with no header.
            input.Frame = File.ReadAllBytes(args[0]);
            input.Width = int.Parse(args[1]);
            input.Height = int.Parse(args[2]);
            input.BitsPerPixel = 8;
            // Invariant culture makes a value like 19.69 parse with a dot in every locale.
            input.PixelPermm = double.Parse(args[3], CultureInfo.InvariantCulture);

            List<NW_LFS_MINUTIA> minutiae = new NW_LFS_get_minutiae(input).minutiae;
            Console.WriteLine(minutiae.Count + " minutiae");
            foreach (NW_LFS_MINUTIA m in minutiae)
            {
                string type = m.type == NW_LFS_MINUTIA_TYPES.NW_BIFURCATION ? "bifurcation" : "ridge ending";
                Console.WriteLine($"{m.x} {m.y} {m.Direction_Degrees} {m.reliability} {type}");
            }
        }
    }
}
