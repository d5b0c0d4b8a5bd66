/*
 * Checks MyMath's string-in, string-out functions. Results parse back to doubles, while bad input
 * and division by zero come back as the text "Error".
 */
using System;
using Xunit;

namespace ScientificCalculator.Tests
{
    public class MyMathTests
    {
        /// <summary>
        /// double.Parse reads with the current culture.
        /// </summary>
        private static double Number(string text)
        {
            return double.Parse(text);
        }

        [Fact]
        public void Arithmetic()
        {
            Assert.Equal(5, Number(MyMath.MyAdd("2", "3")));
            Assert.Equal(-1, Number(MyMath.MySubtract("2", "3")));
            Assert.Equal("Error", MyMath.MyDivide("2", "0"));
            Assert.Equal("Error", MyMath.MyAdd("2", "x"));
        }

        [Fact]
        public void ScientificFunctions()
        {
            // false is degree mode, true is radian mode, as MainWindow passes _isRadian.
            Assert.Equal(0.5, Number(MyMath.MySin("30", false)), 10);
            // The "R" format writes pi/6 with enough digits to round-trip, so radian mode gets the
            // same double back.
            Assert.Equal(0.5, Number(MyMath.MySin((Math.PI / 6).ToString("R"), true)), 10);
            // In radian mode 180 goes to Math.Sin unchanged, so the expected value is the sine of
            // 180 radians, not zero.
            Assert.Equal(Math.Sin(180), Number(MyMath.MySin("180", true)), 10);
            Assert.Equal(0.5, Number(MyMath.MyCos("60", false)), 10);
            Assert.Equal(0.5, Number(MyMath.MyCos((Math.PI / 3).ToString("R"), true)), 10);
            Assert.Equal(1, Number(MyMath.MyTan("45", false)), 10);
            Assert.Equal(Math.Tan(180), Number(MyMath.MyTan("180", true)), 10);

            Assert.Equal(30, Number(MyMath.MyArcSin("0.5", false)), 10);
            Assert.Equal(Math.PI / 6, Number(MyMath.MyArcSin("0.5", true)), 10);
            // An exact zero comes back as the plain text "0", so it is compared as a string.
            Assert.Equal("0", MyMath.MyArcSin("0", false));
            // An argument outside [-1, 1] yields NaN text rather than "Error".
            Assert.True(double.IsNaN(Number(MyMath.MyArcSin("180", false))));
            Assert.Equal(90, Number(MyMath.MyArcCos("0", false)), 10);
            Assert.Equal(Math.PI / 2, Number(MyMath.MyArcCos("0", true)), 10);
            Assert.Equal("0", MyMath.MyArcCos("1", true));
            Assert.Equal(45, Number(MyMath.MyArcTan("1", false)), 10);
            Assert.Equal(Math.Atan(180), Number(MyMath.MyArcTan("180", true)), 10);
            Assert.Equal("0", MyMath.MyArcTan("0", false));

            // nCr(5, 2) = 5!/(2!·3!) = 120/12 = 10; with r above n the result is "Error".
            Assert.Equal("10", MyMath.MyNCR("5", "2"));
            Assert.Equal("Error", MyMath.MyNCR("2", "5"));
            Assert.Equal("Error", MyMath.MyFactorial("-3"));
            Assert.Equal("Error", MyMath.MySqrt("-4"));
        }
    }
}
