/*
 * Builds synthetic fingerprint frames and checks extraction against the minutiae placed in them.
 * Each frame has horizontal ridges whose phase is twisted around two points, so each point is a
 * place where a ridge starts or splits. The tests check that a minutia is found near each point,
 * that a flat frame gives none, that setting a new input replaces the old result, and that a depth
 * other than 8 bits fails.
 */
using LFS_NET_WRAPPER;
using System;
using System.Collections.Generic;
using Xunit;

namespace LFS_NET_WRAPPER.Tests
{
    public class ExtractionTests
    {
        //ridges 10 px apart on 320x320 at 500 dpi, with a minutia at each of (x1, y1) and (x2, y2)
        static NW_LFS_get_minutiae_InputData Input(int x1, int y1, int x2, int y2, int amplitude = 100, int bpp = 8)
        {
            NW_LFS_get_minutiae_InputData inp = new NW_LFS_get_minutiae_InputData();
            inp.Width = inp.Height = 320;
            inp.BitsPerPixel = bpp;
            // 19.69 pixels per millimetre is about 500 dpi (500 / 25.4 = 19.685).
            inp.PixelPermm = 19.69;
            inp.Frame = new byte[320 * 320];
            // Phase is 2πy/10 plus the angle around the first point minus the angle around the
            // second. One turn around the first point adds 2π, one extra ridge, so a ridge ends or
            // splits there; the second point has the opposite sign. Values stay within 127 ± 100
            // (27 to 227), so the byte cast never wraps, and amplitude 0 gives a uniform 127.
            for (int y = 0; y < 320; y++)
                for (int x = 0; x < 320; x++)
                    inp.Frame[y * 320 + x] = (byte)(127 + amplitude * Math.Cos(2 * Math.PI * y / 10 + Math.Atan2(y - y1, x - x1) - Math.Atan2(y - y2, x - x2)));
            return inp;
        }

        static bool Near(List<NW_LFS_MINUTIA> l, int x, int y)
        {
            // A match is any minutia within 4 pixels on each axis, a 9 by 9 square.
            return l.Exists(m => Math.Abs(m.x - x) <= 4 && Math.Abs(m.y - y) <= 4);
        }

        [Fact]
        public void Extraction_FindsAMinutiaAtEachPoint()
        {
            List<NW_LFS_MINUTIA> l = new NW_LFS_get_minutiae(Input(100, 160, 220, 160)).minutiae;
            Assert.True(Near(l, 100, 160) && Near(l, 220, 160));
            Assert.All(l, m =>
            {
                Assert.True(m.type == NW_LFS_MINUTIA_TYPES.NW_BIFURCATION || m.type == NW_LFS_MINUTIA_TYPES.NW_RIDGEENDING);
                // The double.Epsilon lower bound excludes zero, so reliability must lie in (0, 1].
                Assert.InRange(m.reliability, double.Epsilon, 1.0);
            });
        }

        [Fact]
        public void Extraction_FrameWithoutRidges_GivesEmptyList()
        {
            Assert.Empty(new NW_LFS_get_minutiae(Input(100, 160, 220, 160, amplitude: 0)).minutiae);
        }

        [Fact]
        public void Extraction_AfterSettingASecondInput_GivesThatFramesMinutiae()
        {
            NW_LFS_get_minutiae g = new NW_LFS_get_minutiae(Input(100, 160, 220, 160));
            Assert.True(Near(g.minutiae, 100, 160));
            // The second frame's points are vertical. The check below that the old points are
            // absent shows the list comes from the new frame.
            g.NW_get_minutiae_Input = Input(160, 100, 160, 220);
            List<NW_LFS_MINUTIA> l = g.minutiae;
            Assert.True(Near(l, 160, 100) && Near(l, 160, 220));
            Assert.False(Near(l, 100, 160) || Near(l, 220, 160));
        }

        [Fact]
        public void Extraction_BitsPerPixelOtherThan8_Fails()
        {
            // The frame is still one byte per pixel, but 16 bits per pixel is requested.
            Exception e = Assert.Throws<Exception>(() => new NW_LFS_get_minutiae(Input(100, 160, 220, 160, bpp: 16)).minutiae);
            Assert.Equal("NW_LFS_get_minutiae GetMinutiae: low level function get_minutiae(...) failed", e.Message);
        }
    }
}
