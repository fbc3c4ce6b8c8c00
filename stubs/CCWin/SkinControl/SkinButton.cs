// Stand-in for the CCWin skin button: a standard Button that keeps the skin settings.
using System.Drawing;
using System.Windows.Forms;
using CCWin.SkinClass;

namespace CCWin.SkinControl {
    /// <summary>
    /// Nothing here paints with these, unlike CCWin's own SkinButton.
    /// </summary>
    public class SkinButton : Button {
        public Color BaseColor { get; set; }

        public Color BorderColor { get; set; }

        public ControlState ControlState { get; set; }

        public Image DownBack { get; set; }

        public Color DownBaseColor { get; set; }

        public Color GlowColor { get; set; }

        public Color InnerBorderColor { get; set; }

        public Image MouseBack { get; set; }

        public Color MouseBaseColor { get; set; }

        public Image NormlBack { get; set; }

        public int Radius { get; set; }

        public RoundStyle RoundStyle { get; set; }
    }
}
