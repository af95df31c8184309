using System.Collections;
using System.Windows.Forms;
using AsapControl.Control;
using AsapControl.ControlInterface;

namespace AsapExlibData.Tests
{
    /// <summary>
    /// An order form as a calling program builds it: head controls under "OrderHead.Field", a grid for OrderDetail.
    /// </summary>
    public class OrderForm
    {
        public Hashtable Objects = new Hashtable();
        public Hashtable Tables = new Hashtable();
        public InterfaceData Data;
        public AmbitsFlexGrid Grid = new AmbitsFlexGrid { Name = "OrderDetail" };

        public OrderForm()
        {
            Data = new InterfaceData(Objects, Tables);
            Tables["OrderHead"] = new Globe.InterfaceTables();
            Tables["OrderDetail"] = new Globe.InterfaceTables { grid = Grid };
        }

        public T Head<T>(string Field, string DataType) where T : Control, IBase, new()
        {
            T ctrl = new T { Name = "txt" + Field, DataType = DataType };
            Objects["OrderHead." + Field] = ctrl;
            return ctrl;
        }

        public GridColumn Col(string Field, string DataType)
        {
            GridColumn col = new GridColumn { ColName = "OrderDetail." + Field, DataType = DataType, CtrlType = "AsapControl.Control.AmbitsTextBox" };
            Grid.Cols.Count++;
            Grid.Cols[Grid.Cols.Count - 1].Name = col.ColName;
            Grid.SetFlexGridCol.Add(col);
            return col;
        }
    }
}
