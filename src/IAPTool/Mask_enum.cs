/*
 * Holds two ushort values, 1 and 2, on separate bits, so OR-ing both gives 3.
 */
namespace IAPTool {
    public enum Mask_enum : ushort {
        enm_DeviceFlag = 1,
        enm_DeviceType = 2
    }
}
