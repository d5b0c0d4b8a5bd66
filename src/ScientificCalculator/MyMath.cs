/*
 * Implements calculator operations that take operands as strings and return results as strings,
 * with "Error" as the value for unparsable input or an invalid domain. Each method parses with
 * Convert under the current culture, computes in double (or int for factorial and combinations),
 * and formats with ToString. Several trig and log methods short-circuit exact inputs to return an
 * exact "0" or "1" instead of rounding noise. Factorial and combinations share CalcFactorial,
 * which returns its product as a string that MyNCR parses back, and degree/radian conversion goes
 * through two private helpers.
 */
using System;

namespace ScientificCalculator
{
    public static class MyMath
    {
        #region +  -  *  /  %
        public static string MyAdd(string a, string b)
        {
            double numberA = 0;
            double numberB = 0;
            try
            {
                numberA = Convert.ToDouble(a);
                numberB = Convert.ToDouble(b);
            }
            catch
            {
                return "Error";
            }
            // Output uses the current culture's number format, e.g. a comma decimal separator
            // where that culture uses one.
            return (numberA + numberB).ToString();
        }

        public static string MySubtract(string a, string b)
        {
            double numberA = 0;
            double numberB = 0;
            try
            {
                numberA = Convert.ToDouble(a);
                numberB = Convert.ToDouble(b);
            }
            catch
            {
                return "Error";
            }
            return (numberA - numberB).ToString();
        }

        public static string MyMultiple(string a, string b)
        {
            double numberA = 0;
            double numberB = 0;
            try
            {
                numberA = Convert.ToDouble(a);
                numberB = Convert.ToDouble(b);
            }
            catch
            {
                return "Error";
            }
            double numberC = 0;
            try
            {
                numberC = numberA * numberB;
            }
            catch(OverflowException)
            {
                return "Error";
            }
            return numberC.ToString();
        }

        public static string MyDivide(string a, string b)
        {
            double numberA = 0;
            double numberB = 0;
            double numberC = 0;
            try
            {
                numberA = Convert.ToDouble(a);
                numberB = Convert.ToDouble(b);
            }
            catch
            {
                return "Error";
            }
            // A zero divisor is rejected up front, so 5 / 0 returns "Error" rather than infinity.
            if (numberB == 0)
            {
                return "Error";
            }
            else
            {
                try
                {
                    numberC = numberA / numberB;
                }
                catch (OverflowException)
                {
                    return "Error";
                }
                return numberC.ToString();
            }
        }

        public static string MyMod(string a, string b)
        {
            double numberA = 0;
            double numberB = 0;
            try
            {
                numberA = Convert.ToDouble(a);
                numberB = Convert.ToDouble(b);
            }
            catch
            {
                return "Error";
            }
            // There is no zero check here: 5 % 0 on doubles yields NaN, which is returned as its
            // text form.
            return (numberA % numberB).ToString();
        }
        #endregion

        #region sin cos tan lan
        public static string MySin(string a, bool isRadian)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(a);
            }
            catch
            {
                return "Error";
            }
            // In degree mode any multiple of 180, including 0 and -360, returns an exact "0". The
            // sine of 180 degrees after conversion is Math.Sin(Math.PI), which prints as about
            // 1.2E-16.
            if (!isRadian && number % 180 == 0)
                return "0";
            else
            {
                double result;
                if (!isRadian)
                    result = Math.Sin(DegreeToRadian(number));
                else
                    result = Math.Sin(number);
                return result.ToString();
            }
        }

        public static string MyArcSin(string a, bool isRadian)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(a);
            }
            catch
            {
                return "Error";
            }
            // Zero returns "0" in both modes, and inputs outside -1..1 reach Math.Asin and give
            // NaN; in degree mode 1 gives 90.
            if (number == 0)
                return "0";
            else
            {
                double result;
                if (isRadian)
                    result = Math.Asin(number);
                else
                    result = RadianToDegree(Math.Asin(number));
                return result.ToString();
            }
        }

        public static string MyCos(string a, bool isRadian)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(a);
            }
            catch
            {
                return "Error";
            }
            // There is no exact-value shortcut: cos of 90 degrees goes through Math.Cos(PI/2) and
            // prints about 6.1E-17 rather than 0.
            double result;
            if (!isRadian)
                result = Math.Cos(DegreeToRadian(number));
            else
                result = Math.Cos(number);

            return result.ToString();
        }

        public static string MyArcCos(string a, bool isRadian)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(a);
            }
            catch
            {
                return "Error";
            }
            // Exactly 1 returns "0" in both modes, since arccos 1 is zero in radians and in
            // degrees.
            if (number == 1)
                return "0";
            else
            {
                double result;
                if (isRadian)
                    result = Math.Acos(number);
                else
                    result = RadianToDegree(Math.Acos(number));
                return result.ToString();
            }
        }

        public static string MyTan(string a, bool isRadian)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(a);
            }
            catch
            {
                return "Error";
            }
            // In degree mode only exactly 180 is short-circuited; other multiples of 180 still go
            // through Math.Tan.
            if (!isRadian && number == 180)
            {
                return "0";
            }
            else
            {
                // 90 degrees reaches Math.Tan(PI/2), which gives a very large finite number rather
                // than an error.
                double result;
                if (!isRadian)
                    result = Math.Tan(DegreeToRadian(number));
                else
                    result = Math.Tan(number);
                return result.ToString();
            }
        }

        public static string MyArcTan(string a, bool isRadian)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(a);
            }
            catch
            {
                return "Error";
            }
            // Zero returns "0" in both modes, and any finite input lands within -90..90 degrees or
            // -PI/2..PI/2 radians.
            if (number == 0)
            {
                return "0";
            }
            else
            {
                double result;
                if (isRadian)
                    result = Math.Atan(number);
                else
                    result = RadianToDegree(Math.Atan(number));
                return result.ToString();
            }
        }

        public static string MyLan(string a)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(a);
                // This computes the natural logarithm. The Math.E test needs an input that parses
                // to exactly that double; a nearby value such as 2.718 goes on to Math.Log.
                if (number == Math.E)
                    return "1";//Ln e=1
                else if (number == 1)
                    return "0";//Ln 1=0
                else if (number <= 0)
                    return "Error";
                return Math.Log(number).ToString();
            }
            catch
            {
                return "Error";
            }
        }
        #endregion

        #region 阶乘 排列组合
        public static string MyFactorial(string a)
        {
            int number = 0;
            try
            {
                // Convert.ToInt32 rejects fractional text such as "3.5" with FormatException and
                // values past int range with OverflowException, and both yield "Error".
                number = Convert.ToInt32(a);
            }
            catch
            {
                return "Error";
            }
            // Zero passes through to CalcFactorial, which returns "1" for it.
            if (number < 0)
                return "Error";
            else
                return CalcFactorial(number);
        }

        public static string MyNCR(string a, string b)//计算排列组合公式【Cmn】
        {
            int a1 = 0, b1 = 0;
            try
            {
                a1 = Convert.ToInt32(a);
                b1 = Convert.ToInt32(b);
            }
            catch
            {
                return "Error";
            }
            // Rejecting b1 < 0 and b1 > a1 also forces a1 ≥ 0 and a1 - b1 ≥ 0, so CalcFactorial
            // only sees non-negative values.
            if (b1 > a1 || b1 < 0)
                return "Error";
            else
            {
                double a_temp = double.Parse(CalcFactorial(a1));
                double b_temp = double.Parse(CalcFactorial(b1));
                double c_temp = double.Parse(CalcFactorial(a1 - b1));
                // For a=5 and b=2 this gives 120 / (2 * 6) = 10, and Math.Round keeps the result
                // integral.
                double result = Math.Round(a_temp / (b_temp * c_temp));
                return result.ToString();
            }
        }
        #endregion

        #region 指数和根式
        public static string MySqrt(string a)//根号
        {
            double temp = 0;
            try
            {
                temp = Convert.ToDouble(a);
                // A negative operand throws to reuse the catch below, so sqrt(-4) returns "Error"
                // rather than NaN.
                if (temp < 0)
                    throw new Exception();
            }
            catch
            {
                return "Error";
            }
            return Math.Sqrt(temp).ToString();
        }
        #endregion

        #region 计算阶乘
        /// <summary>
        /// Requires number ≥ 0: the loop multiplies from number down to 2 and only stops on
        /// reaching 1, e.g. 4 gives 4*3*2 = 24.
        /// </summary>
        private static string CalcFactorial(int number) //计算1到 number之间数的乘积 
        {                                               //CalcFactorial(5)=120
            // The product is accumulated in double, so from 171 upward it overflows to infinity,
            // which is returned as text.
            double result = 1;
            if (number == 0)
                return "1";
            while (number != 1)
            {
                result *= number;
                number--;
            }
            return (result.ToString());
        }
        #endregion

        #region 计算弧度
        private static double DegreeToRadian(double angle)
        {
            // 180 degrees gives Math.PI, and 90 gives PI/2.
            return Math.PI * angle / 180.0;
        }

        private static double RadianToDegree(double angle)
        {
            // This is the inverse of DegreeToRadian: Math.PI / 2 gives 90.
            return (angle * (180.0 / Math.PI));
        }
        #endregion
    }
}
