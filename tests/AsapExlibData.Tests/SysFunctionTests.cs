using System;
using Xunit;

namespace AsapExlibData.Tests
{
    public class SysFunctionTests
    {
        public SysFunctionTests()
        {
            TestDb.Reset();
        }

        [Fact]
        public void SystemValuesComeFromTheSessionAndTheServerClock()
        {
            AsapPublic.Globe.LoginUserName = "张三";
            Assert.Equal("张三", InterfaceData.GetSysFunction("@Sys_UserName"));
            string strNow = Convert.ToString(TestDb.Query("select date_format(now(), '%Y-%m-%d')").Rows[0][0]);
            Assert.Equal(strNow, InterfaceData.GetSysFunction("@Sys_ServerDate"));
        }
    }
}
