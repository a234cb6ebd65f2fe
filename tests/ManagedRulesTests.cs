/*
 * Checks rules that run without minutiae extraction: how a minutia stores its direction, and the
 * null checks with their exact messages.
 */
using LFS_NET_WRAPPER;
using System;
using Xunit;

namespace LFS_NET_WRAPPER.Tests
{
    public class ManagedRulesTests
    {
        [Fact]
        public void Direction_KeepsWholeStepsOf11_25Degrees()
        {
            // A double of 100.0 gives 90: 100 / 11.25 = 8.89, and the fraction is dropped, so
            // eight whole steps remain. An int 9 gives nine steps, 101.25 degrees.
            Assert.Equal(90.0, new NW_LFS_MINUTIA(0, 0, 100.0, 0.5, NW_LFS_MINUTIA_TYPES.NW_BIFURCATION).Direction_Degrees);
            Assert.Equal(9 * 11.25, new NW_LFS_MINUTIA(0, 0, 9, 0.5, NW_LFS_MINUTIA_TYPES.NW_RIDGEENDING).Direction_Degrees);
        }

        [Fact]
        public void InputChecks_ThrowWithTheirMessages()
        {
            Exception e = Assert.Throws<Exception>(() => new NW_LFS_get_minutiae(null));
            Assert.Equal("NW_LFS_get_minutiae constructor: parameter inp cannot be null", e.Message);

            // A default input passes the constructor check but has a null Frame, which the last
            // check below relies on.
            NW_LFS_get_minutiae g = new NW_LFS_get_minutiae(new NW_LFS_get_minutiae_InputData());
            e = Assert.Throws<Exception>(() => g.NW_get_minutiae_Input = null);
            Assert.Equal("NW_get_minutiae_Input property: parameter inp cannot be null", e.Message);

            //Frame is null: Throws<Exception> is exact, so a native call (DllNotFoundException or a crash) would fail it
            e = Assert.Throws<Exception>(() => g.minutiae);
            Assert.Equal("NW_LFS_get_minutiae GetMinutiae: input data is null, try setting it again", e.Message);
        }
    }
}
