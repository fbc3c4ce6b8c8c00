namespace IAPTool {
    /// <summary>
    /// 当前的语言类型
    /// </summary>
    public enum EnmLanguage {
        /// <summary>
        /// 中文
        /// </summary>
        zh_CN,
        /// <summary>
        /// 英文
        /// </summary>
        En
    }
}
