using System.Drawing;
using System.Windows.Forms;

namespace EvviRex.Utils;

public static class DpiScaling
{
    /// <summary>Scales a size given at 96 DPI to the DPI of the control's screen.</summary>
    public static int GetScaledSize(Control control, int size)
    {
        using (Graphics graphics = control.CreateGraphics())
        {
            return (int)(size * graphics.DpiX / 96f);
        }
    }
}
