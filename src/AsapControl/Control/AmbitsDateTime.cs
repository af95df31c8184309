/*
 * A TextBox field that holds a date as text. Setting DateType reformats the current Text through
 * AsapPublic.Globe.getDate, and Value returns Text unchanged.
 */
using System.Windows.Forms;
using AsapControl.ControlInterface;

namespace AsapControl.Control
{
    /// <summary>
    /// 日期栏位：按DateType格式显示日期
    /// </summary>
    public class AmbitsDateTime : TextBox, IBase
    {
        public string PkeyValue { get; set; }
        public string DefaultValue { get; set; }
        public string DataType { get; set; }
        public bool SysReadonly { get; set; }
        public bool SysEnabled { get; set; } = true;

        /// <summary>
        /// The field initializer does not go through the setter, so Text is not reformatted until
        /// DateType is assigned.
        /// </summary>
        private string dateType = "yyyy-MM-dd";

        /// <summary>
        /// 日期格式，设置时按新格式重写当前日期
        /// </summary>
        public string DateType
        {
            get { return dateType; }
            set
            {
                dateType = value;
                // getDate returns "" for text that is not a date, so assigning a format clears an
                // unparseable entry.
                Text = AsapPublic.Globe.getDate(dateType, Text);
            }
        }

        /// <summary>
        /// 日期字符串
        /// </summary>
        public string Value
        {
            get { return Text; }
        }
    }
}
