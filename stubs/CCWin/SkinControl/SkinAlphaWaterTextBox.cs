// Stand-in for the CCWin watermarked text box: a standard TextBox that keeps the skin settings.
using System.Drawing;
using System.Windows.Forms;

namespace CCWin.SkinControl {
    public class SkinAlphaWaterTextBox : TextBox {
        public SkinAlphaWaterTextBox() {
            // As on Windows, the ContextMenuStrip the form sets shows on a right click: Mono's text
            // box has a menu of its own that would come first.
            ContextMenu = null;
        }

        public int BackAlpha { get; set; }

        public Color WaterColor { get; set; }

        public Font WaterFont { get; set; }

        public string WaterText { get; set; }
    }
}
