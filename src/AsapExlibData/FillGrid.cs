/*
 * Loads query results or a supplied DataSet into a C1FlexGrid-based grid, then fills "help"
 * columns by looking up related rows in a foreign-key table. The constructors drive the whole
 * flow. They build the SQL with an ORDER BY taken from the grid's OrderListXml, or hand it to the
 * grid's own paging. They copy first-table columns into grid cells keyed "Table.Column", then run
 * the grid's expression, sum, resize and completion hooks. FillHelp runs one batched IN query per
 * help column for all rows, while HelpFillGrid runs one query per column for a single row, built
 * by GetHelpFillSQLString. All of them share the grid, table name, interface type and DataSet
 * fields.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.Text;
using C1.Win.C1FlexGrid;
using AsapControl.Control;


namespace AsapExlibData
{
	/// <summary>
	/// Summary description for FillGrid.
	/// </summary>
	public class FillGrid
	{	
		/// <summary>
		/// Target grid, read and written by every method; set by all constructors.
		/// </summary>
		private AmbitsFlexGrid grid;
		/// <summary>
		/// Query text; the non-paged path overwrites it with the version that has the ORDER BY
		/// appended.
		/// </summary>
		private string sSQL;
		/// <summary>
		/// Prefix for grid column keys: a data column "NAME" is written to grid column
		/// "TableName.NAME".
		/// </summary>
		private string TableName;	
		/// <summary>
		/// FillGridData copies nothing when this is 0; the three-argument constructor sets it to 1.
		/// </summary>
		private int InterfaceTypeNum;
		/// <summary>
		/// Source rows; only its first table is read by FillGridData.
		/// </summary>
		private System.Data.DataSet RsFillGrid;
        #region 构造函数区

        /// <summary>
        /// Shortcut that uses interface type 1 and clears the grid's existing data rows first.
        /// </summary>
        public FillGrid(string TableNameString, string SQLString, AmbitsFlexGrid FlexGrid)
            : this(TableNameString, SQLString, 1, FlexGrid, true)
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="FlexGrid"></param>
        public FillGrid(AmbitsFlexGrid FlexGrid)
        {
            // Only the grid is set here, so this instance suits the methods that take their data
            // as arguments or read only the grid (FillGridCurrentRow, FillHelp, HelpFillGrid).
            this.grid = FlexGrid;
        }
        /// <summary>
        /// 含类型参数的构造函数
        /// </summary>
        /// <param name="TableNameString">表名</param>
        /// <param name="SQLString">数据查询语句</param>
        /// <param name="InterfaceType">接口类型</param>
        /// <param name="FlexGrid">网格</param>
        /// <param name="IsClearData">是否清除网格原有数据</param>
        public FillGrid(string TableNameString, string SQLString, int InterfaceType, AmbitsFlexGrid FlexGrid, bool IsClearData)
        {
            // Stays null unless the query call reports an error; a non-null value is the failure
            // signal checked after the call.
            string sErrMsg = null;
            sSQL = SQLString;
            this.grid = FlexGrid;
            if (IsClearData)
            {
                // Shrinking Count to the fixed header row count drops all data rows but keeps
                // headers, e.g. Fixed 1 and Count 20 gives Count 1.
                this.grid.Rows.Count = this.grid.Rows.Fixed;
            }
            InterfaceTypeNum = InterfaceType;
            this.TableName = TableNameString;

            //支持分页功能
            if (this.grid.IsPagination)
            {
                //内部保存的应是没有替换$...$参数的sql语句
                this.grid.PaginationSql = this.getSql(this.sSQL).Replace("'","''");
                this.grid.CurrentPage = 1;
                this.grid.FillGridData();
            }
            else
            {
                sSQL = this.getSql(this.sSQL);
                // Runs the sorted query directly; the 300 argument is passed through as shown.
                this.RsFillGrid = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(sSQL, 300, ref sErrMsg);
                if (sErrMsg != null)
                {
                    // On error the constructor returns here, so the expression, sum, resize,
                    // completion and selection steps below are all skipped.
                    MessageBox.Show(sErrMsg, "网格填充数据");
                    return;
                }
                this.FillGridData(IsClearData);
            }

            //更新网络行表达式运算结果
            //FillGridOuter.RefreshByDataModel -> FlexGrid.FillGridDataEnd  -> CalcAllColExpress
            if (grid.isRunExpress)
            {
                // These post-fill steps run for both the paged and non-paged branches, after the
                // rows are in place, since they work on the filled cells.
                grid.CalcAllColExpress();
            }
            if (grid.isRunSum)
            {
                grid.CalcAllColsSum();
            }          
            if (grid.AllowResizing == AllowResizingEnum.Both)
            {
                // Row heights are recomputed only when the grid allows resizing in both
                // directions.
                grid.AutoSizeRows();
            }
            // Called after expressions and sums so anything hooked to completion sees the final
            // values.
            grid.ExecDataCompleted();
            //处理网格多选问题(按Ctrl选择多行的情况)
            if (!grid.isSelect && grid.SelectionMode == SelectionModeEnum.ListBox)
            {
                // ListBox mode without isSelect: the cursor moves to the first data row when one
                // exists, e.g. Fixed 1 and Count 5 sets Row to 1.
                if (grid.Rows.Count > grid.Rows.Fixed)
                {
                    grid.Row = grid.Rows.Fixed;

                }
            }
            else if (grid.isSelect && grid.SelectionMode == SelectionModeEnum.ListBox)
            {
                // Each assignment overwrites RowSel, so the loop leaves it on the last data row
                // (Count - 1); nothing happens when there are no data rows.
                for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
                {
                    grid.RowSel = i;
                }
            }
        }

        /// <summary>
        /// 含类型参数,数据集构造函数
        /// </summary>
        /// <param name="TableNameString">表名</param>
        /// <param name="Rs">数据集</param>
        /// <param name="InterfaceType">接口类型</param>
        /// <param name="FlexGrid">网格</param>
        public FillGrid(string TableNameString, DataSet Rs, int InterfaceType, AmbitsFlexGrid FlexGrid)
        {
            // Unlike the SQL constructor, this one always clears, does no sorting, paging or error
            // check, and skips row auto-sizing and selection handling.
            this.grid = FlexGrid;
            this.grid.Rows.Count = this.grid.Rows.Fixed;
            InterfaceTypeNum = InterfaceType;
            this.TableName = TableNameString;            
            RsFillGrid = Rs;
            this.FillGridData(true);
            //更新网络行表达式运算结果
            //FillGridOuter.RefreshByDataModel -> FlexGrid.FillGridDataEnd  -> CalcAllColExpress
            if (grid.isRunExpress)
            {
                grid.CalcAllColExpress();
            }
            if (grid.isRunSum)
            {
                grid.CalcAllColsSum();
            }            
            grid.ExecDataCompleted();
        }

        /// <summary>
        /// Appends an ORDER BY built from OrderListXml: each child element's name is a column and
        /// its OrderFlag attribute the direction. For children A (OrderFlag "asc") and B (OrderFlag
        /// "desc") the result is sSql + " order by  A asc , B desc". Empty XML or a root with no
        /// children returns sSql unchanged.
        /// </summary>
        public string getSql(string sSql)
        {
            string str = string.Empty;
            if (!string.IsNullOrEmpty(grid.OrderListXml))
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(grid.OrderListXml);
                if (xmldoc.DocumentElement.ChildNodes.Count > 0)
                {
                    //增加排序功能
                    str = " order by ";
                    foreach (XmlNode xmlnode in xmldoc.DocumentElement.ChildNodes)
                    {
                        // The first item is detected by the text still equalling the bare prefix;
                        // later items get a comma separator.
                        if (str == " order by ")
                            str += " " + xmlnode.Name + " " + xmlnode.Attributes["OrderFlag"].InnerText;
                        else
                            str += " , " + xmlnode.Name + " " + xmlnode.Attributes["OrderFlag"].InnerText;
                    }
                }
            }
            return sSql+str;
        }
        #endregion
        #region 网格数据填充

        /// <summary>
        /// Copies the first table of RsFillGrid into grid rows. With IsClearData it starts at the
        /// first data row; otherwise it appends after the existing rows.
        /// </summary>
        private void FillGridData(bool IsClearData)
        {
            // The original AllowAddNew value is remembered so it can be restored on every exit
            // path, including the early returns.
            bool AllowAddNew = false;
            if (this.grid.AllowAddNew)
            {
                //填充网格时不允许新增行,否则会出现额外空白行
                this.grid.AllowAddNew = false;
                AllowAddNew = true;
            }

            int i_Row = 1;

            // Interface type 0 means no rows are copied; only the add-new flag is restored.
            if (this.InterfaceTypeNum == 0)
            {
                this.grid.AllowAddNew = AllowAddNew;
                return;
            }
            if (this.RsFillGrid.Tables.Count == 0)
            {
                this.grid.AllowAddNew = AllowAddNew;
                return;
            }
            //SIMPLEDOC-1926
            bool isFilter = !string.IsNullOrEmpty(this.RsFillGrid.Tables[0].DefaultView.RowFilter);
            int iRecordCount = isFilter ? this.RsFillGrid.Tables[0].DefaultView.Count : this.RsFillGrid.Tables[0].Rows.Count;
            //-------------------------
            if (!IsClearData)
            {
                //继续填充数据
                i_Row = this.grid.Rows.Count;                
                // Append mode starts at the current Count and grows the grid by the record count,
                // e.g. Count 6 with 4 records writes rows 6 to 9 and sets Count 10.
                this.grid.Rows.Count = this.grid.Rows.Count + iRecordCount;
            }
            else
            {
                // Clear mode starts at the first data row; the caller has already reduced the grid
                // to its fixed rows.
                i_Row = this.grid.Rows.Fixed;	
            }
            if (this.grid.Rows.Count - this.grid.Rows.Fixed < iRecordCount)
            {
                // Ensures room for every record in clear mode, e.g. Fixed 1, Count 1 and 5 records
                // gives Count 6; append mode already satisfies this.
                this.grid.Rows.Count = iRecordCount + this.grid.Rows.Fixed;
            }

            // 禁用网格排序
            AllowSortingEnum tmp_AllowSorting = this.grid.AllowSorting;
            // Sorting stays off until after FillHelp, then the saved setting is put back.
            this.grid.AllowSorting = AllowSortingEnum.None;

            //SIMPLEDOC-1926 添加判断,如果有行过滤,则遍历DataView
            if (isFilter)
            {
                foreach (DataRowView rowView in this.RsFillGrid.Tables[0].DefaultView)
                {
                    // false suppresses per-row help queries; FillHelp after the loop does the help
                    // lookups for all rows at once.
                    this.FillGridCurrentRow(this.RsFillGrid, rowView.Row, i_Row, this.TableName, false);
                    i_Row++;
                }
            }
            else
            {
                foreach (DataRow row in this.RsFillGrid.Tables[0].Rows)
                {
                    this.FillGridCurrentRow(this.RsFillGrid, row, i_Row, this.TableName, false);
                    i_Row++;
                }
            }
    
            //下面是批量处理的   效率不是很高
            this.FillHelp();
            //恢复网格排序
            this.grid.AllowSorting = tmp_AllowSorting;

            // Re-enables add-new only if it was on before the fill.
            if (AllowAddNew)
            {
                //填充网格完毕 允许新增行
                this.grid.AllowAddNew = true;
            }
        }


        /// <summary>
        /// For each data column, writes the value to grid column "Table.Column" when that exists,
        /// and also copies the raw value into the "_AsapHidePkey" companion column when present.
        /// Otherwise a data column whose own name already contains "Table." is written to the grid
        /// column of that exact name.
        /// </summary>
        public void FillGridCurrentRow(System.Data.DataSet Rs, DataRow row, int i_Row, string strTableName, bool IsExteriorCall)
        {
            foreach (DataColumn dc in Rs.Tables[0].Columns)
            {
                if (grid.Cols.Contains(strTableName + "." + dc.ColumnName))
                {
                    //处理BUG：BigClass中有InterfaceGrid中不存在的属性，会报出异常
                    InterfaceData.setColValueFormat(i_Row, strTableName + "." + dc.ColumnName, row[dc.ColumnName], this.grid);
                    //对默认隐藏类对象属性主键的处理
                    if (grid.Cols.Contains(strTableName + "." + dc.ColumnName + "_AsapHidePkey"))
                        grid[i_Row, strTableName + "." + dc.ColumnName + "_AsapHidePkey"] = row[dc.ColumnName];
                }
                else
                {
                    //处理联合查询的字段显示（设计时也显示）
                    if ((dc.ColumnName.IndexOf(strTableName + ".") > -1) && grid.Cols.Contains(dc.ColumnName))
                    {
                        // Covers joined-query columns whose names already carry a table prefix.
                        InterfaceData.setColValueFormat(i_Row, dc.ColumnName, row[dc.ColumnName], this.grid);
                    }
                }
            }
            // Only outside calls trigger the single-row help lookup, and only when the grid has
            // isFillHelp on.
            if (IsExteriorCall && grid.isFillHelp)
            {
                this.HelpFillGrid(i_Row);
            }
        }

        /// <summary>
        /// Public entry point: always treated as an outside call, so per-row help runs when
        /// enabled.
        /// </summary>
        public void FillGridCurrentRow(System.Data.DataSet Rs, DataRow row, int i_Row, string strTableName)
        {
            this.FillGridCurrentRow(Rs, row, i_Row, strTableName, true);
        }
       
        /// <summary>
        /// 根据传入行处理行帮助,此处做外部调用
        /// 尽量不直接调用内部函数帮助，需在调用活动完成之后调用
        /// </summary>
        /// <param name="i_row"></param>
        public void HelpFillGrid(int i_row)
        {
            // Passing true makes the lookup skip RefField entries marked NotJoinFill="True".
            this.HelpFillGrid(i_row, true);
        }

        // 对FlexGrid进行帮助填充
        public void FillHelp()
        {
            XmlDocument xmldoc = new XmlDocument();
            XmlNode xmlnode1, xmlnode2;
            XmlNodeList xmlnodelist1;
            DataSet Rs;
            DataRow rd;

            string sql, field;

            string sHelpFill = "";
            string sRefField; //帮助数据集应用物理字段
            string sFormField_HelpField;//界面帮助字段
            string sErrMsg;

            // Nothing to do without data rows or when help filling is turned off.
            if (this.grid.Rows.Count <= this.grid.Rows.Fixed)
            {
                return;
            }
            if (!this.grid.isFillHelp)
            {
                return;
            }
            RowCollection RowsGrid = this.grid.Rows;
            // A column takes part only with an FKTable, a JoinField, and a HelpFill XML that is
            // not empty or just the bare root element.
            foreach (GridColumn Col in this.grid.SetFlexGridCol)
            {
                sHelpFill = Col.HelpFill;
                //有帮助
                //bug #2225 添加Col.JoinField 判断条件, 业务员类型视图V_DICT_STAFFTYPE创建时关联字段未设置导致报错
                if (!string.IsNullOrEmpty(Col.FKTable)
                    && !string.IsNullOrEmpty(Col.JoinField)
                    && !string.IsNullOrEmpty(sHelpFill)
                    && sHelpFill != "<HelpFill></HelpFill>")
                {
                    field = string.Empty;
                    // JoinField is read as "RefTable.Key=FormTable.Col": e.g.
                    // "T_STAFF.ID=Order.STAFFID" gives sRefField "ID" and grid column
                    // "Order.STAFFID".
                    string[] arrs = Col.JoinField.Split('=');
                    //引用表至少需要有一个关键字段
                    sRefField = arrs[0].Substring(arrs[0].IndexOf(".") + 1);//操作完之后SRefField为关联字段名称
                    sFormField_HelpField = arrs[1];
                    //帮助来源-->调用网格列的HelpFill属性
                    if (this.grid.Cols.Contains(sFormField_HelpField))
                    {
                        // Each child of the HelpFill root pairs a RefField (lookup column) with a
                        // FormField (grid column); children lacking either are ignored.
                        xmldoc.LoadXml(sHelpFill);
                        xmlnodelist1 = xmldoc.DocumentElement.ChildNodes;
                        //存在重复字段问题
                        Hashtable hashTable = new Hashtable();
                        foreach (XmlNode xmlnode in xmlnodelist1)
                        {
                            xmlnode1 = xmlnode.SelectSingleNode("RefField");
                            xmlnode2 = xmlnode.SelectSingleNode("FormField");
                            if (xmlnode1 != null && xmlnode2 != null)
                            {
                                // The set only records which RefField texts were seen, so the full
                                // join key is added to the select list at most once; the field
                                // list itself keeps any repeats.
                                if (!hashTable.ContainsKey(xmlnode1.InnerText))
                                    hashTable.Add(xmlnode1.InnerText, null);
                                if (field == string.Empty)
                                    field = xmlnode1.InnerText;
                                else
                                    field += "," + xmlnode1.InnerText;
                            }
                        }
                        if (!string.IsNullOrEmpty(field))
                        {
                            //防止SQL语句过长，采用批量化SQL
                            StringBuilder condition = new StringBuilder();
                            //取出所有关系键值
                            for (int i = this.grid.Rows.Fixed; i < this.grid.Rows.Count; i++)
                            {
                                // Gathers every non-empty key value from the data rows into one IN
                                // list with quotes doubled, e.g. values "A", "" and "O'B" give "ID
                                // in('A','O''B')".
                                if (Convert.ToString(this.grid.Rows[i][sFormField_HelpField]) != "")
                                {
                                    if (condition.ToString() == string.Empty)
                                    {
                                        condition.Append(sRefField);
                                        condition.Append(" in('");
                                        condition.Append(Convert.ToString(this.grid.Rows[i][sFormField_HelpField]).Replace("'", "''"));
                                        condition.Append("'");
                                    }
                                    else
                                    {
                                        condition.Append(",'");
                                        condition.Append(Convert.ToString(this.grid.Rows[i][sFormField_HelpField]).Replace("'", "''"));
                                        condition.Append("'");
                                    }
                                }
                            }
                            // The builder is still empty when no row had a key value, so the
                            // column is skipped without a query.
                            if (condition.Length >= 3)
                            {
                                condition.Append(")");
                                // Adds the full left-hand join key (e.g. "T_STAFF.ID") unless it
                                // is already a RefField, so the result has a column for matching
                                // rows back to the grid.
                                if (!hashTable.ContainsKey(arrs[0]))                                    
                                    field += "," + arrs[0];
                                //一次读取帮助数据，循环对应每个列填充
                                sql = "select " + field + " from " + Col.FKTable + " where " + condition.ToString();
                                Rs = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(sql, out sErrMsg);
                                if (sErrMsg != null)
                                {
                                    // A query error shows a message and stops help filling for all
                                    // remaining columns.
                                    MessageBox.Show(sErrMsg, "网格填充帮助");
                                    return;
                                }
                                if (Rs.Tables.Count == 0 || Rs.Tables[0].Rows.Count == 0)
                                {
                                    continue;
                                }
                                // Matching needs the key column in the result under its bare name;
                                // without it the column is skipped.
                                if (!Rs.Tables[0].Columns.Contains(sRefField))
                                {
                                    continue;
                                }
                                // The key's .NET type picks the DataTable.Select syntax: Guid and
                                // String values are quoted, others are unquoted and empty cells
                                // are skipped, e.g. an Int32 key with value 5 gives "ID=5".
                                string refFieldType = Rs.Tables[0].Columns[sRefField].DataType.Name;
                                //给网格属性赋值
                                //应先查出数据集，然后根据网格键值与数据集关键字段关系一次性赋值
                                foreach (Row row in RowsGrid)
                                {
                                    if (row.Index >= this.grid.Rows.Fixed)
                                    {
                                        DataRow[] foundRows = null;
                                        if (refFieldType == "Guid" || refFieldType == "String")
                                            foundRows = Rs.Tables[0].Select(sRefField + "='" + Convert.ToString(row[sFormField_HelpField]).Replace("'", "''") + "'");
                                        else
                                        {
                                            if (Convert.ToString(row[sFormField_HelpField]) == "")
                                                continue;
                                            foundRows = Rs.Tables[0].Select(sRefField + "=" + row[sFormField_HelpField]);
                                        }
                                        if (foundRows.Length > 0)
                                        {
                                            // Only the first matching lookup row is used for each
                                            // grid row.
                                            rd = foundRows[0];
                                            {
                                                foreach (XmlNode xmlnode in xmlnodelist1)
                                                {
                                                    xmlnode1 = xmlnode.SelectSingleNode("RefField");
                                                    xmlnode2 = xmlnode.SelectSingleNode("FormField");

                                                    if (xmlnode1 != null && xmlnode2 != null)
                                                    {
                                                        //增加对视图引用至１表问题的解决
                                                        if (xmlnode1.Attributes["NotJoinFill"] != null &&
                                                            xmlnode1.Attributes["NotJoinFill"].InnerText == "True")
                                                        {
                                                            continue;
                                                        }

                                                        // The lookup result exposes bare column names, so
                                                        // the table prefix is stripped, e.g. "T_STAFF.NAME"
                                                        // becomes "NAME".
                                                        string sFillField = xmlnode1.InnerText.Substring(xmlnode1.InnerText.IndexOf(".") + 1);//取字段无视表名
                                                        if (!Rs.Tables[0].Columns.Contains(sFillField))
                                                        {
                                                            continue;
                                                        }

                                                        string tbName = "";
                                                        string tbColName = "";
                                                        string colName2 = "";
                                                        colName2 = xmlnode2.InnerText;
                                                        //为连接查询视图提供返回字段表名称，因为不同表之间可能存在重复字段
                                                        //xmlnode2.InnerText 应该为"InventorySheet.CONTAINERCODE"的形式
                                                        tbName = AsapPublic.Globe.GetFirstStr(ref colName2, ".", true); //去掉colName2中的"InventorySheet"                                     
                                                        // The grid column key is rebuilt as tbName + "." +
                                                        // tbColName from the FormField text.
                                                        tbColName = colName2; //字段名
                                                        // DBNull lookup values leave the grid cell
                                                        // unchanged.
                                                        if (rd[sFillField] != DBNull.Value)
                                                        {
                                                            if (this.grid.Cols.Contains(tbName + "." + tbColName))
                                                            {
                                                                //处理BUG：BigClass中有InterfaceGrid中不存在的属性，会报出异常
                                                                InterfaceData.setColValueFormat(row.Index,
                                                                                                tbName + "." + tbColName,
                                                                                                Convert.ToString(
                                                                                                    rd[sFillField]),
                                                                                                this.grid);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
		
		/// <summary>
		/// Fills help columns for one row: for each help column it runs the query from
		/// GetHelpFillSQLString, takes the first result row and copies the mapped fields into row
		/// i_row. bFlag true skips NotJoinFill entries; false fills them too.
		/// </summary>
		public void HelpFillGrid(int i_row, bool bFlag)
        {
            XmlDocument xmldoc = new XmlDocument();
            XmlNode xmlnode1, xmlnode2;
            XmlNodeList xmlnodelist1;
            DataSet Rs;
            DataRow rd;

			string sql, sHelpFill = "";
			string sErrMsg;
			foreach (GridColumn Col in this.grid.SetFlexGridCol)
			{
				sHelpFill = Col.HelpFill;
				if ((sHelpFill != "") && (sHelpFill != null) && (sHelpFill != "<HelpFill></HelpFill>"))
				{
					xmldoc.LoadXml(sHelpFill);
					// An empty result means the column has no FK table or join field, or the row's
					// key cell is empty.
					sql = GetHelpFillSQLString(Col, this.grid, i_row);
					if (sql == "")
					{
						continue;
					}
					Rs = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(sql, out sErrMsg);
					if (sErrMsg != null)
					{
						MessageBox.Show(sErrMsg, "网格填充帮助");
						// A query error shows a message and stops processing of all remaining
						// columns for this row.
						return;
					}
					if (Rs.Tables.Count == 0 || Rs.Tables[0].Rows.Count == 0)
					{
						continue;
					}
					// Only the first returned row is used, even if the query returns several.
					rd = Rs.Tables[0].Rows[0];
					xmlnodelist1 = xmldoc.DocumentElement.ChildNodes;
					foreach (XmlNode xmlnode in xmlnodelist1)
					{
						xmlnode1 = xmlnode.SelectSingleNode("RefField");
						xmlnode2 = xmlnode.SelectSingleNode("FormField");
						if (xmlnode1 != null && xmlnode2 != null)
                        {
                            if ((xmlnode1.Attributes["NotJoinFill"] != null && xmlnode1.Attributes["NotJoinFill"].InnerText == "True")
                                && bFlag)
                            {
                                continue;
                            }
                            string sFillField = xmlnode1.InnerText.Substring(xmlnode1.InnerText.IndexOf(".") + 1);//取字段无视表名
							if (Rs.Tables[0].Columns.Contains(sFillField))
							{
								string tbName = "";
								string tbColName = "";
								string colName2 = "";
								colName2 = xmlnode2.InnerText;
								//为连接查询视图提供返回字段表名称，因为不同表之间可能存在重复字段
								//xmlnode2.InnerText 应该为"InventorySheet.CONTAINERCODE"的形式
								tbName = AsapPublic.Globe.GetFirstStr(ref colName2, ".", true); //去掉colName2中的"InventorySheet"                                     
								tbColName = colName2; //字段名
								// The value is written only when it is not DBNull and the target
								// grid column exists.
								if (rd[sFillField] != DBNull.Value && grid.Cols.Contains(tbName + "." + tbColName)) 
								{
                                    //处理BUG：BigClass中有InterfaceGrid中不存在的属性，会报出异常
									InterfaceData.setColValueFormat(i_row, tbName + "." + tbColName, Convert.ToString(rd[sFillField]), this.grid);
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// 用途：网格帮助字段错误，经统一处理后为集成至系统，但与数据库联系紧密
		///		方便网格操作。
		///	参数： 
		///         HelpCol，FlexGrid(XmlDocument)列对象，其具有的属性，如FkTable,JoinField
		///         HelpFill,HelpModel,Edit其值为FlexGrid(XmlDocument)中定义的Xml,注意Xml的节点
		///     
		///     grid，AmbitsFlexGrid对象，其使用,不仅为目前的grid控件。
		///     
		///			grid[Row,HelpCol.JoinFilter]必须，由于需要grid[Row,HelpCol.JoinFilter]的值
		///         来构建帮助查询sql语句
		///         
		///				可能会存在，此单元格的数据不可用问题
		/// </summary>
		/// <param name="Row"></param>	
		/// <returns>返回帮助填充SQL语句,如果不存在帮助字段返回""</returns>	
		public string GetHelpFillSQLString(GridColumn HelpCol, AmbitsFlexGrid grid, int Row)
		{
			// Builds "select * from FKTable where <join>" for one row, or returns "" when the FK
			// table, the join field or the row's key value is missing.
			if((HelpCol.FKTable == "")||(HelpCol.FKTable == null))
			{
				return "";
			}
			string sql = "";
			string JoinField = "";
			if((HelpCol.JoinField == "")||(HelpCol.JoinField == null))
			{
				return "";
			}
			string FormField=HelpCol.JoinField;
			// Going by how the results are used, these GetFirstStr calls split the right side of
			// JoinField into table and column, e.g. "T_STAFF.ID=Order.STAFFID" gives JoinTable
			// "Order" and FormField "STAFFID".
			AsapPublic.Globe.GetFirstStr(ref FormField,"=",true);
			JoinField=FormField;
			string JoinTable=AsapPublic.Globe.GetFirstStr(ref FormField,".",true);

            // Reads the row's key cell; an empty value means no lookup is possible, so "" is
            // returned.
            string JoinFilterValue = Convert.ToString(grid[Row, JoinTable + "." + FormField]);
            if (JoinFilterValue == "")
            {
                return "";
            }
            //检查值是否有效，有特殊字符进行转换
            JoinFilterValue = "'" + JoinFilterValue.Replace("'", "''") + "'";
            string[] str = HelpCol.JoinField.Split(new Char[] { '=' });
            //修复（相等符号定义单引号数据类型连接表字段问题这里必须且只能相等符号）
            if (str.Length == 2)
                JoinField = str[0] + "=" + JoinFilterValue;
            else
                JoinField = HelpCol.JoinField.Replace(JoinField, JoinFilterValue);
			// Yields e.g. "select * from T_STAFF where T_STAFF.ID='5'".
			sql = "select * from " + HelpCol.FKTable + " where " + JoinField;
			return sql;
		}

        #endregion        
    }
}
