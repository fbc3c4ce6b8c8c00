// Stand-in for the CCWin skin progress bar: a standard ProgressBar that keeps the skin settings.
using System.Drawing;
using System.Windows.Forms;
using CCWin.SkinClass;

namespace CCWin.SkinControl {
    public class SkinProgressBar : ProgressBar {
        public SkinProgressBar() {
            // The designer gives the bar a transparent background.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Image Back { get; set; }

        public Image BarBack { get; set; }

        public int BarRadius { get; set; }

        public RoundStyle BarRadiusStyle { get; set; }

        public Color Border { get; set; }

        public string FormatString { get; set; }

        public Color InnerBorder { get; set; }

        public int Radius { get; set; }

        public RoundStyle RadiusStyle { get; set; }

        public Color TrackBack { get; set; }

        public Color TrackFore { get; set; }
    }
}
