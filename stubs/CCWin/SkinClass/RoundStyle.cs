// Stand-in for the CCWin skin library's corner rounding style.
namespace CCWin.SkinClass {
    public enum RoundStyle {
        All
    }
}
