/*
 * A picture box field that carries the IBase settings and can show an image decoded from a byte
 * array. ClearPicture detaches the current image and disposes it, and OpenPicture calls it before
 * decoding the new bytes.
 */
using System.Windows.Forms;
using AsapControl.ControlInterface;

namespace AsapControl.Control
{
    /// <summary>
    /// 图片栏位
    /// </summary>
    public class AmbitsImage : PictureBox, IBase
    {
        public string PkeyValue { get; set; }
        public string DefaultValue { get; set; }
        public string DataType { get; set; }
        public bool SysReadonly { get; set; }
        public bool SysEnabled { get; set; } = true;

        /// <summary>
        /// 显示字节中的图片
        /// </summary>
        public void OpenPicture(byte[] ImageByte)
        {
            ClearPicture();
            Image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(ImageByte));
        }

        public void ClearPicture()
        {
            // The old image is held before the property is cleared so that it can still be
            // disposed afterwards.
            System.Drawing.Image imgOld = Image;
            Image = null;
            if (imgOld != null)
            {
                imgOld.Dispose();
            }
        }
    }
}
