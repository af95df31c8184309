namespace AsapExlibData
{
    /// <summary>
    /// 删除刷新类型
    /// </summary>
    public enum StateRefresh
    {
        /// <summary>
        /// 删除
        /// </summary>
        Delete,
        /// <summary>
        /// 编辑
        /// </summary>
        Edit,
        /// <summary>
        /// 新增
        /// </summary>
        AddNew,
        /// <summary>
        /// 无
        /// </summary>
        None
    }
}
