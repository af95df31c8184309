// AsapExlibData 示例：调用程序如何接入本库 —— 一张订单的表头控件与明细网格，读取、计算、帮助带出与保存
using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using AsapControl.Control;
using AsapControl.ControlInterface;
using AsapExlibData;
using C1.Win.C1FlexGrid;

namespace OrderDemo
{
    public class OrderForm : Form
    {
        private Hashtable objects = new Hashtable();
        /// <summary>
        /// Entries are keyed by table name. Only the DemoOrderLine entry is linked to the grid.
        /// </summary>
        private Hashtable tables = new Hashtable();
        private InterfaceData data;
        private AmbitsFlexGrid grid = new AmbitsFlexGrid { Name = "DemoOrderLine", Location = new Point(10, 110), Size = new Size(720, 110) };

        /// <summary>
        /// The connection and login globals must be set before the form is built. The constructor
        /// reads CompanyName and LoginUserName for the title, and library code such as FillGridData
        /// and AdoTrans runs its SQL through AsapPublic.Globe.AdoCn.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            //登录后：数据库连接与登录信息
            AsapPublic.Globe.AdoCn = new DbAccess.AdoConnection(
                new MySqlConnector.MySqlConnection(ConfigurationManager.ConnectionStrings["Demo"].ConnectionString));
            AsapPublic.Globe.LoginUserID = "admin";
            AsapPublic.Globe.LoginUserName = "管理员";
            AsapPublic.Globe.CompanyCode = "01";
            AsapPublic.Globe.CompanyName = "示例公司";
            Application.Run(new OrderForm());
        }

        public OrderForm()
        {
            Text = "订单 - " + AsapPublic.Globe.CompanyName + " " + AsapPublic.Globe.LoginUserName;
            ClientSize = new Size(740, 290);
            // InterfaceData gets the two tables now, while they are still empty. It sees the
            // controls and table entries registered below because it holds the same instances.
            data = new InterfaceData(objects, tables);
            tables["DemoOrder"] = new Globe.InterfaceTables();
            tables["DemoOrderLine"] = new Globe.InterfaceTables { grid = grid };

            // Head places each control on a 240-pixel column and 32-pixel row grid. For example,
            // Column 1, Row 0 puts the label at (250, 14) and the control at (320, 10).
            Head("ID", "内码", new AmbitsTextBox { ReadOnly = true }, "System.String", 0, 0);
            Head("Code", "单号", new AmbitsTextBox(), "System.String", 1, 0);
            AmbitsTextBox customer = Head("CustomerID", "客户", new AmbitsTextBox(), "System.String", 0, 1);
            Head("CustomerName", "客户名称", new AmbitsTextBox { ReadOnly = true }, "System.String", 1, 1);
            Head("OrderDate", "日期", new AmbitsDateTime(), "System.DateTime", 2, 0);
            AmbitsComboBox kind = Head("Kind", "类别", new AmbitsComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "System.String", 0, 2);
            Head("IsPaid", "已付款", new AmbitsCheckBox(), "System.Boolean", 1, 2);
            // The items are anonymous objects, so these member names must match their property
            // names. AmbitsComboBox.Value then yields "N" or "U".
            kind.DisplayMember = "Text";
            kind.ValueMember = "Value";
            kind.Items.Add(new { Value = "N", Text = "普通" });
            kind.Items.Add(new { Value = "U", Text = "加急" });
            // The HelpFill XML pairs a reference field with a form field. Together with FKTable
            // and JoinField, this is what FillHelpData receives when the customer box loses focus.
            customer.HelpFill = "<HelpFill><Item><RefField>DemoCustomer.Name</RefField><FormField>DemoOrder.CustomerName</FormField></Item></HelpFill>";
            customer.FKTable = "DemoCustomer";
            customer.JoinField = "DemoCustomer.ID=DemoOrder.CustomerID";
            customer.Leave += delegate { new FillHeadData(objects, data).FillHelpData(customer); };

            //明细网格：商品名称由帮助带出，金额=数量*单价，数量与金额合计
            Col("ID", "System.Int32", 0);
            Col("OrderID", "System.String", 0);
            GridColumn product = Col("ProductID", "System.String", 0);
            Col("ProductName", "System.String", 0);
            // IsSum makes CalcAllColsSum total this column into the summary grid.
            Col("Qty", "System.Decimal", 2).IsSum = true;
            Col("Price", "System.Decimal", 2);
            GridColumn amount = Col("Amount", "System.Decimal", 2);
            product.HelpFill = "<HelpFill><Item><RefField>DemoProduct.Name</RefField><FormField>DemoOrderLine.ProductName</FormField></Item></HelpFill>";
            product.FKTable = "DemoProduct";
            product.JoinField = "DemoProduct.ID=DemoOrderLine.ProductID";
            // CalcAllColExpress replaces each column name with that row's cell value. For example,
            // Qty 2 and Price 3.50 give "2*3.50", which is stored as "7.00" with DecLong 2.
            amount.CacuExpress = "DemoOrderLine.Qty*DemoOrderLine.Price";
            amount.IsSum = true;
            grid.isFillHelp = grid.isRunExpress = grid.isRunSum = true;
            // The summary grid has no fixed rows, so CalcAllColsSum writes the totals into row 0.
            grid.SumFlexGrid = new C1FlexGrid { Location = new Point(10, 222), Size = new Size(720, 24) };
            grid.SumFlexGrid.Rows.Fixed = 0;
            // This must run after every Col call. CalcAllColsSum reuses this grid's column indexes
            // in the summary grid.
            grid.SumFlexGrid.Cols.Count = grid.Cols.Count;
            objects[grid.Name] = grid;
            Controls.Add(grid);
            Controls.Add(grid.SumFlexGrid);

            Button save = new Button { Text = "保存", Location = new Point(655, 255) };
            save.Click += delegate { Save(); };
            Controls.Add(save);
            // The order is loaded only after every control, column and table entry has been
            // registered.
            LoadOrder();
        }

        /// <summary>
        /// The constraint lets Head set the IBase DataType and still return the concrete control
        /// type, so callers can keep configuring it (the customer box, the kind box). Each control
        /// is also registered under "DemoOrder." plus the field name.
        /// </summary>
        private T Head<T>(string Field, string Caption, T Ctrl, string DataType, int Column, int Row) where T : Control, IBase
        {
            Controls.Add(new Label { Text = Caption, Location = new Point(10 + Column * 240, 14 + Row * 32), AutoSize = true });
            Ctrl.Name = "txt" + Field;
            Ctrl.DataType = DataType;
            Ctrl.Location = new Point(80 + Column * 240, 10 + Row * 32);
            Ctrl.Width = 150;
            Controls.Add(Ctrl);
            objects["DemoOrder." + Field] = Ctrl;
            return Ctrl;
        }

        /// <summary>
        /// The Cols entry and the GridColumn share the name "DemoOrderLine.&lt;Field&gt;". That
        /// shared name lets getGridColumn, this[row, name] and the suffix match in FillGridData
        /// find the same column.
        /// </summary>
        private GridColumn Col(string Field, string DataType, int DecLong)
        {
            GridColumn col = new GridColumn { ColName = "DemoOrderLine." + Field, DataType = DataType, CtrlType = "AsapControl.Control.AmbitsTextBox" };
            col.IsFormatdecimal = DataType == "System.Decimal";
            col.DecLong = DecLong;
            grid.Cols.Count++;
            grid.Cols[grid.Cols.Count - 1].Name = col.ColName;
            grid.SetFlexGridCol.Add(col);
            return col;
        }

        private void LoadOrder()
        {
            // The header is filled first. The detail query on the next line uses the
            // {DemoOrder.ID} placeholder, which is handed to ReplacePara.
            new FillHeadData(objects, data, "DemoOrder", "select * from DemoOrder where ID='O1'", true);
            new FillGrid("DemoOrderLine", data.ReplacePara("select * from DemoOrderLine where OrderID={DemoOrder.ID} order by ID"), grid);
        }

        private void Save()
        {
            try
            {
                // The header is saved before the lines. After both saves the order is read back so
                // the form shows what was stored.
                data.UpdateData("DemoOrder", "ID={DemoOrder.ID}");
                data.UpdateData("DemoOrderLine", "ID={DemoOrderLine.ID}");
                LoadOrder();
            }
            catch (ApplicationException Exc)
            {
                // Caption 721 comes from the AsapLanguage caption table. An ID missing from that
                // table would give an empty title.
                MessageBox.Show(Exc.Message, AsapLanguage.Globe.GetRunCaption(721));
            }
        }
    }
}
