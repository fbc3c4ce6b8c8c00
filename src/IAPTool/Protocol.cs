namespace IAPTool {
    /// <summary>
    /// Members without an explicit value take their position in the frame as the byte index, so
    /// DeviceID is 0 and DataBeg is 8; reordering shifts every offset.
    /// </summary>
    public enum Protocol {
        DeviceID, //设备ID
        FunCode,//功能码
        PckgLenH,//数据包长度高位
        PckgLenL,//数据包长度低位
        Addr24_31,//地址码高8位
        Addr16_23,//地址码次高8位
        Addr8_15,//地址码次低8位
        Addr0_7,//地址码低8位
        DataBeg,//数据域开始

        /// <summary>
        /// RecvDataBeg equals Addr24_31, so received payload starts at index 4 and the four address
        /// bytes are not present in replies.
        /// </summary>
        RecvDataBeg = 4//接收数据域开始
    }
}
