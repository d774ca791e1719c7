/*
 * Wraps AxHost's protected image conversion so callers outside the class can turn an Image into an
 * IPictureDisp.
 */
namespace ReminderForwarding
{

    using System.Drawing;
    using System.Windows.Forms;
    using stdole;

    public class AxHost2 : AxHost
    {
        public AxHost2() : base(null) { }

        public static IPictureDisp GetIPictureDispFromPicture(Image image)
        {
            return (IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
        }
    }
}
