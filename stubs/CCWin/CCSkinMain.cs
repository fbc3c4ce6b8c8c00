// Stand-in for the CCWin skin library's main form: a plain Form that keeps the skin settings.
using System.Windows.Forms;

namespace CCWin {
    public class CCSkinMain : Form {
        public int Radius { get; set; }

        public double SkinOpacity { get; set; }

        public bool ShowDrawIcon { get; set; }
    }
}
