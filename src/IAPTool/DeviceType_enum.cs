namespace IAPTool {
    /// <summary>
    /// 烧写对象对应类型
    /// </summary>
    public enum DeviceType_enum {
        /// <summary>
        /// 烧录Boot、Linker
        /// </summary>
        Type_BootLinker = 1,

        /// <summary>
        /// 1~2 Linker方式执行ERASE前需要进行判断此项,此位为0表示电棒GD32无App，
        /// 需要进入IAP前执行ERASE指令才能进入IAP；此位为1表示电棒GD32已有App，
        /// 需要Linker发送indentify进入IAP后再执行Erase才能进入IAP
        /// </summary>
        Type_Offgrid5k = 0x1000
    }
}
