/*
 * Tests saving and querying through InterfaceData. They cover inserts and updates from head
 * controls or grid rows, inserts and updates from literal value strings or ArrayLists, deletes and
 * queries that embed form values in braces, and CacuExpressString with Sql, DefineSql and Cacu
 * nodes. The constructor resets the database and fills the head controls, and the value in Code
 * contains a single quote so that saved text can be checked for its quoting.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Xunit;

namespace AsapExlibData.Tests
{
    public class SaveTests
    {
        private OrderForm form = new OrderForm();

        public SaveTests()
        {
            TestDb.Reset();
            form.ID.Text = "H1";
            // Code holds a single quote, which the saves are expected to store unchanged.
            form.Code.Text = "SO'001";
            form.OrderDate.Text = "2026-03-05";
            form.Kind.FindByValue("U");
            form.IsPaid.Checked = true;
            form.Status.RadioSelectedText = "审核";
            form.Amount.Text = "12.50";
        }

        [Fact]
        public void InsertDataSavesTheHeadControls()
        {
            // With Memo removed from Objects the insert leaves out that column, and CustomerName,
            // which has no text, is expected to be stored as null.
            form.Objects.Remove("OrderHead.Memo");
            form.Data.InsertData("OrderHead");
            DataRow row = TestDb.Query("select * from OrderHead").Rows[0];
            Assert.Equal("SO'001", row["Code"]);
            Assert.Equal(new DateTime(2026, 3, 5), row["OrderDate"]);
            Assert.Equal("U", row["Kind"]);
            Assert.Equal(true, row["IsPaid"]);
            Assert.Equal("审核", row["Status"]);
            Assert.Equal(12.5m, row["Amount"]);
            Assert.Equal(DBNull.Value, row["CustomerName"]);
        }

        [Fact]
        public void InsertDataSavesEveryGridRowButTheNewRow()
        {
            // The second row has a null Qty, which is stored as DBNull. With AllowAddNew on, the
            // empty new row is not inserted, so two rows result, both with OrderID H1 taken from
            // the ID text box.
            form.GridRows(new object[] { 1, "P1", "2", "3.5" }, new object[] { 2, "P2", null, "1" });
            form.Grid.AllowAddNew = true;
            form.Data.InsertData("OrderDetail", "ID,OrderID,ProductID,Qty,Price");
            DataTable rows = TestDb.Query("select * from OrderDetail order by ID");
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("H1", rows.Rows[0]["OrderID"]);
            Assert.Equal(3.5m, rows.Rows[0]["Price"]);
            Assert.Equal(DBNull.Value, rows.Rows[1]["Qty"]);
        }

        [Fact]
        public void AdoTransInsertsLiteralsAndPlainValues()
        {
            // A comma inside a quoted literal does not split it, and an ArrayList value such as
            // O'Brien is stored with its quote.
            form.Data.InsertData("Product", "ID,Name,Unit", "'P1','螺丝, 大',null");
            form.Data.InsertData("Customer", "ID,Name", new ArrayList { "C1", "O'Brien" });
            Assert.Equal("螺丝, 大", TestDb.Query("select Name from Product").Rows[0][0]);
            Assert.Equal("O'Brien", TestDb.Query("select Name from Customer").Rows[0][0]);
        }

        [Fact]
        public void UpdateDataSavesTheHeadByAFormCondition()
        {
            TestDb.Exec("insert into OrderHead (ID, Code, Memo) values ('H1', 'old', 'kept'), ('H2', 'other', null)");
            // Without Memo in Objects the update keeps its stored value, and the condition in
            // braces picks only row H1.
            form.Objects.Remove("OrderHead.Memo");
            form.Data.UpdateData("OrderHead", "ID={OrderHead.ID}");
            Assert.Equal("SO'001", TestDb.Query("select Code from OrderHead where ID='H1'").Rows[0][0]);
            Assert.Equal("kept", TestDb.Query("select Memo from OrderHead where ID='H1'").Rows[0][0]);
            Assert.Equal("other", TestDb.Query("select Code from OrderHead where ID='H2'").Rows[0][0]);
        }

        [Fact]
        public void UpdateDataSavesEachGridRowByItsOwnKey()
        {
            TestDb.Exec("insert into OrderDetail (ID, Qty) values (1, 0), (2, 0), (3, 0)");
            form.GridRows(new object[] { 1, "P1", "2", "1" }, new object[] { 2, "P2", "5", "1" });
            // Each grid row is updated by its own ID; ID 3 has no grid row and keeps Qty 0.
            form.Data.UpdateData("OrderDetail", "ID={OrderDetail.ID}");
            DataTable rows = TestDb.Query("select Qty from OrderDetail order by ID");
            Assert.Equal(new object[] { 2m, 5m, 0m }, new[] { rows.Rows[0][0], rows.Rows[1][0], rows.Rows[2][0] });
        }

        [Fact]
        public void AdoTransUpdatesByLiteralsAndPlainValues()
        {
            TestDb.Exec("insert into OrderHead (ID, Code) values ('H1', 'old'), ('H2', 'other')");
            // The quoted literal 'a,b' stays one value, and the ArrayList carries typed values: a
            // string with a quote, a bool and a DateTime with seconds.
            form.Data.UpdateData("OrderHead", "Code,Memo", "'a,b', null", "ID={OrderHead.ID}");
            Assert.Equal("a,b", TestDb.Query("select Code from OrderHead where ID='H1'").Rows[0][0]);
            form.Data.UpdateData("OrderHead", "Code,IsPaid,OrderDate", new ArrayList { "x'y", true, new DateTime(2026, 1, 2, 3, 4, 5) }, "ID='H2'");
            DataRow row = TestDb.Query("select * from OrderHead where ID='H2'").Rows[0];
            Assert.Equal("x'y", row["Code"]);
            Assert.Equal(true, row["IsPaid"]);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), row["OrderDate"]);
        }

        [Fact]
        public void DeleteDataRemovesTheRecordOfTheForm()
        {
            TestDb.Exec("insert into OrderHead (ID) values ('H1'), ('H2')");
            // The condition takes H1 from the ID text box, so only H2 remains.
            form.Data.DeleteData("OrderHead", "ID={OrderHead.ID}");
            Assert.Equal("H2", TestDb.Query("select ID from OrderHead").Rows[0][0]);
            Assert.Single(TestDb.Query("select ID from OrderHead").Rows.Cast<DataRow>());
        }

        [Fact]
        public void QueryDataUsesFormValuesAndThrowsOnAnSqlError()
        {
            TestDb.Exec("insert into OrderHead (ID, Code) values ('H1', 'SO''001'), ('H2', 'SO002')");
            // {OrderHead.Code} is replaced by the Code text with its quote doubled, which matches
            // the SO'001 stored for H1.
            DataSet ds = form.Data.QueryData("select ID from OrderHead where Code={OrderHead.Code}");
            Assert.Equal("H1", ds.Tables[0].Rows[0][0]);
            // An SQL error is expected to surface as ApplicationException.
            Assert.Throws<ApplicationException>(() => form.Data.QueryData("select * from NoSuchTable"));
        }

        [Fact]
        public void CacuExpressStringRunsSqlDefinedSqlAndCacu()
        {
            TestDb.Exec("insert into OrderDetail (ID, OrderID, Qty, Price) values (1, 'H1', 2, 3), (2, 'H1', 4, 5), (3, 'H9', 1, 1)");
            // OrderTotal sums Qty*Price for H1, 2*3 + 4*5 = 26, with two decimals. HeadCacu gives
            // (12.50 + 0.5) * 2 = 26 with one decimal. NoLines matches no rows and is expected to
            // give 0.00. TaxCacu adds AmountTax 1 to 12.50, giving 13.50.
            TestDb.Exec("insert into System_CacuExpression (CacuName, CacuContent, DecimalDigits) values"
                + " ('OrderTotal', 'select sum(Qty*Price) from OrderDetail where OrderID={OrderHead.ID}', 2),"
                + " ('HeadCacu', '(OrderHead.Amount+0.5)*2', 1), ('LineCacu', 'OrderDetail.Qty*OrderDetail.Price/3', 2),"
                + " ('NoLines', 'select sum(Qty) from OrderDetail where OrderID={OrderHead.Code}', 2), ('TaxCacu', 'OrderHead.Amount+OrderHead.AmountTax', 2)");
            // AmountTax is registered after the form is built and is expected to be found by the
            // TaxCacu expression.
            form.Head<AsapControl.Control.AmbitsTextBox>("AmountTax", "System.Decimal").Text = "1";
            // Head-only expressions are given row -1, and every result comes back in single
            // quotes; the plain Sql node counts the two H1 lines.
            Assert.Equal("'2'", form.Data.CacuExpressString("<Sql>select count(*) from OrderDetail where OrderID={OrderHead.ID}</Sql>", -1));
            Assert.Equal("'26.00'", form.Data.CacuExpressString("<DefineSql>OrderTotal</DefineSql>", -1));
            Assert.Equal("'26.0'", form.Data.CacuExpressString("<Cacu>HeadCacu</Cacu>", -1));
            Assert.Equal("'0.00'", form.Data.CacuExpressString("<DefineSql>NoLines</DefineSql>", -1));
            Assert.Equal("'13.50'", form.Data.CacuExpressString("<Cacu>TaxCacu</Cacu>", -1));
            form.GridRows(new object[] { 1, "P1", "2", "3.5" });
            // LineCacu on the first grid row gives 2 * 3.5 / 3 = 2.333, rounded to 2.33.
            Assert.Equal("'2.33'", form.Data.CacuExpressString("<Cacu>LineCacu</Cacu>", form.Grid.Rows.Fixed));
        }
    }
}
