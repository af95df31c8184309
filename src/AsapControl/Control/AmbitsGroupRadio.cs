/*
 * A GroupBox whose value is the text of its checked RadioButton. The getter and the setter both
 * look only at RadioButtons placed directly in the group's Controls.
 */
using System.Windows.Forms;
using AsapControl.ControlInterface;

namespace AsapControl.Control
{
    /// <summary>
    /// 单选组：GroupBox中的RadioButton
    /// </summary>
    public class AmbitsGroupRadio : GroupBox, IBase
    {
        public string PkeyValue { get; set; }
        public string DefaultValue { get; set; }
        public string DataType { get; set; }
        public bool SysReadonly { get; set; }
        public bool SysEnabled { get; set; } = true;

        /// <summary>
        /// 选中按钮的文字，没有选中时为""；设置时选中该文字的按钮
        /// </summary>
        public string RadioSelectedText
        {
            get
            {
                // The first checked button in Controls order supplies the text.
                foreach (System.Windows.Forms.Control ctrl in Controls)
                {
                    if (ctrl is RadioButton && (ctrl as RadioButton).Checked)
                        return ctrl.Text;
                }
                return "";
            }
            set
            {
                // Each button is checked exactly when its text equals the value. A value that
                // matches no button unchecks all of them.
                foreach (System.Windows.Forms.Control ctrl in Controls)
                {
                    if (ctrl is RadioButton)
                        (ctrl as RadioButton).Checked = ctrl.Text == value;
                }
            }
        }
    }
}
