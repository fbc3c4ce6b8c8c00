namespace IAPTool {
    /// <summary>
    /// 芯片型号
    /// </summary>
    public enum ChipType_enum {
        /// <summary>
        /// Declaration order sets the values, Model28066 being 0; inserting a model earlier
        /// renumbers the rest.
        /// </summary>
        Model28066,
        Model28069
    }
}
