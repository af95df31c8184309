/*
 * A ComboBox that carries the shared field properties and can be read or selected by item value or
 * by displayed text. Value, FindByValue and GetItemValue all resolve an item's value through
 * ValueMember. Items can therefore be anonymous objects such as { Value, Text }, and the stored
 * value is compared as a string.
 */
using System.Windows.Forms;
using AsapControl.ControlInterface;

namespace AsapControl.Control
{
    /// <summary>
    /// 下拉栏位：按值（ValueMember）或显示文字选择
    /// </summary>
    public class AmbitsComboBox : ComboBox, IBase
    {
        public string PkeyValue { get; set; }
        public string DefaultValue { get; set; }
        public string DataType { get; set; }
        public bool SysReadonly { get; set; }
        public bool SysEnabled { get; set; } = true;

        /// <summary>
        /// 选中项的值，没有选中时为""
        /// </summary>
        public string Value
        {
            get { return SelectedIndex < 0 ? "" : GetItemValue(SelectedItem); }
        }

        /// <summary>
        /// 选中值等于ItemValue的第一项
        /// </summary>
        public bool FindByValue(string ItemValue)
        {
            // The list is scanned in order and the first match wins. If nothing matches, false is
            // returned and the current selection is left unchanged.
            for (int i = 0; i < Items.Count; i++)
            {
                if (GetItemValue(Items[i]) == ItemValue)
                {
                    SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 选中显示文字等于ItemText的第一项
        /// </summary>
        public bool FindByText(string ItemText)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (GetItemText(Items[i]) == ItemText)
                {
                    SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        private string GetItemValue(object Item)
        {
            // When ValueMember is empty, FilterItemOnProperty returns the item itself, so the
            // item's ToString is compared. For example, { Value = "U", Text = … } with ValueMember
            // "Value" gives "U".
            return System.Convert.ToString(FilterItemOnProperty(Item, ValueMember));
        }
    }
}
