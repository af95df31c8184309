using System.Windows.Forms;

namespace AsapControl.Control
{
    /// <summary>
    /// 标签
    /// </summary>
    public class AmbitsLabel : Label
    {
    }
}
