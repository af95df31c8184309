/*
 * A multi-line RichTextBox field that adds only the IBase properties: key value, default value,
 * data type and the SysReadonly and SysEnabled flags, with SysEnabled starting as true.
 */
using System.Windows.Forms;
using AsapControl.ControlInterface;

namespace AsapControl.Control
{
    /// <summary>
    /// 多行文本栏位
    /// </summary>
    public class AmbitsRichTextBox : RichTextBox, IBase
    {
        public string PkeyValue { get; set; }
        public string DefaultValue { get; set; }
        public string DataType { get; set; }
        public bool SysReadonly { get; set; }
        public bool SysEnabled { get; set; } = true;
    }
}
