/*
 * Builds an order form in memory for the tests. Head controls are kept in a Hashtable keyed
 * OrderHead.Field, a second Hashtable maps the OrderHead and OrderDetail tables, and an
 * AmbitsFlexGrid holds columns named OrderDetail.Field. All of these are given to one
 * InterfaceData, which the tests call. Head and Col also remain available after construction so
 * that tests can add fields.
 */
using System.Collections;
using System.Windows.Forms;
using AsapControl.Control;
using AsapControl.ControlInterface;

namespace AsapExlibData.Tests
{
    /// <summary>
    /// An order form as a calling program builds it: a control for each OrderHead field, a grid for OrderDetail.
    /// </summary>
    public class OrderForm
    {
        /// <summary>
        /// Holds each head control under OrderHead.Field and the grid under its table name,
        /// OrderDetail.
        /// </summary>
        public Hashtable Objects = new Hashtable();
        /// <summary>
        /// Maps each table name to its table settings; only OrderDetail is given a grid.
        /// </summary>
        public Hashtable Tables = new Hashtable();
        public InterfaceData Data;
        public AmbitsTextBox ID, Code, CustomerID, CustomerName, Amount;
        public AmbitsDateTime OrderDate;
        public AmbitsComboBox Kind;
        public AmbitsCheckBox IsPaid;
        public AmbitsGroupRadio Status;
        public AmbitsRichTextBox Memo;
        public AmbitsImage Pic;
        public AmbitsFlexGrid Grid = new AmbitsFlexGrid { Name = "OrderDetail" };

        public OrderForm()
        {
            Data = new InterfaceData(Objects, Tables);
            Tables["OrderHead"] = new Globe.InterfaceTables();
            Tables["OrderDetail"] = new Globe.InterfaceTables { grid = Grid };
            Objects["OrderDetail"] = Grid;
            ID = Head<AmbitsTextBox>("ID", "System.String");
            Code = Head<AmbitsTextBox>("Code", "System.String");
            CustomerID = Head<AmbitsTextBox>("CustomerID", "System.String");
            CustomerName = Head<AmbitsTextBox>("CustomerName", "System.String");
            OrderDate = Head<AmbitsDateTime>("OrderDate", "System.DateTime");
            Kind = Head<AmbitsComboBox>("Kind", "System.String");
            IsPaid = Head<AmbitsCheckBox>("IsPaid", "System.Boolean");
            Status = Head<AmbitsGroupRadio>("Status", "System.String");
            Amount = Head<AmbitsTextBox>("Amount", "System.Decimal");
            Memo = Head<AmbitsRichTextBox>("Memo", "System.String");
            Pic = Head<AmbitsImage>("Pic", "System.Byte[]");
            // Amount shows two decimals, so 12.5 is displayed as 12.50.
            Amount.IsFormatdecimal = true;
            Amount.DecLong = 2;
            // The items are anonymous objects with Value and Text, and DisplayMember and
            // ValueMember point the combo box at those properties.
            Kind.DisplayMember = "Text";
            Kind.ValueMember = "Value";
            Kind.Items.Add(new { Value = "N", Text = "普通" });
            Kind.Items.Add(new { Value = "U", Text = "加急" });
            Status.Controls.Add(new RadioButton { Text = "新建" });
            Status.Controls.Add(new RadioButton { Text = "审核" });

            Col("ID", "System.Int32");
            Col("OrderID", "System.String");
            Col("ProductID", "System.String");
            Col("ProductName", "System.String");
            Col("Unit", "System.String");
            Col("Qty", "System.Decimal");
            Col("Price", "System.Decimal");
            Col("Amount", "System.Decimal");
        }

        /// <summary>
        /// Creates a head control named txt plus the field, e.g. txtCode for Code, and registers it
        /// under OrderHead.Code. The constraints let one method set both the control Name and the
        /// IBase DataType.
        /// </summary>
        public T Head<T>(string Field, string DataType) where T : Control, IBase, new()
        {
            T ctrl = new T { Name = "txt" + Field, DataType = DataType };
            Objects["OrderHead." + Field] = ctrl;
            return ctrl;
        }

        /// <summary>
        /// Appends one grid column named OrderDetail.Field and adds its settings to SetFlexGridCol
        /// in the same order. Only decimal columns are formatted, to two places.
        /// </summary>
        public GridColumn Col(string Field, string DataType)
        {
            GridColumn col = new GridColumn { ColName = "OrderDetail." + Field, DataType = DataType, CtrlType = "AsapControl.Control.AmbitsTextBox" };
            col.IsFormatdecimal = DataType == "System.Decimal";
            col.DecLong = 2;
            Grid.Cols.Count++;
            Grid.Cols[Grid.Cols.Count - 1].Name = col.ColName;
            Grid.SetFlexGridCol.Add(col);
            return col;
        }

        /// <summary>
        /// Puts rows of ID, ProductID, Qty, Price in the grid, as a user types them.
        /// </summary>
        public void GridRows(params object[][] Rows)
        {
            // Setting the count sizes the grid to the fixed rows plus one row per array. Each row
            // also gets OrderID copied from the ID text box.
            Grid.Rows.Count = Grid.Rows.Fixed + Rows.Length;
            for (int i = 0; i < Rows.Length; i++)
            {
                Grid[Grid.Rows.Fixed + i, "OrderDetail.ID"] = Rows[i][0];
                Grid[Grid.Rows.Fixed + i, "OrderDetail.OrderID"] = ID.Text;
                Grid[Grid.Rows.Fixed + i, "OrderDetail.ProductID"] = Rows[i][1];
                Grid[Grid.Rows.Fixed + i, "OrderDetail.Qty"] = Rows[i][2];
                Grid[Grid.Rows.Fixed + i, "OrderDetail.Price"] = Rows[i][3];
            }
        }
    }
}
