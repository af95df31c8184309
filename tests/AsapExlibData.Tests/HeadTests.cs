/*
 * Tests the head controls of an OrderForm through InterfaceData and FillHeadData. They cover
 * finding controls, reading and writing values by control kind, defaults, button enabling,
 * read-only and visibility switches, the help cache, fills from SQL or a DataSet, and help fills
 * from Customer. The constructor resets the database before each test, and Picture supplies the
 * small PNG used wherever an image field is written or compared by size.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using AsapControl.Control;
using Xunit;

namespace AsapExlibData.Tests
{
    public class HeadTests
    {
        private OrderForm form = new OrderForm();

        public HeadTests()
        {
            TestDb.Reset();
        }

        /// <summary>
        /// Encodes a new 3 by 2 bitmap as PNG bytes; the tests check only the decoded size, so the
        /// pixels do not matter.
        /// </summary>
        private static byte[] Picture()
        {
            using (Bitmap bmp = new Bitmap(3, 2))
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        [Fact]
        public void ControlsAreFoundByFieldNameAndTabIndex()
        {
            // Controls are expected to be found by table and field, by control name in any letter
            // case, and by tab index. Type-specific getters return null when the control found is
            // of another type, and an unknown name also gives null.
            form.Memo.TabIndex = 3;
            Assert.Same(form.Code, form.Data.GetControl("OrderHead", "Code"));
            Assert.Same(form.Code, form.Data.GetControl("TXTCODE"));
            Assert.Same(form.Memo, form.Data.GetControl(3));
            Assert.Same(form.Kind, form.Data.getAmbitsComboBox("txtKind"));
            Assert.Same(form.Grid, form.Data.getAmbitsFlexGrid("OrderDetail"));
            Assert.Same(form.OrderDate, form.Data.GetObject("txtorderdate"));
            Assert.Null(form.Data.getAmbitsTextBox("txtKind"));
            Assert.Null(form.Data.getAmbitsCheckBox("OrderHead", "Code"));
            Assert.Null(form.Data.GetControl("NoSuchControl"));
        }

        [Fact]
        public void HeadValuesAreWrittenAndReadByControlKind()
        {
            // Amount keeps two decimals, so 3.456 reads back as 3.46, and the date written in long
            // Chinese form reads back as yyyy-MM-dd.
            form.Data.SetHeadFieldValue("OrderHead", "Amount", "3.456");
            form.Data.SetHeadFieldValue("txtOrderDate", "2026年3月5日");
            // The combo box is written by its value, U, and then shows the text of the matching
            // item.
            form.Data.SetHeadTableFieldValue("OrderHead.Kind", "U");
            form.Data.SetFieldValue("OrderHead.IsPaid", "True");
            form.Data.SetFieldValue("OrderHead", "Status", "审核");
            // A byte array written to the image field is decoded into the picture, which is
            // checked by its 3 by 2 size.
            form.Data.SetHeadFieldValue("OrderHead", "Pic", Picture());
            Assert.Equal("3.46", form.Data.GetHeadFieldValue("OrderHead.Amount"));
            Assert.Equal("2026-03-05", form.Data.GetFieldValue("OrderHead.OrderDate"));
            Assert.Equal("U", form.Data.GetHeadFieldValue("OrderHead", "Kind"));
            Assert.Equal("加急", form.Kind.Text);
            Assert.Equal("True", form.Data.GetFieldValue("OrderHead", "IsPaid"));
            Assert.Equal("审核", form.Data.GetHeadFieldValue("OrderHead.Status"));
            Assert.Equal(new Size(3, 2), form.Pic.Image.Size);

            // Writing an item's text selects that item, so the value reads back as N.
            form.Data.SetHeadFieldValue("txtKind", "普通");
            Assert.Equal("N", form.Data.GetHeadFieldValue("OrderHead.Kind"));
            // An unrecognised text such as maybe is expected to leave the box checked.
            form.Data.SetHeadFieldValue("txtIsPaid", "maybe");
            Assert.True(form.IsPaid.Checked);
            // By default the value read has each single quote doubled; passing false returns the
            // text as typed.
            form.Code.Text = "O'1";
            Assert.Equal("O''1", form.Data.GetHeadFieldValue("OrderHead.Code"));
            Assert.Equal("O'1", form.Data.GetHeadFieldValue("OrderHead.Code", false));
        }

        [Fact]
        public void DefaultsAreSetOnEachKindOfControl()
        {
            // Each control kind takes its default in its own way: a check box from True, a combo
            // box from item text, a date from its string, a rich text box literally. Code has no
            // default and is expected to be cleared, the radio group keeps its selection and the
            // picture is cleared.
            form.IsPaid.DefaultValue = "True";
            form.Kind.DefaultValue = "加急";
            form.OrderDate.DefaultValue = "2026年1月2日";
            form.Memo.DefaultValue = "备注";
            form.Code.Text = "typed";
            form.Status.RadioSelectedText = "审核";
            form.Pic.OpenPicture(Picture());
            // Every entry of Objects, the grid included, is passed through the same call.
            foreach (object ctrl in form.Objects.Values)
                form.Data.SetDefaultHeadCtrlValue(ctrl);
            Assert.True(form.IsPaid.Checked);
            Assert.Equal("U", form.Kind.Value);
            Assert.Equal("2026-01-02", form.OrderDate.Value);
            Assert.Equal("备注", form.Memo.Text);
            Assert.Equal("", form.Code.Text);
            Assert.Equal("审核", form.Status.RadioSelectedText);
            Assert.Null(form.Pic.Image);

            // A default that matches no item leaves the combo box unselected, and a null default
            // unchecks the check box.
            form.Kind.DefaultValue = "none";
            form.IsPaid.DefaultValue = null;
            form.Data.SetDefaultHeadCtrlValue(form.Kind);
            form.Data.SetDefaultHeadCtrlValue(form.IsPaid);
            Assert.Equal(-1, form.Kind.SelectedIndex);
            Assert.False(form.IsPaid.Checked);
        }

        [Fact]
        public void ButtonsAreEnabledFromTheButtonNode()
        {
            // Both a button control and a ToolStripButton are switched by the node, whose Enabled
            // and UnEnabled lists separate names with a vertical bar.
            AmbitsButton save = new AmbitsButton { Enabled = false }, delete = new AmbitsButton();
            ToolStripButton print = new ToolStripButton { Enabled = false };
            form.Objects["btnSave"] = save;
            form.Objects["btnDelete"] = delete;
            form.Objects["btnPrint"] = print;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Btn><Enabled>btnSave|btnPrint</Enabled><UnEnabled>btnDelete</UnEnabled></Btn>");
            Assert.True(form.Data.SetBtnEnabled(doc.DocumentElement));
            Assert.True(save.Enabled);
            Assert.True(print.Enabled);
            Assert.False(delete.Enabled);
            // A null node makes the call return false.
            Assert.False(form.Data.SetBtnEnabled((XmlNode)null));
        }

        [Fact]
        public void WholeFormIsMadeReadOnlyAndEditableAgainButSysReadonly()
        {
            // After the whole form is made read-only and then editable again, Memo is expected to
            // stay read-only because SysReadonly is set, while the other controls and the grid
            // become editable.
            form.Memo.SysReadonly = true;
            form.Objects["btnPrint"] = new ToolStripButton();
            form.Data.SetCtrlReadfalse();
            Assert.True(form.Code.ReadOnly);
            Assert.False(form.Kind.Enabled);
            Assert.False(form.Grid.AllowEditing);
            form.Data.SetCtrlReadTrue();
            Assert.False(form.Code.ReadOnly);
            Assert.True(form.Memo.ReadOnly);
            Assert.True(form.Kind.Enabled);
            Assert.True(form.Grid.AllowEditing);
        }

        [Fact]
        public void ControlsAndGridColumnsAreMadeReadOnlyEditableOrHidden()
        {
            // The totals grid is sized to the main grid so that hiding a grid column can also hide
            // the same column index in it.
            form.Grid.SumFlexGrid = new AmbitsFlexGrid();
            form.Grid.SumFlexGrid.Cols.Count = form.Grid.Cols.Count;
            // Names separated by a vertical bar may be dotted head fields, control names or grid
            // columns, and a single call can mix them.
            form.Data.SetCtrlReadfalse("OrderHead.Code|txtKind");
            form.Data.SetReadfalse("OrderDetail.Qty");
            form.Data.SetReadfalse("OrderDetail.Price|OrderDetail");
            Assert.True(form.Code.ReadOnly);
            Assert.False(form.Kind.Enabled);
            Assert.False(form.Grid.Cols["OrderDetail.Qty"].AllowEditing);
            Assert.False(form.Grid.Cols["OrderDetail.Price"].AllowEditing);
            form.Data.SetReadtrue("txtCode");
            form.Data.SetReadtrue("OrderDetail.Qty");
            Assert.False(form.Code.ReadOnly);
            Assert.True(form.Grid.Cols["OrderDetail.Qty"].AllowEditing);
            // A name that matches nothing makes the call return false.
            Assert.False(form.Data.SetReadtrue("Nothing"));

            form.Data.SetVisiblefalse("OrderHead.Memo");
            form.Data.SetVisiblefalse("OrderDetail.Unit");
            form.Data.SetVisiblefalse("OrderDetail.Price|OrderDetail");
            Assert.False(form.Memo.Visible);
            int unit = form.Grid.Cols["OrderDetail.Unit"].Index, price = form.Grid.Cols["OrderDetail.Price"].Index;
            // Hiding a grid column is expected to hide it in both the main grid and the totals
            // grid.
            Assert.False(form.Grid.Cols[unit].Visible || form.Grid.SumFlexGrid.Cols[unit].Visible);
            Assert.False(form.Grid.Cols[price].Visible || form.Grid.SumFlexGrid.Cols[price].Visible);
            // The bare table name in the earlier list is expected not to hide the other grid
            // columns.
            Assert.True(form.Grid.Cols["OrderDetail.Qty"].Visible);
        }

        [Fact]
        public void AddCatchHelpAddsARowOnlyToACachedHelp()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add("Product").Columns.Add("ID");
            ds.Tables[0].Columns.Add("Name");
            // A row is added only when caching is on and the key is already cached; the keys of
            // the Hashtable name the DataTable columns.
            form.Data.m_IsCachHelpData = true;
            form.Data.CachHelpData["ProductHelp"] = new Globe.CatchDataSql { Rs = ds };
            Hashtable row = new Hashtable { { "ID", "P9" }, { "Name", "垫片" } };
            Assert.True(form.Data.AddCatchHelp("ProductHelp", row));
            Assert.False(form.Data.AddCatchHelp("CustomerHelp", row));
            Assert.Equal("垫片", form.Data.CachHelpData["ProductHelp"].Rs.Tables[0].Rows[0]["Name"]);
            form.Data.m_IsCachHelpData = false;
            Assert.False(form.Data.AddCatchHelp("ProductHelp", row));
        }

        [Fact]
        public void FillHeadDataFillsEachKindOfControlFromSql()
        {
            // The picture is inserted as a hex blob literal built from the PNG bytes, with no
            // dashes.
            TestDb.Exec("insert into OrderHead values ('H1', 'SO001', 'C1', '客户', '2026-03-05', 'U', 1, '审核', 12.5, '备注', X'"
                + BitConverter.ToString(Picture()).Replace("-", "") + "')");
            // m_IsOpenPic is turned on before this fill, which is expected to load Pic into the
            // image control.
            form.Data.m_IsOpenPic = true;
            FillHeadData fill = new FillHeadData(form.Objects, form.Data, "OrderHead", "select * from OrderHead where ID='H1'");
            // FillCount is the number of rows read, one here, and each control kind shows the
            // value in its own form, e.g. Amount 12.5 as 12.50.
            Assert.Equal(1, fill.FillCount);
            Assert.Equal("SO001", form.Code.Text);
            Assert.Equal("2026-03-05", form.OrderDate.Value);
            Assert.Equal("U", form.Kind.Value);
            Assert.True(form.IsPaid.Checked);
            Assert.Equal("审核", form.Status.RadioSelectedText);
            Assert.Equal("12.50", form.Amount.Text);
            Assert.Equal("备注", form.Memo.Text);
            Assert.Equal(new Size(3, 2), form.Pic.Image.Size);
        }

        [Fact]
        public void FillHeadDataFillsFromADataSetAndClearsWhenNothingIsFound()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add().Columns.Add("Code");
            ds.Tables[0].Columns.Add("Amount");
            ds.Tables[0].Rows.Add("SO002", "7");
            FillHeadData fill = new FillHeadData(form.Objects, form.Data, "OrderHead", ds, false);
            Assert.Equal(1, fill.FillCount);
            Assert.Equal("SO002", form.Code.Text);
            Assert.Equal("7.00", form.Amount.Text);

            form.Code.DefaultValue = "NEW";
            // When the query finds nothing and true is passed, FillCount is 0, controls that have
            // a default take it, and Amount is cleared.
            fill = new FillHeadData(form.Objects, form.Data, "OrderHead", "select * from OrderHead where ID='none'", true);
            Assert.Equal(0, fill.FillCount);
            Assert.Equal("NEW", form.Code.Text);
            Assert.Equal("", form.Amount.Text);
        }

        [Fact]
        public void ReadHelpFillBringsTheHelpRowIntoTheHead()
        {
            TestDb.Exec("insert into Customer values ('C1', '华南贸易'), ('C2', '其他')");
            // The Name item is copied on an ordinary ReadHelpFill, while the ID item marked
            // NotJoinFill is copied only when false is passed.
            form.CustomerID.HelpFill = "<HelpFill><Item><RefField>Customer.Name</RefField><FormField>OrderHead.CustomerName</FormField></Item>"
                + "<Item><RefField NotJoinFill=\"True\">Customer.ID</RefField><FormField>OrderHead.Code</FormField></Item></HelpFill>";
            form.CustomerID.FKTable = "Customer";
            form.CustomerID.JoinField = "Customer.ID=OrderHead.CustomerID";
            form.CustomerID.Text = "C1";
            FillHeadData fill = new FillHeadData(form.Objects, form.Data);
            // The help query joins on JoinField using the control's text; a quote in the text is
            // doubled, and empty text gives an empty query.
            Assert.Equal("select * from Customer where Customer.ID='C1'", fill.GetHelpFillSQLString(form.CustomerID));
            fill.ReadHelpFill();
            Assert.Equal("华南贸易", form.CustomerName.Text);
            Assert.Equal("", form.Code.Text);
            fill.ReadHelpFill(false);
            Assert.Equal("C1", form.Code.Text);
            form.CustomerID.Text = "C'3";
            Assert.Equal("select * from Customer where Customer.ID='C''3'", fill.GetHelpFillSQLString(form.CustomerID));
            form.CustomerID.Text = "";
            Assert.Equal("", fill.GetHelpFillSQLString(form.CustomerID));
        }
    }
}
