/*
 * Exposes read-only static properties that interface designers can use as field-value functions.
 * Each one returns a single piece of session or environment information: server date and time
 * strings, the login user, company and department values, the accounting year and month, the
 * database server name, the local machine name and a local IP address. Almost every getter
 * forwards to AsapPublic.Globe each time it is read, and nothing is cached here. The machine name
 * and the IP address are read on each access from the local machine through the .NET Environment
 * and Dns classes. Apart from the two accounting properties, which are int, every property returns
 * a string.
 */
using System;

namespace AsapExlibData
{
   /// <summary>
    /// 系统接口数据字段值函数-系统发展过程中，不断添加一些系统函数供系统的界面设计人员使用
   /// </summary>
    public class SysFunction
    {

        /// <summary>
        /// 1.得到服务器日期:yyyy-MM-dd */
        /// </summary>
        public static string Sys_ServerDate
        {
            // Each access calls into AsapPublic.Globe again, so two reads may return different
            // dates.
            get { return AsapPublic.Globe.GetServerDate(); }
        }

        /// <summary>
        /// 2.得到服务器日期时间:yyyy-MM-dd HH:mm:ss */
        /// </summary>
        public static string Sys_ServerDateTime
        {
            get { return AsapPublic.Globe.GetServerDateTime(); }
        }

        /// <summary>
        /// 3.得到服务器日期时间:HH:mm:ss */
        /// </summary>
        public static string Sys_ServerTime
        {
            get { return AsapPublic.Globe.GetServerTime(); }
        }

        /// <summary>
        /// 4.得到操作员ID */
        /// </summary>
        public static string Sys_UserID
        {
            get { return AsapPublic.Globe.LoginUserID; }
        }

        /// <summary>
        /// ** 5.取得操作员 **
        /// </summary>
        public static string Sys_UserName
        {
            get { return AsapPublic.Globe.LoginUserName; }
        }

        /// <summary>
        /// ** 6.取得终端位置 **
        /// </summary>
        public static string Sys_DBServer
        {
            // The value comes from the database server name held in AsapPublic.Globe.
            get { return AsapPublic.Globe.DbServerName; }
        }

        /// <summary>
        /// ** 7.取得当前操作员计算机名    **
        /// </summary>
        public static string Sys_LocalName
        {
            // This is the local computer's name, not the server's.
            get { return System.Environment.MachineName; }
        }

        /// <summary>
        /// ** 8.取得当前地点ip    **
        /// </summary>
        public static string Sys_IpAddress
        {
            get {
                 String IP = string.Empty;
                 string hostName = string.Empty;
                try
                {
                    hostName = System.Net.Dns.GetHostName();//机器名   
                    System.Net.IPAddress[] addresslist = System.Net.Dns.GetHostEntry(hostName).AddressList;//主机地址     
                    // The first IPv4 address is preferred; if there is none, the first address of
                    // any family, such as IPv6, is used instead.
                    IP = (Array.Find(addresslist, a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? addresslist[0]).ToString();
                    return IP;
                }
                catch (Exception)
                {
                    // Any failure, including a DNS error or an empty address list that makes
                    // addresslist[0] throw, returns an empty string instead of an error.
                    return "";
                }
            }
        }

        /// <summary>
        /// ** 9.取得公司内码信息    **
        /// </summary>
        public static string Sys_CompanyID
        {
            get { return AsapPublic.Globe.CompanyID; }
        }

        /// <summary>
        /// ** 10.取得公司编号信息    **
        /// </summary>
        public static string Sys_CompanyCode
        {
            get { return AsapPublic.Globe.CompanyCode; }
        }

        /// <summary>
        /// ** 11.取得公司名称    **
        /// </summary>
        public static string Sys_CompanyName
        {
            get { return AsapPublic.Globe.CompanyName; }
        }

        /// <summary>
        /// ** 12.取得操作员的部门内码    **
        /// </summary>
        public static string Sys_DeptID
        {
            get { return AsapPublic.Globe.Sys_DeptID; }
        }

        /// <summary>
        /// ** 13.取得操作员的部门编号    **
        /// </summary>
        public static string Sys_DeptCode
        {
            get { return AsapPublic.Globe.Sys_DeptCode; }
        }

        /// <summary>
        /// ** 14.取得操作员的部门名称    **
        /// </summary>
        public static string Sys_DeptName
        {
            get { return AsapPublic.Globe.Sys_DeptName; }
        }

        /// <summary>
        /// ** 17.取得当前会计月    **
        /// </summary>
        public static int Sys_AccMonth
        {
            // Returned as an int, not as a string like most properties here.
            get {return AsapPublic.Globe.AccMonth; }
        }

        /// <summary>
        /// ** 18.取得当前会计年    **
        /// </summary>
        public static int Sys_AccYear
        {
            // Also an int, read from AsapPublic.Globe on every access.
            get { return AsapPublic.Globe.AccYear; }
        }

    }
}
