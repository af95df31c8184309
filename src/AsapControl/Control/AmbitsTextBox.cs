/*
 * A TextBox field with the IBase properties, the help-fill settings and decimal formatting. In the
 * demo, HelpFill is an XML list of RefField to FormField pairs, FKTable names the reference table,
 * and JoinField equates the reference key with this field, as in
 * "DemoCustomer.ID=DemoOrder.CustomerID".
 */
using System.Windows.Forms;
using AsapControl.ControlInterface;

namespace AsapControl.Control
{
    /// <summary>
    /// 文本栏位
    /// </summary>
    public class AmbitsTextBox : TextBox, IBase, IControlColAndText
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
        /// 是否按小数位数格式化
        /// </summary>
        public bool IsFormatdecimal { get; set; }
        /// <summary>
        /// 小数位数
        /// </summary>
        public int DecLong { get; set; }
    }
}
