using System.Windows.Forms;

namespace AsapControl.Control
{
    /// <summary>
    /// 表格
    /// </summary>
    public class AmbitsGridView : DataGridView
    {
    }
}
