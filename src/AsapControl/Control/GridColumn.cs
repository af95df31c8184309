/*
 * Holds one grid column's field settings: the same IBase and help-fill properties a text box
 * carries, plus grid-only ones. AmbitsFlexGrid links each GridColumn to the Cols entry named by
 * ColName. CacuExpress is evaluated for each row, IsSum selects the columns that are totalled, and
 * DecLong sets the rounding and padded decimal places of both.
 */
using AsapControl.ControlInterface;

namespace AsapControl.Control
{
    /// <summary>
    /// 网格列的栏位属性，ColName为其在Cols中的列名
    /// </summary>
    public class GridColumn : IBase, IControlColAndText
    {
        public string PkeyValue { get; set; }
        public string DefaultValue { get; set; }
        public string DataType { get; set; }
        public bool SysReadonly { get; set; }
        public bool SysEnabled { get; set; } = true;
        public string HelpFill { get; set; }
        public string FKTable { get; set; }
        public string JoinField { get; set; }
        /// <summary>
        /// 列名：表名.栏位名
        /// </summary>
        public string ColName { get; set; }
        /// <summary>
        /// 编辑控件的类名，如AsapControl.Control.AmbitsTextBox
        /// </summary>
        public string CtrlType { get; set; }
        public bool IsFormatdecimal { get; set; }
        public int DecLong { get; set; }
        /// <summary>
        /// 计算表达式，如Detail.Qty*Detail.Price
        /// </summary>
        public string CacuExpress { get; set; }
        /// <summary>
        /// 是否合计
        /// </summary>
        public bool IsSum { get; set; }
    }
}
