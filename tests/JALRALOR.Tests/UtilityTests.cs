/*
 * Checks the drawing size conversions and the millimetre-to-pixel conversion.
 */
using JALRALOR.StaticClass;
using Xunit;

namespace JALRALOR.Tests
{
    public class UtilityTests
    {
        // 図面サイズ区分 ⇔ 文字表記: 範囲外は A3
        [Fact]
        public void OutOfRangeDrawingSizeFallsBackToA3()
        {
            Assert.Equal("A3", Utility.ConvDrawingSize(9));
            Assert.Equal(1, Utility.ConvDrawingSizeToInt("B5"));
        }

        [Fact]
        public void MillimetresToPixelsAt96Dpi()
        {
            Assert.Equal(96d, Utility.ConvMiliToPix(25.4), 9);
            // At 96 pixels per 25.4 mm, 210 mm is 210 × 96 / 25.4, about 793.7 pixels; both checks
            // allow nine decimal places.
            Assert.Equal(20160 / 25.4, Utility.ConvMiliToPix(210), 9);
        }
    }
}
