// Stand-in for the CCWin watermarked text box: a standard TextBox that keeps the skin settings.
using System.Drawing;
using System.Windows.Forms;

namespace CCWin.SkinControl {
    public class SkinAlphaWaterTextBox : TextBox {
        public int BackAlpha { get; set; }

        public Color WaterColor { get; set; }

        public Font WaterFont { get; set; }

        public string WaterText { get; set; }
    }
}
