using System.Windows.Forms;

namespace AsapControl.Control
{
    /// <summary>
    /// 树
    /// </summary>
    public class AmbitsTree : TreeView
    {
    }
}
