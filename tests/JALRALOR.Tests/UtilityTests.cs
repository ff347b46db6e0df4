using JALRALOR.StaticClass;
using Xunit;

namespace JALRALOR.Tests
{
    public class UtilityTests
    {
        // 図面サイズ区分 ⇔ 文字表記、範囲外は A3
        [Fact]
        public void DrawingSizeCodeAndTextConvertBothWays()
        {
            string[] names = { "A4", "A3", "A2", "A1" };
            for (int i = 0; i < names.Length; i++)
            {
                Assert.Equal(names[i], Utility.ConvDrawingSize(i));
                Assert.Equal(i, Utility.ConvDrawingSizeToInt(names[i]));
            }
            Assert.Equal("A3", Utility.ConvDrawingSize(9));
            Assert.Equal(1, Utility.ConvDrawingSizeToInt("B5"));
        }

        // MainWindow と同じく 0-2 文字目と 6-8 文字目を数値として読む
        [Theory]
        [InlineData(0, 210, 297)]
        [InlineData(1, 297, 420)]
        [InlineData(2, 420, 594)]
        [InlineData(3, 594, 841)]
        [InlineData(-1, 297, 420)]
        public void SizeDetailParsesAsMainWindowReadsIt(int iSize, int iShort, int iLong)
        {
            string str = Utility.ConvDrawSizeDetail(iSize);
            Assert.Equal(iShort, int.Parse(str.Substring(0, 3)));
            Assert.Equal(iLong, int.Parse(str.Substring(6, 3)));
        }

        [Fact]
        public void MillimetresToPixelsAt96Dpi()
        {
            Assert.Equal(96d, Utility.ConvMiliToPix(25.4), 9);
            Assert.Equal(20160 / 25.4, Utility.ConvMiliToPix(210), 9);
        }
    }
}
