/*
 * A C1FlexGrid for document detail rows. Each column in Cols is paired with a GridColumn whose
 * ColName equals the column's Name. FillGridData runs PaginationSql, copies one page of rows into
 * columns matched by name, and sets the row count to fit. CalcAllColExpress fills computed columns
 * row by row. CalcAllColsSum then totals the IsSum columns into SumFlexGrid, which must have the
 * same column layout. Both loops stop before the add-new row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using C1.Win.C1FlexGrid;

namespace AsapControl.Control
{
    /// <summary>
    /// 单据表体网格：列属性、排序、分页、计算列与合计
    /// </summary>
    public class AmbitsFlexGrid : C1FlexGrid
    {
        public AmbitsFlexGrid()
        {
            SetFlexGridCol = new List<GridColumn>();
            // One page holds 50 rows unless the caller sets PageSize.
            PageSize = 50;
        }

        /// <summary>
        /// 数据填充完成
        /// </summary>
        public event EventHandler DataCompleted;

        /// <summary>
        /// 网格的列属性，Cols中每列一个
        /// </summary>
        public List<GridColumn> SetFlexGridCol { get; private set; }
        /// <summary>
        /// 排序：&lt;Order&gt;&lt;Field OrderFlag="asc"/&gt;&lt;/Order&gt;
        /// </summary>
        public string OrderListXml { get; set; }
        public bool isFillHelp { get; set; }
        public bool isRunExpress { get; set; }
        public bool isRunSum { get; set; }
        public bool isSelect { get; set; }
        public bool IsPagination { get; set; }
        /// <summary>
        /// 分页查询语句（单引号成对）
        /// </summary>
        public string PaginationSql { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// 网格下方的合计网格，列号与本网格相同
        /// </summary>
        public C1FlexGrid SumFlexGrid { get; set; }

        //数据行的结束行号（不含新增行）
        private int DataRowsEnd
        {
            // This is an exclusive end index. When AllowAddNew is set, the last row is the empty
            // new-row line and is skipped by calculations and totals.
            get { return AllowAddNew ? Rows.Count - 1 : Rows.Count; }
        }

        public GridColumn getGridColumn(string ColName)
        {
            // Returns the first GridColumn with this name, or null if there is none.
            return SetFlexGridCol.Find(col => col.ColName == ColName);
        }

        /// <summary>
        /// 执行分页查询语句，显示第CurrentPage页
        /// </summary>
        public void FillGridData()
        {
            string strMsg;
            // PaginationSql is stored with single quotes doubled, so they are collapsed back
            // before execution.
            DataSet dsRet = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(PaginationSql.Replace("''", "'"), out strMsg);
            if (strMsg != null)
            {
                throw new ApplicationException(strMsg);
            }
            DataTable dtPage = dsRet.Tables[0];
            // Rows before intFirst are skipped. For example, with 120 result rows and PageSize 50:
            // page 2 starts at 50 and shows 50 rows, page 3 shows 20, and page 4 computes -30,
            // which is clamped to 0.
            int intFirst = (CurrentPage - 1) * PageSize;
            int intCount = Math.Max(0, Math.Min(PageSize, dtPage.Rows.Count - intFirst));
            // Shrinking to the fixed rows first drops every old data row before the new count is
            // applied.
            Rows.Count = Rows.Fixed;
            Rows.Count = Rows.Fixed + intCount + (AllowAddNew ? 1 : 0);
            foreach (DataColumn dc in dtPage.Columns)
            {
                for (int c = 0; c < Cols.Count; c++)
                {
                    // A grid column matches a result column by exact name or by the ".Name"
                    // suffix. For example, "DemoOrderLine.Qty" takes the Qty field, and every
                    // matching column is filled.
                    if (Cols[c].Name != dc.ColumnName && !(Cols[c].Name ?? "").EndsWith("." + dc.ColumnName))
                        continue;
                    for (int i = 0; i < intCount; i++)
                    {
                        object objValue = dtPage.Rows[intFirst + i][dc];
                        // Database nulls become null so the cell shows empty.
                        this[Rows.Fixed + i, c] = objValue is DBNull ? null : objValue;
                    }
                }
            }
        }

        /// <summary>
        /// 按列的计算表达式计算每个数据行
        /// </summary>
        public void CalcAllColExpress()
        {
            foreach (GridColumn gridCol in SetFlexGridCol)
            {
                if (string.IsNullOrEmpty(gridCol.CacuExpress))
                    continue;
                for (int i = Rows.Fixed; i < DataRowsEnd; i++)
                {
                    int intRow = i;
                    // Tokens that start with a letter or underscore and continue with word
                    // characters or dots are replaced by cell values. Names that are not grid
                    // columns are left as they are, which makes Compute fail and clears the cell.
                    string strExpress = Regex.Replace(gridCol.CacuExpress, @"[^\W\d][\w.]*", m =>
                    {
                        if (!Cols.Contains(m.Value))
                            return m.Value;
                        // Invariant culture keeps "." as the decimal point the parser expects. An
                        // empty cell counts as 0.
                        string strValue = Convert.ToString(this[intRow, m.Value], CultureInfo.InvariantCulture);
                        return strValue == "" ? "0" : strValue;
                    });
                    try
                    {
                        // The result is rounded to DecLong places and padded. For example, 2.345
                        // with DecLong 2 becomes "2.35".
                        decimal decValue = Express.ExpressCalculate.Compute(strExpress, gridCol.DecLong, 0);
                        this[i, gridCol.ColName] = Express.ExpressCalculate.AddZero(decValue, gridCol.DecLong);
                    }
                    catch (Exception)
                    {
                        // Any parse or arithmetic error, including division by zero, leaves the
                        // computed cell empty.
                        this[i, gridCol.ColName] = null;
                    }
                }
            }
        }

        /// <summary>
        /// 合计列的合计写入合计网格的第一个数据行
        /// </summary>
        public void CalcAllColsSum()
        {
            if (SumFlexGrid == null)
                return;
            // Makes sure one data row exists in the summary grid to receive the totals.
            if (SumFlexGrid.Rows.Count <= SumFlexGrid.Rows.Fixed)
                SumFlexGrid.Rows.Count = SumFlexGrid.Rows.Fixed + 1;
            foreach (GridColumn gridCol in SetFlexGridCol)
            {
                if (!gridCol.IsSum)
                    continue;
                decimal decSum = 0;
                for (int i = Rows.Fixed; i < DataRowsEnd; i++)
                {
                    string strValue = Convert.ToString(this[i, gridCol.ColName], CultureInfo.InvariantCulture);
                    // Cells that are not numbers, including empty ones, are left out of the sum.
                    if (AsapPublic.Globe.IsNumber(strValue))
                        decSum += decimal.Parse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                // This grid's column index is used in SumFlexGrid, so both grids must keep the
                // same column order.
                SumFlexGrid[SumFlexGrid.Rows.Fixed, Cols[gridCol.ColName].Index] = Express.ExpressCalculate.AddZero(decSum, gridCol.DecLong);
            }
        }

        public void ExecDataCompleted()
        {
            // Raises DataCompleted only when a handler is attached.
            if (DataCompleted != null)
                DataCompleted(this, EventArgs.Empty);
        }
    }
}
