using System.Windows.Forms;

namespace AsapControl.Control
{
    /// <summary>
    /// 按钮
    /// </summary>
    public class AmbitsButton : Button
    {
    }
}
