/*
 * Tests system-function lookup, control default values, SQL parameter substitution, expression
 * arithmetic and date parsing against a real database. xUnit makes a new instance for each test,
 * so the constructor runs before every test. It rebuilds the tables through TestDb and fills the
 * AsapPublic.Globe session fields, which the assertions then read back by name through
 * InterfaceData. OrderForm supplies text boxes, a check box and a detail grid whose values
 * ReplacePara and SetDefaultHeadCtrlValue resolve.
 */
using System;
using AsapControl.Control;
using Xunit;

namespace AsapExlibData.Tests
{
    public class SysFunctionTests
    {
        /// <summary>
        /// Every test starts from freshly created tables and the same session values, whatever
        /// earlier tests changed.
        /// </summary>
        public SysFunctionTests()
        {
            TestDb.Reset();
            AsapPublic.Globe.LoginUserID = "U01";
            AsapPublic.Globe.LoginUserName = "张三";
            AsapPublic.Globe.CompanyCode = "C01";
            AsapPublic.Globe.Sys_DeptName = "销售部";
            AsapPublic.Globe.DbServerName = "127.0.0.1";
            AsapPublic.Globe.AccYear = 2026;
            AsapPublic.Globe.AccMonth = 12;
        }

        [Fact]
        public void SessionValuesAreReadByNameInAnyCase()
        {
            Assert.Equal("张三", InterfaceData.GetSysFunction("@Sys_UserName"));
            Assert.Equal("U01", InterfaceData.GetSysFunction("sys_userid"));
            Assert.Equal("C01", InterfaceData.GetSysFunction("@Sys_CompanyCode"));
            Assert.Equal("销售部", InterfaceData.GetSysFunction("@Sys_DeptName"));
            Assert.Equal("127.0.0.1", InterfaceData.GetSysFunction("@Sys_DBServer"));
            // The instance method accepts the name wrapped in square brackets and returns the
            // number as text.
            Assert.Equal("2026", new InterfaceData(null).GetSysFunctionValue("[@Sys_AccYear]"));
            Assert.Equal("12", InterfaceData.GetSysFunction("@Sys_AccMonth"));
            // With true as the second argument, a name that otherwise resolves yields an empty
            // string.
            Assert.Equal("", InterfaceData.GetSysFunction("sys_username", true));
        }

        [Fact]
        public void ServerDateAndTimeComeFromTheDatabaseClock()
        {
            DateTime dtServer = Convert.ToDateTime(TestDb.Query("select now()").Rows[0][0]);
            Assert.Equal(dtServer.ToString("yyyy-MM-dd"), InterfaceData.GetSysFunction("@Sys_ServerDate"));
            DateTime dtRead = DateTime.ParseExact(InterfaceData.GetSysFunction("@Sys_ServerDateTime"), "yyyy-MM-dd HH:mm:ss", null);
            // The value is read after the server query, so it may trail that query by up to five
            // seconds but never precede it.
            Assert.InRange((dtRead - dtServer).TotalSeconds, 0, 5);
            Assert.Matches(@"^\d\d:\d\d:\d\d$", InterfaceData.GetSysFunction("@Sys_ServerTime"));
        }

        [Fact]
        public void MachineValuesAreThisComputers()
        {
            Assert.Equal(Environment.MachineName, InterfaceData.GetSysFunction("@Sys_LocalName"));
            // Only non-null is checked, because the address depends on the host network.
            Assert.NotNull(InterfaceData.GetSysFunction("@Sys_IpAddress"));
        }

        [Fact]
        public void DefaultValueIsPlainTextOrASystemFunction()
        {
            OrderForm form = new OrderForm();
            AmbitsTextBox code = form.Code, customer = form.CustomerName;
            code.DefaultValue = "NEW";
            customer.DefaultValue = "@Sys_UserName";
            code.PkeyValue = "K1";
            // Plain text is copied into Text, while an @Sys_ name is resolved. Setting a default
            // also clears PkeyValue, as the assertion on code shows.
            form.Data.SetDefaultHeadCtrlValue(code);
            form.Data.SetDefaultHeadCtrlValue(customer);
            Assert.Equal("NEW", code.Text);
            Assert.Equal("", code.PkeyValue);
            Assert.Equal("张三", customer.Text);
        }

        [Fact]
        public void ReplaceParaWritesEachParameterByItsDataType()
        {
            OrderForm form = new OrderForm();
            form.Code.Text = "O'1";
            form.Amount.Text = "12.50";
            form.IsPaid.Checked = true;
            // The expected result shows the rules. Text is quoted with its single quotes doubled,
            // and a like operand is wrapped in percent signs. Numbers stay bare, a checked box
            // becomes 1, and an unknown field is left as written.
            string strSql = form.Data.ReplacePara("select * from OrderHead where Code like {OrderHead.Code} and Amount={OrderHead.Amount}"
                + " and IsPaid={OrderHead.IsPaid} and UserID={@Sys_UserID} and Kind={OrderHead.Missing}");
            Assert.Equal("select * from OrderHead where Code like '%O''1%' and Amount=12.50 and IsPaid=1 and UserID='U01'"
                + " and Kind={OrderHead.Missing}", strSql);
            Assert.Equal("Code = 'O''1'", form.Data.ReplacePara("Code = {OrderHead.Code}"));
            // Adds a detail row whose second value, P'1, is what OrderDetail.ProductID resolves
            // to.
            form.GridRows(new object[] { 1, "P'1", "1", "1" });
            Assert.Equal("ProductID = 'P''1'", form.Data.ReplacePara("ProductID = {OrderDetail.ProductID}"));
        }

        [Fact]
        public void ComputeFollowsPrecedenceBracketsAndRounding()
        {
            // Multiplication binds first: 2*3 is 6, then 1+6 is 7.
            Assert.Equal(7m, Express.ExpressCalculate.Compute("1+2*3", 2, 0));
            // Round, curly and square brackets all group: (1+2)*(3+4) is 21, negated to -21.
            Assert.Equal(-21m, Express.ExpressCalculate.Compute("-[(1+2)*{3+4}]", 2, 0));
            // Unary minus binds tightest: -2/-1 is 2, then 4-2 is 2.
            Assert.Equal(2m, Express.ExpressCalculate.Compute("4--2/-1", 2, 0));
            Assert.Equal(0.67m, Express.ExpressCalculate.Compute("2/3", 2, 0));
            // Rounding -1.25 to one place gives -1.3, so the halfway case goes away from zero.
            Assert.Equal(-1.3m, Express.ExpressCalculate.Compute("-1.25", 1, 0));
            Assert.Equal("3.50", Express.ExpressCalculate.AddZero(3.5m, 2));
        }

        [Theory]
        [InlineData("1+")]
        [InlineData("(1+2]")]
        [InlineData("2*Detail.Qty")]
        [InlineData("1 2")]
        public void ComputeThrowsOnAMalformedExpression(string Express)
        {
            // Each input fails for its own reason: a dangling operator, mismatched brackets, a
            // field name, or two numbers with no operator.
            Assert.ThrowsAny<Exception>(() => global::Express.ExpressCalculate.Compute(Express, 2, 0));
        }

        [Fact]
        public void GetDateReadsChineseDatesAndRejectsOthers()
        {
            // An empty format produces yyyy-MM-dd output.
            Assert.Equal("2026-03-05", AsapPublic.Globe.getDate("", "2026年3月5日"));
            Assert.Equal("2026/03/05 10:30", AsapPublic.Globe.getDate("yyyy/MM/dd HH:mm", "2026-03-05 10:30:00"));
            // Text that is not a date returns an empty string rather than throwing.
            Assert.Equal("", AsapPublic.Globe.getDate("yyyy-MM-dd", "明天"));
        }
    }
}
