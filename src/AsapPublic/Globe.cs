/*
 * Static process-wide state set by the calling program after login: the database connection, user,
 * company, department and accounting period. The class also provides string helpers for slicing,
 * number and boolean checks and date reformatting. The server date and time methods query the
 * database through AdoCn, so AdoCn must be assigned before they are called.
 */
using System;
using System.Data;
using System.Globalization;

namespace AsapPublic
{
    /// <summary>
    /// 系统全局信息：数据库连接、登录信息及公用字符串函数
    /// </summary>
    public class Globe
    {
        /// <summary>
        /// 系统的数据库连接，登录后由调用程序设置
        /// </summary>
        public static DbAccess.AdoConnection AdoCn;

        //登录信息，登录后由调用程序设置
        public static string LoginUserID;
        public static string LoginUserName;
        public static string DbServerName;
        public static string CompanyID;
        public static string CompanyCode;
        public static string CompanyName;
        public static string Sys_DeptID;
        public static string Sys_DeptCode;
        public static string Sys_DeptName;
        public static int AccMonth;
        public static int AccYear;

        /// <summary>
        /// 取出第一个分隔符之前的字符串（没有分隔符时为全部）
        /// </summary>
        /// <param name="Str">源字符串</param>
        /// <param name="Separator">分隔符</param>
        /// <param name="IsDelete">是否从源字符串中删除取出部分及分隔符</param>
        public static string GetFirstStr(ref string Str, string Separator, bool IsDelete)
        {
            // The search is ordinal, so matching is exact and culture-free.
            int intPos = Str.IndexOf(Separator, StringComparison.Ordinal);
            // For example, Str "a,b,c" with "," returns "a" and, with IsDelete, leaves "b,c".
            // Without a separator the whole string is returned and, with IsDelete, Str becomes "".
            // An empty separator is found at 0, so it returns "" and deletes nothing.
            string strFirst = intPos < 0 ? Str : Str.Substring(0, intPos);
            if (IsDelete)
            {
                Str = intPos < 0 ? "" : Str.Substring(intPos + Separator.Length);
            }
            return strFirst;
        }

        /// <summary>
        /// 取出第一个Begin与其后End之间的字符串
        /// </summary>
        /// <param name="Str">源字符串</param>
        /// <param name="Begin">开始标记</param>
        /// <param name="End">结束标记</param>
        /// <param name="IsDelete">是否从源字符串中删除已读部分</param>
        /// <param name="IsClearNotFound">找不到时是否清空源字符串</param>
        public static string GetChildString(ref string Str, string Begin, string End, bool IsDelete, bool IsClearNotFound)
        {
            int intBegin = Str.IndexOf(Begin, StringComparison.Ordinal);
            // End is searched only after Begin. If Begin is missing, or End does not follow it,
            // the call counts as not found.
            int intEnd = intBegin < 0 ? -1 : Str.IndexOf(End, intBegin + Begin.Length, StringComparison.Ordinal);
            if (intEnd < 0)
            {
                if (IsClearNotFound)
                {
                    Str = "";
                }
                return "";
            }
            // For example, "x<a>1</a>y" with "<a>" and "</a>" returns "1" and, with IsDelete,
            // leaves "y". Text before Begin is discarded along with the read part.
            string strChild = Str.Substring(intBegin + Begin.Length, intEnd - intBegin - Begin.Length);
            if (IsDelete)
            {
                Str = Str.Substring(intEnd + End.Length);
            }
            return strChild;
        }

        public static bool IsNumber(string Text)
        {
            decimal decValue;
            // Float style with invariant culture accepts a sign, a "." decimal point, an exponent
            // and surrounding spaces, but not thousands separators. Null gives false.
            return decimal.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out decValue);
        }

        public static bool IsBoolean(string Text)
        {
            bool blnValue;
            // Accepts "true" or "false" in any letter case, but not "1" or "0".
            return bool.TryParse(Text, out blnValue);
        }

        /// <summary>
        /// 把字符串按日期格式输出，不是日期时返回""
        /// </summary>
        /// <param name="DateType">日期格式，空为yyyy-MM-dd</param>
        /// <param name="Text">日期字符串，可为年月日格式</param>
        public static string getDate(string DateType, string Text)
        {
            DateTime dtValue;
            // Year, month and day markers are rewritten as dashes, so a text in Y年M月D日 form parses
            // as Y-M-D with the invariant culture. Null, empty or unparseable text returns "".
            if (string.IsNullOrEmpty(Text)
                || !DateTime.TryParse(Text.Replace("年", "-").Replace("月", "-").Replace("日", ""), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue))
            {
                return "";
            }
            // An empty format falls back to yyyy-MM-dd, matching the AmbitsDateTime default.
            return dtValue.ToString(string.IsNullOrEmpty(DateType) ? "yyyy-MM-dd" : DateType, CultureInfo.InvariantCulture);
        }

        public static string GetServerDate()
        {
            return GetServerNow().ToString("yyyy-MM-dd");
        }

        public static string GetServerDateTime()
        {
            return GetServerNow().ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string GetServerTime()
        {
            return GetServerNow().ToString("HH:mm:ss");
        }

        //数据库服务器的时间
        private static DateTime GetServerNow()
        {
            string strMsg;
            DataSet dsRet = AdoCn.ExecSqlForDataSet("select CURRENT_TIMESTAMP", out strMsg);
            if (strMsg != null)
            {
                throw new ApplicationException(strMsg);
            }
            return Convert.ToDateTime(dsRet.Tables[0].Rows[0][0]);
        }
    }
}
