/*
 * Checks that GetArea over a line crossing zero sums the absolute areas on both sides.
 */
using System;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    public class MathUtilsTests
    {
        [Fact]
        public void AreaOfALineThatCrossesZeroCountsBothSides()
        {
            Assert.Equal("", MathUtils.GetArea(TimeSpan.FromSeconds(10), 2f, -2f, out float fArea));
            // From 2 to -2 over 10 s, the line crosses zero at 5 s: two triangles of 0.5 × 5 × 2 =
            // 5 each give 10.
            Assert.Equal(10f, fArea, 3);
        }
    }
}
