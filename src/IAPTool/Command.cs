namespace IAPTool {
    /// <summary>
    /// 执行命令类型
    /// </summary>
    public enum Command {
        /// <summary>
        /// 查询信息
        /// </summary>
        enm_QInfo,
        /// <summary>
        /// 擦除
        /// </summary>
        enm_Erasure,
        /// <summary>
        /// 等待擦除完成
        /// </summary>
        enm_WaitErasure,
        /// <summary>
        /// 编程
        /// </summary>
        enm_Program,
        /// <summary>
        /// 校验
        /// </summary>
        enm_Verify,
        /// <summary>
        /// 复位
        /// </summary>
        enm_Reset,
        /// <summary>
        /// 设置波特率
        /// </summary>
        enm_SetBaud,
        /// <summary>
        /// 设置默认波特率
        /// </summary>
        enm_Default,
        /// <summary>
        /// 结束
        /// </summary>
        enm_Finish,
        /// <summary>
        /// 失败
        /// </summary>
        enm_Fail
    }
}
