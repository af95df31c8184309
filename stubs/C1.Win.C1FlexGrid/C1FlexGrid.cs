// ComponentOne C1FlexGrid 的替代品（stand-in）：ComponentOne 为收费控件，包仓库中没有。
// 只根据本仓库调用到的成员编写，不是厂商的代码：控件保存单元格的值，并画成一张简单的表格
// （固定行为表头，显示列名；当前行加底色）。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Stores each cell value in its row's dictionary keyed by column and paints the rows as a
    /// plain table, with fixed rows showing column names and the current row shaded; the Rows.Count
    /// and Cols.Count setters add or trim rows and columns.
    /// </summary>
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }

    public enum AllowResizingEnum { None, Columns, Rows, Both }

    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }

    /// <summary>
    /// 网格控件：Rows 与 Cols 保存行列，单元格按行号与列名（或列号）存取
    /// </summary>
    public class C1FlexGrid : Control
    {
        private const int ColWidth = 100;
        private int row = -1;
        private int rowSel = -1;
        private bool allowAddNew;

        public C1FlexGrid()
        {
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
            AllowEditing = true;
            DoubleBuffered = true;
        }

        public RowCollection Rows { get; private set; }
        public ColumnCollection Cols { get; private set; }
        /// <summary>
        /// This is only stored: the stub has no cell editor, whereas C1FlexGrid lets the user type
        /// into cells when this is true.
        /// </summary>
        public bool AllowEditing { get; set; }
        /// <summary>
        /// These three settings are never read in this stub, so clicking a header does not sort and
        /// dragging a border does not resize, unlike C1FlexGrid.
        /// </summary>
        public AllowSortingEnum AllowSorting { get; set; }
        public AllowResizingEnum AllowResizing { get; set; }
        public SelectionModeEnum SelectionMode { get; set; }

        /// <summary>
        /// 当前行，-1 为无
        /// </summary>
        public int Row
        {
            get { return row; }
            set { row = value; rowSel = value; Invalidate(); }
        }

        /// <summary>
        /// 选择范围的另一端
        /// </summary>
        public int RowSel
        {
            get { return rowSel; }
            set { rowSel = value; Invalidate(); }
        }

        /// <summary>
        /// 为 true 时在数据行之后显示一个空的新增行（计入 Rows.Count）
        /// </summary>
        public bool AllowAddNew
        {
            get { return allowAddNew; }
            set
            {
                if (value == allowAddNew)
                    return;
                allowAddNew = value;
                Rows.Count += value ? 1 : -1;
            }
        }

        public object this[int rowIndex, string colName]
        {
            get { return this[rowIndex, GetColIndex(colName)]; }
            set { this[rowIndex, GetColIndex(colName)] = value; }
        }

        public object this[int rowIndex, int colIndex]
        {
            get
            {
                object value;
                Rows[rowIndex].Data.TryGetValue(Cols[colIndex], out value);
                return value;
            }
            set
            {
                Rows[rowIndex].Data[Cols[colIndex]] = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 行高固定为一行文字，无需调整
        /// </summary>
        public void AutoSizeRows()
        {
        }

        private int GetColIndex(string colName)
        {
            Column col = Cols[colName];
            if (col == null)
                throw new ArgumentException("列不存在: " + colName);
            return col.Index;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int rowHeight = Font.Height + 4;
            // There is no scrolling: rows below the control's height are not drawn and columns
            // past its width are cut off, while C1FlexGrid shows scroll bars.
            for (int r = 0; r < Rows.Count && r * rowHeight < Height; r++)
            {
                int x = 0;
                Rectangle line = new Rectangle(0, r * rowHeight, Width, rowHeight);
                if (r < Rows.Fixed)
                    e.Graphics.FillRectangle(SystemBrushes.Control, line);
                else if (r == row)
                    e.Graphics.FillRectangle(Brushes.LightSteelBlue, line);
                foreach (Column col in Cols.List)
                {
                    if (!col.Visible)
                        continue;
                    Rectangle cell = new Rectangle(x, r * rowHeight, ColWidth, rowHeight);
                    string text = r < Rows.Fixed ? col.Name : Convert.ToString(this[r, col.Index]);
                    TextRenderer.DrawText(e.Graphics, text, Font, cell, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    e.Graphics.DrawRectangle(Pens.Gray, cell);
                    x += ColWidth;
                }
            }
        }
    }

    /// <summary>
    /// 行集合：Count 可读写，Fixed 为固定（表头）行数
    /// </summary>
    public class RowCollection : IEnumerable
    {
        private C1FlexGrid grid;
        private List<Row> list = new List<Row>();

        internal RowCollection(C1FlexGrid owner)
        {
            grid = owner;
            Fixed = 1;
            Count = 1;
        }

        public int Fixed { get; set; }

        public int Count
        {
            get { return list.Count; }
            set
            {
                //有新增行时至少保留新增行
                if (grid.AllowAddNew && value <= Fixed)
                    value = Fixed + 1;
                while (list.Count > value)
                    list.RemoveAt(list.Count - 1);
                while (list.Count < value)
                    list.Add(new Row(grid, list.Count));
                //新增行总是空行
                if (grid.AllowAddNew && list.Count > Fixed)
                    list[list.Count - 1].Data.Clear();
                //有数据行时光标至少在第一个数据行，没有时为-1
                if (grid.Row >= list.Count || (grid.Row < Fixed && list.Count > Fixed))
                    grid.Row = list.Count > Fixed ? Math.Min(Math.Max(grid.Row, Fixed), list.Count - 1) : -1;
                if (grid.RowSel >= list.Count)
                    grid.RowSel = grid.Row;
                grid.Invalidate();
            }
        }

        public Row this[int index]
        {
            get { return list[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    /// <summary>
    /// 网格的一行
    /// </summary>
    public class Row
    {
        private C1FlexGrid grid;
        internal Dictionary<Column, object> Data = new Dictionary<Column, object>();

        internal Row(C1FlexGrid owner, int index)
        {
            grid = owner;
            Index = index;
        }

        public int Index { get; private set; }

        public object this[string colName]
        {
            get { return grid[Index, colName]; }
            set { grid[Index, colName] = value; }
        }
    }

    /// <summary>
    /// 列集合：按列名或列号取列
    /// </summary>
    public class ColumnCollection
    {
        private C1FlexGrid grid;
        internal List<Column> List = new List<Column>();

        internal ColumnCollection(C1FlexGrid owner)
        {
            grid = owner;
        }

        public int Count
        {
            get { return List.Count; }
            set
            {
                while (List.Count > value)
                    List.RemoveAt(List.Count - 1);
                while (List.Count < value)
                    List.Add(new Column(List.Count));
                grid.Invalidate();
            }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        /// <summary>
        /// 按列名取列，没有时为 null
        /// </summary>
        public Column this[string name]
        {
            get { return List.Find(delegate(Column col) { return col.Name == name; }); }
        }

        public Column this[int index]
        {
            get { return List[index]; }
        }
    }

    /// <summary>
    /// 网格的一列
    /// </summary>
    public class Column
    {
        internal Column(int index)
        {
            Index = index;
            Visible = true;
            AllowEditing = true;
        }

        public string Name { get; set; }
        public int Index { get; private set; }
        public bool Visible { get; set; }
        public bool AllowEditing { get; set; }
        public Type DataType { get; set; }
    }
}
