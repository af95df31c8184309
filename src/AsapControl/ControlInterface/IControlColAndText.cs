namespace AsapControl.ControlInterface
{
    /// <summary>
    /// 带帮助填充的栏位
    /// </summary>
    public interface IControlColAndText
    {
        /// <summary>
        /// 帮助填充XML：&lt;HelpFill&gt;&lt;Item&gt;&lt;RefField/&gt;&lt;FormField/&gt;&lt;/Item&gt;&lt;/HelpFill&gt;
        /// </summary>
        string HelpFill { get; set; }
        /// <summary>
        /// 帮助来源表
        /// </summary>
        string FKTable { get; set; }
        /// <summary>
        /// 连接条件，如Ref.ID=Form.Field
        /// </summary>
        string JoinField { get; set; }
    }
}
