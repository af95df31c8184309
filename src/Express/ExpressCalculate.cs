/*
 * Evaluates arithmetic text by recursive descent: Compute calls ComputeSum, which calls
 * ComputeProduct, which calls ComputeFactor. A position passed by ref is shared through the whole
 * call chain. Each level consumes the highest-precedence part it can, so * and / bind tighter than
 * + and -, and brackets restart at ComputeSum. Results are decimal and rounded once at the end.
 */
using System;
using System.Globalization;

namespace Express
{
    /// <summary>
    /// 四则运算表达式计算：+ - * / 与负号，( ) { } [ ] 均作括号
    /// </summary>
    public static class ExpressCalculate
    {
        /// <summary>
        /// An opening and closing bracket pair up by index, so "(" must close with ")", "{" with
        /// "}" and "[" with "]".
        /// </summary>
        private const string OpenBrackets = "({[";
        private const string CloseBrackets = ")}]";

        /// <summary>
        /// 按小数位数补零
        /// </summary>
        public static string AddZero(decimal Value, int DecLong)
        {
            // Pads or rounds to DecLong places. For example, 7 with 2 gives "7.00".
            return Value.ToString("F" + DecLong, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 计算表达式的值，格式错误时抛出异常
        /// </summary>
        /// <param name="Express">表达式</param>
        /// <param name="DecimalDigits">小数位数</param>
        /// <param name="RoundType">舍入方式，0为四舍五入</param>
        public static decimal Compute(string Express, int DecimalDigits, int RoundType)
        {
            int intPos = 0;
            decimal decValue = ComputeSum(Express, ref intPos);
            // Text left after a complete expression, for example "2 3", is rejected.
            if (NextChar(Express, ref intPos) != '\0')
            {
                throw new FormatException("表达式错误: " + Express);
            }
            // Midpoint values round away from zero. For example, 2.345 at 2 places gives 2.35.
            return Math.Round(decValue, DecimalDigits, MidpointRounding.AwayFromZero);
        }

        //加减
        private static decimal ComputeSum(string Express, ref int Pos)
        {
            decimal decValue = ComputeProduct(Express, ref Pos);
            char chrOp = NextChar(Express, ref Pos);
            // Operators fold left to right, so "10-2-3" gives 5.
            while (chrOp == '+' || chrOp == '-')
            {
                Pos++;
                decimal decRight = ComputeProduct(Express, ref Pos);
                decValue = chrOp == '+' ? decValue + decRight : decValue - decRight;
                chrOp = NextChar(Express, ref Pos);
            }
            return decValue;
        }

        //乘除
        private static decimal ComputeProduct(string Express, ref int Pos)
        {
            decimal decValue = ComputeFactor(Express, ref Pos);
            char chrOp = NextChar(Express, ref Pos);
            while (chrOp == '*' || chrOp == '/')
            {
                Pos++;
                decimal decRight = ComputeFactor(Express, ref Pos);
                // Decimal division by zero throws DivideByZeroException.
                decValue = chrOp == '*' ? decValue * decRight : decValue / decRight;
                chrOp = NextChar(Express, ref Pos);
            }
            return decValue;
        }

        //负号、括号、数字
        private static decimal ComputeFactor(string Express, ref int Pos)
        {
            char chrFirst = NextChar(Express, ref Pos);
            // Unary minus recurses, so "--2" gives 2 and "-(1+2)" gives -3.
            if (chrFirst == '-')
            {
                Pos++;
                return -ComputeFactor(Express, ref Pos);
            }
            int intBracket = OpenBrackets.IndexOf(chrFirst);
            if (intBracket >= 0)
            {
                Pos++;
                decimal decValue = ComputeSum(Express, ref Pos);
                // A missing or mismatched closer, as in "(1+2]", throws FormatException.
                if (NextChar(Express, ref Pos) != CloseBrackets[intBracket])
                {
                    throw new FormatException("括号不匹配: " + Express);
                }
                Pos++;
                return decValue;
            }
            // Only digits and dots are read here. An empty run, such as a letter or the end of the
            // text, or several dots make decimal.Parse throw.
            int intStart = Pos;
            while (Pos < Express.Length && (char.IsDigit(Express[Pos]) || Express[Pos] == '.'))
            {
                Pos++;
            }
            return decimal.Parse(Express.Substring(intStart, Pos - intStart), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }

        //跳过空格，返回下一个字符，结束时为'\0'
        private static char NextChar(string Express, ref int Pos)
        {
            while (Pos < Express.Length && char.IsWhiteSpace(Express[Pos]))
            {
                Pos++;
            }
            // '\0' marks the end of the text for the callers' operator loops.
            return Pos < Express.Length ? Express[Pos] : '\0';
        }
    }
}
