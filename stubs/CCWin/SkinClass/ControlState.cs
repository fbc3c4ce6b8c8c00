// Stand-in for the CCWin skin library's control state.
namespace CCWin.SkinClass {
    public enum ControlState {
        Normal
    }
}
