/*
 * Tests reading, writing and filling the OrderDetail grid of an OrderForm through InterfaceData
 * and FillGrid. They cover direct cell access, fills from SQL or a DataSet, sort order, paging,
 * expressions and totals, list-box selection, and help fills from the Product table. Each test
 * gets a fresh form and a reset database, and addresses rows relative to the grid's first
 * non-fixed row.
 */
using System.Data;
using AsapControl.Control;
using C1.Win.C1FlexGrid;
using Xunit;

namespace AsapExlibData.Tests
{
    public class GridTests
    {
        private OrderForm form = new OrderForm();
        /// <summary>
        /// Index of the first data row below the fixed header rows; Cell and the explicit row
        /// arguments count from it.
        /// </summary>
        private int first;

        public GridTests()
        {
            // xUnit builds a new instance of the class for each test, so every fact starts from a
            // reset database.
            TestDb.Reset();
            first = form.Grid.Rows.Fixed;
        }

        /// <summary>
        /// Reads a cell by a zero-based data row and a field name without its table prefix, e.g.
        /// Cell(1, "Qty") reads row first + 1 of column OrderDetail.Qty.
        /// </summary>
        private object Cell(int Row, string Field)
        {
            return form.Grid[first + Row, "OrderDetail." + Field];
        }

        [Fact]
        public void GridCellsAreWrittenAndReadOnTheCurrentOrAGivenRow()
        {
            form.GridRows(new object[] { 1, "P1", "1", "1" }, new object[] { 2, "P2", "4", "1" });
            // With no current row, the getters are expected to return an empty string and a null
            // column rather than throw.
            form.Grid.Row = -1;
            Assert.Equal("", form.Data.GetGridFieldValue("OrderDetail", "Qty"));
            Assert.Null(form.Data.GetGridColAttribite("OrderDetail", "Qty"));
            form.Grid.Row = first;
            // Qty and Price are two-decimal columns, so 2.346 is expected back as 2.35 and 3 as
            // 3.00; the setters accept either a table and field pair or a dotted name.
            form.Data.SetGridFieldValue("OrderDetail", "Qty", "2.346");
            form.Data.SetGridFieldValue("OrderDetail.Price", "3");
            form.Data.SetFieldValue("OrderDetail.ProductName", "螺丝");
            Assert.Equal("2.35", form.Data.GetGridFieldValue("OrderDetail", "Qty"));
            Assert.Equal("3.00", form.Data.GetGridFieldValue("OrderDetail.Price"));
            Assert.Equal("螺丝", form.Data.GetFieldValue("OrderDetail", "ProductName"));
            // An explicit row argument reads the second data row, whose Qty of 4 was set by
            // GridRows, whatever the current row is.
            Assert.Equal("4", form.Data.GetGridFieldValue("OrderDetail", "Qty", first + 1));
            Assert.Equal("4", form.Data.GetFieldValue("OrderDetail.Qty", first + 1));
            Assert.Same(form.Grid.getGridColumn("OrderDetail.Qty"), form.Data.GetGridColAttribite("OrderDetail", "Qty"));
            Assert.Same(form.Grid.getGridColumn("OrderDetail.Qty"), form.Data.GetIBase("OrderDetail", "Qty"));

            // An empty cell in a bool column is expected to read as False.
            form.Col("Done", "System.Boolean");
            form.Grid.Cols["OrderDetail.Done"].DataType = typeof(bool);
            Assert.Equal("False", form.Data.GetGridFieldValue("OrderDetail", "Done"));
            // Given an empty value, setColValueFormat is expected to leave a decimal cell null but
            // a string cell empty.
            InterfaceData.setColValueFormat(first, "OrderDetail.Qty", "", form.Grid);
            InterfaceData.setColValueFormat(first, "OrderDetail.ProductName", "", form.Grid);
            Assert.Null(Cell(0, "Qty"));
            Assert.Equal("", Cell(0, "ProductName"));
            // The read on the second row is expected to work even after OrderDetail is dropped
            // from the Tables map.
            form.Tables.Remove("OrderDetail");
            Assert.Equal("4", form.Data.GetGridFieldValue("OrderDetail", "Qty", first + 1));
        }

        [Fact]
        public void FillGridSortsByTheOrderListAndAppendsWithoutClearing()
        {
            // The H1 rows have Qty 2 and 5. The order list sorts by Qty descending and then by ID
            // ascending, so ID 2 with Qty 5 comes first.
            TestDb.Exec("insert into OrderDetail (ID, OrderID, ProductID, Qty) values (1, 'H1', 'P1', 2), (2, 'H1', 'P2', 5), (3, 'H2', 'P1', 1)");
            form.Grid.OrderListXml = "<Order><Qty OrderFlag=\"desc\"/><ID OrderFlag=\"asc\"/></Order>";
            new FillGrid("OrderDetail", "select * from OrderDetail where OrderID='H1'", form.Grid);
            Assert.Equal(first + 2, form.Grid.Rows.Count);
            Assert.Equal("2", Cell(0, "ID").ToString());
            Assert.Equal("5.00", Cell(0, "Qty"));
            // The overload taking 1 and false is expected to append the single H2 row after the
            // two H1 rows instead of clearing them, giving three data rows.
            new FillGrid("OrderDetail", "select * from OrderDetail where OrderID='H2'", 1, form.Grid, false);
            Assert.Equal(first + 3, form.Grid.Rows.Count);
            Assert.Equal("1", Cell(1, "ID").ToString());
            Assert.Equal("3", Cell(2, "ID").ToString());
        }

        [Fact]
        public void FillGridFromADataSetFollowsItsRowFilter()
        {
            form.GridRows(new object[] { 9, "P9", "9", "9" });
            DataSet ds = new DataSet();
            ds.Tables.Add().Columns.Add("ID", typeof(int));
            ds.Tables[0].Columns.Add("Qty", typeof(decimal));
            ds.Tables[0].Rows.Add(1, 1m);
            ds.Tables[0].Rows.Add(2, 3m);
            ds.Tables[0].Rows.Add(3, 5m);
            // Only rows with Qty above 2 pass the view filter, so IDs 2 and 3 fill the grid, and
            // the row typed by GridRows is no longer there.
            ds.Tables[0].DefaultView.RowFilter = "Qty > 2";
            new FillGrid("OrderDetail", ds, 1, form.Grid);
            Assert.Equal(first + 2, form.Grid.Rows.Count);
            Assert.Equal(2, Cell(0, "ID"));
            Assert.Equal("5.00", Cell(1, "Qty"));
            // A fill from the DataSet with 0 must leave AllowAddNew as the caller set it.
            form.Grid.AllowAddNew = true;
            new FillGrid("OrderDetail", ds, 0, form.Grid);
            Assert.True(form.Grid.AllowAddNew);
        }

        [Fact]
        public void PagedGridShowsOnePageAtATime()
        {
            // Three of the four rows have ProductID P1; with a page size of 2, page one holds IDs
            // 1 and 3 and page two holds ID 4.
            TestDb.Exec("insert into OrderDetail (ID, ProductID) values (1, 'P1'), (2, 'P2'), (3, 'P1'), (4, 'P1')");
            form.Grid.IsPagination = true;
            form.Grid.PageSize = 2;
            new FillGrid("OrderDetail", "select ID, ProductID from OrderDetail where ProductID='P1'", form.Grid);
            // The stored pagination SQL is expected to have every single quote doubled.
            Assert.Equal("select ID, ProductID from OrderDetail where ProductID=''P1''", form.Grid.PaginationSql);
            Assert.Equal(first + 2, form.Grid.Rows.Count);
            Assert.Equal("3", Cell(1, "ID").ToString());
            // FillGridData is called after CurrentPage is set in order to load the second page.
            form.Grid.CurrentPage = 2;
            form.Grid.FillGridData();
            Assert.Equal(first + 1, form.Grid.Rows.Count);
            Assert.Equal("4", Cell(0, "ID").ToString());
        }

        [Fact]
        public void FillGridCalculatesExpressionsAndTotalsAndKeepsTheNewRow()
        {
            // Amount is Qty*Price: 2*3.5 gives 7.00, 4*1 gives 4.00, and the null Qty of row 3 is
            // expected to give 0.00. The sums are 11.00 for Amount and 6.00 for Qty.
            TestDb.Exec("insert into OrderDetail (ID, Qty, Price) values (1, 2, 3.5), (2, 4, 1), (3, null, 2)");
            GridColumn amount = form.Grid.getGridColumn("OrderDetail.Amount");
            amount.CacuExpress = "OrderDetail.Qty*OrderDetail.Price";
            amount.IsSum = true;
            form.Grid.getGridColumn("OrderDetail.Qty").IsSum = true;
            // The totals grid gets as many columns as the main grid because sums are read back by
            // the same column index.
            form.Grid.SumFlexGrid = new C1FlexGrid();
            form.Grid.SumFlexGrid.Cols.Count = form.Grid.Cols.Count;
            form.Grid.isRunExpress = true;
            form.Grid.isRunSum = true;
            // With AllowAddNew on, an empty new row is kept after the three data rows, which makes
            // the count first + 4 and leaves its Amount null.
            form.Grid.AllowAddNew = true;
            int completed = 0;
            // DataCompleted is expected to fire exactly once per fill.
            form.Grid.DataCompleted += delegate { completed++; };
            new FillGrid("OrderDetail", "select * from OrderDetail order by ID", form.Grid);
            Assert.Equal(new object[] { "7.00", "4.00", "0.00" }, new[] { Cell(0, "Amount"), Cell(1, "Amount"), Cell(2, "Amount") });
            Assert.True(form.Grid.AllowAddNew);
            Assert.Equal(first + 4, form.Grid.Rows.Count);
            Assert.Null(Cell(3, "Amount"));
            int sumRow = form.Grid.SumFlexGrid.Rows.Fixed;
            Assert.Equal("11.00", form.Grid.SumFlexGrid[sumRow, form.Grid.Cols["OrderDetail.Amount"].Index]);
            Assert.Equal("6.00", form.Grid.SumFlexGrid[sumRow, form.Grid.Cols["OrderDetail.Qty"].Index]);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void ListBoxGridSelectsTheFirstOrEveryRow()
        {
            TestDb.Exec("insert into OrderDetail (ID) values (1), (2), (3)");
            // In ListBox mode a fill selects only the first row; with isSelect set, the selection
            // is expected to extend to the last of the three rows.
            form.Grid.SelectionMode = SelectionModeEnum.ListBox;
            new FillGrid("OrderDetail", "select * from OrderDetail", form.Grid);
            Assert.Equal(first, form.Grid.Row);
            Assert.Equal(first, form.Grid.RowSel);
            form.Grid.isSelect = true;
            new FillGrid("OrderDetail", "select * from OrderDetail", form.Grid);
            Assert.Equal(first + 2, form.Grid.RowSel);
        }

        /// <summary>
        /// Sets up Product rows and a help fill on ProductID. Name is copied into ProductName,
        /// while Unit is marked NotJoinFill and is only copied when a help fill is asked to include
        /// such items.
        /// </summary>
        private void ProductHelp()
        {
            TestDb.Exec("insert into Product values ('P1', '螺丝', '个'), ('P2', '垫片', '片')");
            GridColumn product = form.Grid.getGridColumn("OrderDetail.ProductID");
            product.HelpFill = "<HelpFill><Item><RefField>Product.Name</RefField><FormField>OrderDetail.ProductName</FormField></Item>"
                + "<Item><RefField NotJoinFill=\"True\">Product.Unit</RefField><FormField>OrderDetail.Unit</FormField></Item></HelpFill>";
            product.FKTable = "Product";
            product.JoinField = "Product.ID=OrderDetail.ProductID";
            form.Grid.isFillHelp = true;
        }

        [Fact]
        public void FillHelpFillsEveryRowFromTheHelpTable()
        {
            ProductHelp();
            TestDb.Exec("insert into OrderDetail (ID, ProductID) values (1, 'P1'), (2, 'P2'), (3, 'P1'), (4, 'P9')");
            new FillGrid("OrderDetail", "select * from OrderDetail order by ID", form.Grid);
            // P9 has no Product row, so its ProductName comes back empty, and Unit stays empty
            // because it is marked NotJoinFill.
            Assert.Equal("螺丝|垫片|螺丝|", string.Join("|", Cell(0, "ProductName"), Cell(1, "ProductName"), Cell(2, "ProductName"), Cell(3, "ProductName")));
            Assert.Equal("", Cell(0, "Unit").ToString());
        }

        [Fact]
        public void HelpFillGridFillsOneRow()
        {
            ProductHelp();
            form.GridRows(new object[] { 1, "P1", "1", "1" }, new object[] { 2, "P2", "1", "1" });
            FillGrid fill = new FillGrid(form.Grid);
            // The help query is built from JoinField using the ProductID of the given row, here
            // P2.
            Assert.Equal("select * from Product where Product.ID='P2'", fill.GetHelpFillSQLString(form.Grid.getGridColumn("OrderDetail.ProductID"), form.Grid, first + 1));
            // Only the given row is filled; the first row's ProductName stays null.
            fill.HelpFillGrid(first + 1);
            Assert.Equal("垫片", Cell(1, "ProductName"));
            Assert.Null(Cell(1, "Unit"));
            Assert.Null(Cell(0, "ProductName"));
            // Passing false also fills the NotJoinFill item, so Unit receives the product's unit.
            fill.HelpFillGrid(first + 1, false);
            Assert.Equal("片", Cell(1, "Unit"));
        }
    }
}
